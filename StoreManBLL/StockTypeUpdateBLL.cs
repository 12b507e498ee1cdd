using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class StockTypeUpdateBLL
    {
        public int InsStockTypeUpdate(ModGetInventory_Date modInv, List<ModInv_KW_Update_FZ> lstMove, string loginUser)
        {
            throw new NotImplementedException();
        }

        public int InsStockTypeUpdate_KCPD(List<ModGetInventory_Date> lstInv, string loginUser)
        {
            throw new NotImplementedException();
        }

        public List<ModGetInventory_Date> GetStockTypeUpdate_KCPD(ModGetInventory_Input input, string type, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }
    }
}
