using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class CsImpBLL
    {
        public int InsCsImpInfo(List<ModCSImpInfo> lstInfo, ModCSImp modImp)
        {
            throw new NotImplementedException();
        }

        public int DetCsImpInfo(string ID)
        {
            throw new NotImplementedException();
        }

        public int UpdateCsImpInfo(ModCSImpInfo modInfo)
        {
            throw new NotImplementedException();
        }

        public int UpdateCsImpInfo(List<MainProData_Return> lstReturn)
        {
            throw new NotImplementedException();
        }

        public int UpdateCsImpInfo(List<MainProData> lstInfo, string ID, string opinion)
        {
            throw new NotImplementedException();
        }

        public int CheckUpdateCsImpInfo(string checkName, string ID, string opinion)
        {
            throw new NotImplementedException();
        }

        public List<ModCSImp> GetCsImp(string where, string loginUser)
        {
            throw new NotImplementedException();
        }

        public List<ModCSImp> GetCsImp(string where, string loginUser, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModCSImp> ZhuGuanSelect(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModCSImp> ZhuGuanCheckGetCsImp(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModCSImpInfo> GetCsImpInfoCheck(string ID, string checkState)
        {
            throw new NotImplementedException();
        }
    }
}
