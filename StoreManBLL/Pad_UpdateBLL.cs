using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class Pad_UpdateBLL
    {
        public List<ModPad_Update> GetPad_Update()
        {
            throw new NotImplementedException();
        }

        public bool InsertPad_Update(ModPad_Update modUpd)
        {
            throw new NotImplementedException();
        }

        public bool UpdatePad_Update_State(ModPad_Update modUpd)
        {
            throw new NotImplementedException();
        }
    }
}
