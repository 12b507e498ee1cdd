/*
 * Serves the supermarket import through one ImpBLLHelper bound to bill table CSIMP and row table
 * CSIMPINFO, linked by CsImpID. It also writes back the results returned for sent rows. That
 * write-back runs its own UPDATE per result inside a single DbHelper.ExecuteAll transaction. Every
 * other call goes to the shared helper.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    public class CsImpBLL
    {
        /// <summary>
        /// The link column is spelt CsImpID here; it goes into the SQL text unchanged.
        /// </summary>
        private readonly ImpBLLHelper imp = new ImpBLLHelper(typeof(CsImpBLL), "CSIMP", "CSIMPINFO", "CsImpID");

        public int InsCsImpInfo(List<ModCSImpInfo> lstInfo, ModCSImp modImp)
        {
            return imp.Stage(lstInfo, modImp);
        }

        public int DetCsImpInfo(string ID)
        {
            return imp.Delete(ID);
        }

        public int UpdateCsImpInfo(ModCSImpInfo modInfo)
        {
            return imp.UpdateChecked(modInfo);
        }

        // 商品中心的处理结果：lineNumber 即行 ID，messageCode 为新状态，messageName 为状态名称
        public int UpdateCsImpInfo(List<MainProData_Return> lstReturn)
        {
            try
            {
                // Each result object is the parameter object of its own UPDATE, so its
                // messageCode, messageName and lineNumber properties fill the @names. One failure
                // rolls back every update and returns 0. Otherwise the result is the total
                // affected; for example, 3 results each matching one row give 3. An empty list
                // commits nothing and gives 0.
                return DbHelper.ExecuteAll(lstReturn.Select(o => new KeyValuePair<string, object>("UPDATE CSIMPINFO SET isState = @messageCode, stateName = @messageName WHERE ID = @lineNumber", o)));
            }
            catch (Exception ex)
            {
                // Logged under CsImpBLL with this method's name.
                imp.Log("UpdateCsImpInfo", ex);
                return 0;
            }
        }

        public int UpdateCsImpInfo(List<MainProData> lstInfo, string ID, string opinion)
        {
            // IDs come only from elements that are ModCSImpInfo; an empty ID list moves no row to
            // MQ but still marks the bill passed.
            return imp.Pass(lstInfo.OfType<ModCSImpInfo>().Select(o => o.ID).ToList(), ID, opinion);
        }

        public int CheckUpdateCsImpInfo(string checkName, string ID, string opinion)
        {
            // checkName and ID arrive in the opposite order from the helper's parameters.
            return imp.Reject(ID, checkName, opinion);
        }

        public List<ModCSImp> GetCsImp(string where, string loginUser)
        {
            // pageSize 0 turns paging off, so every bill of the user comes back.
            return imp.ByCreator<ModCSImp>(where, loginUser, 1, 0, out _);
        }

        public List<ModCSImp> GetCsImp(string where, string loginUser, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByCreator<ModCSImp>(where, loginUser, pageIndex, pageSize, out MaxPage);
        }

        public List<ModCSImp> ZhuGuanSelect(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByScope<ModCSImp>(where, counters, categoryCodes, false, pageIndex, pageSize, out MaxPage);
        }

        public List<ModCSImp> ZhuGuanCheckGetCsImp(string where, List<RoleUacCounter> counters, List<string> categoryCodes, int pageIndex, int pageSize, ref int MaxPage)
        {
            return imp.ByScope<ModCSImp>(where, counters, categoryCodes, true, pageIndex, pageSize, out MaxPage);
        }

        public List<ModCSImpInfo> GetCsImpInfoCheck(string ID, string checkState)
        {
            return imp.Rows<ModCSImpInfo>(ID, checkState, null);
        }
    }
}
