using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class Pad_EquipmentApplyBLL
    {
        public List<ModPad_EquipmentApply> GetPad_EquipmentApply(string storeCode, string counterCode)
        {
            throw new NotImplementedException();
        }

        public bool InsertPad_EquipmentApply(ModPad_EquipmentApply modApply)
        {
            throw new NotImplementedException();
        }
    }
}
