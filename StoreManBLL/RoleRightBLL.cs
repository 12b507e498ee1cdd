/*
 * Reads and replaces the menu codes granted to a role in table RoleRights. Reading returns them
 * sorted by MenuCode. Saving deletes the role's rows and then inserts the new set in one
 * ExecuteAll batch.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// The menu codes each role grants (table RoleRights, keyed by role code).
    /// </summary>
    public class RoleRightBLL
    {
        /// <summary>
        /// The role's menu codes: the log-in user's rights.
        /// </summary>
        public List<RoleRights> GetRoleRight(Role role)
        {
            // Gives the same result as GetRoleRights; it only forwards the call.
            return GetRoleRights(role);
        }

        public List<RoleRights> GetRoleRights(Role role)
        {
            try
            {
                // Only role.RoleCode is used, and a role with no rows gives an empty list.
                return DbHelper.Query<RoleRights>("SELECT MenuCode FROM RoleRights WHERE RoleCode=@RoleCode ORDER BY MenuCode", new { role.RoleCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "角色权限读取失败：" + ex.Message);
                return new List<RoleRights>();
            }
        }

        /// <summary>
        /// The role's rights become exactly lstMenu.
        /// </summary>
        public bool InsRoleRights(string roleCode, List<ModMenu> lstMenu)
        {
            List<KeyValuePair<string, object>> sql = new List<KeyValuePair<string, object>>();
            // The delete goes first so the inserts that follow leave exactly the given menus; an
            // empty lstMenu leaves the role with no rights.
            sql.Add(new KeyValuePair<string, object>("DELETE FROM RoleRights WHERE RoleCode=@roleCode", new { roleCode }));
            foreach (ModMenu menu in lstMenu)
                sql.Add(new KeyValuePair<string, object>("INSERT INTO RoleRights (RoleCode, MenuCode) VALUES (@roleCode, @MenuCode)", new { roleCode, menu.MenuCode }));
            try
            {
                // ExecuteAll's count is ignored, so success here only means no exception was
                // thrown.
                DbHelper.ExecuteAll(sql);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "角色" + roleCode + "权限保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
