/*
 * Serves the 百货自营 import through one ImpBLLHelper bound to bill table BHZYIMP and row table
 * BHZYIMPINFO, linked by BHZYIMPID. Writes stage, delete, check, pass or reject bills in the
 * helper's transactions. Reads list bills by creator, by supervisor scope or all at once, and list
 * rows by bill.
 */
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    public class BhzyImpBLL
    {
        private readonly ImpBLLHelper imp = new ImpBLLHelper(typeof(BhzyImpBLL), "BHZYIMP", "BHZYIMPINFO", "BHZYIMPID");

        public int InsBhzyImpInfo(List<ModBHZYImpInfo> lstInfo, ModBHZYImp modImp)
        {
            return imp.Stage(lstInfo, modImp);
        }

        public int DetBhzyImpInfo(string ID)
        {
            return imp.Delete(ID);
        }

        public int UpdateBhzyImpInfo(ModBHZYImpInfo modInfo)
        {
            return imp.UpdateChecked(modInfo);
        }

        public int UpdateBhzyImpInfo(List<MainProData> lstInfo, string ID, string opinion)
        {
            // IDs come only from elements that are ModBHZYImpInfo; with none left, no row changes
            // state, yet the bill is still set to ISCHECKED '1'.
            return imp.Pass(lstInfo.OfType<ModBHZYImpInfo>().Select(o => o.ID).ToList(), ID, opinion);
        }

        public int CheckUpdateBhzyImpInfo(string checkName, string ID, string opinion)
        {
            // Here checkName comes before ID, while the helper takes ID first; the arguments are
            // reordered on purpose.
            return imp.Reject(ID, checkName, opinion);
        }

        public List<ModBHZYImp> GetBhzyImp(string where)
        {
            // The page's where is appended right after "1 = 1", so it must be empty or begin with
            // a space and an AND clause.
            return imp.All<ModBHZYImp>(where);
        }

        public List<ModBHZYImp> GetBhzyImp(string where, string loginUser, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByCreator<ModBHZYImp>(where, loginUser, pageIndex, pageSize, out MaxPage);
        }

        public List<ModBHZYImp> ZhuGuanSelect(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByScope<ModBHZYImp>(where, counters, categoryCodes, false, pageIndex, pageSize, out MaxPage);
        }

        public List<ModBHZYImp> ZhuGuanCheckGetBhzyImp(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByScope<ModBHZYImp>(where, counters, categoryCodes, true, pageIndex, pageSize, out MaxPage);
        }

        public List<ModBHZYImpInfo> CheckGetBhzyImpInfo(string ID)
        {
            // No category filter and "-1" give every row of the bill, whatever its check state.
            return imp.Rows<ModBHZYImpInfo>(ID, "-1", null);
        }

        public List<ModBHZYImpInfo> CheckGetBhzyImpInfo(string ID, string checkState)
        {
            return imp.Rows<ModBHZYImpInfo>(ID, checkState, null);
        }
    }
}
