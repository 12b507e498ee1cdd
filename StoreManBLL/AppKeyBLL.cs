using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class AppKeyBLL
    {
        public List<ModAppKey> GetAppKey()
        {
            throw new NotImplementedException();
        }
    }
}
