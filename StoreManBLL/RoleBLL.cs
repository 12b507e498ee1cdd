using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// Roles (table Role; IsType "0" = system, "1" = PAD) and the users' roles (table UserRole, one per user and type).
    /// </summary>
    public class RoleBLL
    {
        /// <summary>
        /// The user's roles, the system ("0") role first: log-in takes its rights from the first.
        /// </summary>
        public List<Role> GetUserRoleCode(string userCode)
        {
            try
            {
                return DbHelper.Query<Role>("SELECT r.RoleCode, r.RoleName FROM UserRole ur JOIN Role r ON r.RoleCode=ur.RoleCode WHERE ur.UserCode=@userCode ORDER BY ur.IsType",
                    new { userCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户角色读取失败：" + ex.Message);
                return new List<Role>();
            }
        }

        /// <summary>
        /// The user's role of this type (at most one).
        /// </summary>
        public List<ModUserRole> GetUserRoleCode(string userCode, string isType)
        {
            try
            {
                return DbHelper.Query<ModUserRole>("SELECT RoleCode FROM UserRole WHERE UserCode=@userCode AND IsType=@isType", new { userCode, isType });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户角色读取失败：" + ex.Message);
                return new List<ModUserRole>();
            }
        }

        public List<Role> GetRoleList()
        {
            try
            {
                return DbHelper.Query<Role>("SELECT RoleCode, RoleName FROM Role ORDER BY RoleCode");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "角色读取失败：" + ex.Message);
                return new List<Role>();
            }
        }

        public List<Role> GetRoleTypeList(string isType)
        {
            try
            {
                return DbHelper.Query<Role>("SELECT RoleCode, RoleName FROM Role WHERE IsType=@isType ORDER BY RoleCode", new { isType });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "角色读取失败：" + ex.Message);
                return new List<Role>();
            }
        }

        /// <summary>
        /// Adds a role of this type; its code is the next number. An empty name is refused.
        /// </summary>
        public bool InsertRoleData(string roleName, string isType)
        {
            if (string.IsNullOrEmpty(roleName))
            {
                LogHelper.WriteLog(GetType(), "添加角色失败：角色名称为空");
                return false;
            }
            try
            {
                return DbHelper.Execute("INSERT INTO Role (RoleName, IsType) VALUES (@roleName, @isType)", new { roleName, isType }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "添加角色失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Deletes the role with its rights and its users' links to it.
        /// </summary>
        public bool DelRoleData(string roleCode)
        {
            try
            {
                object args = new { roleCode };
                return DbHelper.ExecuteAll(new[]
                {
                    new KeyValuePair<string, object>("DELETE FROM RoleRights WHERE RoleCode=@roleCode", args),
                    new KeyValuePair<string, object>("DELETE FROM UserRole WHERE RoleCode=@roleCode", args),
                    new KeyValuePair<string, object>("DELETE FROM Role WHERE RoleCode=@roleCode", args)
                }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "删除角色" + roleCode + "失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets the user's role of this type to user.UserRole (replacing the one held).
        /// </summary>
        public bool InsertUserRoleData(User user, string isType)
        {
            try
            {
                object args = new { user.UserCode, user.UserRole, isType };
                DbHelper.ExecuteAll(new[]
                {
                    new KeyValuePair<string, object>("DELETE FROM UserRole WHERE UserCode=@UserCode AND IsType=@isType", args),
                    new KeyValuePair<string, object>("INSERT INTO UserRole (UserCode, IsType, RoleCode) VALUES (@UserCode, @isType, @UserRole)", args)
                });
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户" + user.UserCode + "角色保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
