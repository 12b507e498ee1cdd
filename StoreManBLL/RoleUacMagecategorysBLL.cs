/*
 * Reads and replaces the management categories assigned to a UAC role in table
 * RoleUacMagecategorys. A save clears the role's rows and inserts one row per category, keyed by
 * the category's sid, so the stored set becomes exactly the list given. Errors are logged and
 * reported as an empty list or false.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// The management categories each UAC role holds (table RoleUacMagecategorys; MAGECATEGORYCODE = the category's sid).
    /// </summary>
    public class RoleUacMagecategorysBLL
    {
        /// <summary>
        /// Only the code column is selected, so RoleCode is not returned with each row.
        /// </summary>
        public List<RoleUacMagecategorys> GetRoleUacMagecategorys(string roleCode)
        {
            try
            {
                return DbHelper.Query<RoleUacMagecategorys>("SELECT MAGECATEGORYCODE FROM RoleUacMagecategorys WHERE RoleCode=@roleCode ORDER BY MAGECATEGORYCODE", new { roleCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色管理分类读取失败：" + ex.Message);
                return new List<RoleUacMagecategorys>();
            }
        }

        /// <summary>
        /// The role's categories become exactly lstCategory (stored by sid).
        /// </summary>
        public bool InsRoleUacMagecategorys(string roleCode, List<ModManagementCategory> lstCategory)
        {
            List<KeyValuePair<string, object>> sql = new List<KeyValuePair<string, object>>();
            // Clearing first means a category dropped from lstCategory is removed, and an empty
            // list clears the role. Only sid is stored, so no other field of ModManagementCategory
            // is kept.
            sql.Add(new KeyValuePair<string, object>("DELETE FROM RoleUacMagecategorys WHERE RoleCode=@roleCode", new { roleCode }));
            foreach (ModManagementCategory category in lstCategory)
                sql.Add(new KeyValuePair<string, object>("INSERT INTO RoleUacMagecategorys (RoleCode, MAGECATEGORYCODE) VALUES (@roleCode, @sid)", new { roleCode, category.sid }));
            try
            {
                DbHelper.ExecuteAll(sql);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色" + roleCode + "管理分类保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
