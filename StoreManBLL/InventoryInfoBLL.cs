using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class InventoryInfoBLL
    {
        public List<ModInventoryInfo> GetInventoryInfo(string InventoryCode)
        {
            throw new NotImplementedException();
        }

        public bool UpdateStockInfoState(List<STOCK_REQ_DATA> lstData)
        {
            throw new NotImplementedException();
        }
    }
}
