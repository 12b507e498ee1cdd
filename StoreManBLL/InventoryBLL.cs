using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class InventoryBLL
    {
        public bool InsertInventory(ModInventory modInv, List<ModInventoryInfo> lstInfo)
        {
            throw new NotImplementedException();
        }

        public bool DetInventory(string InventoryCode)
        {
            throw new NotImplementedException();
        }

        public List<ModInventory> GetInventory(ModInventory modInv, string loginUser)
        {
            throw new NotImplementedException();
        }

        public List<ModInventory> GetInventory(ModInventory modInv, string loginUser, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }
    }
}
