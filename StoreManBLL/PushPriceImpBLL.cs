/*
 * Keeps single-item price-change rows in table pushPriceImp: imported rows are inserted, each
 * row's isState and stateName can be written back, rows sent to MQ are marked "MQ", and
 * GetPriceImp pages a store's rows. The two UpdatePriceImp overloads differ by list type:
 * pushPriceImp rows carry their own state, while pushPriceList rows supply only guids. Each method
 * logs and swallows exceptions.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    public class PushPriceImpBLL
    {
        private const string Columns = "guid, action_code, action_date, changecode, applicationNumber, procurementPersonnelNumber, storecode, bdate, edate, salepricereason, action_persion, sitecode, isState, stateName, supplierprodcode, productName, brandName, productNum, colorName, sizeName, oldPrice, zsprice, waers, matnr";

        /// <summary>
        /// 保存导入的变价行，返回保存的行数
        /// </summary>
        public int InsertPriceImp(List<pushPriceImp> lstImp)
        {
            try
            {
                // Putting @ before each column name turns "guid, action_code, ..." into "@guid,
                // @action_code, ...", so each row's properties fill the values by name.
                string sql = "INSERT INTO pushPriceImp (" + Columns + ") VALUES (@" + Columns.Replace(", ", ", @") + ")";
                return DbHelper.ExecuteAll(lstImp.Select(o => new KeyValuePair<string, object>(sql, o)));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "InsertPriceImp: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 校验后按guid写回状态
        /// </summary>
        public int UpdatePriceImp(List<pushPriceImp> lstImp)
        {
            try
            {
                // Runs one UPDATE per row, keyed by guid and using that row's own state;
                // ExecuteAll's count is returned.
                return DbHelper.ExecuteAll(lstImp.Select(o => new KeyValuePair<string, object>(
                    "UPDATE pushPriceImp SET isState = @isState, stateName = @stateName WHERE guid = @guid", new { o.isState, o.stateName, o.guid })));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdatePriceImp: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 发送到MQ的行标记为"MQ"
        /// </summary>
        public int UpdatePriceImp(List<pushPriceList> lstList)
        {
            try
            {
                // All guids go in one statement as a list parameter for IN, setting the fixed
                // state "MQ" / 数据已提交.
                return DbHelper.Execute("UPDATE pushPriceImp SET isState = 'MQ', stateName = '数据已提交' WHERE guid IN @guids",
                    new { guids = lstList.Select(o => o.guid).ToList() });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdatePriceImp(MQ): " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 商品变价查询：门店的变价行，变价单号、商品编码为空时不过滤
        /// </summary>
        public List<pushPriceImp> GetPriceImp(string storeCode, string changecode, string productCode, int pageIndex, int pageSize, ref int MaxPage)
        {
            MaxPage = 1;
            try
            {
                string where = " WHERE storecode = @storeCode";
                if (!string.IsNullOrEmpty(changecode))
                    where += " AND changecode = @changecode";
                if (!string.IsNullOrEmpty(productCode))
                    where += " AND supplierprodcode = @productCode";
                // The count and the page query use the same WHERE. For example, 0 rows still give
                // MaxPage 1, and 20 rows at pageSize 20 give (20 + 19) / 20 = 1.
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM pushPriceImp" + where, new { storeCode, changecode, productCode }));
                MaxPage = Math.Max(1, (count + pageSize - 1) / pageSize);
                // productCode is matched against supplierprodcode. pageIndex 2 with pageSize 50
                // skips 50 rows.
                return DbHelper.Query<pushPriceImp>("SELECT " + Columns + " FROM pushPriceImp" + where + " ORDER BY action_date DESC, id LIMIT @skip, @pageSize",
                    new { storeCode, changecode, productCode, skip = (pageIndex - 1) * pageSize, pageSize });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPriceImp: " + ex.Message);
                return new List<pushPriceImp>();
            }
        }
    }
}
