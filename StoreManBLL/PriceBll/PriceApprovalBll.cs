using StoreModel.PriceModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL.PriceBll
{
    public class PriceApprovalBll
    {
        public List<PriceApprovaModell> GetPriceImp(string minTime, string maxTime, string storeCode, string applicationNumber, string changeCode, bool isSupervisor)
        {
            throw new NotImplementedException();
        }

        public bool SavePriceApprovalInfo(PriceApprovaModellKeys keys)
        {
            throw new NotImplementedException();
        }
    }
}
