using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class RoleUacBLL
    {
        public UacRole GetUacRoleDataByCode(string roleCode)
        {
            throw new NotImplementedException();
        }

        public List<UacRole> GetUacRoleList()
        {
            throw new NotImplementedException();
        }

        public bool InsertUacRoleData(string roleCode, string roleName, string remarks, string storeCode, string storeName)
        {
            throw new NotImplementedException();
        }

        public bool UpdataUacRoleData(string roleCode, string roleName, string remarks, string storeCode, string storeName)
        {
            throw new NotImplementedException();
        }

        public List<PadUacRole> GetPadUacRoleData()
        {
            throw new NotImplementedException();
        }
    }
}
