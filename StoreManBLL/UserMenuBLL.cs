/*
 * Reads and replaces the menus held by users in table UserMenu. A save can cover several users at
 * once: it clears each user named in the list and inserts the given pairs, and users not in the
 * list are left untouched. Errors are logged and give an empty list or false.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    /// <summary>
    /// The import-template menus each user holds (table UserMenu).
    /// </summary>
    public class UserMenuBLL
    {
        public List<ModUserMenu> GetUserMenu(string userCode)
        {
            try
            {
                return DbHelper.Query<ModUserMenu>("SELECT userCode, menuCode FROM UserMenu WHERE userCode=@userCode ORDER BY menuCode", new { userCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户菜单读取失败：" + ex.Message);
                return new List<ModUserMenu>();
            }
        }

        /// <summary>
        /// The menus of the users in lstMenu become exactly lstMenu (an empty list names no user: false).
        /// </summary>
        public bool InsertUserMenu(List<ModUserMenu> lstMenu)
        {
            List<KeyValuePair<string, object>> sql = new List<KeyValuePair<string, object>>();
            // Queues one DELETE per distinct user before any insert: (u1,m1), (u1,m2), (u2,m1)
            // give DELETE u1, DELETE u2, then three INSERTs. A user is cleared only when named
            // with at least one menu.
            foreach (string userCode in lstMenu.Select(o => o.userCode).Distinct())
                sql.Add(new KeyValuePair<string, object>("DELETE FROM UserMenu WHERE userCode=@userCode", new { userCode }));
            foreach (ModUserMenu menu in lstMenu)
                sql.Add(new KeyValuePair<string, object>("INSERT INTO UserMenu (userCode, menuCode) VALUES (@userCode, @menuCode)", new { menu.userCode, menu.menuCode }));
            try
            {
                return DbHelper.ExecuteAll(sql) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户菜单保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
