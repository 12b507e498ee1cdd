/*
 * Plain property classes for users, their counters, menus and roles, and for the counters, menus
 * and categories tied to a role; none has methods or validation. The same value takes different
 * shapes across classes, such as the role code being an int in Role but a string in UacRole and
 * ModUserRole, so callers must convert between them.
 */
using System.Collections.Generic;

namespace StoreModel
{
    public class ModAppKey
    {
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
    }

    public class ModMenu
    {
        public string IsParentItem { get; set; }
        public string MenuCode { get; set; }
        public string MenuName { get; set; }
    }

    /// <summary>
    /// Links one user code to one counter, with that counter's name and type.
    /// </summary>
    public class ModUserCounter
    {
        public string counterCode { get; set; }
        public string counterName { get; set; }
        public string counterType { get; set; }
        public string userCode { get; set; }
    }

    public class ModUserMenu
    {
        public string menuCode { get; set; }
        public string userCode { get; set; }
    }

    public class ModUserRole
    {
        public string roleCode { get; set; }
    }

    public class Role
    {
        public int RoleCode { get; set; }
        public string RoleName { get; set; }
    }

    public class RoleRights
    {
        public string MenuCode { get; set; }
    }

    public class RoleUacCounter
    {
        public string CounterCode { get; set; }
        public string CounterName { get; set; }
        public string CounterType { get; set; }
    }

    public class RoleUacMagecategorys
    {
        public string MAGECATEGORYCODE { get; set; }
    }

    public class RoleUacMenu
    {
        public string MenuCode { get; set; }
    }

    public class UacRole
    {
        public string Remarks { get; set; }
        public string RoleCode { get; set; }
        public string RoleName { get; set; }
        public string StoreCode { get; set; }
        public string StoreName { get; set; }
    }

    public class User
    {
        /// <summary>
        /// IsAllCheck is a string, not a bool, so callers compare its text.
        /// </summary>
        public string IsAllCheck { get; set; }
        public string StoreCode { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        public string UserPWD { get; set; }
        public string UserRole { get; set; }
    }
}
