/*
 * Drives the product-data import flow end to end against the business layer for three kinds of
 * bill: department-store joint operation (BHLY), department-store self-operation (BHZY) and
 * supermarket (CS). Each test writes an .xls template into a per-instance temp directory, reads it
 * with ExcelHelper into a DataTable plus a header object, builds row objects from it and stages
 * bill and rows through the BLL. It then writes check results back, audits in a supervisor's
 * counter and category scope, queries, exports and reads the export back. xUnit builds a new
 * instance for every test, so the constructor and Dispose run once per test. They swap the static
 * FirstLoadLst.LoginUser in and back out, so creator-based queries see only the current test's
 * bills.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// 商品资料导入、审核、查询 (百货联营, 百货自营, 超市联、自营): an .xls in the layout of each reader is written here,
    /// read with ExcelHelper, its rows built as the import page builds them, then staged, checked, audited and queried
    /// through the BLL as the pages call it. Every test imports as a fresh user with a fresh supplier code, which the
    /// pages' where text (" and SUPPLIERCODE='…'") narrows to, so tests see only their own bills.
    /// </summary>
    public class ImportTests : IDisposable
    {
        /// <summary>
        /// One directory per test instance, so files from different tests never share a folder;
        /// Dispose removes it with everything written into it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "ImportTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the login user as
        /// it was before the constructor overwrites it, and Dispose puts that value back.
        /// </summary>
        private readonly string loginUser = FirstLoadLst.LoginUser;
        private readonly ExcelHelper nh = new ExcelHelper();
        private readonly BhlyImpBLL bhly = new BhlyImpBLL();
        private readonly BhzyImpBLL bhzy = new BhzyImpBLL();
        private readonly CsImpBLL cs = new CsImpBLL();
        /// <summary>
        /// The creator code for every bill in this test; GetBhlyImp, GetCsImp and the other
        /// per-user queries are asserted to return nothing for any other fresh code.
        /// </summary>
        private readonly string user = Fresh("U");
        /// <summary>
        /// A supplier code unique to this test; Where narrows every bill query to it, so bills
        /// staged by other tests never show up in counts or page totals.
        /// </summary>
        private readonly string supplier = Fresh("G");
        // The supervisor's scope: counter C0101 and management categories 1001 女装, 1002 男装 (data.json of the stand-in).
        private readonly List<RoleUacCounter> counters = new List<RoleUacCounter> { new RoleUacCounter { CounterCode = "C0101", CounterName = "华美女装专柜", CounterType = "01" } };
        /// <summary>
        /// The granted management categories; bills and rows in any other category (2001 in the
        /// tests) fall outside the supervisor's scope.
        /// </summary>
        private readonly List<string> codes = new List<string> { "1001", "1002" };

        public ImportTests()
        {
            // WriteXls and every export path write into dir, so it must exist before a test body
            // runs.
            Directory.CreateDirectory(dir);
            // Staging takes the creator from this static: StageBhly's bill comes back with
            // CreateUser equal to user, and the queries filtered by user only find bills staged
            // after this assignment.
            FirstLoadLst.LoginUser = user;
        }

        public void Dispose()
        {
            // Restored before the directory is removed, so the static is reset even if the delete
            // throws.
            FirstLoadLst.LoginUser = loginUser;
            // Recursive, because each test leaves templates and exported files behind.
            Directory.Delete(dir, true);
        }

        private static string Fresh(string prefix)
        {
            // Guid "N" format is 32 hex digits with no hyphens; the first 10, upper-cased, follow
            // the prefix, e.g. "G" + "3F2A9C01BE" gives an 11-character code.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        private string Where
        {
            // The leading space and "and" let the BLL append this to its own where text; supplier
            // holds only a letter and hex digits, so it never contains a quote.
            get { return string.Format(" and SUPPLIERCODE='{0}'", supplier); }
        }

        // 34 text columns, as the import pages pass them.
        private static List<NpoiDataType> Types()
        {
            // Every reader takes this list; 34 entries cover the widest layout used here, c1..c32
            // plus the state column.
            return Enumerable.Repeat(NpoiDataType.String, 34).ToList();
        }

        // A template: header cells in row 0, titles in row 1, notes in row 2, data rows from row 3 (the readers' startRow 4).
        private string WriteXls(string sheetName, Dictionary<int, string> header, params string[][] rows)
        {
            // HSSF writes the binary .xls format the readers open.
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet(sheetName);
            IRow row = sheet.CreateRow(0);
            // Only the given column indexes get cells; any gap stays an absent cell, which
            // IncompleteHeader_ComesBackEmptyOrNull relies on to leave header fields unset.
            foreach (KeyValuePair<int, string> cell in header)
                row.CreateCell(cell.Key).SetCellValue(cell.Value);
            // Rows 1 and 2 only need to exist; the readers start at data row 3, so their text is
            // never read as data.
            sheet.CreateRow(1).CreateCell(0).SetCellValue("需要列：");
            sheet.CreateRow(2).CreateCell(0).SetCellValue("说明：");
            // Data row i lands on sheet row 3 + i, e.g. the third entry of rows goes to sheet row
            // 5.
            for (int i = 0; i < rows.Length; i++)
            {
                // Skipping the row, rather than writing an empty one, leaves a hole in the sheet
                // that Bhly_Read_KeepsRowsAfterMissingSheetRows reads across.
                if (rows[i] == null) continue;   // a missing sheet row
                row = sheet.CreateRow(3 + i);
                for (int j = 0; j < rows[i].Length; j++)
                    row.CreateCell(j).SetCellValue(rows[i][j]);
            }
            // A random file name, so a test can write several templates into dir without
            // overwriting one it still reads.
            string path = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".xls");
            // The using block closes the file before the path is returned, so the reader can open
            // it straight away.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                workbook.Write(fs);
            return path;
        }

        private static ISheet OpenSheet(string path, string sheetName)
        {
            // The sheet stays usable after the stream is closed because the HSSF workbook is read
            // into memory when it is created.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                return WorkbookFactory.Create(fs).GetSheet(sheetName);
        }

        private static string Cell(ISheet sheet, int row, int col)
        {
            // Expects a string cell at an existing row and column; an absent row or cell makes the
            // assertion throw instead of reporting a mismatch.
            return sheet.GetRow(row).GetCell(col).StringCellValue;
        }

        // The page's operateMode for the header's 经营方式.
        private static string Mode(string modeOperation)
        {
            // The mode's index in this list, as text: "经销" gives "0" and "联营" gives "2"; a value
            // not in the list gives IndexOf's -1, i.e. "-1". Trim drops spaces around the header
            // cell's value.
            return new[] { "经销", "代销", "联营", "平台服务", "租赁" }.ToList().IndexOf(modeOperation.Trim()).ToString();
        }

        // A check's result as the import page writes it back (UpdateSupInfo).
        private static T Checked<T>(T row, string state, string stateName) where T : MainProData
        {
            // Set through reflection on T, so every row type must expose public properties with
            // exactly these names; if a name is missing, GetProperty returns null and the call
            // throws.
            typeof(T).GetProperty("isState").SetValue(row, state);
            typeof(T).GetProperty("stateName").SetValue(row, stateName);
            // Only a pass changes updateName; other states keep the staged "等待验证".
            if (state == "Y")
                typeof(T).GetProperty("updateName").SetValue(row, "验证通过");
            // Returns the same instance, so a call can be written inline as the argument to an
            // Update method.
            return row;
        }

        #region 百货联营 (ProExcelImportPage, CheckProExceQueryPage, ProExceQueryPage)

        // Data columns c1..c29 as ProExcelImportPage reads them: c1 扣率码, c2 品牌编码, c7 商品名称, c12 颜色, c19 工业分类代码,
        // c21 尺码, c23 季节, c29 管理分类编码.
        private static string[] BhlyData(string erp, string brand, string productName, string category)
        {
            // Thirty entries: index 0 is left empty for the state column, and indexes 1..29 become
            // c1..c29. c19 is empty here, which is why the BHLY import test fills prodCategoryCode
            // itself when it simulates the check.
            return new[] { "", erp, brand, "华美", "6901234567890", "K01", "H01", productName, "衬衫", "件", "红色系", "RD", "红色", "1", "中国",
                "服装", "女装", "衬衫", "长袖衬衫", "", "1101", "S", "2026", "春", "女士", "199", "10", "备注", "HT0001", category };
        }

        private string BhlyFile(params string[][] rows)
        {
            // BHLY places its header values at fixed cells: supplier code at column 2 (column 1
            // absent), counter at 7, mode at 9, purchaser at 11 and entry number at 14.
            Dictionary<int, string> header = new Dictionary<int, string>
            {
                { 0, "供应商代码" }, { 2, supplier }, { 3, "供应商名称：" }, { 4, "华美服饰" }, { 6, "专柜号：" }, { 7, "C0101" },
                { 8, "经营方式：" }, { 9, "联营" }, { 10, "采购人员编号：" }, { 11, user }, { 12, "录入人员编号：" }, { 14, user }
            };
            // The reader looks the sheet up by this name; a file with any other sheet name comes
            // back with a null header, as IncompleteHeader_ComesBackEmptyOrNull shows.
            return WriteXls("百货单品联营", header, rows);
        }

        // ExcelImp_BHLY: read, build the rows (GetListSupplierInfo), stage.
        private ModBHLYImp StageBhly(out List<ModBHLYImpInfo> rows, params string[][] data)
        {
            ModBHLYImp imp = new ModBHLYImp();
            // ReadBHLYExcel fills imp from the header cells through ref and sets it to null when
            // reading fails, so the NotNull check below is the import's success test.
            DataTable dt = nh.ReadBHLYExcel(BhlyFile(data), 4, "百货联营.xls", Types(), ref imp);
            Assert.NotNull(imp);
            rows = new List<ModBHLYImpInfo>();
            // Incremented before use, so the first DataTable row is labelled "Excel行号：4", the
            // one-based number of sheet row 3; the import test asserts that label.
            int x = 3;
            foreach (DataRow row in dt.Rows)
            {
                x++;
                // A row with no ERP code, brand code or product name is blank and is not staged.
                if (row["c1"].ToString() == "" && row["c2"].ToString() == "" && row["c7"].ToString() == "") continue;
                // The same GUID serves as row ID and lineNumber; the product master's answers are
                // matched back to rows through lineNumber.
                string id = Guid.NewGuid().ToString();
                rows.Add(new ModBHLYImpInfo
                {
                    rowLine = "Excel行号：" + x, ID = id, BHLYIMPID = imp.ID, lineNumber = id, type = "0", isState = "N", stateName = "待验证", updateName = "等待验证",
                    erpProductCode = row["c1"].ToString(), brandCode = row["c2"].ToString(), brandName = row["c3"].ToString(), standardBarCode = row["c4"].ToString(),
                    productNum = row["c5"].ToString(), modelNum = row["c6"].ToString(), productName = row["c7"].ToString(), productAbbr = row["c8"].ToString(),
                    unitCode = row["c9"].ToString(), proColor = row["c10"].ToString(), colorCode = row["c11"].ToString(), colorName = row["c12"].ToString(),
                    discountLimit = "1", placeOfOrigin = row["c14"].ToString(), processingType = "1", prodCategoryName = row["c18"].ToString(),
                    prodCategoryCode = row["c19"].ToString(), finalClassiFicationCode = row["c20"].ToString(), sizeCode = row["c21"].ToString(),
                    yearToMarket = row["c22"].ToString(), seasonName = row["c23"].ToString(), crowdUser = row["c24"].ToString(), marketPrice = row["c25"].ToString(),
                    inventory = row["c26"].ToString(), remarks = row["c27"].ToString(), offerNumber = row["c28"].ToString(), manageCateGory = row["c29"].ToString(),
                    operateMode = Mode(imp.ModeOperation), supplierCode = imp.SupplierCode, entryNumber = imp.EntryNumber,
                    procurementPersonnelNumber = imp.ProcurementPersonnelNumber, counterCode = imp.CounterCode
                });
            }
            // Stages the bill and all its rows in one call; only a negative result counts as
            // failure here.
            Assert.True(bhly.InsBhlyImpInfo(rows, imp) >= 0);
            return imp;
        }

        [Fact]
        public void Bhly_Import_ReadsStagesChecksAndExports()
        {
            List<ModBHLYImpInfo> rows;
            // Two rows: row 0 in category 1001 and row 1 in 1002, both inside the granted codes.
            ModBHLYImp imp = StageBhly(out rows, BhlyData("E100001", "4001", "女衬衫", "1001"), BhlyData("E999999", "4001", "男衬衫", "1002"));
            Assert.Equal(new[] { supplier, "华美服饰", "C0101", "联营", user, user, user, "百货联营.xls" },
                new[] { imp.SupplierCode, imp.SupplierName, imp.CounterCode, imp.ModeOperation, imp.EntryNumber, imp.ProcurementPersonnelNumber, imp.CreateUser, imp.ExcelName });
            Assert.Equal(2, rows.Count);

            // The check fills the category and season codes of a passed row and writes each result back.
            ModBHLYImpInfo passed = Checked(rows[0], "Y", "终端验证通过");
            // These codes are written here, not taken from the file, because c19 was left empty
            // and no season code is read for BHLY.
            passed.prodCategoryCode = "10010101";
            passed.seasonCode = "01";
            Assert.Equal(1, bhly.UpdateBhlyImpInfo(passed));
            Assert.Equal(1, bhly.UpdateBhlyImpInfo(Checked(rows[1], "5", "ERP商品编码不存在")));
            // An ID that was never staged updates nothing and returns 0.
            Assert.Equal(0, bhly.UpdateBhlyImpInfo(new ModBHLYImpInfo { ID = Guid.NewGuid().ToString(), isState = "Y" }));

            // "-1" returns every row of the bill whatever the bill's review state; season comes
            // back filled from the seasonName read from c23, and ISCHECKED is the bill's "0"
            // because it has not been audited.
            List<ModBHLYImpInfo> stored = bhly.CheckGetBhlyImpInfo(imp.ID, "-1");
            ModBHLYImpInfo one = stored.Single(r => r.ID == rows[0].ID);
            Assert.Equal(new[] { "Y", "终端验证通过", "验证通过", "10010101", "01", "E100001", "女衬衫", "春", "0", imp.ID, "Excel行号：4" },
                new[] { one.isState, one.stateName, one.updateName, one.prodCategoryCode, one.seasonCode, one.erpProductCode, one.productName, one.season, one.ISCHECKED, one.BHLYIMPID, one.rowLine });
            Assert.Equal("5", stored.Single(r => r.ID == rows[1].ID).isState);

            // 导出: sheet 百货单品联营, the header in row 0, data from row 2 with the state name in column 0.
            string path = Path.Combine(dir, "百货单品联营数据导出.xls");
            // The rowLine labels sort "Excel行号：4" before "Excel行号：5", so sheet row 2 holds the
            // passed row and sheet row 3 the failed one.
            Assert.True(nh.ExportEasyTo_List(path, stored.OrderBy(r => r.rowLine).ToList(), imp));
            ISheet sheet = OpenSheet(path, "百货单品联营");
            // In the export the ERP code sits in column 2, the brand in 3, the barcode in 5 and
            // the name in 8, each one column to the right of its cell in the import template.
            Assert.Equal(new[] { supplier, "C0101", "终端验证通过", "E100001", "4001", "6901234567890", "女衬衫", "ERP商品编码不存在", "E999999" },
                new[] { Cell(sheet, 0, 2), Cell(sheet, 0, 7), Cell(sheet, 2, 0), Cell(sheet, 2, 2), Cell(sheet, 2, 3), Cell(sheet, 2, 5), Cell(sheet, 2, 8), Cell(sheet, 3, 0), Cell(sheet, 3, 2) });

            // A bill staged and then deleted leaves neither bill nor rows.
            List<ModBHLYImpInfo> other;
            ModBHLYImp deleted = StageBhly(out other, BhlyData("E100002", "4001", "短裙", "1001"));
            // The count is rows plus bill: one staged row and its bill give 2.
            Assert.Equal(2, bhly.DetBhlyImpInfo(deleted.ID));
            Assert.Empty(bhly.CheckGetBhlyImpInfo(deleted.ID, "-1"));
            // Only the first bill remains for this supplier and creator, so the delete removed the
            // second bill itself, not just its rows.
            Assert.Equal(new[] { imp.ID }, bhly.GetBhlyImp(Where, user).Select(b => b.ID));
        }

        [Fact]
        public void Bhly_Audit_ListsPendingBillsInScope_PassesSentRowsAndRejects()
        {
            List<ModBHLYImpInfo> rowsA, rowsB;
            // Bill a holds three rows, the third in category 2001 outside the granted codes; bill
            // b has one row in 1001 and is never checked.
            ModBHLYImp a = StageBhly(out rowsA, BhlyData("E100001", "4001", "女衬衫", "1001"), BhlyData("E100002", "4001", "男衬衫", "1002"), BhlyData("E100003", "4001", "食品", "2001"));
            ModBHLYImp b = StageBhly(out rowsB, BhlyData("E100004", "4001", "短裙", "1001"));
            bhly.UpdateBhlyImpInfo(Checked(rowsA[0], "Y", "终端验证通过"));
            bhly.UpdateBhlyImpInfo(Checked(rowsA[1], "6", "供应商不一致"));
            bhly.UpdateBhlyImpInfo(Checked(rowsA[2], "Y", "终端验证通过"));

            int maxPage = 0;
            // Both bills are pending (ISCHECKED "0") in counter C0101 with rows in granted
            // categories; two bills on a page of 20 gives maxPage 1.
            List<ModBHLYImp> pending = bhly.ZhuGuanGetBhlyImpCheck(Where, counters, codes, 1, 20, ref maxPage);
            Assert.Equal(new[] { a.ID, b.ID }.OrderBy(i => i), pending.Select(p => p.ID).OrderBy(i => i));
            Assert.All(pending, p => Assert.Equal("0", p.ISCHECKED));
            Assert.Equal(1, maxPage);

            // Rows of granted categories only, with the bill's ISCHECKED and the season name; GetAllCount counts them all,
            // so the page sees that the supervisor may not pass the bill (管理分类权限不足).
            List<ModBHLYImpInfo> shown = bhly.ZhuGuanGetBhlyImpInfoCheck(a.ID, codes);
            // Row 2 (category 2001) is hidden, though its check passed; row 1 is shown although
            // its check failed.
            Assert.Equal(new[] { rowsA[0].ID, rowsA[1].ID }.OrderBy(i => i), shown.Select(r => r.ID).OrderBy(i => i));
            Assert.All(shown, r => Assert.Equal(new[] { "0", "春" }, new[] { r.ISCHECKED, r.season }));
            // GetAllCount counts all three rows regardless of scope; the page compares this with
            // the shown count.
            Assert.Equal(3, bhly.GetAllCount(a.ID));
            // Null codes grant nothing and return no rows.
            Assert.Empty(bhly.ZhuGuanGetBhlyImpInfoCheck(a.ID, null));

            // 审核通过: the page sends the Y rows and writes each accepted batch back.
            List<MainProData> sent = bhly.ZhuGuanGetBhlyImpInfoCheck(a.ID, new List<string> { "1001", "1002", "2001" }).Where(r => r.isState == "Y").Cast<MainProData>().ToList();
            Assert.Equal(2, sent.Count);
            // Sent as two one-row batches, each returning a positive count; the bill's opinion
            // ends up "同意".
            Assert.True(bhly.UpdateBhlyImpInfo(sent.Take(1).ToList(), a.ID, "同意") > 0);
            Assert.True(bhly.UpdateBhlyImpInfo(sent.Skip(1).ToList(), a.ID, "同意") > 0);
            List<ModBHLYImpInfo> after = bhly.CheckGetBhlyImpInfo(a.ID, "-1");
            // Passed rows become "MQ" and the failed row keeps its check state "6", so audit only
            // touches the rows it was sent.
            Assert.Equal(new[] { "MQ", "6", "MQ" }, rowsA.Select(r => after.Single(s => s.ID == r.ID).isState));

            // 审核失败: checker and opinion.
            Assert.Equal(1, bhly.FailUpdateBhlyImpInfo(b.ID, "主管甲", "品名不全"));
            // Nothing is pending any more: a is now ISCHECKED "1" and b is "2".
            Assert.Empty(bhly.ZhuGuanGetBhlyImpCheck(Where, counters, codes, 1, 20, ref maxPage));
            List<ModBHLYImp> done = bhly.GetBhlyImp(Where, user);
            // Passing stores the opinion but leaves CheckName null; only the reject records a
            // checker.
            Assert.Equal(new[] { "1", null, "同意" }, new[] { done.Single(d => d.ID == a.ID).ISCHECKED, done.Single(d => d.ID == a.ID).CheckName, done.Single(d => d.ID == a.ID).OPINION });
            Assert.Equal(new[] { "2", "主管甲", "品名不全" }, new[] { done.Single(d => d.ID == b.ID).ISCHECKED, done.Single(d => d.ID == b.ID).CheckName, done.Single(d => d.ID == b.ID).OPINION });
            // An unknown bill ID changes nothing and returns 0.
            Assert.Equal(0, bhly.FailUpdateBhlyImpInfo(Guid.NewGuid().ToString(), "主管甲", ""));
        }

        [Fact]
        public void Bhly_Query_FindsBillsByCreatorAndSupervisorScope_AndRowsByReviewState()
        {
            List<ModBHLYImpInfo> rows;
            ModBHLYImp passed = StageBhly(out rows, BhlyData("E100001", "4001", "女衬衫", "1001"));
            bhly.UpdateBhlyImpInfo(Checked(rows[0], "Y", "终端验证通过"));
            // Sends the one passed row, so the bill becomes ISCHECKED "1"; the second bill stays
            // "0".
            bhly.UpdateBhlyImpInfo(rows.Cast<MainProData>().ToList(), passed.ID, "同意");
            List<ModBHLYImpInfo> other;
            ModBHLYImp pending = StageBhly(out other, BhlyData("E100002", "4001", "男衬衫", "1002"));

            int maxPage;
            // Extra conditions are appended to Where with two leading spaces, as the query page
            // builds them; one match on a page of 20 gives maxPage 1.
            Assert.Equal(new[] { passed.ID }, bhly.GetBhlyImp(Where + "  and ISCHECKED='1'", user, 1, 20, out maxPage).Select(b => b.ID));
            Assert.Equal(1, maxPage);
            Assert.Equal(2, bhly.GetBhlyImp(Where, user, 1, 20, out maxPage).Count);
            // A creator with no bills sees none, so this overload filters by creator.
            Assert.Empty(bhly.GetBhlyImp(Where, Fresh("U"), 1, 20, out maxPage));
            // Counter, ISCHECKED and category scope combine, leaving only the pending bill.
            Assert.Equal(new[] { pending.ID }, bhly.ZhuGuanSelect(Where + "  and COUNTERCODE='C0101'  and ISCHECKED='0'", counters, codes, 1, 20, out maxPage).Select(b => b.ID));
            // Scope 1001 alone excludes the pending bill, whose only row is in 1002.
            Assert.Equal(new[] { passed.ID }, bhly.ZhuGuanSelect(Where, counters, new List<string> { "1001" }, 1, 20, out maxPage).Select(b => b.ID));

            // Rows by the bill's review state: "-1" all, otherwise the bill's ISCHECKED.
            Assert.Equal("MQ", bhly.CheckGetBhlyImpInfo(passed.ID, "1").Single().isState);
            Assert.Empty(bhly.CheckGetBhlyImpInfo(passed.ID, "0"));
            Assert.Equal("N", bhly.CheckGetBhlyImpInfo(pending.ID, "-1").Single().isState);
        }

        #endregion

        #region 百货自营 (ProExcelBHZYImportPage, CheckProExcelBHZYQueryPage, ProExcelBHZYQueryPage)

        // Data columns c1..c32 in the order of the BHZY export: c1 品牌编码, c6 商品名称, c28 季节, c31 ERP商品编码.
        private static string[] BhzyData(string brand, string productName)
        {
            // Thirty-three entries: index 0 is left empty and indexes 1..32 become c1..c32. The
            // category code c24 is already filled, the season is c28 and the product code c31.
            return new[] { "", brand, "华美", "6901234567890", "K01", "H01", productName, "衬衫", "件", "红色系", "RD", "红色", "13", "13", "0",
                "100", "113", "0.8", "中国", "自制", "服装", "女装", "衬衫", "长袖衬衫", "10010101", "1101", "S", "2026", "夏", "女士", "199", "P000001", "备注" };
        }

        private ModBHZYImp StageBhzy(out List<ModBHZYImpInfo> rows, string category, params string[][] data)
        {
            // BHZY header layout: supplier at 1, name 3, offer number 6, counter 8, mode 10 ("经销",
            // index "0"), management category 12, purchaser 14 and entry number 21.
            Dictionary<int, string> header = new Dictionary<int, string>
            {
                { 0, "供应商代码" }, { 1, supplier }, { 2, "供应商名称：" }, { 3, "华美服饰" }, { 5, "要约号：" }, { 6, "HT0001" }, { 7, "专柜号：" }, { 8, "C0101" },
                { 9, "经营方式：" }, { 10, "经销" }, { 11, "品牌专柜：" }, { 12, category }, { 13, "采购人员编号：" }, { 14, user }, { 20, "录入人员编号：" }, { 21, user }
            };
            ModBHZYImp imp = new ModBHZYImp();
            DataTable dt = nh.ReadBHZYExcel(WriteXls("百货单品自营", header, data), 4, "百货自营.xls", Types(), ref imp);
            Assert.NotNull(imp);
            // A row is kept when it has a brand code (c1) or a product name (c6).
            rows = dt.Rows.Cast<DataRow>().Where(r => r["c1"].ToString() != "" || r["c6"].ToString() != "").Select(dr =>
            {
                string id = Guid.NewGuid().ToString();
                // manageCateGory and offerNumber come from the header, so every row of a bill
                // shares its category and the audit scope is decided per bill; season is read
                // straight from c28.
                return new ModBHZYImpInfo
                {
                    ID = id, BHZYIMPID = imp.ID, lineNumber = id, type = "0", isState = "N", stateName = "待验证", updateName = "等待验证",
                    brandCode = dr["c1"].ToString(), brandName = dr["c2"].ToString(), SUPPLIERBARCODE = dr["c3"].ToString(), productNum = dr["c4"].ToString(),
                    modelNum = dr["c5"].ToString(), productName = dr["c6"].ToString(), productAbbr = dr["c7"].ToString(), unitCode = dr["c8"].ToString(),
                    proColor = dr["c9"].ToString(), colorCode = dr["c10"].ToString(), colorName = dr["c11"].ToString(), inputTax = dr["c12"].ToString(),
                    outputTax = dr["c13"].ToString(), consumptionTax = dr["c14"].ToString(), rate_price = dr["c15"].ToString(), purchasePrice_taxRebate = dr["c16"].ToString(),
                    discountLimit = "1", placeOfOrigin = dr["c18"].ToString(), processingType = dr["c19"].ToString(), OneClass = dr["c20"].ToString(),
                    TwoClass = dr["c21"].ToString(), ThreeClass = dr["c22"].ToString(), prodCategoryName = dr["c23"].ToString(), prodCategoryCode = dr["c24"].ToString(),
                    finalClassiFicationCode = dr["c25"].ToString(), sizeCode = dr["c26"].ToString(), yearToMarket = dr["c27"].ToString(), season = dr["c28"].ToString(),
                    crowdUser = dr["c29"].ToString(), marketPrice = dr["c30"].ToString(), productCode = dr["c31"].ToString(), remarks = dr["c32"].ToString(),
                    supplierCode = imp.SupplierCode, counterCode = imp.CounterCode, entryNumber = imp.EntryNumber, procurementPersonnelNumber = imp.ProcurementPersonnelNumber,
                    manageCateGory = imp.ManageCateGory, offerNumber = imp.OfferNumber, operateMode = Mode(imp.ModeOperation)
                };
            }).ToList();
            Assert.True(bhzy.InsBhzyImpInfo(rows, imp) >= 0);
            return imp;
        }

        [Fact]
        public void Bhzy_Import_ReadsStagesChecksAndExportsAReadableFile()
        {
            List<ModBHZYImpInfo> rows;
            // Both rows go into one bill whose header category is 1001.
            ModBHZYImp imp = StageBhzy(out rows, "1001", BhzyData("4001", "女衬衫"), BhzyData("4404", "男衬衫"));
            Assert.Equal(new[] { supplier, "华美服饰", "HT0001", "C0101", "经销", "1001", user, user, user },
                new[] { imp.SupplierCode, imp.SupplierName, imp.OfferNumber, imp.CounterCode, imp.ModeOperation, imp.ManageCateGory, imp.ProcurementPersonnelNumber, imp.EntryNumber, imp.CreateUser });

            ModBHZYImpInfo passed = Checked(rows[0], "Y", "终端验证通过");
            // The check is simulated with only a season code; category codes already came from
            // c24.
            passed.seasonCode = "02";
            Assert.Equal(1, bhzy.UpdateBhzyImpInfo(passed));
            // A failing check stores its own state code, here "11", in isState.
            Assert.Equal(1, bhzy.UpdateBhzyImpInfo(Checked(rows[1], "11", "品牌编码在字典数据中不存在")));
            List<ModBHZYImpInfo> stored = bhzy.CheckGetBhzyImpInfo(imp.ID, "-1");
            ModBHZYImpInfo one = stored.Single(r => r.ID == rows[0].ID);
            Assert.Equal(new[] { "Y", "验证通过", "02", "夏", "113", "P000001", "1001", "HT0001" },
                new[] { one.isState, one.updateName, one.seasonCode, one.season, one.purchasePrice_taxRebate, one.productCode, one.manageCateGory, one.offerNumber });
            Assert.Equal("11", stored.Single(r => r.ID == rows[1].ID).isState);

            // The BHZY export writes the reader's layout, so the exported file reads back.
            string path = Path.Combine(dir, "百货单品自营数据导出.xls");
            // The BHZY overload takes the header object and writes both header and rows.
            Assert.True(nh.ExportEasyTo_List(path, stored, imp));
            ModBHZYImp again = new ModBHZYImp();
            // Reading the export with the same reader, start row and types proves the export keeps
            // the template's header cells and sheet name.
            DataTable dt = nh.ReadBHZYExcel(path, 4, "百货单品自营数据导出.xls", Types(), ref again);
            Assert.Equal(new[] { supplier, "C0101", "1001", user }, new[] { again.SupplierCode, again.CounterCode, again.ManageCateGory, again.EntryNumber });
            // Blank rows the reader may return are dropped before the names are compared.
            Assert.Equal(new[] { "女衬衫", "男衬衫" }.OrderBy(n => n), dt.Rows.Cast<DataRow>().Select(r => r["c6"].ToString()).Where(n => n != "").OrderBy(n => n));

            // Two rows plus the bill give 3, after which no BHZY bill is left for this supplier.
            Assert.Equal(3, bhzy.DetBhzyImpInfo(imp.ID));
            Assert.Empty(bhzy.GetBhzyImp(Where));
        }

        [Fact]
        public void Bhzy_Audit_ListsPendingBillsOfGrantedCategory_PassesAndRejects()
        {
            List<ModBHZYImpInfo> rowsA, rowsB, rowsC;
            // a (1001) and b (1002) are in scope, while the third bill (2001) is staged but never
            // listed for this supervisor.
            ModBHZYImp a = StageBhzy(out rowsA, "1001", BhzyData("4001", "女衬衫"), BhzyData("4001", "女裙"));
            ModBHZYImp b = StageBhzy(out rowsB, "1002", BhzyData("4001", "男衬衫"));
            StageBhzy(out rowsC, "2001", BhzyData("4004", "饼干"));
            bhzy.UpdateBhzyImpInfo(Checked(rowsA[0], "Y", "终端验证通过"));

            int maxPage = 0;
            Assert.Equal(new[] { a.ID, b.ID }.OrderBy(i => i), bhzy.ZhuGuanCheckGetBhzyImp(Where, counters, codes, 1, 20, ref maxPage).Select(p => p.ID).OrderBy(i => i));
            // Narrowing the codes to 1001 leaves only a; scope is decided by the bill's header
            // category.
            Assert.Equal(new[] { a.ID }, bhzy.ZhuGuanCheckGetBhzyImp(Where, counters, new List<string> { "1001" }, 1, 20, ref maxPage).Select(p => p.ID));

            // This overload returns all rows of the bill with season filled.
            List<ModBHZYImpInfo> shown = bhzy.CheckGetBhzyImpInfo(a.ID);
            Assert.Equal(2, shown.Count);
            Assert.Equal("夏", shown[0].season);
            Assert.True(bhzy.UpdateBhzyImpInfo(shown.Where(r => r.isState == "Y").Cast<MainProData>().ToList(), a.ID, "同意") > 0);
            // Only the sent passed row becomes "MQ"; the unchecked row stays "N".
            Assert.Equal(new[] { "MQ", "N" }, rowsA.Select(r => bhzy.CheckGetBhzyImpInfo(a.ID).Single(s => s.ID == r.ID).isState));

            // The reject takes the checker first, then the bill.
            Assert.Equal(1, bhzy.CheckUpdateBhzyImpInfo("主管乙", b.ID, "资料不全"));
            Assert.Empty(bhzy.ZhuGuanCheckGetBhzyImp(Where, counters, codes, 1, 20, ref maxPage));
            // Rejected bills carry ISCHECKED "2", and the checker and opinion are stored on them.
            ModBHZYImp rejected = bhzy.GetBhzyImp(Where + "  and ISCHECKED='2'", user, 1, 20, ref maxPage).Single();
            Assert.Equal(new[] { b.ID, "主管乙", "资料不全" }, new[] { rejected.ID, rejected.CheckName, rejected.OPINION });
            // The overload without a creator still finds the passed bill by supplier and state.
            Assert.Equal("同意", bhzy.GetBhzyImp(Where + "  and ISCHECKED='1'").Single().OPINION);
        }

        [Fact]
        public void Bhzy_Query_FindsBillsByCreatorAndSupervisorScope_AndRowsByReviewState()
        {
            List<ModBHZYImpInfo> rows;
            ModBHZYImp imp = StageBhzy(out rows, "1002", BhzyData("4001", "男衬衫"));
            // A bill can be rejected with every row still unchecked.
            Assert.Equal(1, bhzy.CheckUpdateBhzyImpInfo("主管乙", imp.ID, "资料不全"));

            int maxPage = 0;
            Assert.Equal(imp.ID, bhzy.GetBhzyImp(Where + "  and COUNTERCODE='C0101'", user, 1, 20, ref maxPage).Single().ID);
            Assert.Empty(bhzy.GetBhzyImp(Where + "  and ISCHECKED='0'", user, 1, 20, ref maxPage));
            Assert.Equal(imp.ID, bhzy.ZhuGuanSelect(Where + "  and ISCHECKED='2'", counters, codes, 1, 20, ref maxPage).Single().ID);
            // A counter outside C0101 sees nothing, even with the right categories.
            Assert.Empty(bhzy.ZhuGuanSelect(Where, new List<RoleUacCounter> { new RoleUacCounter { CounterCode = "C0102" } }, codes, 1, 20, ref maxPage));
            // "2" matches the rejected bill's ISCHECKED, so its one row comes back; "1" does not.
            Assert.Single(bhzy.CheckGetBhzyImpInfo(imp.ID, "2"));
            Assert.Empty(bhzy.CheckGetBhzyImpInfo(imp.ID, "1"));
        }

        #endregion

        #region 超市联、自营 (ProExcelCSZYImportPage, CheckProExcelCSZYQueryPage, ProExcelCSZYQueryPage)

        // Data columns c1..c32 as ProExcelCSZYImportPage reads them: c1 品牌编码, c4 主属性, c9 颜色, c10 特性, c27 季节, c28 原产地.
        private static string[] CsData(string brand, string mainAttribute)
        {
            // Thirty-three entries: index 0 is left empty and indexes 1..32 become c1..c32. The
            // main attribute is c4, the season name c27 and the country of origin c28, separate
            // from the place of origin in c18.
            return new[] { "", brand, "金禾", "6901234567890", mainAttribute, "金禾", "饼干", "袋", "黄色系", "YL", "酥脆", "500g", "13", "13", "0",
                "10", "11.3", "1", "中国", "自制", "食品", "饼干", "酥饼", "酥性饼干", "20010101", "2101", "2026", "秋", "中国", "通用", "15", "P000005", "备注" };
        }

        private ModCSImp StageCs(out List<ModCSImpInfo> rows, string category, params string[][] data)
        {
            // CS header layout: supplier at 1, name 3, offer 5, counter 7, mode 9, management
            // category 11, purchaser 13 and entry number 15.
            Dictionary<int, string> header = new Dictionary<int, string>
            {
                { 0, "供应商代码" }, { 1, supplier }, { 2, "供应商名称：" }, { 3, "金禾食品" }, { 4, "要约号：" }, { 5, "HT0003" }, { 6, "专柜号：" }, { 7, "C0101" },
                { 8, "经营方式：" }, { 9, "联营" }, { 10, "品牌专柜：" }, { 11, category }, { 12, "采购人员编号：" }, { 13, user }, { 14, "录入人员编号：" }, { 15, user }
            };
            ModCSImp imp = new ModCSImp();
            DataTable dt = nh.ReadCSExcel(WriteXls("超市单品联营自营", header, data), 4, "超市.xls", Types(), ref imp);
            Assert.NotNull(imp);
            // Neither value comes from the file; both are set before staging, and the import test
            // asserts that they come back from GetCsImp.
            imp.IsState = "0";
            imp.CounterName = "华美女装专柜";
            // A row is kept when it has a brand code (c1) or a main attribute (c4), so a row with
            // a brand but no attribute is still staged.
            rows = dt.Rows.Cast<DataRow>().Where(r => r["c1"].ToString() != "" || r["c4"].ToString() != "").Select(dr =>
            {
                string id = Guid.NewGuid().ToString();
                return new ModCSImpInfo
                {
                    ID = id, CsImpID = imp.ID, lineNumber = id, type = "1", isState = "N", stateName = "待验证", updateName = "等待验证",
                    brandCode = dr["c1"].ToString(), brandName = dr["c2"].ToString(), standardBarCode = dr["c3"].ToString(), mainAttribute = dr["c4"].ToString(),
                    registeredTradeName = dr["c5"].ToString(), productAbbr = dr["c6"].ToString(), unitCode = dr["c7"].ToString(), proColor = dr["c8"].ToString(),
                    colorCode = dr["c9"].ToString(), colorName = dr["c9"].ToString(), features = dr["c10"].ToString(), sizeCode = dr["c11"].ToString(),
                    inputTax = dr["c12"].ToString(), outputTax = dr["c13"].ToString(), consumptionTax = dr["c14"].ToString(), rate_price = dr["c15"].ToString(),
                    purchasePrice_taxRebate = dr["c16"].ToString(), discountLimit = "1", placeOfOrigin = dr["c18"].ToString(), processingType = dr["c19"].ToString(),
                    OneClass = dr["c20"].ToString(), TwoClass = dr["c21"].ToString(), ThreeClass = dr["c22"].ToString(), prodCategoryName = dr["c23"].ToString(),
                    prodCategoryCode = dr["c24"].ToString(), finalClassiFicationCode = dr["c25"].ToString(), yearToMarket = dr["c26"].ToString(),
                    seasonName = dr["c27"].ToString(), seasonCode = "03", countryOfOrigin = dr["c28"].ToString(), crowdUser = dr["c29"].ToString(),
                    marketPrice = dr["c30"].ToString(), productCode = dr["c31"].ToString(), remarks = dr["c32"].ToString(),
                    supplierCode = imp.SupplierCode, entryNumber = imp.EntryNumber, procurementPersonnelNumber = imp.ProcurementPersonnelNumber,
                    manageCateGory = imp.ManageCateGory, counterCode = imp.CounterCode, offerNumber = imp.OfferNumber, operateMode = Mode(imp.ModeOperation)
                };
            }).ToList();
            Assert.True(cs.InsCsImpInfo(rows, imp) >= 0);
            return imp;
        }

        [Fact]
        public void Cs_Import_ReadsStagesChecksAndExports()
        {
            List<ModCSImpInfo> rows;
            // The second row has an empty main attribute; it is still staged because c1 is set,
            // and the check then fails it with state "4".
            ModCSImp imp = StageCs(out rows, "2001", CsData("4004", "原味"), CsData("4004", ""));
            Assert.Equal(new[] { supplier, "金禾食品", "HT0003", "C0101", "联营", "2001", user, user },
                new[] { imp.SupplierCode, imp.SupplierName, imp.OfferNumber, imp.CounterCode, imp.ModeOperation, imp.ManageCateGory, imp.ProcurementPersonnelNumber, imp.EntryNumber });

            Assert.Equal(1, cs.UpdateCsImpInfo(Checked(rows[0], "Y", "终端验证通过")));
            Assert.Equal(1, cs.UpdateCsImpInfo(Checked(rows[1], "4", "主属性数据为空")));
            List<ModCSImpInfo> stored = cs.GetCsImpInfoCheck(imp.ID, "-1");
            ModCSImpInfo one = stored.Single(r => r.ID == rows[0].ID);
            // season comes back equal to seasonName, "秋", while seasonCode stays the staged "03".
            Assert.Equal(new[] { "Y", "原味", "酥脆", "秋", "秋", "03", "中国", "2001" },
                new[] { one.isState, one.mainAttribute, one.features, one.seasonName, one.season, one.seasonCode, one.countryOfOrigin, one.manageCateGory });
            Assert.Equal(new[] { "0", "华美女装专柜" }, new[] { cs.GetCsImp(Where, user).Single().IsState, cs.GetCsImp(Where, user).Single().CounterName });

            // 导出 writes the reader's sheet, titles over their data, so the exported file reads back as it was read.
            string path = Path.Combine(dir, "超市单品数据导出.xls");
            // Only the passed row is exported, so the sheet has one data row, at sheet row 3,
            // under titles in row 1.
            Assert.True(nh.ExportEasyTo_List(path, stored.Where(r => r.isState == "Y").ToList(), imp));
            ISheet sheet = OpenSheet(path, "超市单品联营自营");
            Assert.Equal(new[] { "终端验证通过", "商品简称", "饼干", "季节", "秋" }, new[] { Cell(sheet, 3, 0), Cell(sheet, 1, 6), Cell(sheet, 3, 6), Cell(sheet, 1, 27), Cell(sheet, 3, 27) });
            ModCSImp again = new ModCSImp();
            DataTable dt = nh.ReadCSExcel(path, 4, "超市单品数据导出.xls", Types(), ref again);
            Assert.Equal(new[] { supplier, "C0101", "2001", user }, new[] { again.SupplierCode, again.CounterCode, again.ManageCateGory, again.EntryNumber });
            // All 32 data columns come back unchanged in order, so the export writes each field
            // into the column the reader takes it from.
            Assert.Equal(CsData("4004", "原味").Skip(1), Enumerable.Range(1, 32).Select(c => dt.Rows[0]["c" + c].ToString()));

            // Two rows plus the bill give 3.
            Assert.Equal(3, cs.DetCsImpInfo(imp.ID));
            Assert.Empty(cs.GetCsImp(Where, user));
        }

        [Fact]
        public void Cs_Audit_ListsPendingBillsInScope_PassesAndRejects()
        {
            List<ModCSImpInfo> rowsA, rowsB;
            ModCSImp a = StageCs(out rowsA, "1001", CsData("4004", "原味"), CsData("4004", "咸味"));
            ModCSImp b = StageCs(out rowsB, "1002", CsData("4004", "甜味"));
            cs.UpdateCsImpInfo(Checked(rowsA[0], "Y", "终端验证通过"));
            cs.UpdateCsImpInfo(Checked(rowsA[1], "Y", "终端验证通过"));

            int maxPage = 0;
            Assert.Equal(new[] { a.ID, b.ID }.OrderBy(i => i), cs.ZhuGuanCheckGetCsImp(Where, counters, codes, 1, 20, ref maxPage).Select(p => p.ID).OrderBy(i => i));
            // Null category codes grant nothing, so no bill is listed even though the counter
            // matches.
            Assert.Empty(cs.ZhuGuanCheckGetCsImp(Where, counters, null, 1, 20, ref maxPage));

            // "0" = the pending bill's rows; the season name comes back in season too.
            List<ModCSImpInfo> shown = cs.GetCsImpInfoCheck(a.ID, "0");
            Assert.Equal(2, shown.Count);
            Assert.All(shown, r => Assert.Equal("秋", r.season));
            List<MainProData> sent = shown.Where(r => r.isState == "Y").Cast<MainProData>().ToList();
            // Both rows passed the check and are sent in a single batch.
            Assert.True(cs.UpdateCsImpInfo(sent, a.ID, "同意") > 0);
            Assert.Empty(cs.GetCsImpInfoCheck(a.ID, "0"));
            Assert.All(cs.GetCsImpInfoCheck(a.ID, "1"), r => Assert.Equal("MQ", r.isState));

            Assert.Equal(1, cs.CheckUpdateCsImpInfo("主管丙", b.ID, "价格有误"));
            Assert.Empty(cs.ZhuGuanCheckGetCsImp(Where, counters, codes, 1, 20, ref maxPage));
            ModCSImp rejected = cs.GetCsImp(Where + "  and ISCHECKED='2'", user).Single();
            Assert.Equal(new[] { b.ID, "主管丙", "价格有误" }, new[] { rejected.ID, rejected.CheckName, rejected.OPINION });

            // The product master's answer per row (lineNumber = row ID).
            Assert.Equal(1, cs.UpdateCsImpInfo(new List<MainProData_Return> { new MainProData_Return { lineNumber = rowsA[0].ID, messageCode = "0", messageName = "创建成功" } }));
            // messageCode "0" replaces the row's "MQ" state with "0".
            Assert.Equal("0", cs.GetCsImpInfoCheck(a.ID, "1").Single(r => r.ID == rowsA[0].ID).isState);
        }

        [Fact]
        public void Cs_Query_FindsBillsByCreatorAndSupervisorScope_AndRowsByReviewState()
        {
            List<ModCSImpInfo> rows;
            ModCSImp imp = StageCs(out rows, "1001", CsData("4004", "原味"));

            int maxPage = 0;
            // An unaudited CS bill is found under ISCHECKED "0" for its creator.
            Assert.Equal(imp.ID, cs.GetCsImp(Where + "  and ISCHECKED='0'", user, 1, 20, ref maxPage).Single().ID);
            Assert.Equal("0", cs.GetCsImp(Where, user, 1, 20, ref maxPage).Single().ISCHECKED);
            Assert.Equal(imp.ID, cs.ZhuGuanSelect(Where, counters, codes, 1, 20, ref maxPage).Single().ID);
            // Null counters grant no scope and return no bills.
            Assert.Empty(cs.ZhuGuanSelect(Where, null, codes, 1, 20, ref maxPage));
            // The bill's header category is 1001, so a scope of 2001 excludes it.
            Assert.Empty(cs.ZhuGuanSelect(Where, counters, new List<string> { "2001" }, 1, 20, ref maxPage));
            Assert.Single(cs.GetCsImpInfoCheck(imp.ID, "-1"));
            // The bill is pending, so asking for review state "2" returns no rows.
            Assert.Empty(cs.GetCsImpInfoCheck(imp.ID, "2"));
        }

        #endregion

        [Fact]
        public void Paging_GivesThePageCountAndTheRowsOfEachPage()
        {
            List<ModBHLYImpInfo> rows;
            // Five bills of one row each, all in category 1001 and counter C0101; the shared out
            // variable is only a placeholder.
            List<string> ids = Enumerable.Range(0, 5).Select(i => StageBhly(out rows, BhlyData("E100001", "4001", "女衬衫" + i, "1001")).ID).ToList();

            int maxPage;
            List<string> seen = new List<string>();
            for (int page = 1; page <= 3; page++)
            {
                // Five bills at two per page give a maxPage of 3, with pages of 2, 2 and 1 bills.
                List<ModBHLYImp> bills = bhly.GetBhlyImp(Where, user, page, 2, out maxPage);
                Assert.Equal(3, maxPage);
                Assert.Equal(page < 3 ? 2 : 1, bills.Count);
                seen.AddRange(bills.Select(b => b.ID));
            }
            // Across the three pages every bill appears exactly once.
            Assert.Equal(ids.OrderBy(i => i), seen.OrderBy(i => i));
            int scopePages = 0;
            // The supervisor's pending list pages the same way: page 3 of size 2 holds the fifth
            // bill.
            Assert.Single(bhly.ZhuGuanGetBhlyImpCheck(Where, counters, codes, 3, 2, ref scopePages));
            Assert.Equal(3, scopePages);
            // With no bills at all the page count is still 1, not 0.
            Assert.Empty(bhly.GetBhlyImp(Where, Fresh("U"), 1, 2, out maxPage));
            Assert.Equal(1, maxPage);
        }

        [Fact]
        public void IncompleteHeader_ComesBackEmptyOrNull()
        {
            // Header cells that are missing come back empty, which the import pages reject ("…不能为空").
            Dictionary<int, string> header = new Dictionary<int, string> { { 0, "供应商代码" }, { 2, supplier }, { 3, "供应商名称：" }, { 4, "华美服饰" } };
            ModBHLYImp bhlyImp = new ModBHLYImp();
            nh.ReadBHLYExcel(WriteXls("百货单品联营", header, BhlyData("E100001", "4001", "女衬衫", "1001")), 4, "百货联营.xls", Types(), ref bhlyImp);
            // Absent header cells come back as empty strings, not null, and the header object
            // itself is not nulled.
            Assert.Equal(new[] { supplier, "", "", "", "" }, new[] { bhlyImp.SupplierCode, bhlyImp.CounterCode, bhlyImp.ModeOperation, bhlyImp.EntryNumber, bhlyImp.ProcurementPersonnelNumber });

            // A file without the reader's sheet fails: the header comes back null ("请检查是否关闭EXCEL模板").
            ModBHZYImp bhzyImp = new ModBHZYImp();
            // Same cells, but the sheet is named Sheet1, so the BHZY reader does not find its
            // sheet and sets the header to null.
            nh.ReadBHZYExcel(WriteXls("Sheet1", header, BhzyData("4001", "女衬衫")), 4, "百货自营.xls", Types(), ref bhzyImp);
            Assert.Null(bhzyImp);
            ModCSImp csImp = new ModCSImp();
            // A path that does not exist also ends with a null header rather than an exception.
            nh.ReadCSExcel(Path.Combine(dir, "missing.xls"), 4, "missing.xls", Types(), ref csImp);
            Assert.Null(csImp);
        }

        [Fact]
        public void Bhly_ExportedHeader_ReadsBackEntryAndPurchaserNumbers()
        {
            // An empty row list still exports the header, with entry and purchaser numbers that
            // differ from each other so a swap would show.
            ModBHLYImp imp = new ModBHLYImp { SupplierCode = supplier, SupplierName = "华美服饰", CounterCode = "C0101", ModeOperation = "联营", EntryNumber = "L001", ProcurementPersonnelNumber = "C002" };
            string path = Path.Combine(dir, "百货单品联营数据导出.xls");
            Assert.True(nh.ExportEasyTo_List(path, new List<ModBHLYImpInfo>(), imp));
            ModBHLYImp again = new ModBHLYImp();
            nh.ReadBHLYExcel(path, 4, "百货单品联营数据导出.xls", Types(), ref again);
            // Read back from the export, each number lands in its own field.
            Assert.Equal(new[] { supplier, "C0101", "L001", "C002" }, new[] { again.SupplierCode, again.CounterCode, again.EntryNumber, again.ProcurementPersonnelNumber });
        }

        [Fact]
        public void Bhly_Read_KeepsRowsAfterMissingSheetRows()
        {
            // Data in sheet rows 3, 5 and 7; rows 4 and 6 do not exist.
            ModBHLYImp imp = new ModBHLYImp();
            // The null entries leave sheet rows 4 and 6 absent, so data sits in rows 3, 5 and 7.
            DataTable dt = nh.ReadBHLYExcel(BhlyFile(BhlyData("E100001", "4001", "女衬衫", "1001"), null, BhlyData("E100002", "4001", "男衬衫", "1002"), null,
                BhlyData("E100003", "4001", "短裙", "1001")), 4, "百货联营.xls", Types(), ref imp);
            Assert.NotNull(imp);
            // The DataTable holds exactly the three data rows in sheet order, with no blank rows
            // for the gaps.
            Assert.Equal(new[] { "女衬衫", "男衬衫", "短裙" }, dt.Rows.Cast<DataRow>().Select(r => r["c7"].ToString()));
        }

        [Fact]
        public void Bhly_Read_RowThatCannotBeStored_FailsTheImport()
        {
            // Column types taken from the first data row: 吊牌价 (c25) is a number there and text in the second row.
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("百货单品联营");
            // Only the supplier code cell is written; this header test only needs the reader to
            // get as far as the data rows.
            sheet.CreateRow(0).CreateCell(2).SetCellValue(supplier);
            string[][] rows = { BhlyData("E100001", "4001", "女衬衫", "1001"), BhlyData("E100002", "4001", "男衬衫", "1002") };
            for (int i = 0; i < rows.Length; i++)
            {
                IRow row = sheet.CreateRow(3 + i);
                for (int j = 0; j < rows[i].Length; j++)
                    row.CreateCell(j).SetCellValue(rows[i][j]);
            }
            // Set after the loop, replacing the text "199" with a number in column 25 of the first
            // data row.
            sheet.GetRow(3).GetCell(25).SetCellValue(199d);
            // The second row's same column holds text that a numeric column cannot take.
            sheet.GetRow(4).GetCell(25).SetCellValue("待定");
            string path = Path.Combine(dir, "typed.xls");
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                workbook.Write(fs);

            ModBHLYImp imp = new ModBHLYImp();
            // An empty type list, unlike Types(), leaves the column types to the sheet, which is
            // what makes column 25 numeric.
            nh.ReadBHLYExcel(path, 4, "typed.xls", new List<NpoiDataType>(), ref imp);
            // A row that cannot be stored makes the whole read fail with a null header, not just
            // that row.
            Assert.Null(imp);
        }

        [Fact]
        public void ExportEasy_WritesEveryColumnOfTheTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("code");
            table.Columns.Add("name");
            table.Rows.Add("P000001", "女衬衫");
            string path = Path.Combine(dir, "table.xls");
            // The static ExportEasy writes column names into row 0 and each table row below them.
            Assert.True(ExcelHelper.ExportEasy(table, path));
            // "Sheet0" is the name NPOI gives a sheet created without one.
            ISheet sheet = OpenSheet(path, "Sheet0");
            Assert.Equal(new[] { "code", "name", "P000001", "女衬衫" }, new[] { Cell(sheet, 0, 0), Cell(sheet, 0, 1), Cell(sheet, 1, 0), Cell(sheet, 1, 1) });
        }

        [Fact]
        public void RowValidation_KeepsEachColumnsError()
        {
            // The validator is looked up by name through reflection, so renaming the type, its
            // static ErrorMessage field or ValidationDataCell breaks this test at run time.
            Type validation = typeof(ExcelHelper).Assembly.GetType("StoreMan.Common.ValidationData");
            // ErrorMessage is static and shared, so the clears before and after the checks keep
            // leftovers out of this test and out of any other test.
            ExcelErrorMessage errors = (ExcelErrorMessage)validation.GetField("ErrorMessage").GetValue(null);
            // Each call validates one value for one row and column, recording the result under the
            // row number as a string key.
            Action<string, int, int> check = (value, row, column) => validation.GetMethod("ValidationDataCell").Invoke(null, new object[] { value, row, column });
            errors.ErrorInfo.Clear();
            try
            {
                // Column 6 rejects values over 20 characters; 26 letters fail.
                check("ABCDEFGHIJKLMNOPQRSTUVWXYZ", 4, 6);   // 款号 over 20 characters
                check("K01款", 5, 6);                        // 款号 with Chinese
                check("K01", 6, 6);
                // Row 7 gets a failing value in column 23 and then a valid one in column 26.
                check("abc", 7, 23);                         // 吊牌价 in column 23 wrong, column 26 right
                check("199", 7, 26);
                check("-5", 8, 27);                          // 库存 negative, fractional, whole
                check("2.5", 9, 27);
                check("10", 10, 27);
                // Row 7 stays failed after its later column passes, so a failure in any column
                // marks the whole row. The single-digit keys sort correctly as text.
                Assert.Equal(new[] { "4", "5", "7", "8", "9" }, errors.ErrorInfo.Where(e => e.Value.TaskStatic == TaskErrorStatic.验证失败).Select(e => e.Key).OrderBy(k => k));
                // Sorted by number, so "10" comes after "6".
                Assert.Equal(new[] { "6", "10" }, errors.ErrorInfo.Where(e => e.Value.TaskStatic == TaskErrorStatic.验证成功).Select(e => e.Key).OrderBy(k => int.Parse(k)));
                // Each failed column's message is kept under its own key in ItemsError, here the
                // key "E" used for column 6.
                Assert.Contains("超度不能超过20", errors.ErrorInfo["4"].ItemsError["E"]);
                Assert.Contains("不能有中文", errors.ErrorInfo["5"].ItemsError["E"]);
            }
            finally
            {
                // Cleared again even when an assertion fails, because the shared static would
                // otherwise carry these rows into later tests.
                errors.ErrorInfo.Clear();
            }
        }
    }
}
