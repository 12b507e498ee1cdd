/*
 * Exercises stock import, stock-take and storage-location moves one layer below the windows,
 * replaying the pages' steps in their order. An import goes from the Excel file to Read, which
 * puts the header into a ModInventory and the rows into a DataTable. Rows then applies local
 * checks and a product lookup that may override a row's state, InventoryBLL.InsertInventory saves
 * the result, and Send pushes the passing rows and marks them. Stock-takes and moves are saved
 * through StockTypeUpdateBLL and read back with GetStockTypeUpdate_KCPD: type "1" returns counts
 * and "0" returns moves. NewProducts creates the products each test works on, so tests don't lean
 * on each other's data.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using StoreManBLL;
using StoreModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// 库存导入/查询, 库存盘点/查询, 库位管理/查询 below their windows: the Excel file through ExcelHelper, the rows
    /// built as the pages build them, then the BLL and WebServiceBLL in the pages' order, against the database and
    /// the stand-in services. Each test works on its own user and on products it creates (fresh model numbers).
    /// </summary>
    public class StockTests
    {
        /// <summary>
        /// xUnit builds a new StockTests for every test, so each test gets its own service and BLL
        /// objects.
        /// </summary>
        private readonly GetWSDate ws = new GetWSDate();
        private readonly WebServiceBLL wsBll = new WebServiceBLL();
        private readonly InventoryBLL inventoryBll = new InventoryBLL();
        private readonly InventoryInfoBLL invInfoBll = new InventoryInfoBLL();
        private readonly StockTypeUpdateBLL stockTpUBll = new StockTypeUpdateBLL();

        private static string Fresh(string prefix)
        {
            // The prefix is followed by ten upper-cased hex digits of a new GUID, so Fresh("U") is
            // eleven characters long and users and model numbers don't collide with earlier runs.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        private static string Day(int days)
        {
            return DateTime.Now.AddDays(days).ToString("yyyy-MM-dd");
        }

        // Products of one fresh model on counter C0101 (supplier G001, 联营 Z003), one per size, through the audited-import message.
        private List<ModGetInventory_Date> NewProducts(string model, int inventory, params string[] sizes)
        {
            // One import line per size, all with the same model, counter C0101 and supplier G001,
            // each with its own GUID line number. The cast lets the list be typed as the message's
            // MainProData list.
            List<MainProData> rows = sizes.Select(s => (MainProData)new ModBHLYImpInfo
            {
                lineNumber = Guid.NewGuid().ToString(), counterCode = "C0101", supplierCode = "G001", operateMode = "2", type = "0", processingType = "1",
                productNum = model, productName = "测试衬衫", colorCode = "RD", colorName = "红色", sizeCode = s, marketPrice = "199", inventory = inventory.ToString()
            }).ToList();
            // count has to match the number of rows in data. The URLs are built from the
            // MQCallBackService and PostProducts appSettings keys, so those must be set.
            SHeader header = new SHeader
            {
                bizType = "11", callbackUrl = "http://" + ConfigurationManager.AppSettings["MQCallBackService"] + "/store/callback.htm", createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                destCallType = 0, destUrl = "http://" + ConfigurationManager.AppSettings["PostProducts"] + "/validProduct/pullProductFromCalsazoPIS.htm", priority = "2", routeKey = "PIS",
                serviceID = "P012_01", sourceSysID = "P112", token = "", version = "1", count = rows.Count.ToString()
            };
            Assert.True(wsBll.SubmitProduct(new MainProDataToMQ { header = header, data = rows }));
            // The tests expect the products to be queryable by model right after submission, one
            // row per size, so callers that pass a single size can use Single().
            return Stock(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, modelCode = model });
        }

        // 查询 of KCPDPage / KWGLPage.
        private List<ModGetInventory_Date> Stock(ModGetInventory_Input input)
        {
            // Only data.list is returned and the response's paging is ignored, so callers ask for
            // page 1 and expect only a few rows.
            return ws.getProduct_KWGL(input).data.list;
        }

        // StockImportPage.ReadStockExcel: ExcelHelper.ReadExcelStock with twelve string columns.
        private DataTable Read(string path, ref ModInventory modInv)
        {
            // All twelve columns are read as text, so the inventory reaches Rows as a string and
            // is checked there with CheckHelper.IsNumber.
            List<NpoiDataType> types = Enumerable.Repeat(NpoiDataType.String, 12).ToList();
            // modInv gets the sheet's header fields, or is set to null when the file can't be read
            // as a workbook; see ReadExcelStock_FileThatIsNoWorkbook_GivesNoHeader.
            return new ExcelHelper().ReadExcelStock(path, 4, Path.GetFileName(path), types, ref modInv);
        }

        // StockImportPage.GetListInventory and CheckListInventory.
        private List<ModInventoryInfo> Rows(DataTable dt, ModInventory modInv)
        {
            List<ModInventoryInfo> lst = new List<ModInventoryInfo>();
            List<string> lstP = new List<string>();
            foreach (DataRow item in dt.Rows)
            {
                ModInventoryInfo info = new ModInventoryInfo
                {
                    InventoryCode = modInv.InventoryCode.Trim(), ID = Guid.NewGuid().ToString(), brandCode = item["c1"].ToString().Trim(), brandName = item["c2"].ToString().Trim(),
                    ERPproductCode = item["c3"].ToString().Trim(), supplierIntProdCode = item["c4"].ToString().Trim(), productNum = item["c5"].ToString().Trim(),
                    colorCode = item["c6"].ToString().Trim(), marketPrice = item["c7"].ToString().Trim(), sizeCode = item["c8"].ToString().Trim(), Inventory = item["c9"].ToString().Trim(),
                    StateName = "校验通过", isState = "0"
                };
                // The first row for a supplier SKU keeps state "0", and every later row with the
                // same SKU becomes "5".
                if (!lstP.Contains(info.supplierIntProdCode)) lstP.Add(info.supplierIntProdCode);
                else { info.StateName = "库存数据已存在"; info.isState = "5"; }
                // The checks run in order and each one overwrites the state set before it, so a
                // row that is a duplicate and also has a non-numeric inventory ends up as "1".
                if (!CheckHelper.IsNumber(info.Inventory.Trim())) { info.StateName = "库存格式不正确"; info.isState = "1"; }
                if (info.ERPproductCode.Equals("")) { info.StateName = "专柜商品编码为空"; info.isState = "2"; }
                // Rows without a product code or without an inventory are dropped here, so state
                // "2" never leaves this method. In the import test the line with an empty code
                // simply disappears, and five rows come back from six.
                if (info.ERPproductCode.Trim() != "" && info.Inventory.Trim() != "") lst.Add(info);
            }
            ModProduct_Res res = new ModProduct_Res();
            string err = "";
            // A single lookup covers all the kept product codes. err is not looked at: if res
            // comes back null or without products, every row becomes "3" through the guards below.
            wsBll.GetlistProductCodes(new ModProductCodes_Input { itemIds = lst.Select(o => o.ERPproductCode).ToList() }, ref res, ref err);
            foreach (ModInventoryInfo info in lst)
            {
                // This second pass overwrites what the first pass set. A row becomes "3" when its
                // code isn't among the returned products, and "4" when it is there but not with
                // industrySid "0" and operateMode "Z003". Otherwise the row keeps its earlier
                // state, which is why the repeated A1 line in the import test stays "5".
                if (res != null && res.products != null && res.products.Count > 0 && res.products.Where(o => o.productCode.Equals(info.ERPproductCode)).Count() > 0)
                {
                    if (res.products.Where(o => o.productCode.Equals(info.ERPproductCode) && o.industrySid.Equals("0") && o.operateMode.Equals("Z003")).Count() < 1)
                    { info.isState = "4"; info.StateName = "经营方式不是百货联营"; }
                }
                else { info.isState = "3"; info.StateName = "专柜商品不存在"; }
            }
            return lst;
        }

        // StockImportPage.StockToOMS and UpdateSupInfo: rows in "0" to the stock platform, accepted ones marked "MQ".
        private void Send(ModInventory modInv, List<ModInventoryInfo> lst)
        {
            // Only rows still in "0" are pushed, each with its row ID as guid so it can be matched
            // back to its row. IsAmount "是" gives type "ALL" and anything else gives "DELTA";
            // IsAmount must not be null because of the Trim.
            List<STOCK_REQ_DATA> data = lst.Where(o => o.isState == "0").Select(o => new STOCK_REQ_DATA
            {
                sku = o.supplierIntProdCode, supplyProductId = o.ERPproductCode, location = modInv.counterCode, locationOwnerId = modInv.StoreCode, inventory = o.Inventory,
                type = modInv.IsAmount.Trim().Equals("是") ? "ALL" : "DELTA", source = "ImportClient", operators = FirstLoadLst.LoginUser, guid = o.ID
            }).ToList();
            SHeader header = new SHeader
            {
                bizType = "14", callbackUrl = "http://" + ConfigurationManager.AppSettings["MQCallBackService"] + "/store/changestock/stock/stockInfoResult.htm",
                createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), destCallType = 0,
                destUrl = "http://" + ConfigurationManager.AppSettings["PostStock"] + "/stockImport/findStockImportFromPcm.htm",
                priority = "2", routeKey = "PIS", serviceID = "P012_10", sourceSysID = "P112", token = "", version = FirstLoadLst.version, count = data.Count.ToString()
            };
            // The stock is submitted before the local rows are updated. UpdateStockInfoState works
            // on rows already saved by InsertInventory and returns false for guids it can't find.
            Assert.True(wsBll.SubmitStock(new pushStockToMDERP { header = header, data = data }));
            Assert.True(invInfoBll.UpdateStockInfoState(data));
            foreach (STOCK_REQ_DATA item in data)
            {
                // Matching by ID with First() works because Rows gives every line a new GUID. The
                // in-memory rows are brought in line with what was stored, so the import test can
                // compare them with the saved rows.
                lst.Where(o => o.ID == item.guid).First().isState = "MQ";
                lst.Where(o => o.ID == item.guid).First().StateName = "数据已提交";
            }
        }

        private static ModInventoryInfo Line(string code, string sku, string inventory)
        {
            // A fixed import line in which only the product code, the supplier SKU and the
            // inventory vary.
            return new ModInventoryInfo { brandCode = "4001", brandName = "华美", ERPproductCode = code, supplierIntProdCode = sku, productNum = "HM1", colorCode = "RD", marketPrice = "199", sizeCode = "M", Inventory = inventory };
        }

        [Fact]
        public void StockImport_ReadCheckSaveSendAndQuery()
        {
            // LoginUser is a shared static, so it is saved here and put back in finally. A fresh
            // user makes this test's import the only one GetInventory finds.
            string user = FirstLoadLst.LoginUser;
            string path = Path.Combine(Path.GetTempPath(), Fresh("stock") + ".xlsx");
            try
            {
                FirstLoadLst.LoginUser = Fresh("U");
                string code = NewProducts(Fresh("K"), 0, "M").Single().productCode;
                ModInventory sheet = new ModInventory { supplierCode = "G001", supplierName = "华美服饰", StoreCode = "S001", counterCode = "C0101", IsAmount = "是" };
                // The six lines cover each check: a good line, a product with the wrong operating
                // mode, an unknown product, a repeat of SKU A1, a non-numeric inventory and an
                // empty code.
                Assert.True(new ExcelHelper().ExportEasyToSTOCK(path, sheet, new List<ModInventoryInfo>
                {
                    Line(code, "A1", "8"), Line("P000003", "A2", "2"), Line("P999999", "A3", "2"), Line(code, "A1", "3"), Line(code, "A4", "x"), Line("", "A5", "1")
                }));

                ModInventory modInv = new ModInventory();
                DataTable dt = Read(path, ref modInv);
                // CreateUser was not set on the exported sheet; it comes back as the current
                // LoginUser.
                Assert.Equal(new[] { "G001", "华美服饰", "S001", "C0101", "是", FirstLoadLst.LoginUser },
                    new[] { modInv.supplierCode, modInv.supplierName, modInv.StoreCode, modInv.counterCode, modInv.IsAmount, modInv.CreateUser });
                modInv.counterName = ws.getCounter(modInv.StoreCode, modInv.counterCode)[0].name;
                List<ModInventoryInfo> lst = Rows(dt, modInv);
                // Five states for six lines, in file order: A1 with 8 passes, P000003 has the
                // wrong mode, P999999 is unknown, the second A1 is a duplicate and "x" is not a
                // number.
                Assert.Equal(new[] { "0", "4", "3", "5", "1" }, lst.Select(o => o.isState));
                // The header and rows are saved before Send, because its UpdateStockInfoState
                // changes these saved rows.
                Assert.True(inventoryBll.InsertInventory(modInv, lst));

                Send(modInv, lst);
                string url = ConfigurationManager.AppSettings["GetInventoryNumbers"];
                // Only the passing A1 line was sent, with type ALL, so the total for the product
                // at C0101 is its 8. The 3 on the repeated A1 line never went out.
                Assert.Equal("8", wsBll.GetlistSumInventory(url, new List<ModChannelInventory_Input> { new ModChannelInventory_Input { locationId = "C0101", supplyProductId = code, source = "Import" } }).Single().inventory);

                int maxPage = 0;
                // An empty supplierCode means no supplier filter. With the fresh user this single
                // import fills one page of 20, so maxPage is 1.
                ModInventory saved = inventoryBll.GetInventory(new ModInventory { counterCode = "C0101", supplierCode = "" }, FirstLoadLst.LoginUser, 1, 20, ref maxPage).Single();
                Assert.Equal(1, maxPage);
                // The saved counterName is the name looked up through getCounter before the
                // insert.
                Assert.Equal(new[] { modInv.InventoryCode, "华美女装专柜", "G001", modInv.CreateDate }, new[] { saved.InventoryCode, saved.counterName, saved.supplierCode, saved.CreateDate });
                List<ModInventoryInfo> infos = invInfoBll.GetInventoryInfo(saved.InventoryCode);
                // Both sides are ordered by ID so the query's row order doesn't matter. This shows
                // that states, messages, codes and inventories were stored and updated exactly as
                // they are in memory.
                Assert.Equal(lst.OrderBy(o => o.ID).Select(o => o.ID + o.isState + o.StateName + o.ERPproductCode + o.Inventory),
                    infos.OrderBy(o => o.ID).Select(o => o.ID + o.isState + o.StateName + o.ERPproductCode + o.Inventory));
                Assert.Equal("数据已提交", infos.Single(o => o.isState == "MQ").StateName);
            }
            finally
            {
                FirstLoadLst.LoginUser = user;
                File.Delete(path);
            }
        }

        [Fact]
        public void ReadExcelStock_FileThatIsNoWorkbook_GivesNoHeader()
        {
            string path = Path.Combine(Path.GetTempPath(), Fresh("stock") + ".xlsx");
            try
            {
                File.WriteAllText(path, "not a workbook");
                ModInventory modInv = new ModInventory();
                Read(path, ref modInv);
                // A file that isn't a workbook doesn't make Read throw. It sets the header to
                // null, which callers have to check before using it.
                Assert.Null(modInv);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void InsertInventory_IsAllOrNothing_AndDetInventoryRemovesHeaderAndRows()
        {
            string user = Fresh("U");
            ModInventory modInv = new ModInventory { InventoryCode = Guid.NewGuid().ToString(), supplierCode = "G001", StoreCode = "S001", counterCode = "C0101", IsAmount = "否", CreateUser = user, CreateDate = "2024-03-01 10:00" };
            ModInventoryInfo row = Line("P000001", "A1", "1");
            row.InventoryCode = modInv.InventoryCode;
            row.ID = Guid.NewGuid().ToString();
            row.isState = "0";

            // The same row twice means a duplicate ID, and the insert fails. Neither the header
            // nor the first row is left behind, as the two empty queries show.
            Assert.False(inventoryBll.InsertInventory(modInv, new List<ModInventoryInfo> { row, row }));
            Assert.Empty(inventoryBll.GetInventory(new ModInventory(), user));
            Assert.Empty(invInfoBll.GetInventoryInfo(modInv.InventoryCode));

            Assert.True(inventoryBll.InsertInventory(modInv, new List<ModInventoryInfo> { row }));
            Assert.Single(invInfoBll.GetInventoryInfo(modInv.InventoryCode));
            // Deleting by InventoryCode removes the header and its rows together.
            Assert.True(inventoryBll.DetInventory(modInv.InventoryCode));
            Assert.Empty(inventoryBll.GetInventory(new ModInventory(), user));
            Assert.Empty(invInfoBll.GetInventoryInfo(modInv.InventoryCode));
            // With the rows gone there is nothing to update, so UpdateStockInfoState reports
            // false.
            Assert.False(invInfoBll.UpdateStockInfoState(new List<STOCK_REQ_DATA> { new STOCK_REQ_DATA { guid = row.ID } }));
        }

        [Fact]
        public void GetInventory_IsTheUsersImports_NewestFirst_FilteredAndPaged()
        {
            string user = Fresh("U");
            // Each entry holds a counter, a supplier and a CreateDate. The dates are out of
            // insertion order, so newest-first means codes[1] (03-03), then codes[2] (03-02), then
            // codes[0] (03-01).
            string[][] imports = { new[] { "C0101", "G001", "2024-03-01 10:00" }, new[] { "C0102", "G002", "2024-03-03 09:00" }, new[] { "C0101", "G001", "2024-03-02 11:30" } };
            List<string> codes = new List<string>();
            foreach (string[] imp in imports)
            {
                ModInventory modInv = new ModInventory { InventoryCode = Guid.NewGuid().ToString(), counterCode = imp[0], supplierCode = imp[1], StoreCode = "S001", IsAmount = "否", CreateUser = user, CreateDate = imp[2] };
                Assert.True(inventoryBll.InsertInventory(modInv, new List<ModInventoryInfo>()));
                codes.Add(modInv.InventoryCode);
            }
            // A newer import made by another user must not appear in this user's lists.
            Assert.True(inventoryBll.InsertInventory(new ModInventory { InventoryCode = Guid.NewGuid().ToString(), counterCode = "C0101", supplierCode = "G001", CreateUser = Fresh("U"), CreateDate = "2024-03-04 08:00" }, new List<ModInventoryInfo>()));

            int maxPage = 0;
            List<ModInventory> page1 = inventoryBll.GetInventory(new ModInventory { counterCode = "", supplierCode = "" }, user, 1, 2, ref maxPage);
            // Three imports at two per page give maxPage 2.
            Assert.Equal(2, maxPage);
            List<ModInventory> page2 = inventoryBll.GetInventory(new ModInventory { counterCode = "", supplierCode = "" }, user, 2, 2, ref maxPage);
            Assert.Equal(new[] { codes[1], codes[2], codes[0] }, page1.Concat(page2).Select(o => o.InventoryCode));
            // The overload without paging returns all of the user's imports in the same
            // newest-first order.
            Assert.Equal(new[] { codes[1], codes[2], codes[0] }, inventoryBll.GetInventory(new ModInventory(), user).Select(o => o.InventoryCode));

            Assert.Equal(new[] { codes[2], codes[0] }, inventoryBll.GetInventory(new ModInventory { counterCode = "C0101", supplierCode = "" }, user, 1, 20, ref maxPage).Select(o => o.InventoryCode));
            Assert.Equal(1, maxPage);
            Assert.Equal(new[] { codes[1] }, inventoryBll.GetInventory(new ModInventory { counterCode = "", supplierCode = "G002" }, user, 1, 20, ref maxPage).Select(o => o.InventoryCode));
            // Filters combine: the C0102 import only has supplier G002, so C0102 with G001 finds
            // nothing, and maxPage is still 1 for an empty result.
            Assert.Empty(inventoryBll.GetInventory(new ModInventory { counterCode = "C0102", supplierCode = "G001" }, user, 1, 20, ref maxPage));
            Assert.Equal(1, maxPage);
        }

        [Fact]
        public void StockTake_SavedAndQueriedByPage()
        {
            string model = Fresh("P");
            // Four sizes of one fresh model with stock 5 each, sorted by product code so the
            // indexes below always point at the same sizes.
            List<ModGetInventory_Date> rows = NewProducts(model, 5, "S", "M", "L", "XL").OrderBy(o => o.productCode).ToList();
            // rows[1] is not counted and is left out by the filter below, so three counts are
            // saved.
            rows[0].inventoryNum = 3; rows[2].inventoryNum = 5; rows[3].inventoryNum = 7;
            // KCPDPage.saveData: only counted rows.
            Assert.Equal(3, stockTpUBll.InsStockTypeUpdate_KCPD(rows.Where(o => o.inventoryNum > 0).ToList(), "tester"));

            // KCPDCXPage.getData, the end date one day on.
            ModGetInventory_Input input = new ModGetInventory_Input { modelCode = model, storeCode = "S001", supplierCode = "", colorCode = "", brandGroupCode = "", stanCode = "", createDate = Day(0), createEndDate = Day(1) };
            int maxPage = 0;
            // Type "1" returns stock-take records. Three records at two per page give maxPage 2
            // and a full first page.
            List<ModGetInventory_Date> page1 = stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 1, 2, ref maxPage);
            Assert.Equal(2, maxPage);
            Assert.Equal(2, page1.Count);
            List<ModGetInventory_Date> page2 = stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 2, 2, ref maxPage);
            // Each record carries the product's channel and stock figures as they were queried,
            // plus the counted number. Ordering by productCode makes the comparison independent of
            // the query's order.
            Assert.Equal(new[] { rows[0], rows[2], rows[3] }.Select(o => o.productCode + o.channelSid + o.channelName + o.saleStock + o.edefectiveStock + o.returnStock + o.lockedStock + o.inventoryNum),
                page1.Concat(page2).OrderBy(o => o.productCode).Select(o => o.productCode + o.channelSid + o.channelName + o.saleStock + o.edefectiveStock + o.returnStock + o.lockedStock + o.inventoryNum));

            input.stanCode = "XL";
            // stanCode filters by size, so only the XL count of 7 matches.
            Assert.Equal(7, stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 1, 20, ref maxPage).Single().inventoryNum);
            Assert.Equal(1, maxPage);
            input.stanCode = "";
            input.storeCode = "S002";
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 1, 20, ref maxPage));
            input.storeCode = "S001";
            // Type "0" returns location moves, and this model has none.
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "0", 1, 20, ref maxPage));
            input.createDate = Day(-1);
            input.createEndDate = Day(0);
            // A window from yesterday to today misses records made today, which is why the end
            // date above is Day(1). maxPage stays 1 even when nothing matches.
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 1, 20, ref maxPage));
            Assert.Equal(1, maxPage);
            input.createDate = Day(1);
            input.createEndDate = Day(2);
            // A window that starts tomorrow finds nothing either.
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 1, 20, ref maxPage));
        }

        // KCXXWindow.saveData: the local record, then the move itself.
        private bool Move(ModGetInventory_Date modInv, ModInv_KW_Update_FZ move, ref ModInv_KW_Update_Result result)
        {
            // The service message is rebuilt from the move, with proSum turned into a string and
            // fromSystem set to "PIS".
            List<ModInv_KW_Update> lst_upDate = new List<ModInv_KW_Update>
            {
                new ModInv_KW_Update { fromSystem = "PIS", stockTypeSid = move.stockTypeSid, shoppeProSid = move.shoppeProSid, channelSid = move.channelSid, newStockType = move.newStockType, proSum = move.proSum.ToString() }
            };
            // The local record is written before the service call, so it exists even when the move
            // is refused.
            Assert.Equal(1, stockTpUBll.InsStockTypeUpdate(modInv, new List<ModInv_KW_Update_FZ> { move }, "tester"));
            // The service call fills result, and when the move is refused its data.errorMsg
            // carries the reason.
            return wsBll.SubmitProductStock_KW(lst_upDate, ref result);
        }

        [Fact]
        public void LocationMove_RecordedAndQueried()
        {
            string code = NewProducts(Fresh("W"), 10, "M").Single().productCode;
            ModGetInventory_Date row = Stock(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, productCode = code }).Single();
            List<ModChannel> channels = ws.getChannel().data;
            ModInv_KW_Update_Result result = new ModInv_KW_Update_Result();

            // First tab: same channel, 合格区 to 不合格区; second tab: 合格区 to 合格区 of channel "2" (combo value = its code).
            Assert.True(Move(row, new ModInv_KW_Update_FZ { stockTypeSid = "1001", stockTypeName = "合格区", proSum = 3, newStockType = "1002", newStockTypeName = "不合格区", channelSid = row.channelSid, channelName = row.channelName, shoppeProSid = code }, ref result));
            // The first move takes 3 units from area 1001 to 1002 within the source channel,
            // leaving 7 saleable. This second move sends 2 more, still in 1001, to channel "2".
            ModChannel other = channels.Single(o => o.code == "2");
            Assert.True(Move(row, new ModInv_KW_Update_FZ { stockTypeSid = "1001", stockTypeName = "合格区", proSum = 2, newStockType = "1001", newStockTypeName = "合格区", channelSid = other.code, channelName = other.name, shoppeProSid = code }, ref result));
            List<ModGetInventory_Date> after = Stock(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, productCode = code });
            // The source channel's sid is "1". It keeps 5 saleable and 3 in edefectiveStock, and
            // channel "2" gets 2 saleable.
            Assert.Equal(new[] { "1:5/3", "2:2/0" }, after.OrderBy(o => o.channelSid).Select(o => o.channelSid + ":" + o.saleStock + "/" + o.edefectiveStock));

            // KWGLCXPage.getData: "" = all channels and suppliers.
            ModGetInventory_Input input = new ModGetInventory_Input { skuCode = "", storeCode = "S001", supplierCode = "", productCode = code, channelSid = "", createDate = Day(0), createEndDate = Day(1) };
            int maxPage = 0;
            // Type "0" lists the two moves recorded today for this product.
            List<ModGetInventory_Date> moves = stockTpUBll.GetStockTypeUpdate_KCPD(input, "0", 1, 20, ref maxPage);
            Assert.Equal(1, maxPage);
            Assert.Equal(new[] { 2, 3 }, moves.Select(o => o.inventoryNum).OrderBy(n => n));
            // Both records hold the source row as it was read before the moves: its channel and a
            // saleStock of 10, not the target channel or the stock left afterwards.
            Assert.All(moves, o => Assert.Equal(code + row.channelSid + row.channelName + "10", o.productCode + o.channelSid + o.channelName + o.saleStock));
            input.channelSid = row.channelSid;
            // The channel filter matches the recorded source channel, so both moves are found,
            // including the one into channel "2".
            Assert.Equal(2, stockTpUBll.GetStockTypeUpdate_KCPD(input, "0", 1, 20, ref maxPage).Count);
            input.channelSid = "3";
            // A channel with no recorded moves gives an empty list.
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "0", 1, 20, ref maxPage));
            input.channelSid = "";
            input.supplierCode = "G002";
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "0", 1, 20, ref maxPage));
            input.supplierCode = "";
            // Type "1" holds stock-takes, and there are none for this product.
            Assert.Empty(stockTpUBll.GetStockTypeUpdate_KCPD(input, "1", 1, 20, ref maxPage));
        }

        [Fact]
        public void LocationMove_ToTheSameChannelAndArea_IsRefused()
        {
            string code = NewProducts(Fresh("W"), 10, "M").Single().productCode;
            ModGetInventory_Date row = Stock(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, productCode = code }).Single();

            // KCXXWindow.addData refuses it when the target combo's value (a channel code, KWGLPage's list less the
            // placeholder) equals the row's channelSid: with these channels the source channel's code is its sid.
            List<ModChannel> lstChannel = new List<ModChannel> { new ModChannel { code = "", name = "<---全部渠道--->", sid = "" } };
            lstChannel.AddRange(ws.getChannel().data);
            // With the placeholder skipped, the channel whose sid is the row's channelSid has that
            // same value as its code. So the window's comparison of the combo value with
            // channelSid really compares the same channel.
            Assert.Equal(row.channelSid, lstChannel.Where(o => o.code != "").Single(o => o.sid == row.channelSid).code);

            // Sent anyway, the service refuses it (the only stock is in that channel) and the stock stays.
            ModInv_KW_Update_Result result = new ModInv_KW_Update_Result();
            // Move still asserts one local insert, so the record is written even though the
            // service refuses the move.
            Assert.False(Move(row, new ModInv_KW_Update_FZ { stockTypeSid = "1001", proSum = 2, newStockType = "1001", channelSid = row.channelSid, channelName = row.channelName, shoppeProSid = code }, ref result));
            Assert.False(string.IsNullOrEmpty(result.data.errorMsg));
            // After the refusal saleStock is unchanged at 10.
            Assert.Equal("10", Stock(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, productCode = code }).Single().saleStock);
        }
    }
}
