/*
 * Stores batch price-change rows in table pushBatchPriceImp, marks rows sent to MQ, pages a
 * store's rows and reads one row's results from pushPriceList_Return. The shared Columns list
 * drives both the insert and the page query, so each name in it is also read by name from the row
 * object as an insert parameter. Each method logs and swallows exceptions, returning 0 or an empty
 * list.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    public class PushBatchPriceImpBLL
    {
        private const string Columns = "guid, ACTION_CODE, ACTION_DATE, ACTION_PERSION, changecode, applicationNumber, procurementPersonnelNumber, storecode, bdate, edate, salepricereason, salepricetype, salepricetypeName, salepricevalue, categorycode, suppliercode, shoppecode, isState, stateName";

        /// <summary>
        /// 保存导入的批量变价行，返回保存的行数
        /// </summary>
        public int InsertBatchPriceImp(List<pushBatchPriceImp> lstImp)
        {
            try
            {
                // Builds the parameter list by putting @ before each column name: "guid,
                // ACTION_CODE, ..." becomes "@guid, @ACTION_CODE, ...", so the values are read
                // from each row object by name.
                string sql = "INSERT INTO pushBatchPriceImp (" + Columns + ") VALUES (@" + Columns.Replace(", ", ", @") + ")";
                // Each row gets its own insert statement, and all of them go in one ExecuteAll
                // call.
                return DbHelper.ExecuteAll(lstImp.Select(o => new KeyValuePair<string, object>(sql, o)));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "InsertBatchPriceImp: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 发送到MQ的行标记为"MQ"
        /// </summary>
        public int UpdateBatchPriceImp(List<pushBatchPriceList> lstList)
        {
            try
            {
                // The guid list is passed as one parameter for the IN clause, and Execute's count
                // is returned.
                return DbHelper.Execute("UPDATE pushBatchPriceImp SET isState = 'MQ', stateName = '数据已提交' WHERE guid IN @guids",
                    new { guids = lstList.Select(o => o.guid).ToList() });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdateBatchPriceImp: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 批量变价查询：门店的批量变价行，供应商、柜组为空时不过滤。
        /// PLBJQueryPage 把柜组编码同时传给 counterCode 和 categoryCode，柜组即行的 shoppecode，故只按 counterCode 过滤
        /// </summary>
        public List<pushBatchPriceImp> GetBatchPriceImp(string storeCode, string supplierCode, string counterCode, string categoryCode, int pageIndex, int pageSize, ref int MaxPage)
        {
            MaxPage = 1;
            try
            {
                string where = " WHERE storecode = @storeCode";
                if (!string.IsNullOrEmpty(supplierCode))
                    where += " AND suppliercode = @supplierCode";
                if (!string.IsNullOrEmpty(counterCode))
                    where += " AND shoppecode = @counterCode";
                // The count uses the same WHERE as the page query, keeping MaxPage consistent with
                // it. Example: 41 rows at pageSize 20 give (41 + 19) / 20 = 3 pages.
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM pushBatchPriceImp" + where, new { storeCode, supplierCode, counterCode }));
                MaxPage = Math.Max(1, (count + pageSize - 1) / pageSize);
                // pageIndex is 1-based, so page 1 skips 0 rows.
                return DbHelper.Query<pushBatchPriceImp>("SELECT " + Columns + " FROM pushBatchPriceImp" + where + " ORDER BY ACTION_DATE DESC, id LIMIT @skip, @pageSize",
                    new { storeCode, supplierCode, counterCode, skip = (pageIndex - 1) * pageSize, pageSize });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetBatchPriceImp: " + ex.Message);
                return new List<pushBatchPriceImp>();
            }
        }

        /// <summary>
        /// 一行批量变价的处理结果（回调按guid写入）
        /// </summary>
        public List<pushPriceList_Return> GetBatchPriceImp_Result(string guid)
        {
            try
            {
                // A guid with no results yet gives an empty list.
                return DbHelper.Query<pushPriceList_Return>("SELECT resultcode FROM pushPriceList_Return WHERE guid = @guid ORDER BY id", new { guid });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetBatchPriceImp_Result: " + ex.Message);
                return new List<pushPriceList_Return>();
            }
        }
    }
}
