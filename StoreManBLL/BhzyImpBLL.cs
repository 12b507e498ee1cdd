using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class BhzyImpBLL
    {
        public int InsBhzyImpInfo(List<ModBHZYImpInfo> lstInfo, ModBHZYImp modImp)
        {
            throw new NotImplementedException();
        }

        public int DetBhzyImpInfo(string ID)
        {
            throw new NotImplementedException();
        }

        public int UpdateBhzyImpInfo(ModBHZYImpInfo modInfo)
        {
            throw new NotImplementedException();
        }

        public int UpdateBhzyImpInfo(List<MainProData> lstInfo, string ID, string opinion)
        {
            throw new NotImplementedException();
        }

        public int CheckUpdateBhzyImpInfo(string checkName, string ID, string opinion)
        {
            throw new NotImplementedException();
        }

        public List<ModBHZYImp> GetBhzyImp(string where)
        {
            throw new NotImplementedException();
        }

        public List<ModBHZYImp> GetBhzyImp(string where, string loginUser, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModBHZYImp> ZhuGuanSelect(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModBHZYImp> ZhuGuanCheckGetBhzyImp(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModBHZYImpInfo> CheckGetBhzyImpInfo(string ID)
        {
            throw new NotImplementedException();
        }

        public List<ModBHZYImpInfo> CheckGetBhzyImpInfo(string ID, string checkState)
        {
            throw new NotImplementedException();
        }
    }
}
