using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class PushPriceImpBLL
    {
        public int InsertPriceImp(List<pushPriceImp> lstImp)
        {
            throw new NotImplementedException();
        }

        public int UpdatePriceImp(List<pushPriceImp> lstImp)
        {
            throw new NotImplementedException();
        }

        public int UpdatePriceImp(List<pushPriceList> lstList)
        {
            throw new NotImplementedException();
        }

        public List<pushPriceImp> GetPriceImp(string storeCode, string changecode, string productCode, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }
    }
}
