using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class RoleUacCounterBLL
    {
        public List<RoleUacCounter> GetRoleUacCounter(string roleCode)
        {
            throw new NotImplementedException();
        }

        public bool InsRoleUacCounter(string roleCode, List<RoleUacCounter> lstCounter)
        {
            throw new NotImplementedException();
        }
    }
}
