using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class Pad_RegistrationBLL
    {
        public List<ModPad_Registration> GetPad_Registration()
        {
            throw new NotImplementedException();
        }

        public List<ModPad_Registration> GetPad_Registration(string isState, string userName, string padNum)
        {
            throw new NotImplementedException();
        }

        public List<ModPad_Registration> GetPad_Registration(string isState, string userName, string padNum, int pageIndex, int pageSize, out int MaxPage)
        {
            throw new NotImplementedException();
        }

        public bool InsertPad_Registration(ModPad_Registration modReg)
        {
            throw new NotImplementedException();
        }

        public bool UpdatePad_Registration(ModPad_Registration modReg)
        {
            throw new NotImplementedException();
        }

        public bool UpdatePad_Registration_State(ModPad_Registration modReg)
        {
            throw new NotImplementedException();
        }

        public int VaildPadNum(string userCode, string padEquipment)
        {
            throw new NotImplementedException();
        }
    }
}
