using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class PadCashierConfigBLL
    {
        public List<ModPadCashierConfig> GetPadCashierConfig(PadCashierConfigInput input, out int MaxPage)
        {
            throw new NotImplementedException();
        }

        public bool UpdatePadCashierConfig(ModPadCashierConfig modConfig)
        {
            throw new NotImplementedException();
        }
    }
}
