/*
 * Writes and reads the stock-change log in table StockTypeUpdate, where column type separates a
 * location move ('0') from a stock count ('1'). Each writer gives every row a fresh Guid ID,
 * stamps all rows of one call with the same createDate, and passes all the inserts to
 * DbHelper.ExecuteAll together. Log rows carry only a productCode, so the reader first collects
 * matching product codes from the stock service through WebServiceBLL. It then counts and pages
 * the log rows for those codes. Failures are logged and give 0 or an empty list.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace StoreManBLL
{
    /// <summary>
    /// 库位管理（type "0"）和库存盘点（type "1"）记录（表 StockTypeUpdate）
    /// </summary>
    public class StockTypeUpdateBLL
    {
        /// <summary>
        /// 库位转移：每笔转移一条，记源库存行（渠道、各区库存）、转移数量（inventoryNum）、源/目标库位和目标渠道
        /// </summary>
        public int InsStockTypeUpdate(ModGetInventory_Date modInv, List<ModInv_KW_Update_FZ> lstMove, string loginUser)
        {
            try
            {
                // Taken once so every row of this move shares one timestamp.
                DateTime now = DateTime.Now;
                string sql = "INSERT INTO StockTypeUpdate (ID, type, channelSid, channelName, productCode, saleStock, edefectiveStock, returnStock, lockedStock, inventoryNum,"
                    + " stockTypeSid, stockTypeName, newStockType, newStockTypeName, newChannelSid, newChannelName, createUser, createDate)"
                    + " VALUES (@ID, '0', @channelSid, @channelName, @productCode, @saleStock, @edefectiveStock, @returnStock, @lockedStock, @inventoryNum,"
                    + " @stockTypeSid, @stockTypeName, @newStockType, @newStockTypeName, @newChannelSid, @newChannelName, @createUser, @createDate)";
                // Builds one INSERT per entry of lstMove. The source fields repeat modInv on every
                // row, while the quantity (proSum) and the target location and channel come from
                // the entry. A null lstMove throws here, inside the try, and returns 0.
                return DbHelper.ExecuteAll(lstMove.Select(o => new KeyValuePair<string, object>(sql, new
                {
                    ID = Guid.NewGuid().ToString(), modInv.channelSid, modInv.channelName, modInv.productCode, modInv.saleStock, modInv.edefectiveStock, modInv.returnStock, modInv.lockedStock,
                    inventoryNum = o.proSum, o.stockTypeSid, o.stockTypeName, o.newStockType, o.newStockTypeName, newChannelSid = o.channelSid, newChannelName = o.channelName, createUser = loginUser, createDate = now
                })).ToList());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库位转移记录保存失败！原因：" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 库存盘点：每行一条，inventoryNum 为盘点数
        /// </summary>
        public int InsStockTypeUpdate_KCPD(List<ModGetInventory_Date> lstInv, string loginUser)
        {
            try
            {
                DateTime now = DateTime.Now;
                string sql = "INSERT INTO StockTypeUpdate (ID, type, channelSid, channelName, productCode, saleStock, edefectiveStock, returnStock, lockedStock, inventoryNum, createUser, createDate)"
                    + " VALUES (@ID, '1', @channelSid, @channelName, @productCode, @saleStock, @edefectiveStock, @returnStock, @lockedStock, @inventoryNum, @createUser, @createDate)";
                // Each counted row stands alone, so every stock field and inventoryNum come from
                // the same item, and the target columns are not written.
                return DbHelper.ExecuteAll(lstInv.Select(o => new KeyValuePair<string, object>(sql, new
                {
                    ID = Guid.NewGuid().ToString(), o.channelSid, o.channelName, o.productCode, o.saleStock, o.edefectiveStock, o.returnStock, o.lockedStock, o.inventoryNum, createUser = loginUser, createDate = now
                })).ToList());
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存盘点保存失败！原因：" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 盘点（type "1"）或库位转移（type "0"）记录，createDate ≤ 创建时间 < createEndDate，一页（pageIndex 从 1 起），MaxPage = 总页数。
        /// 记录只有商品编码，门店、供应商、款号、颜色、尺码、品牌、SKU、商品编码按库存服务（GetStockURL）查出的商品过滤；渠道按记录过滤，空为全部。
        /// </summary>
        public List<ModGetInventory_Date> GetStockTypeUpdate_KCPD(ModGetInventory_Input input, string type, int pageIndex, int pageSize, ref int MaxPage)
        {
            try
            {
                List<string> codes = new List<string>();
                WebServiceBLL wsBll = new WebServiceBLL();
                // Only the product filters are copied; channel and dates are applied later to the
                // log table, not sent to the service.
                ModGetInventory_Input filter = new ModGetInventory_Input
                {
                    storeCode = input.storeCode, supplierCode = input.supplierCode, modelCode = input.modelCode, colorCode = input.colorCode, stanCode = input.stanCode,
                    brandGroupCode = input.brandGroupCode, productCode = input.productCode, skuCode = input.skuCode
                };
                // pages starts at 1 and is reset from every reply, so the loop runs to the last
                // page the service reports: a reply with pages 3 means calls for pages 1, 2 and 3.
                // A failed call returns the one-page empty default, which ends the loop.
                for (int page = 1, pages = 1; page <= pages; page++)
                {
                    filter.currentPage = page;
                    ModGetInventory_KCPD_Result res = wsBll.GetModProduct_KWGL_Limit(ConfigurationManager.AppSettings["GetStockURL"], filter);
                    codes.AddRange(res.data.list.Select(o => o.productCode));
                    pages = res.data.pages;
                }

                // The channel condition is added only when channelSid is given; args always
                // carries the value, and it goes unused otherwise.
                string where = " FROM StockTypeUpdate WHERE type=@type AND productCode IN @codes AND createDate>=@createDate AND createDate<@createEndDate"
                    + (string.IsNullOrEmpty(input.channelSid) ? "" : " AND channelSid=@channelSid");
                object args = new { type, codes = codes.Distinct().ToList(), input.createDate, input.createEndDate, input.channelSid, skip = (pageIndex - 1) * pageSize, take = pageSize };
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*)" + where, args));
                // Ceiling division with a floor of 1: 45 rows at pageSize 20 give (45+19)/20 = 3,
                // and 0 rows give 1. A pageSize of 0 throws here, is logged, and leaves MaxPage as
                // passed in.
                MaxPage = Math.Max(1, (count + pageSize - 1) / pageSize);
                // ID follows createDate in the sort because rows from one insert share createDate;
                // without it, LIMIT could repeat or skip such rows between pages.
                return DbHelper.Query<ModGetInventory_Date>("SELECT channelSid, channelName, productCode, saleStock, edefectiveStock, returnStock, lockedStock, inventoryNum"
                    + where + " ORDER BY createDate DESC, ID LIMIT @skip, @take", args);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存盘点/库位转移记录查询失败！原因：" + ex.Message);
                return new List<ModGetInventory_Date>();
            }
        }
    }
}
