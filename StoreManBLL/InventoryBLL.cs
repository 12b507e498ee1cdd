/*
 * Saves, deletes and lists stock import documents in Inventory, with their lines in InventoryInfo
 * linked by InventoryCode. Saving and deleting put the header and line statements into one
 * DbHelper.ExecuteAll transaction. Both listings filter on the creating user and, when given, on
 * counter and supplier. Where builds the SQL condition and Args its matching parameters. Failures
 * are logged and turned into false or an empty list.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// 库存导入单（表 Inventory，明细 InventoryInfo）
    /// </summary>
    public class InventoryBLL
    {
        /// <summary>
        /// Shared by both listings, so they map the same fields into ModInventory.
        /// </summary>
        private const string Columns = "SELECT InventoryCode, supplierCode, supplierName, StoreCode, counterCode, counterName, IsAmount, CreateUser, CreateDate FROM Inventory";

        /// <summary>
        /// 保存库存单及其全部明细（含校验未通过的行），全部成功或全部不存
        /// </summary>
        public bool InsertInventory(ModInventory modInv, List<ModInventoryInfo> lstInfo)
        {
            try
            {
                List<KeyValuePair<string, object>> sqls = new List<KeyValuePair<string, object>>();
                // The header goes first, then every line with the same SQL; each model object
                // supplies its own @names.
                sqls.Add(new KeyValuePair<string, object>("INSERT INTO Inventory (InventoryCode, supplierCode, supplierName, StoreCode, counterCode, counterName, IsAmount, CreateUser, CreateDate)"
                    + " VALUES (@InventoryCode, @supplierCode, @supplierName, @StoreCode, @counterCode, @counterName, @IsAmount, @CreateUser, @CreateDate)", modInv));
                foreach (ModInventoryInfo info in lstInfo)
                {
                    sqls.Add(new KeyValuePair<string, object>("INSERT INTO InventoryInfo (ID, InventoryCode, brandCode, brandName, ERPproductCode, supplierIntProdCode, productNum, colorCode, marketPrice, sizeCode, Inventory, StateName, isState)"
                        + " VALUES (@ID, @InventoryCode, @brandCode, @brandName, @ERPproductCode, @supplierIntProdCode, @productNum, @colorCode, @marketPrice, @sizeCode, @Inventory, @StateName, @isState)", info));
                }
                DbHelper.ExecuteAll(sqls);
                // True after the commit whatever the row counts were. Any failed insert rolls
                // everything back and returns false.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存数据保存失败！原因：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 删除库存单及其明细
        /// </summary>
        public bool DetInventory(string InventoryCode)
        {
            try
            {
                // Lines are deleted before the header within one transaction; no matching code
                // still counts as success.
                DbHelper.ExecuteAll(new List<KeyValuePair<string, object>>
                {
                    new KeyValuePair<string, object>("DELETE FROM InventoryInfo WHERE InventoryCode=@InventoryCode", new { InventoryCode }),
                    new KeyValuePair<string, object>("DELETE FROM Inventory WHERE InventoryCode=@InventoryCode", new { InventoryCode })
                });
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存数据删除失败！原因：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 当前用户导入的库存单（专柜、供应商为空时不过滤），新的在前
        /// </summary>
        public List<ModInventory> GetInventory(ModInventory modInv, string loginUser)
        {
            try
            {
                // skip and take are 0 here and unused, since this query has no LIMIT.
                return DbHelper.Query<ModInventory>(Columns + Where(modInv) + " ORDER BY CreateDate DESC, InventoryCode", Args(modInv, loginUser, 0, 0));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存数据查询失败！原因：" + ex.Message);
                return new List<ModInventory>();
            }
        }

        /// <summary>
        /// 同上，一页（pageIndex 从 1 起），MaxPage = 总页数
        /// </summary>
        public List<ModInventory> GetInventory(ModInventory modInv, string loginUser, int pageIndex, int pageSize, ref int MaxPage)
        {
            try
            {
                // Page 2 at 20 per page gives skip 20. The same parameter object serves both the
                // count and the page query.
                object args = Args(modInv, loginUser, (pageIndex - 1) * pageSize, pageSize);
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM Inventory" + Where(modInv), args));
                // pageSize must be positive: with 0 this division throws, and the catch returns an
                // empty list with MaxPage left as the caller passed it. For example, 41 documents
                // at 20 per page give 3 pages.
                MaxPage = Math.Max(1, (count + pageSize - 1) / pageSize);
                // InventoryCode after CreateDate fixes the order of equal dates, keeping pages
                // stable.
                return DbHelper.Query<ModInventory>(Columns + Where(modInv) + " ORDER BY CreateDate DESC, InventoryCode LIMIT @skip, @take", args);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "库存数据查询失败！原因：" + ex.Message);
                return new List<ModInventory>();
            }
        }

        private static string Where(ModInventory modInv)
        {
            // Where and Args read the same two fields, so every filter in the SQL has its
            // parameter. An empty field adds no filter; its parameter is still sent but unused.
            return " WHERE CreateUser=@loginUser"
                + (string.IsNullOrEmpty(modInv.counterCode) ? "" : " AND counterCode=@counterCode")
                + (string.IsNullOrEmpty(modInv.supplierCode) ? "" : " AND supplierCode=@supplierCode");
        }

        private static object Args(ModInventory modInv, string loginUser, int skip, int take)
        {
            return new { loginUser, modInv.counterCode, modInv.supplierCode, skip, take };
        }
    }
}
