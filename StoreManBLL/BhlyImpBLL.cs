using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class BhlyImpBLL
    {
        public int InsBhlyImpInfo(List<ModBHLYImpInfo> lstInfo, ModBHLYImp modImp)
        {
            throw new NotImplementedException();
        }

        public int DetBhlyImpInfo(string ID)
        {
            throw new NotImplementedException();
        }

        public int UpdateBhlyImpInfo(ModBHLYImpInfo modInfo)
        {
            throw new NotImplementedException();
        }

        public int UpdateBhlyImpInfo(List<MainProData> lstInfo, string ID, string opinion)
        {
            throw new NotImplementedException();
        }

        public int FailUpdateBhlyImpInfo(string ID, string checkName, string opinion)
        {
            throw new NotImplementedException();
        }

        public int GetAllCount(string ID)
        {
            throw new NotImplementedException();
        }

        public List<ModBHLYImp> GetBhlyImp(string where, string loginUser)
        {
            throw new NotImplementedException();
        }

        public List<ModBHLYImp> GetBhlyImp(string where, string loginUser, int pageIndex, int pageSize, out int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModBHLYImp> ZhuGuanSelect(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, out int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModBHLYImp> ZhuGuanGetBhlyImpCheck(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            throw new NotImplementedException();
        }

        public List<ModBHLYImpInfo> ZhuGuanGetBhlyImpInfoCheck(string ID, List<string> categoryCodes)
        {
            throw new NotImplementedException();
        }

        public List<ModBHLYImpInfo> CheckGetBhlyImpInfo(string ID, string checkState)
        {
            throw new NotImplementedException();
        }
    }
}
