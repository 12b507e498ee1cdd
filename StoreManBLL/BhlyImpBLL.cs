/*
 * Serves the 百货联营 import by passing each call to one ImpBLLHelper bound to bill table BHLYIMP and
 * row table BHLYIMPINFO, whose BHLYIMPID column holds the bill ID. Staging, deleting, checking,
 * passing and rejecting write through that helper. The listings read bills by creator or by a
 * supervisor's counters and category codes, and read rows by bill. The helper logs errors under
 * this type and returns -1, 0 or an empty list instead of throwing.
 */
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    public class BhlyImpBLL
    {
        /// <summary>
        /// These three names are spliced into the helper's SQL text as they stand, so they must
        /// match the schema exactly.
        /// </summary>
        private readonly ImpBLLHelper imp = new ImpBLLHelper(typeof(BhlyImpBLL), "BHLYIMP", "BHLYIMPINFO", "BHLYIMPID");

        public int InsBhlyImpInfo(List<ModBHLYImpInfo> lstInfo, ModBHLYImp modImp)
        {
            return imp.Stage(lstInfo, modImp);
        }

        public int DetBhlyImpInfo(string ID)
        {
            return imp.Delete(ID);
        }

        public int UpdateBhlyImpInfo(ModBHLYImpInfo modInfo)
        {
            return imp.UpdateChecked(modInfo);
        }

        public int UpdateBhlyImpInfo(List<MainProData> lstInfo, string ID, string opinion)
        {
            // Only elements that are ModBHLYImpInfo give their IDs; other elements are dropped. If
            // no ID remains, the IN list becomes (NULL), so no row moves to MQ, but the bill is
            // still marked passed.
            return imp.Pass(lstInfo.OfType<ModBHLYImpInfo>().Select(o => o.ID).ToList(), ID, opinion);
        }

        public int FailUpdateBhlyImpInfo(string ID, string checkName, string opinion)
        {
            return imp.Reject(ID, checkName, opinion);
        }

        public int GetAllCount(string ID)
        {
            return imp.Count(ID);
        }

        public List<ModBHLYImp> GetBhlyImp(string where, string loginUser)
        {
            // pageIndex 1 with pageSize 0 makes the helper skip counting and LIMIT and return
            // every bill of the user; the page count is thrown away.
            return imp.ByCreator<ModBHLYImp>(where, loginUser, 1, 0, out _);
        }

        public List<ModBHLYImp> GetBhlyImp(string where, string loginUser, int pageIndex, int pageSize, out int MaxPage)
        {
            return imp.ByCreator<ModBHLYImp>(where, loginUser, pageIndex, pageSize, out MaxPage);
        }

        public List<ModBHLYImp> ZhuGuanSelect(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, out int MaxPage)
        {
            return imp.ByScope<ModBHLYImp>(where, counters, categoryCodes, false, pageIndex, pageSize, out MaxPage);
        }

        public List<ModBHLYImp> ZhuGuanGetBhlyImpCheck(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByScope<ModBHLYImp>(where, counters, categoryCodes, true, pageIndex, pageSize, out MaxPage);
        }

        public List<ModBHLYImpInfo> ZhuGuanGetBhlyImpInfoCheck(string ID, List<string> categoryCodes)
        {
            // Rows reads a null category list as no filter, so this guard is what gives an
            // unauthorised supervisor nothing instead of every row.
            if (categoryCodes == null)
                return new List<ModBHLYImpInfo>();
            // "-1" returns the rows whatever the bill's ISCHECKED is, limited to the given
            // management categories.
            return imp.Rows<ModBHLYImpInfo>(ID, "-1", categoryCodes);
        }

        public List<ModBHLYImpInfo> CheckGetBhlyImpInfo(string ID, string checkState)
        {
            return imp.Rows<ModBHLYImpInfo>(ID, checkState, null);
        }
    }
}
