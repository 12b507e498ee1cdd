using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class PushBatchPriceImpBLL
    {
        public int InsertBatchPriceImp(List<pushBatchPriceImp> lstImp)
        {
            throw new NotImplementedException();
        }

        public int UpdateBatchPriceImp(List<pushBatchPriceList> lstList)
        {
            throw new NotImplementedException();
        }

        public List<pushBatchPriceImp> GetBatchPriceImp(string storeCode, string supplierCode, string counterCode, string categoryCode, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<pushPriceList_Return> GetBatchPriceImp_Result(string guid)
        {
            throw new NotImplementedException();
        }
    }
}
