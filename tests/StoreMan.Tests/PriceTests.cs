/*
 * Runs the single-item and batch price-change flows below their pages. Each test writes .xls
 * sheets with NPOI to the temp folder, reads them back with ExcelHelper, builds import rows, saves
 * them, checks them against price limits and product data from the services, queries them, decides
 * them and submits them in chunks. The constructor sets the FirstLoadLst store to S001 and the
 * login user to a fresh code, because the helpers and BLL calls read these globals. Dispose puts
 * the captured values back and deletes the written files. Each instance gets its own change code,
 * so queries filtered by it see only that test's rows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using DataHelper;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StoreMan.Common;
using StoreManBLL;
using StoreManBLL.PriceBll;
using StoreModel;
using StoreModel.PriceModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// 商品变价 / 批量变价 below the pages (DYBJPage, DYBJQueryPage, PriceSearch, PriceApprovalWindow, PLBJPage,
    /// PLBJQueryPage): the .xls files are read with ExcelHelper, the rows built, saved, checked, queried and sent as
    /// the pages do, against the database and the stand-in services. Each test uses its own change code and user.
    /// </summary>
    public class PriceTests : IDisposable
    {
        private readonly ExcelHelper nh = new ExcelHelper();
        private readonly GetWSDate getWsDt = new GetWSDate();
        private readonly WebServiceBLL websBll = new WebServiceBLL();
        private readonly PushPriceImpBLL priceBll = new PushPriceImpBLL();
        private readonly PushBatchPriceImpBLL batchBll = new PushBatchPriceImpBLL();
        private readonly PriceApprovalBll approvalBll = new PriceApprovalBll();
        /// <summary>
        /// Paths of every sheet written by WriteXls, deleted in Dispose.
        /// </summary>
        private readonly List<string> files = new List<string>();
        /// <summary>
        /// A new change code for each test instance. It is written into every sheet header and used
        /// as the query filter.
        /// </summary>
        private readonly string changecode = Fresh("BJ");
        /// <summary>
        /// Field initializers run before the constructor body, so these fields hold the global
        /// values from before the test changed them.
        /// </summary>
        private readonly string storeCode = FirstLoadLst.StoreCode, loginUser = FirstLoadLst.LoginUser;
        /// <summary>
        /// A shared out/ref target for the paged queries. Each call overwrites it.
        /// </summary>
        private int maxPage;

        public PriceTests()
        {
            FirstLoadLst.StoreCode = "S001";
            FirstLoadLst.LoginUser = Fresh("U");
            // getProCount runs after the store and user are changed, and again in Dispose after
            // they are restored. Some tests assign proCount directly in between.
            FirstLoadLst.getProCount();
        }

        public void Dispose()
        {
            FirstLoadLst.StoreCode = storeCode;
            FirstLoadLst.LoginUser = loginUser;
            FirstLoadLst.getProCount();
            // Deletes every temp sheet this test wrote, through a method group passed to
            // List.ForEach.
            files.ForEach(File.Delete);
        }

        private static string Fresh(string prefix)
        {
            // The same scheme as PadTests.Fresh: the prefix plus 10 upper-case hex digits from a
            // GUID.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        private static string Future(int days)
        {
            // The date a given number of days ahead, in the yyyyMMdd.HHmmss form the sheets use
            // for the effective dates. Future(1) and Future(8) must pass VerificationStartTime in
            // ImportPrice.
            return DateTime.Now.AddDays(days).ToString("yyyyMMdd.HHmmss");
        }

        // An .xls with one sheet; a null cell is left out, a double is a numeric cell, anything else text.
        private string WriteXls(string sheetName, List<object[]> rows)
        {
            // HSSFWorkbook writes the older binary .xls format that ExcelHelper reads.
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(sheetName);
            for (int r = 0; r < rows.Count; r++)
            {
                // Entry r of the list becomes sheet row r, counted from zero, so the template
                // layouts below map directly to sheet rows.
                IRow row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++)
                {
                    // Only a boxed double becomes a numeric cell. For example, 299.0 is numeric
                    // and "299" is text, and ImportPrice reads both back as "299".
                    if (rows[r][c] is double) row.CreateCell(c).SetCellValue((double)rows[r][c]);
                    else if (rows[r][c] != null) row.CreateCell(c).SetCellValue(rows[r][c].ToString());
                }
            }
            // A unique name in the temp folder, so parallel or repeated runs do not overwrite each
            // other's files.
            string path = Path.Combine(Path.GetTempPath(), Fresh("price") + ".xls");
            // The using block closes the stream before ExcelHelper opens the file.
            using (FileStream fs = new FileStream(path, FileMode.Create)) workbook.Write(fs);
            files.Add(path);
            return path;
        }

        // The 单条变价 template: sheet 商品批量变价, header rows 1-3, column titles in row 5, data from row 6
        // (c0 序号, c1 商品编码, c2 名称, c3 品牌, c4 款号, c5 颜色, c6 尺码, c7 原价, c8 现价).
        private string PriceFile(string storeCode, params object[][] data)
        {
            // ImportPrice asserts that the store and dates are read back from this layout, and the
            // first test also checks the change code and buyer, so the cell positions in these
            // header rows matter.
            List<object[]> rows = new List<object[]>
            {
                new object[] { "商品变价" },
                new object[] { "变价单号", null, changecode, null, null, "申报单号", "SB01", "采购员", "CG01" },
                new object[] { "门店", null, storeCode, null, null, "生效始日", Future(1), "生效止日", Future(8) },
                new object[] { "变价原因", null, "季末促销" },
                new object[] { "明细" },
                new object[] { "序号", "商品编码", "商品名称", "品牌", "款号", "颜色", "尺码", "原价", "现价" }
            };
            // Data rows follow straight after the column-title row.
            rows.AddRange(data);
            return WriteXls("商品批量变价", rows);
        }

        private static object[] PriceRow(string code, object oldPrice, object price)
        {
            // Builds one detail row with fixed descriptive cells. The prices are objects, so a
            // test can pass a double (numeric cell), a string (text cell) or null (no cell).
            return new object[] { 1.0, code, "女式长袖衬衫", "华美", "HM2024001", "白色", "M", oldPrice, price };
        }

        private static List<NpoiDataType> Strings()
        {
            // One String type for each of the nine template columns.
            return Enumerable.Repeat(NpoiDataType.String, 9).ToList();
        }

        // DYBJPage.ExcelImp_Price: read, the header checks, GetListSupplierInfo's rows, InsertPriceImp.
        private List<pushPriceImp> ImportPrice(string path)
        {
            pushPriceImp priceImp = new pushPriceImp();
            // The header fields come back through the ref priceImp. The returned table has one
            // column per template column, named c0 to c8.
            DataTable dt = nh.ReadPriceExcel(path, 7, Path.GetFileName(path), Strings(), ref priceImp);
            Assert.NotNull(priceImp);
            // The store on the sheet must be the login store.
            Assert.Equal(FirstLoadLst.StoreCode, priceImp.storecode.Trim());
            // VerificationStartTime returns null when the start and end dates pass, and it is
            // checked with both flag values.
            Assert.Null(CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, true));
            Assert.Null(CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, false));

            // One action date for the whole import. SearchApproval groups on action_date, so the
            // rows of one import form one request.
            string actionDate = DateTime.Now.ToString("yyyyMMdd.HHmmss");
            List<pushPriceImp> rows = new List<pushPriceImp>();
            foreach (DataRow row in dt.Rows)
            {
                // Each row copies the trimmed header fields and gets a new guid. It starts at
                // isState "0" 待发送 and takes the item fields from c1 to c8.
                pushPriceImp lpri = new pushPriceImp
                {
                    guid = Guid.NewGuid().ToString(), action_code = "A", action_date = actionDate,
                    changecode = priceImp.changecode.Trim(), applicationNumber = priceImp.applicationNumber.Trim(),
                    procurementPersonnelNumber = priceImp.procurementPersonnelNumber.Trim(), storecode = priceImp.storecode.Trim(),
                    bdate = priceImp.bdate.Trim(), edate = priceImp.edate.Trim(), salepricereason = priceImp.salepricereason.Trim(),
                    action_persion = priceImp.action_persion.Trim(), sitecode = "", isState = "0", stateName = "待发送",
                    supplierprodcode = row["c1"].ToString().Trim(), productName = row["c2"].ToString().Trim(), brandName = row["c3"].ToString().Trim(),
                    productNum = row["c4"].ToString().Trim(), colorName = row["c5"].ToString().Trim(), sizeName = row["c6"].ToString().Trim(),
                    oldPrice = row["c7"].ToString().Trim(), zsprice = row["c8"].ToString().Trim(), waers = "RMB"
                };
                // Only rows with both the code and the new price empty are dropped. A row with
                // only a new price is kept with an empty code.
                if (lpri.supplierprodcode == "" && lpri.zsprice == "")
                    continue;
                rows.Add(lpri);
            }
            // InsertPriceImp returns how many rows it inserted, which must be all of them.
            Assert.Equal(rows.Count, priceBll.InsertPriceImp(rows));
            return rows;
        }

        // DYBJPage.checkDate and CheckListProduct on the services' replies, then UpdatePriceImp as in its finally.
        private void CheckPrice(List<pushPriceImp> rows)
        {
            // The store's price limits. The reply must report success as "true".
            ModPriceState limit = getWsDt.GetModPriceLimit(FirstLoadLst.StoreCode);
            Assert.Equal("true", limit.success.Trim());
            decimal upper, lower;
            // A limit that fails to parse stays 0.
            decimal.TryParse(limit.data.upper, out upper);
            decimal.TryParse(limit.data.lower, out lower);
            // Rows with no old price keep state "0" and are not checked. For example, P000004,
            // whose old-price cell is empty, stays "0".
            foreach (pushPriceImp item in rows.Where(o => o.oldPrice != ""))
            {
                // A price that is not a decimal number gives state "4". For example, a new price
                // of "2元" does.
                if (!CheckHelper.IsDecimalNumber(item.oldPrice) || !CheckHelper.IsDecimalNumber(item.zsprice)) { item.isState = "4"; continue; }
                decimal oldPrice = decimal.Parse(item.oldPrice), priceD = decimal.Parse(item.zsprice);
                // "2" means the new price is above old × (1 + upper), and "3" means it is below
                // old × lower; each applies only when that limit's status is "0". Otherwise the
                // state is "1". With upper 0.3 and lower 0.5 on an old price of 299: 400 > 388.7
                // gives 2, 149 < 149.5 gives 3, and 329 gives 1.
                item.isState = limit.data.upperStatus.Trim() == "0" && priceD > oldPrice * (1 + upper) ? "2"
                    : limit.data.lowerStatus.Trim() == "0" && priceD < oldPrice * lower ? "3" : "1";
            }
            // Only rows that passed the price checks are looked up as products.
            ModProductCodes_Input inpro = new ModProductCodes_Input { itemIds = rows.Where(o => o.isState == "1").Select(o => o.supplierprodcode).ToList() };
            ModProduct_Res pros = new ModProduct_Res();
            string error = "";
            websBll.GetlistProductCodes(inpro, ref pros, ref error);
            foreach (pushPriceImp item in rows.Where(o => o.isState == "1"))
            {
                // A code the service does not return gives "5". A code that is returned but
                // without industrySid "0" and operateMode "Z003" gives "6". P999999 and P000003
                // take these two states.
                if (!pros.products.Any(o => o.productCode == item.supplierprodcode)) item.isState = "5";
                else if (!pros.products.Any(o => o.productCode == item.supplierprodcode && o.industrySid == "0" && o.operateMode == "Z003")) item.isState = "6";
            }
            // The name is derived from the code, so queries can compare state and name together.
            rows.ForEach(o => o.stateName = "状态" + o.isState);
            // Stores the checked states. The count of updated rows must equal the row count.
            Assert.Equal(rows.Count, priceBll.UpdatePriceImp(rows));
        }

        // PriceSearch: the query of the last 15 days up to the end of today, grouped into requests.
        private List<PriceApprovaModellKeys> SearchApproval(string applicant, string code, bool supervisor)
        {
            // Both bounds use the yyyyMMdd.HHmmss form. Today's midnight formats as ".000000",
            // which is replaced by ".235959" so the range runs to the end of today.
            string minTime = DateTime.Now.AddDays(-15).ToString("yyyyMMdd.HHmmss");
            string maxTime = DateTime.Today.ToString("yyyyMMdd.HHmmss").Replace(".000000", ".235959");
            DateTime time;
            // Rows sharing the change code, applicant, action date, store, dates and decision
            // fields form one request. An empty applicant together with supervisor true lists
            // every applicant.
            return approvalBll.GetPriceImp(minTime, maxTime, FirstLoadLst.StoreCode, applicant, code, supervisor)
                .GroupBy(u => new { u.changecode, u.action_persion, u.action_date, u.storecode, u.bdate, u.edate, u.Approval_State, u.Approval_Comment, u.Approval_Time })
                .Select(u =>
                {
                    PriceApprovaModellKeys keys = new PriceApprovaModellKeys
                    {
                        changecode = u.Key.changecode, action_persion = u.Key.action_persion, storecode = u.Key.storecode, bdate = u.Key.bdate, edate = u.Key.edate,
                        action_date = DateTime.TryParseExact(u.Key.action_date, "yyyyMMdd.HHmmss", CultureInfo.CurrentCulture, DateTimeStyles.None, out time) ? time.ToString("yyyy-MM-dd HH:mm:ss") : "",
                        Approval_State = u.Key.Approval_State, Approval_Comment = u.Key.Approval_Comment, Approval_Time = u.Key.Approval_Time
                    };
                    // The request keeps all of its rows for the decision and the send.
                    keys.PriceInfo.AddRange(u);
                    return keys;
                }).ToList();
        }

        // PriceApprovalWindow.ButtonSure_Click: the decision, action_date back to the stored form, for 通过 postDate first.
        private void Decide(PriceApprovaModellKeys keys, string state, string comment)
        {
            keys.Approval_State = state;
            // The display form has no '.', so it is parsed back to yyyyMMdd.HHmmss for saving. A
            // value already in the stored form is left as it is.
            if (!keys.action_date.Contains("."))
                keys.action_date = DateTime.Parse(keys.action_date).ToString("yyyyMMdd.HHmmss");
            keys.Approval_Person = FirstLoadLst.LoginUser;
            keys.Approval_Comment = comment;
            // Only an approval submits prices. A rejection just saves the decision.
            if (state == "通过")
            {
                // Every row of the request is sent, whatever its check state. The action date is
                // sent with "+0800" appended.
                List<pushPriceList> pushpriceList = keys.PriceInfo.Select(item => new pushPriceList
                {
                    action_code = item.action_code, action_date = item.action_date + "+0800", action_persion = item.action_persion, bdate = item.bdate,
                    changecode = item.changecode, edate = item.edate, guid = item.guid, matnr = item.matnr, salepricereason = item.salepricereason,
                    sitecode = item.sitecode, storecode = item.storecode, supplierprodcode = item.supplierprodcode, waers = item.waers, zsprice = item.zsprice
                }).ToList();
                // One header for all chunks. The endpoint hosts come from the MQCallBackService
                // and PostChangePrice app settings.
                SHeader header = new SHeader
                {
                    bizType = "13", callbackUrl = "http://" + ConfigurationManager.AppSettings["MQCallBackService"] + "/store/changeprice/price/returnPriceInfoDt.htm",
                    createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), destCallType = 0,
                    destUrl = "http://" + ConfigurationManager.AppSettings["PostChangePrice"] + "/changeprice/pis/importProPriceInfo.htm",
                    priority = "2", routeKey = "PIS", serviceID = "P012_08", sourceSysID = "P112", token = "", version = FirstLoadLst.version
                };
                // The chunk count is ceil(rows / proCount). For example, 3 rows with proCount 2
                // give chunks of 2 and 1.
                for (int j = 0; j < Math.Ceiling(pushpriceList.Count * 1.0 / FirstLoadLst.proCount); j++)
                {
                    List<pushPriceList> sub = pushpriceList.Skip(FirstLoadLst.proCount * j).Take(FirstLoadLst.proCount).ToList();
                    // The shared header's count is reset to the size of each chunk before it is
                    // sent.
                    header.count = sub.Count.ToString();
                    Assert.True(websBll.SubmitPrice(new pushPriceToMDERP { header = header, data = sub }));
                    // Marks the sent rows. Approve_SendsEveryRowInChunksAndSavesTheDecision later
                    // expects isState "MQ" and the name 数据已提交 on every row.
                    Assert.Equal(sub.Count, priceBll.UpdatePriceImp(sub));
                }
            }
            // The decision is saved for both outcomes, after any chunks were sent and marked.
            Assert.True(approvalBll.SavePriceApprovalInfo(keys));
        }

        /// <summary>
        /// Seven rows cover a pass, an upper and a lower breach, a wrong operate mode, an unknown
        /// code, a missing old price and a bad new price. Each row's state, the stored rows, the
        /// filters and the paging are then checked.
        /// </summary>
        [Fact]
        public void PriceImport_IsSavedCheckedAndQueried()
        {
            // P000001 within the limits of S001 (upper 0.3, lower 0.5) and 百货联营; P000002 over the upper limit,
            // P000001 under the lower one; P000003 is 联营 Z001, P999999 does not exist; no old price, a bad new price.
            string path = PriceFile("S001", PriceRow("P000001", 299.0, "329"), PriceRow("P000002", 299.0, 400.0), PriceRow("P000001", 299.0, "149"),
                PriceRow("P000003", 1299.0, "1199"), PriceRow("P999999", 50.0, "45"), PriceRow("P000004", null, "80"), PriceRow("P000002", "299", "2元"));
            List<pushPriceImp> rows = ImportPrice(path);
            Assert.All(rows, o => Assert.Equal(changecode, o.changecode));
            Assert.All(rows, o => Assert.Equal(FirstLoadLst.LoginUser, o.action_persion));
            Assert.Equal("CG01", rows[0].procurementPersonnelNumber);
            // The numeric cell 299.0 comes back as "299", and 400.0 as "400" on the next line.
            Assert.Equal("299", rows[0].oldPrice);
            Assert.Equal("400", rows[1].zsprice);

            CheckPrice(rows);
            // States in sheet order, following the rules traced in CheckPrice.
            Assert.Equal(new[] { "1", "2", "3", "6", "5", "0", "4" }, rows.Select(o => o.isState));

            List<pushPriceImp> found = priceBll.GetPriceImp("S001", changecode, "", 1, 20, ref maxPage);
            Assert.Equal(1, maxPage);
            // The query returns the rows in import order, with the states and names CheckPrice
            // stored.
            Assert.Equal(rows.Select(o => o.guid + o.isState + o.stateName), found.Select(o => o.guid + o.isState + o.stateName));
            Assert.Equal("女式长袖衬衫", found[0].productName);
            // The product-code filter returns rows 1 and 6, the two P000002 rows.
            Assert.Equal(new[] { rows[1].guid, rows[6].guid }, priceBll.GetPriceImp("S001", changecode, "P000002", 1, 20, ref maxPage).Select(o => o.guid));

            // Pages of 3: 7 rows give 3 pages, the last with one row; another store sees none of them.
            Assert.Equal(rows.Skip(3).Take(3).Select(o => o.guid), priceBll.GetPriceImp("S001", changecode, "", 2, 3, ref maxPage).Select(o => o.guid));
            Assert.Equal(3, maxPage);
            Assert.Single(priceBll.GetPriceImp("S001", changecode, "", 3, 3, ref maxPage));
            Assert.Empty(priceBll.GetPriceImp("S002", changecode, "", 1, 20, ref maxPage));
            Assert.Equal(1, maxPage);
        }

        [Fact]
        public void Approve_SendsEveryRowInChunksAndSavesTheDecision()
        {
            List<pushPriceImp> rows = ImportPrice(PriceFile("S001", PriceRow("P000001", 299.0, "289"), PriceRow("P000002", 299.0, "279"), PriceRow("P999999", 10.0, "9")));
            CheckPrice(rows);
            // With proCount 2, the three rows go out in two chunks.
            FirstLoadLst.proCount = 2;

            // Not the supervisor view, searched by the applicant's own code. The shared action
            // date gives one request.
            PriceApprovaModellKeys keys = SearchApproval(FirstLoadLst.LoginUser, changecode, false).Single();
            // A request that has not been decided has a null Approval_State.
            Assert.Null(keys.Approval_State);
            Assert.Equal(3, keys.PriceInfo.Count);
            Decide(keys, "通过", "同意变价");

            PriceApprovaModellKeys saved = SearchApproval(FirstLoadLst.LoginUser, changecode, false).Single();
            Assert.Equal("通过", saved.Approval_State);
            Assert.Equal("同意变价", saved.Approval_Comment);
            // Approval_Time is stored at the time of the decision, so it lies within the last
            // minute.
            Assert.True(DateTime.Now - DateTime.ParseExact(saved.Approval_Time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) < TimeSpan.FromMinutes(1));
            Assert.All(saved.PriceInfo, o => Assert.Equal("MQ", o.isState));
            Assert.All(priceBll.GetPriceImp("S001", changecode, "", 1, 20, ref maxPage), o => Assert.Equal("数据已提交", o.stateName));
        }

        /// <summary>
        /// Two imports with the same change code under different users make two requests. Rejecting
        /// one of them must leave the other undecided.
        /// </summary>
        [Fact]
        public void Reject_SavesOnlyTheDecisionOfItsRequest()
        {
            string guide = FirstLoadLst.LoginUser;
            List<pushPriceImp> mine = ImportPrice(PriceFile("S001", PriceRow("P000001", 299.0, "289")));
            // The second import is recorded under another applicant. Dispose still restores the
            // user captured before the test.
            FirstLoadLst.LoginUser = Fresh("U");
            List<pushPriceImp> other = ImportPrice(PriceFile("S001", PriceRow("P000002", 299.0, "279")));

            // 导购版 sees only its own requests; 主管版 with no applicant sees everyone's.
            Assert.Equal(mine[0].guid, SearchApproval(guide, changecode, false).Single().PriceInfo.Single().guid);
            // Without the supervisor flag, an empty applicant matches no request.
            Assert.Empty(SearchApproval("", changecode, false));
            Assert.Equal(2, SearchApproval("", changecode, true).Count);
            // With an empty change code too, the supervisor view lists every request, so the count
            // is taken for this change code only.
            Assert.Equal(2, SearchApproval("", "", true).Count(k => k.changecode == changecode));

            Decide(SearchApproval(guide, changecode, false).Single(), "未通过", "价格不合理");
            PriceApprovaModellKeys saved = SearchApproval(guide, changecode, false).Single();
            Assert.Equal("未通过", saved.Approval_State);
            // A rejection sends nothing, so the row keeps state "0".
            Assert.Equal("0", saved.PriceInfo.Single().isState);
            // The other user's request still has no decision.
            Assert.Null(SearchApproval(FirstLoadLst.LoginUser, changecode, true).Single().Approval_State);

            // A range that ends before today finds nothing.
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyyMMdd") + ".235959";
            Assert.Empty(approvalBll.GetPriceImp("20000101.000000", yesterday, "S001", guide, changecode, false));
        }

        /// <summary>
        /// A batch sheet with three detail rows is read, mapped, inserted and sent in chunks, then
        /// queried by supplier and counter, and its per-row results are read back.
        /// </summary>
        [Fact]
        public void BatchPrice_IsImportedSentAndQueried()
        {
            List<object[]> sheet = new List<object[]>
            {
                new object[] { "批量变价" },
                new object[] { "变价单号", null, changecode, "申报单号", "SB02", "采购员", "CG02" },
                new object[] { "门店", null, "S001", "生效始日", Future(1), "生效止日", Future(8) },
                new object[] { "降价方式", null, "百分比减", "降价力度", "10" },
                new object[] { "变价原因", null, "店庆" },
                new object[] { "明细" },
                new object[] { "序号", "分类编码", "供应商编码", "专柜编码" },
                new object[] { 1.0, "1001", "G001", "C0101" },
                new object[] { 2.0, "1003", "G002", "C0102" },
                new object[] { 3.0, "1001", "G001", "C9999" }
            };
            string path = WriteXls("批量变价", sheet);

            // PLBJPage.ExcelImp_Price: read, the header checks, GetListSupplierInfo's rows, InsertBatchPriceImp.
            pushBatchPriceImp priceImp = new pushBatchPriceImp();
            // The header fields come back through the ref priceImp. The columns are named c0 and
            // up, as in the single-item sheet.
            DataTable dt = nh.ReadBatchPriceExcel(path, 8, Path.GetFileName(path), Strings(), ref priceImp);
            Assert.Equal("S001", priceImp.storecode.Trim());
            Assert.Null(CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, true));
            // The discount value, "10" here, must pass IsValidByte.
            Assert.True(CheckHelper.IsValidByte(priceImp.salepricevalue.Trim()));
            // 金额减 maps to salepricetype "1" and 百分比减 to "2", and any other text leaves it null,
            // while salepricetypeName keeps the text. Rows whose category, supplier and counter
            // codes are all empty are dropped.
            List<pushBatchPriceImp> rows = dt.Rows.Cast<DataRow>().Select(item => new pushBatchPriceImp
            {
                guid = Guid.NewGuid().ToString(), ACTION_DATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm"), changecode = priceImp.changecode.Trim(),
                applicationNumber = priceImp.applicationNumber.Trim(), procurementPersonnelNumber = priceImp.procurementPersonnelNumber.Trim(),
                storecode = priceImp.storecode.Trim(), bdate = priceImp.bdate.Trim(), edate = priceImp.edate.Trim(), salepricereason = priceImp.salepricereason,
                salepricetypeName = priceImp.salepricetype, salepricetype = priceImp.salepricetype.Trim() == "金额减" ? "1" : priceImp.salepricetype.Trim() == "百分比减" ? "2" : null,
                salepricevalue = priceImp.salepricevalue, ACTION_PERSION = priceImp.ACTION_PERSION,
                categorycode = item["c1"].ToString().Trim(), suppliercode = item["c2"].ToString().Trim(), shoppecode = item["c3"].ToString().Trim()
            }).Where(o => o.categorycode != "" || o.suppliercode != "" || o.shoppecode != "").ToList();
            // InsertBatchPriceImp returns the number inserted, 3.
            Assert.Equal(3, batchBll.InsertBatchPriceImp(rows));

            // PLBJPage.postDate: every row, in chunks of proCount; accepted chunks are marked "MQ".
            FirstLoadLst.proCount = 2;
            // The batch endpoint header, with hosts from the MQCallBackService and PostBatchPrice
            // app settings.
            SHeader header = new SHeader
            {
                bizType = "13", callbackUrl = "http://" + ConfigurationManager.AppSettings["MQCallBackService"] + "/store/changeprice/price/priceInfoBatch.htm",
                createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), destCallType = 0,
                destUrl = "http://" + ConfigurationManager.AppSettings["PostBatchPrice"] + "/changeprice/pis/batchimportproprice.htm",
                priority = "2", routeKey = "PIS", serviceID = "P012_09", sourceSysID = "P112", token = "", version = FirstLoadLst.version
            };
            List<pushBatchPriceList> list = rows.Select(item => new pushBatchPriceList
            {
                ACTION_CODE = item.ACTION_CODE, ACTION_DATE = item.ACTION_DATE, ACTION_PERSION = item.ACTION_PERSION, bdate = item.bdate, categorycode = item.categorycode,
                changecode = item.changecode, edate = item.edate, guid = item.guid, salepricereason = item.salepricereason, salepricetype = item.salepricetype,
                salepricevalue = item.salepricevalue, shoppecode = item.shoppecode, storecode = item.storecode, suppliercode = item.suppliercode
            }).ToList();
            // ceil(3 / 2) = 2 chunks: rows 0 and 1, then row 2.
            for (int i = 0; i < Math.Ceiling(rows.Count * 1.0 / FirstLoadLst.proCount); i++)
            {
                List<pushBatchPriceList> priList = list.Skip(i * FirstLoadLst.proCount).Take(FirstLoadLst.proCount).ToList();
                header.count = priList.Count.ToString();
                Assert.True(websBll.SubmitPrice(new pushBatchPriceToMDERP { header = header, data = priList }));
                // The update marks the sent rows. The query below expects "MQ" on them.
                Assert.Equal(priList.Count, batchBll.UpdateBatchPriceImp(priList));
            }

            // PLBJQueryPage: the 柜组 text goes to both counter arguments; supplier and counter filter, one page at a time.
            List<pushBatchPriceImp> found = batchBll.GetBatchPriceImp("S001", "G001", "", "", 1, 20, ref maxPage).Where(o => o.changecode == changecode).ToList();
            Assert.Equal(new[] { rows[0].guid, rows[2].guid }, found.Select(o => o.guid));
            Assert.All(found, o => Assert.Equal("MQ", o.isState));
            Assert.Equal("2", found[0].salepricetype);
            Assert.Equal("10", found[0].salepricevalue);
            // The counter filter C0102 finds row 1 when no supplier is given.
            Assert.Contains(batchBll.GetBatchPriceImp("S001", "", "C0102", "C0102", 1, 20, ref maxPage), o => o.guid == rows[1].guid);
            // The supplier and counter filters combine. G001 has no C0102 row, so none of this
            // test's rows match.
            Assert.DoesNotContain(batchBll.GetBatchPriceImp("S001", "G001", "C0102", "C0102", 1, 20, ref maxPage), o => o.changecode == changecode);
            // Counts every batch row of the store. With a page size of 1, the last page number
            // equals that count, and that page holds one row.
            int total = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM pushBatchPriceImp WHERE storecode = 'S001'"));
            Assert.Single(batchBll.GetBatchPriceImp("S001", "", "", "", total, 1, ref maxPage));
            Assert.Equal(total, maxPage);

            // The results the callback writes per row: none yet, then its per-item codes.
            Assert.Empty(batchBll.GetBatchPriceImp_Result(rows[0].guid));
            // Two result rows with this guid. The anonymous object's member name supplies the
            // @guid parameter.
            DbHelper.Execute("INSERT INTO pushPriceList_Return (guid, resultcode) VALUES (@guid, 'Y'), (@guid, 'N')", new { rows[0].guid });
            // The order of the results is not asserted, so they are sorted by result code first.
            Assert.Equal(new[] { "N", "Y" }, batchBll.GetBatchPriceImp_Result(rows[0].guid).OrderBy(o => o.resultcode).Select(o => o.resultcode));
        }

        [Fact]
        public void BlankRows_AreSkippedAndMoreThanThreeEndTheSheet()
        {
            // Nine empty cells: no code, name or old price, so the reader counts the row as blank.
            object[] blank = { "", "", "", "", "", "", "", "", "" };
            object[] priceOnly = { "", "", "", "", "", "", "", "", "99" };
            // The reader counts blank rows (no code, name or old price) and ends the sheet at the fourth; a row with only
            // a new price counts as blank but is kept, and the page drops the rows without code and new price.
            string path = PriceFile("S001", PriceRow("P000001", 299.0, "289"), blank, priceOnly, PriceRow("P000002", 299.0, "279"), blank,
                PriceRow("P000001", 299.0, "259"), blank, PriceRow("P000003", 1299.0, "1199"));
            // Tracing the sheet: blank 1, the price-only row as 2, P000002, blank 3, the second
            // P000001, then blank 4 ends it, so P000003 is never read. The count is not reset by
            // data rows in between. ImportPrice then drops the blank rows and keeps the price-only
            // row with an empty code.
            Assert.Equal(new[] { "P000001", "", "P000002", "P000001" }, ImportPrice(path).Select(o => o.supplierprodcode));

            // Four blank rows after the first detail row end the sheet, so the C0102 row is never
            // read.
            List<object[]> sheet = new List<object[]>
            {
                new object[] { "批量变价" }, new object[] { "变价单号", null, changecode }, new object[] { "门店", null, "S001" },
                new object[] { "降价方式", null, "金额减", "降价力度", "5" }, new object[] { "变价原因", null, "店庆" }, new object[] { "明细" },
                new object[] { "序号", "分类编码", "供应商编码", "专柜编码" },
                new object[] { 1.0, "1001", "G001", "C0101" }, blank, blank, blank, blank, new object[] { 2.0, "1003", "G002", "C0102" }
            };
            pushBatchPriceImp batchImp = new pushBatchPriceImp();
            string batchPath = WriteXls("批量变价", sheet);
            DataTable dt = nh.ReadBatchPriceExcel(batchPath, 8, Path.GetFileName(batchPath), Strings(), ref batchImp);
            // Any blank rows returned have an empty c3, so only the non-empty counter codes are
            // compared.
            Assert.Equal(new[] { "C0101" }, dt.Rows.Cast<DataRow>().Select(r => r["c3"].ToString()).Where(c => c != ""));
        }
    }
}
