/*
 * Reads, adds and edits UAC roles in table UacRole, keyed by RoleCode and each tied to one store.
 * GetPadUacRoleData returns the same rows as GetUacRoleList, renaming columns with AS to fit the
 * PadUacRole fields. Every method logs and swallows exceptions, returning null, an empty list or
 * false.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    /// <summary>
    /// UAC roles of the supervisor edition (table UacRole): the UAC service's role codes, each in one store.
    /// </summary>
    public class RoleUacBLL
    {
        /// <summary>
        /// The role of this code, or null.
        /// </summary>
        public UacRole GetUacRoleDataByCode(string roleCode)
        {
            try
            {
                // FirstOrDefault gives the first matching row, or null when none matches. A read
                // failure also returns null, so null covers both cases.
                return DbHelper.Query<UacRole>("SELECT RoleCode, RoleName, Remarks, StoreCode, StoreName FROM UacRole WHERE RoleCode=@roleCode", new { roleCode }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色读取失败：" + ex.Message);
                return null;
            }
        }

        public List<UacRole> GetUacRoleList()
        {
            try
            {
                // Rows are ordered by store, then by role code.
                return DbHelper.Query<UacRole>("SELECT RoleCode, RoleName, Remarks, StoreCode, StoreName FROM UacRole ORDER BY StoreCode, RoleCode");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色读取失败：" + ex.Message);
                return new List<UacRole>();
            }
        }

        public bool InsertUacRoleData(string roleCode, string roleName, string remarks, string storeCode, string storeName)
        {
            try
            {
                // RoleCode comes from the caller, and nothing here checks whether that code
                // already exists.
                return DbHelper.Execute("INSERT INTO UacRole (RoleCode, RoleName, Remarks, StoreCode, StoreName) VALUES (@roleCode, @roleName, @remarks, @storeCode, @storeName)",
                    new { roleCode, roleName, remarks, storeCode, storeName }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "添加UAC角色" + roleCode + "失败：" + ex.Message);
                return false;
            }
        }

        public bool UpdataUacRoleData(string roleCode, string roleName, string remarks, string storeCode, string storeName)
        {
            try
            {
                // RoleCode selects the row and is not changed; the result is false when no role
                // has that code.
                return DbHelper.Execute("UPDATE UacRole SET RoleName=@roleName, Remarks=@remarks, StoreCode=@storeCode, StoreName=@storeName WHERE RoleCode=@roleCode",
                    new { roleCode, roleName, remarks, storeCode, storeName }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "修改UAC角色" + roleCode + "失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The same roles for the PAD role page (UAC用户角色权限设置).
        /// </summary>
        public List<PadUacRole> GetPadUacRoleData()
        {
            try
            {
                // The aliases map RoleCode, StoreCode and StoreName onto role_code, role_storeId
                // and role_storeName; RoleName and Remarks are not read.
                return DbHelper.Query<PadUacRole>("SELECT RoleCode AS role_code, StoreCode AS role_storeId, StoreName AS role_storeName FROM UacRole ORDER BY StoreCode, RoleCode");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色读取失败：" + ex.Message);
                return new List<PadUacRole>();
            }
        }
    }
}
