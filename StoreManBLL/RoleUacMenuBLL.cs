using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class RoleUacMenuBLL
    {
        public List<RoleUacMenu> GetRoleUacMenu(string roleCode)
        {
            throw new NotImplementedException();
        }

        public bool InsRoleUacMenu(string roleCode, List<ModMenu> lstMenu)
        {
            throw new NotImplementedException();
        }
    }
}
