/*
 * Reads and replaces the menu codes granted to a UAC role in table RoleUacMenu. It uses the same
 * delete-then-insert save as the role's counters and categories. Read and save failures are logged
 * and come back as an empty list or false.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// The menu codes each UAC role grants (table RoleUacMenu): the supervisor edition's rights.
    /// </summary>
    public class RoleUacMenuBLL
    {
        public List<RoleUacMenu> GetRoleUacMenu(string roleCode)
        {
            try
            {
                // An unknown role and a failed read both yield an empty list, which means no menu
                // is granted.
                return DbHelper.Query<RoleUacMenu>("SELECT MenuCode FROM RoleUacMenu WHERE RoleCode=@roleCode ORDER BY MenuCode", new { roleCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色菜单读取失败：" + ex.Message);
                return new List<RoleUacMenu>();
            }
        }

        /// <summary>
        /// The role's menus become exactly lstMenu.
        /// </summary>
        public bool InsRoleUacMenu(string roleCode, List<ModMenu> lstMenu)
        {
            List<KeyValuePair<string, object>> sql = new List<KeyValuePair<string, object>>();
            // Queued before the inserts so the new rows are not deleted along with the old ones.
            // With an empty lstMenu only this DELETE runs and the role loses all its menus.
            // ExecuteAll's result is not checked, so any run that throws no exception returns
            // true.
            sql.Add(new KeyValuePair<string, object>("DELETE FROM RoleUacMenu WHERE RoleCode=@roleCode", new { roleCode }));
            foreach (ModMenu menu in lstMenu)
                sql.Add(new KeyValuePair<string, object>("INSERT INTO RoleUacMenu (RoleCode, MenuCode) VALUES (@roleCode, @MenuCode)", new { roleCode, menu.MenuCode }));
            try
            {
                DbHelper.ExecuteAll(sql);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色" + roleCode + "菜单保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
