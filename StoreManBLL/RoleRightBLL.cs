using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class RoleRightBLL
    {
        public List<RoleRights> GetRoleRight(Role role)
        {
            throw new NotImplementedException();
        }

        public List<RoleRights> GetRoleRights(Role role)
        {
            throw new NotImplementedException();
        }

        public bool InsRoleRights(string roleCode, List<ModMenu> lstMenu)
        {
            throw new NotImplementedException();
        }
    }
}
