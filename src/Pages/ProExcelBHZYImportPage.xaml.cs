/*
 * Imports one BHZY product sheet. A chosen file is read as background work, its header is checked
 * and matched against the user's counters, and its rows are staged as pending and stored through
 * BhzyImpBLL. The check button then runs CheckRow over every staged row against cached
 * dictionaries and the brand service, and writes each result back through UpdateSupInfo. The
 * header list, the row list and the counter dictionary are page fields that the import fills and
 * the check reads, so checking must follow a successful import, which is why the button appears
 * only after one. The state combo filters the rows for both the grid and the export.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using DataHelper;

namespace StoreMan.Pages
{
    /// <summary>
    /// 百货自营数据导入: pick a file, stage its header and rows, check the rows one by one, then
    /// filter or export them. Twin of ProExcelCSZYImportPage.
    /// </summary>
    public partial class ProExcelBHZYImportPage : Page
    {
        /// <summary>
        /// Service gateway used for the counter lookup during import and for the brand lookup
        /// during the check, both against URLs read from app settings.
        /// </summary>
        WebServiceBLL wsBll = new WebServiceBLL();
        ExcelHelper excelHelper = new ExcelHelper();
        BhzyImpBLL bhzyImpBLL = new BhzyImpBLL();
        /// <summary>
        /// Header of the current file: it is cleared at each import and holds at most one entry,
        /// which staging and export read as index 0.
        /// </summary>
        List<ModBHZYImp> lstBhzyImp = new List<ModBHZYImp>();
        /// <summary>
        /// Staged rows of the current file; dataGrid2 shows either this list or a filtered copy of
        /// it.
        /// </summary>
        List<ModBHZYImpInfo> lstBhzyImpInfo = new List<ModBHZYImpInfo>();
        /// <summary>
        /// 专柜字典
        /// </summary>
        List<ModCounter> lstCounter = new List<ModCounter>();

        public ProExcelBHZYImportPage()
        {
            InitializeComponent();
            // The check button stays hidden until a file has been read and its rows staged.
            btn_checkOrImp.Visibility = Visibility.Hidden;
            // Plain lists raise no change events, so the code calls Items.Refresh after each
            // change to make the grids redraw.
            dataGrid1.ItemsSource = lstBhzyImp;
            dataGrid2.ItemsSource = lstBhzyImpInfo;
            List<ModState> stateList = new List<ModState>();
            // "-1" all, "N" unchecked, "1" the failed group, "Y" the passed group; CheckResult
            // selects index 2 afterwards.
            stateList.Add(new ModState { stateCode = "-1", stateName = "<--全部-->" });
            stateList.Add(new ModState { stateCode = "N", stateName = "待校验" });
            stateList.Add(new ModState { stateCode = "1", stateName = "校验失败" });
            stateList.Add(new ModState { stateCode = "Y", stateName = "校验通过" });
            cbo_state.ItemsSource = stateList;
            cbo_state.SelectedIndex = 0;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Shows a 1-based row number, so the row at index 0 gets the header " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_selectFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            // The first filter, all files, is the default, so a sheet with any extension can be
            // picked.
            ofd.Filter = "所有文件|*.*|EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txt_upFile.Text = ofd.FileName;
                txt_upFileName.Text = ofd.SafeFileName;
                // Hides the check button and resets the filter to all before the new import, so
                // the check cannot run before the new file is staged.
                btn_checkOrImp.Visibility = Visibility.Hidden;
                cbo_state.SelectedIndex = 0;
                ExcelImp_BHZY();
            }
        }

        private void btn_checkOrImp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only errors raised while starting the check land here; failures inside the
                // background work are logged by CheckResult itself.
                CheckResult();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(ProExcelBHZYImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货自营数据导入操作失败！原因：" + ex.Message.ToString());
                new MessageWindow("操作失败，失败原因已记入日志。", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// 导入
        /// </summary>
        private void ExcelImp_BHZY()
        {
            lstBhzyImp.Clear();
            lstBhzyImpInfo.Clear();
            lstCounter.Clear();
            // The grids are refreshed and dataGrid2 is rebound to the full list, because search_Dt
            // may have left it bound to a filtered copy.
            dataGrid1.Items.Refresh();
            dataGrid2.ItemsSource = lstBhzyImpInfo;
            List<NpoiDataType> lstColumnDtType = new List<NpoiDataType>();
            // 34 columns, all read as text; the checks parse numbers themselves.
            for (int i = 0; i <= 33; i++)
            {
                lstColumnDtType.Add(NpoiDataType.String);
            }
            // The file path and name are read here on the UI thread, since the background lambda
            // below must not touch the text boxes.
            string upFile = txt_upFile.Text.ToString();
            string upFileName = txt_upFileName.Text.ToString();
            // The lambda runs as background work while a waiting message shows; everything it does
            // to controls goes through Dispatcher.BeginInvoke.
            MainWindow.LoadingData((obj, args) =>
            {
                try
                {
                    ModBHZYImp bhzyImp = new ModBHZYImp();
                    // Data starts on sheet row 4; the header comes back through ref, null when the
                    // file could not be read.
                    DataTable dt = excelHelper.ReadBHZYExcel(upFile, 4, upFileName, lstColumnDtType, ref bhzyImp);
                    // A null message means the header passed; any other text is shown, and the
                    // import stops with nothing staged.
                    string message = CheckHeader(bhzyImp);
                    if (message != null)
                    {
                        Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            new MessageWindow(message, "提示").ShowDialog();
                        }));
                        return;
                    }
                    // The header is listed before the permission check; if permission is denied,
                    // the UI callback clears the list again.
                    lstBhzyImp.Add(bhzyImp);
                    // The import needs the header's counter code to be among the logged-in user's
                    // counters; with no match, DetBhzyImpInfo is called with the header's ID and
                    // the grid is emptied.
                    if (FirstLoadLst.LstUserCounter.Where(o => o.counterCode.Equals(bhzyImp.CounterCode)).Count() < 1)
                    {
                        bhzyImpBLL.DetBhzyImpInfo(bhzyImp.ID);
                        Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            lstBhzyImp.Clear();
                            dataGrid1.Items.Refresh();
                            new MessageWindow("数据导入失败。\r\n\r\n您没有导入此专柜的权限!", "提示").ShowDialog();
                        }));
                        return;
                    }
                    // CheckResult fails every row when this list is empty or the counter status
                    // is not "1".
                    lstCounter = wsBll.GetModCounter(ConfigurationManager.AppSettings["GetCounterURL"], new ModCounter_Input()
                    {
                        code = bhzyImp.CounterCode,
                        storeCode = FirstLoadLst.StoreCode
                    });
                    // Staging reads lstBhzyImp[0], so it must come after the Add above.
                    GetListSupplierInfo(dt);
                    // A negative count from the insert is treated as failure, and zero or more as
                    // success.
                    int successCount = bhzyImpBLL.InsBhzyImpInfo(lstBhzyImpInfo, bhzyImp);
                    Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        dataGrid1.Items.Refresh();
                        dataGrid2.Items.Refresh();
                        txt_sumCount.Text = lstBhzyImpInfo.Count.ToString() + "条";
                        if (successCount >= 0)
                        {
                            txt_auditCount.Text = lstBhzyImpInfo.Count.ToString() + "条";
                            // Right after import no row has passed, so the pending count and the
                            // not-passed count both equal the row total.
                            txt_noPass.Text = lstBhzyImpInfo.Count.ToString() + "条";
                            txt_UpCount.Text = "待校验";
                            btn_checkOrImp.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            new MessageWindow("数据导入失败!", "提示").ShowDialog();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    // Any error while reading or storing ends here; it is logged with the user
                    // name, and the dialog points to the log.
                    LogHelper.WriteLog(typeof(ProExcelBHZYImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货自营商品数据导入失败！原因：" + ex.Message.ToString());
                    Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        new MessageWindow("数据导入失败!\r\n请关闭EXCEL模板!或查看日志。", "提示").ShowDialog();
                    }));
                }
            }, "正在导入,请稍候...");
        }

        /// <summary>
        /// The header checks of the CS import, in its order; returns the message of the first that
        /// fails, or null.
        /// </summary>
        private string CheckHeader(ModBHZYImp bhzyImp)
        {
            // ReadBHZYExcel leaves the header null when it cannot read the file, which maps to the
            // message about closing the template.
            if (bhzyImp == null)
                return "数据导入失败，请检查是否关闭EXCEL模板!";
            // The checks run in a fixed order and only the first failure is reported: a header
            // with both SupplierName and CounterCode empty gets only the supplier message.
            if (string.IsNullOrEmpty(bhzyImp.SupplierName))
                return "数据导入失败!供应商名称不能为空!";
            if (string.IsNullOrEmpty(bhzyImp.OfferNumber))
                return "数据导入失败!要约号不能为空!";
            if (string.IsNullOrEmpty(bhzyImp.CounterCode))
                return "数据导入失败!专柜号不能为空!";
            if (string.IsNullOrEmpty(bhzyImp.ModeOperation))
                return "数据导入失败!经营方式不能为空!";
            if (string.IsNullOrEmpty(bhzyImp.ManageCateGory))
                return "数据导入失败!管理分类编码不能为空!";
            // Runs only after the empty check above, so an empty code is reported as missing
            // rather than as a format error.
            if (!CheckValue.checkIsNumAndLength(bhzyImp.ManageCateGory, 12))
                return "数据导入失败!管理分类编码必须为数字且长度小于12位!";
            if (string.IsNullOrEmpty(bhzyImp.ProcurementPersonnelNumber))
                return "数据导入失败!采购人员编号不能为空!";
            if (string.IsNullOrEmpty(bhzyImp.EntryNumber))
                return "数据导入失败!录入人员编号不能为空!";
            return null;
        }

        /// <summary>
        /// Builds the rows from the sheet's columns c1..c32, in the order the BHZY export writes
        /// them.
        /// </summary>
        private void GetListSupplierInfo(DataTable dt)
        {
            // Every row takes the header fields from lstBhzyImp[0], so the header must already be
            // listed.
            ModBHZYImp bhzyImp = lstBhzyImp[0];
            foreach (DataRow dr in dt.Rows)
            {
                ModBHZYImpInfo ep = new ModBHZYImpInfo();
                // Each row gets a fresh GUID, which is also used as its lineNumber.
                ep.ID = Guid.NewGuid().ToString();
                ep.BHZYIMPID = bhzyImp.ID;
                ep.lineNumber = ep.ID;
                ep.type = "0";
                // New rows start as "N", the state that the pending filter selects.
                ep.isState = "N";
                ep.stateName = "待验证";
                ep.updateName = "等待验证";
                ep.brandCode = dr["c1"].ToString().Trim();
                ep.brandName = dr["c2"].ToString().Trim();
                ep.SUPPLIERBARCODE = dr["c3"].ToString().Trim();
                ep.productNum = dr["c4"].ToString().Trim();
                ep.modelNum = dr["c5"].ToString().Trim();
                ep.productName = dr["c6"].ToString().Trim();
                ep.productAbbr = dr["c7"].ToString().Trim();
                ep.unitCode = dr["c8"].ToString().Trim();
                ep.proColor = dr["c9"].ToString().Trim();
                ep.colorCode = dr["c10"].ToString().Trim();
                ep.colorName = dr["c11"].ToString().Trim();
                ep.inputTax = dr["c12"].ToString().Trim();
                ep.outputTax = dr["c13"].ToString().Trim();
                ep.consumptionTax = dr["c14"].ToString().Trim();
                ep.rate_price = dr["c15"].ToString().Trim();
                ep.purchasePrice_taxRebate = dr["c16"].ToString().Trim();
                // discountLimit is fixed at "1" for every row, and column c17 is not read.
                ep.discountLimit = "1";
                ep.placeOfOrigin = dr["c18"].ToString().Trim();
                ep.processingType = dr["c19"].ToString().Trim();
                ep.OneClass = dr["c20"].ToString().Trim();
                ep.TwoClass = dr["c21"].ToString().Trim();
                ep.ThreeClass = dr["c22"].ToString().Trim();
                ep.prodCategoryName = dr["c23"].ToString().Trim();
                ep.prodCategoryCode = dr["c24"].ToString().Trim();
                ep.finalClassiFicationCode = dr["c25"].ToString().Trim();
                ep.sizeCode = dr["c26"].ToString().Trim();
                ep.yearToMarket = dr["c27"].ToString().Trim();
                ep.season = dr["c28"].ToString().Trim();
                ep.crowdUser = dr["c29"].ToString().Trim();
                ep.marketPrice = dr["c30"].ToString().Trim();
                ep.productCode = dr["c31"].ToString().Trim();
                ep.remarks = dr["c32"].ToString().Trim();

                // The header's supplier, counter, entry, procurement, category and offer values
                // are copied onto every row.
                ep.supplierCode = bhzyImp.SupplierCode;
                ep.counterCode = bhzyImp.CounterCode;
                ep.entryNumber = bhzyImp.EntryNumber;
                ep.procurementPersonnelNumber = bhzyImp.ProcurementPersonnelNumber;
                ep.manageCateGory = bhzyImp.ManageCateGory;
                ep.offerNumber = bhzyImp.OfferNumber;
                // 经销 0, 代销 1, 联营 2, 平台服务 3, 租赁 4; other text leaves operateMode unset.
                switch (bhzyImp.ModeOperation.Trim())
                {
                    // CheckHeader has already rejected an empty ModeOperation, and the value is
                    // trimmed first, so " 联营 " still maps to "2".
                    case "经销": ep.operateMode = "0"; break;
                    case "代销": ep.operateMode = "1"; break;
                    case "联营": ep.operateMode = "2"; break;
                    case "平台服务": ep.operateMode = "3"; break;
                    case "租赁": ep.operateMode = "4"; break;
                }
                // A row whose key columns are all blank is skipped.
                if (ep.brandCode == "" && ep.brandName == "" && ep.productName == "" && ep.productAbbr == "" && ep.unitCode == "" && ep.sizeCode == "" && ep.finalClassiFicationCode == "")
                {
                    continue;
                }
                // Only rows with at least one of those key columns filled are staged and counted.
                lstBhzyImpInfo.Add(ep);
            }
        }

        /// <summary>
        /// 校验
        /// </summary>
        private void CheckResult()
        {
            MainWindow.LoadingData((obj, args) =>
            {
                try
                {
                    // The brand URL is read once and passed to every CheckRow call.
                    string url = ConfigurationManager.AppSettings["GetBrandURL"];
                    // k is the item's index in lstBhzyImpInfo, which UpdateSupInfo writes back by.
                    int k = -1;
                    foreach (ModBHZYImpInfo item in lstBhzyImpInfo)
                    {
                        k++;
                        // A null result means the row passed; otherwise the array holds the state
                        // code and its text, such as {"4", "品牌数据为空"}.
                        string[] fail = CheckRow(item, url);
                        if (fail == null)
                        {
                            item.isState = "Y";
                            item.stateName = "终端验证通过";
                            item.updateName = "验证通过";
                        }
                        else
                        {
                            // Failed rows keep the updateName set at staging; UpdateSupInfo turns
                            // it into "验证失败" once the write succeeds.
                            item.isState = fail[0];
                            item.stateName = fail[1];
                        }
                        // Each result is stored as soon as it is known, so an exception midway
                        // leaves the earlier rows stored with their results.
                        UpdateSupInfo(item, k);
                    }
                }
                catch (Exception ex)
                {
                    // The remaining rows stay "N".
                    LogHelper.WriteLog(typeof(ProExcelBHZYImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货自营数据校验失败！原因：" + ex.ToString());
                }
                finally
                {
                    // Runs in finally, so the grid, the counts and the button update even when the
                    // loop stopped early.
                    Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {
                        // Index 2 is "校验失败", so the rows that need fixing are shown.
                        cbo_state.SelectedIndex = 2;
                        search_Dt();
                        // The counts come from the list itself, so a row left at "N" by an early
                        // stop counts as not passed.
                        txt_auditCount.Text = lstBhzyImpInfo.Where(o => o.isState == "Y").Count().ToString() + "条";
                        txt_noPass.Text = lstBhzyImpInfo.Where(o => o.isState != "Y").Count().ToString() + "条";
                        txt_UpCount.Text = "已校验";
                        // The button is hidden after one run, so the check happens once per
                        // import.
                        btn_checkOrImp.Visibility = Visibility.Hidden;
                    }));
                }
            }, "正在校验,请稍候...");
        }

        /// <summary>
        /// The CS import's row checks that apply to the BHZY columns, in its order. Returns the
        /// state code and text of the first failing check (2 length/format, 3 counter, 4 required,
        /// 9 number, 10 dictionary missing, 11 not in dictionary), or null when the row passes.
        /// Sets prodCategoryCode when derived from the category name, and seasonCode.
        /// </summary>
        private string[] CheckRow(ModBHZYImpInfo item, string url)
        {
            int year = 0;
            // The counter dictionary fetched at import is tested first for every row, so a missing
            // or inactive counter fails all rows with code 3.
            if (lstCounter.Count < 1 || !"1".Equals(lstCounter[0].counterStatus))
                return new[] { "3", "专柜字典数据无效" };
            // The limit passed is 40, and the failure text speaks of bytes.
            if (!CheckValue.exceedLengthChAndEnAny(item.productAbbr, 40))
                return new[] { "2", "商品简称长度应小于等于40字节" };
            if (item.finalClassiFicationCode == "")
                return new[] { "4", "末级统计分类代码数据为空" };
            if (item.marketPrice == "")
                return new[] { "4", "吊牌价应为必填项" };
            // Runs only after the empty test, so an empty price reports code 4 and "abc" reports
            // code 9.
            if (!CheckValue.IsNumberic(item.marketPrice))
                return new[] { "9", "吊牌价应为正整数或带两位小数的数据" };
            if (item.brandCode == "")
                return new[] { "4", "品牌数据为空" };
            // The format is checked before any lookup, so a malformed code never reaches the brand
            // service.
            if (!CheckValue.checkIsNumAndLength(item.brandCode, 12))
                return new[] { "2", "品牌编码数据必须为数字且长度小于12位" };
            // Brand codes are looked up in the session caches first; the service is asked only
            // for a code neither cache holds, and its answer is cached.
            if (FirstLoadLst.listTrueBrand.Where(t => t.code == item.brandCode).FirstOrDefault() == null)
            {
                // listFailseBrand acts as a negative cache: a code already known to be missing
                // fails without another service call.
                if (FirstLoadLst.listFailseBrand.Where(t => t.code == item.brandCode).Count() > 0)
                    return new[] { "11", "品牌编码在字典数据中不存在" };
                List<ModBrand_Relust> brands = wsBll.GetBrand(url, new ModBrand_Input()
                {
                    code = item.brandCode,
                    storeType = FirstLoadLst.StoreType,
                    storeCode = FirstLoadLst.StoreCode
                });
                // A null or empty reply fails the row and records the code, so later rows with the
                // same code skip the call.
                if (brands == null || brands.Count <= 0)
                {
                    FirstLoadLst.listFailseBrand.Add(new ModBrand_Relust { code = item.brandCode });
                    return new[] { "11", "品牌编码在字典数据中不存在" };
                }
                // The returned brands join the positive cache, so later rows with these codes need
                // no service call.
                FirstLoadLst.listTrueBrand.AddRange(brands);
            }
            if (item.brandName == "")
                return new[] { "4", "品牌名称数据为空" };
            // The name is matched against every cached brand, not only those returned for this
            // row's code.
            if (FirstLoadLst.listTrueBrand.Where(t => t.name == item.brandName).Count() <= 0)
                return new[] { "11", "品牌名称在字典数据中不存在" };
            if (item.unitCode == "")
                return new[] { "4", "单位数据为空" };
            // An empty unit dictionary fails the row with code 10 before any match is tried; the
            // sheet's unit text is compared with entry names.
            if (FirstLoadLst.listXsdw.Count <= 0)
                return new[] { "10", "单位字典缺失" };
            if (FirstLoadLst.listXsdw.Where(t => t.name == item.unitCode).Count() <= 0)
                return new[] { "11", "单位在字典数据中不存在" };
            if (item.colorCode == "")
                return new[] { "4", "色码数据为空" };
            if (item.colorName == "")
                return new[] { "4", "颜色为空" };
            if (item.proColor == "")
                return new[] { "4", "色系为空" };
            if (FirstLoadLst.listColor.Count <= 0)
                return new[] { "10", "色系字典缺失" };
            // The colour family in proColor is what gets matched against the dictionary; colorCode
            // and colorName are only required to be non-empty.
            if (FirstLoadLst.listColor.Where(t => t.colorName == item.proColor).Count() <= 0)
                return new[] { "11", "色系在字典数据中不存在" };
            // A category code from the sheet must exist; without one it is resolved from the
            // four-level name "A-B-C-D" under the first root category.
            if (item.prodCategoryCode != "")
            {
                // A code given in the sheet is only checked for existence, and prodCategoryName is
                // then not used.
                if (FirstLoadLst.ListModProCategory.Where(o => o.code == item.prodCategoryCode).Count() < 1)
                    return new[] { "10", "工业分类字典数据缺失" };
            }
            else
            {
                // When no entry has parentCode "0", the code stays empty and the row goes on to
                // the next checks.
                ModProductCategory root = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == "0").FirstOrDefault();
                if (root != null)
                {
                    string cateCode = GetCategoty(item.prodCategoryName, root.code);
                    if (cateCode == "")
                        return new[] { "10", "工业分类字典数据缺失" };
                    // The resolved code is written onto the row, so UpdateSupInfo stores it with
                    // the result.
                    item.prodCategoryCode = cateCode;
                }
            }
            if (item.sizeCode == "")
                return new[] { "4", "尺码数据为空" };
            if (item.yearToMarket == "")
                return new[] { "4", "年份不能为空" };
            // The year must parse as an int: "2019" passes, while "2019年" fails with code 9.
            if (!int.TryParse(item.yearToMarket, out year))
                return new[] { "9", "年份数据错误" };
            // The season is optional; when given it must be in the season dictionary.
            if (item.season != "")
            {
                if (FirstLoadLst.listJj.Count <= 0)
                    return new[] { "10", "季节字典数据缺失" };
                ModUnit season = FirstLoadLst.listJj.Where(t => t.name == item.season).FirstOrDefault();
                if (season == null)
                    return new[] { "11", "季节在字典数据中不存在" };
                // The matched entry's code is stored in seasonCode; an empty season leaves
                // seasonCode untouched.
                item.seasonCode = season.code;
            }
            if (item.placeOfOrigin == "")
                return new[] { "4", "产地数据为空" };
            // Counts characters, so a 20-character place passes and a 21-character one fails.
            if (item.placeOfOrigin.Length > 20)
                return new[] { "2", "产地数据长度不得大于20" };
            if (item.inputTax == "")
                return new[] { "4", "进项税数据为空" };
            if (item.outputTax == "")
                return new[] { "4", "销项税数据为空" };
            // Either price is enough: rate_price "12.5" with an empty purchasePrice_taxRebate
            // passes here, and each price that is given must then be numeric.
            if (item.purchasePrice_taxRebate == "" && item.rate_price == "")
                return new[] { "4", "进价和含税进价请选择其一" };
            if (item.purchasePrice_taxRebate != "" && !CheckValue.IsNumberic(item.purchasePrice_taxRebate))
                return new[] { "9", "含税进价必须为正整数或两位小数的数据" };
            if (item.rate_price != "" && !CheckValue.IsNumberic(item.rate_price))
                return new[] { "9", "进价必须为正整数或两位小数的数据" };
            if (item.processingType == "")
                return new[] { "4", "加工类型数据为空" };
            // The applicable crowd is optional; when given it must be in the crowd dictionary.
            if (item.crowdUser != "")
            {
                if (FirstLoadLst.listSyrq.Count <= 0)
                    return new[] { "10", "适用人群字典数据缺失" };
                if (FirstLoadLst.listSyrq.Where(t => t.name == item.crowdUser).FirstOrDefault() == null)
                    return new[] { "11", "适用人群在字典数据中不存在" };
            }
            // Reached only when every check has passed.
            return null;
        }

        /// <summary>
        /// Resolves the four '-' separated names level by level from parentId; "" when the name
        /// does not have four levels or a level is not found.
        /// </summary>
        private string GetCategoty(string categoryName, string parentId)
        {
            // For "A-B-C-D" the names are A, B, C and D; "A-B-C" gives three names and returns "".
            string[] names = categoryName.Split('-');
            if (names.Length != 4)
            {
                return "";
            }
            string code = parentId;
            foreach (string name in names)
            {
                string parent = code;
                // Each step looks for the name under the previous code, A under the root, B under
                // A's code and so on, so the result is D's code; a missed level yields "", and the
                // remaining levels then search under "".
                code = FirstLoadLst.ListModProCategory.Where(o => o.name == name && o.parentCode == parent).Select(o => o.code).FirstOrDefault() ?? "";
            }
            return code;
        }

        /// <summary>
        /// Writes one row's result to storage; the grid keeps "验证通过" only for a passed row
        /// whose write succeeded.
        /// </summary>
        private void UpdateSupInfo(ModBHZYImpInfo item, int index)
        {
            // A positive count means the update was stored; otherwise this method leaves the row's
            // in-memory values as they are.
            if (bhzyImpBLL.UpdateBhzyImpInfo(item) > 0)
            {
                lstBhzyImpInfo[index].isState = item.isState;
                lstBhzyImpInfo[index].stateName = item.stateName;
                // A passed row keeps "验证通过"; any other row, including one still showing the
                // staging text, becomes "验证失败".
                if (!lstBhzyImpInfo[index].updateName.Equals("验证通过"))
                {
                    lstBhzyImpInfo[index].updateName = "验证失败";
                }
            }
        }

        /// <summary>
        /// The rows the state combo selects; search and export use the same filter.
        /// </summary>
        private List<ModBHZYImpInfo> GetStateRows()
        {
            ModState selectMod = cbo_state.SelectedItem as ModState;
            switch (selectMod.stateCode)
            {
                case "-1":
                    // The all choice returns the list itself, not a copy, so the grid shows the
                    // live list.
                    return lstBhzyImpInfo;
                case "1":
                    // The failed group is every state outside "Y", "0", "MQ" and "N", so codes 2,
                    // 3, 4, 9, 10 and 11 all appear here.
                    return lstBhzyImpInfo.Where(o => o.isState != "Y" && o.isState != "0" && o.isState != "MQ" && o.isState != "N").ToList();
                case "Y":
                    // "MQ" rows are shown among the passed ones, alongside "Y".
                    return lstBhzyImpInfo.Where(o => o.isState == "Y" || o.isState == "MQ").ToList();
                default:
                    // From the combo only "N" reaches this branch, and it selects the rows still
                    // waiting to be checked.
                    return lstBhzyImpInfo.Where(o => o.isState == selectMod.stateCode).ToList();
            }
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            search_Dt();
        }

        private void search_Dt()
        {
            // Binding a freshly filtered list replaces the previous binding; the import rebinds
            // the full list.
            dataGrid2.ItemsSource = GetStateRows();
            dataGrid2.Items.Refresh();
        }

        private void btn_expDate_Click(object sender, RoutedEventArgs e)
        {
            List<ModBHZYImpInfo> lst = GetStateRows();
            // Export needs both rows in the chosen state and a header, since the header is passed
            // to the export with them.
            if (lst.Count < 1 || lstBhzyImp.Count < 1)
            {
                new MessageWindow("此状态无可导出的数据!", "提示").ShowDialog();
                return;
            }
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            // FilterIndex is 1-based, so 2 preselects the .xls entry.
            sfd.FilterIndex = 2;
            sfd.RestoreDirectory = true;
            // The default name ends with the current local time as yyyyMMddHHmmss, so exports made
            // a second or more apart get distinct names.
            sfd.FileName = "百货单品自营数据导出_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // ExportEasyTo_List reports success as a bool, which chooses the message shown.
                if (excelHelper.ExportEasyTo_List(sfd.FileName, lst, lstBhzyImp[0]))
                {
                    new MessageWindow("数据导出成功!", "提示", true).ShowDialog();
                }
                else
                {
                    new MessageWindow("数据导出失败!", "提示").ShowDialog();
                }
            }
        }
    }
}
