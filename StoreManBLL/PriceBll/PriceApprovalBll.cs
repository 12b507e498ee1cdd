/*
 * Reads and records approvals of imported price changes in table pushPriceImp. GetPriceImp lists a
 * store's rows within an import-time range, and SavePriceApprovalInfo writes one approval onto all
 * rows of an application. Both log and swallow exceptions, returning an empty list or false.
 */
using DataHelper;
using StoreModel.PriceModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL.PriceBll
{
    public class PriceApprovalBll
    {
        /// <summary>
        /// 商品变价审核查询：门店在导入时间段内的变价行及其审批。申请人即导入人 action_persion；
        /// 导购版只看申请人自己的，主管版申请人为空时看全部；变价单号为空时不过滤
        /// </summary>
        public List<PriceApprovaModell> GetPriceImp(string minTime, string maxTime, string storeCode, string applicationNumber, string changeCode, bool isSupervisor)
        {
            try
            {
                string sql = "SELECT guid, action_code, action_date, changecode, applicationNumber, procurementPersonnelNumber, storecode, bdate, edate, salepricereason, action_persion, sitecode, isState, stateName, supplierprodcode, productName, brandName, productNum, colorName, sizeName, oldPrice, zsprice, waers, matnr, Approval_State, Approval_Comment, Approval_Time"
                    + " FROM pushPriceImp WHERE storecode = @storeCode AND action_date >= @minTime AND action_date <= @maxTime";
                // The applicant filter is skipped only for a supervisor with an empty
                // applicationNumber; a non-supervisor always gets it, even when applicationNumber
                // is empty.
                if (!isSupervisor || !string.IsNullOrEmpty(applicationNumber))
                    sql += " AND action_persion = @applicationNumber";
                if (!string.IsNullOrEmpty(changeCode))
                    sql += " AND changecode = @changeCode";
                // minTime and maxTime bound action_date inclusively at both ends.
                return DbHelper.Query<PriceApprovaModell>(sql + " ORDER BY action_date DESC, id", new { storeCode, minTime, maxTime, applicationNumber, changeCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPriceImp: " + ex.Message);
                return new List<PriceApprovaModell>();
            }
        }

        /// <summary>
        /// 保存审批结果到该申请（变价单号 + 导入时间 + 门店 + 申请人，即 PriceSearch 分组的键）的所有行，并记审批时间
        /// </summary>
        public bool SavePriceApprovalInfo(PriceApprovaModellKeys keys)
        {
            try
            {
                // Approval_Time is the server's local time in the form "yyyy-MM-dd HH:mm:ss", and
                // the other values come from keys. action_date in keys must equal the stored value
                // exactly, since it is compared with =. True when at least one row matched all
                // four key columns.
                return DbHelper.Execute("UPDATE pushPriceImp SET Approval_State = @Approval_State, Approval_Person = @Approval_Person, Approval_Comment = @Approval_Comment, Approval_Time = @Approval_Time"
                    + " WHERE changecode = @changecode AND action_date = @action_date AND storecode = @storecode AND action_persion = @action_persion",
                    new { keys.Approval_State, keys.Approval_Person, keys.Approval_Comment, Approval_Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), keys.changecode, keys.action_date, keys.storecode, keys.action_persion }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "SavePriceApprovalInfo: " + ex.Message);
                return false;
            }
        }
    }
}
