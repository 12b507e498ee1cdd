/*
 * Reads the lines of one stock document and marks lines that were sent as submitted in
 * InventoryInfo. Errors go to the log and come back as an empty list or false.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    /// <summary>
    /// 库存导入明细（表 InventoryInfo）
    /// </summary>
    public class InventoryInfoBLL
    {
        /// <summary>
        /// 一张库存单的明细
        /// </summary>
        public List<ModInventoryInfo> GetInventoryInfo(string InventoryCode)
        {
            try
            {
                // There is no ORDER BY, so lines come in whatever order the database returns.
                return DbHelper.Query<ModInventoryInfo>("SELECT ID, InventoryCode, brandCode, brandName, ERPproductCode, supplierIntProdCode, productNum, colorCode, marketPrice, sizeCode, Inventory, StateName, isState"
                    + " FROM InventoryInfo WHERE InventoryCode=@InventoryCode", new { InventoryCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存明细查询失败！原因：" + ex.Message);
                return new List<ModInventoryInfo>();
            }
        }

        /// <summary>
        /// 已发送的行（guid = 明细 ID）置为 MQ / 数据已提交
        /// </summary>
        public bool UpdateStockInfoState(List<STOCK_REQ_DATA> lstData)
        {
            try
            {
                // Each guid becomes one parameter of the IN list, so two guids give IN
                // (@ids0,@ids1). An empty list gives IN (NULL), changes nothing and returns false.
                // Otherwise the result is true when at least one row is reported.
                return DbHelper.Execute("UPDATE InventoryInfo SET isState='MQ', StateName='数据已提交' WHERE ID IN @ids", new { ids = lstData.Select(o => o.guid).ToList() }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存明细状态更新失败！原因：" + ex.Message);
                return false;
            }
        }
    }
}
