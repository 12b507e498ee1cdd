using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class RoleBLL
    {
        public List<Role> GetUserRoleCode(string userCode)
        {
            throw new NotImplementedException();
        }

        public List<ModUserRole> GetUserRoleCode(string userCode, string isType)
        {
            throw new NotImplementedException();
        }

        public List<Role> GetRoleList()
        {
            throw new NotImplementedException();
        }

        public List<Role> GetRoleTypeList(string isType)
        {
            throw new NotImplementedException();
        }

        public bool InsertRoleData(string roleName, string isType)
        {
            throw new NotImplementedException();
        }

        public bool DelRoleData(string roleCode)
        {
            throw new NotImplementedException();
        }

        public bool InsertUserRoleData(User user, string isType)
        {
            throw new NotImplementedException();
        }
    }
}
