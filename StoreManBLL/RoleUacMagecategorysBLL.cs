using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class RoleUacMagecategorysBLL
    {
        public List<RoleUacMagecategorys> GetRoleUacMagecategorys(string roleCode)
        {
            throw new NotImplementedException();
        }

        public bool InsRoleUacMagecategorys(string roleCode, List<ModManagementCategory> lstCategory)
        {
            throw new NotImplementedException();
        }
    }
}
