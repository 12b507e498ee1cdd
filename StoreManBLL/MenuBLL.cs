using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// Menus (table Menu; IsType "0" = main window, "1" = PAD, "3" = import templates; IsParentItem = parent's code, "0" at the top).
    /// </summary>
    public class MenuBLL
    {
        public List<ModMenu> GetListMenu(string isType)
        {
            try
            {
                return DbHelper.Query<ModMenu>("SELECT MenuCode, MenuName, IsParentItem FROM Menu WHERE IsType=@isType ORDER BY MenuCode", new { isType });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "菜单读取失败：" + ex.Message);
                return new List<ModMenu>();
            }
        }
    }
}
