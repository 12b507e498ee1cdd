/*
 * Loads a supplier's product sheet from an Excel file, checks its header, stages its rows through
 * BhlyImpBLL, then validates each row against dictionaries and web services and shows or exports
 * the results by state. Selecting a file runs ExcelImp_BHLY, which fills lstBhlyImp with the
 * header at index 0 and lstBhlyImpInfo with the rows, fills lstCounter, and inserts everything
 * into a staging store. Only after that insert returns a non-negative count is the check button
 * shown. CheckResult then works on the same two lists and lstCounter, saving each row's state
 * through UpdateSupInfo. search_Dt and the export handler filter lstBhlyImpInfo by the selected
 * state code.
 */
using StoreModel;
using StoreMan.Windows;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Configuration;
using StoreMan.Common;
using StoreManBLL;
using System.Threading;
using StoreMan;
using System.Data;
using System.Windows;
using System.Text.RegularExpressions;

namespace StoreMan.Pages
{
    /// <summary>
    /// ProExcelImportPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProExcelImportPage : Page
    {

        public ProExcelImportPage()
        {
            InitializeComponent();
            // The check button stays hidden until an import has staged its rows, so CheckResult is
            // not reached before lstBhlyImp and lstBhlyImpInfo are filled.
            btn_checkOrImp.Visibility = System.Windows.Visibility.Hidden;
            // The grids are bound to the live lists once, here; later code changes the lists in
            // place and calls Items.Refresh instead of rebinding.
            dataGrid1.ItemsSource = lstBhlyImp;
            dataGrid2.ItemsSource = lstBhlyImpInfo;
            try
            {
                // The filter entries map to isState values used by search_Dt: "-1" shows all rows,
                // "N" rows not yet checked, "1" every failed row, and "Y" passed rows.
                List<ModState> lstState = new List<ModState>();
                lstState.Add(new ModState { stateCode = "-1", stateName = "<--全部-->" });
                lstState.Add(new ModState { stateCode = "N", stateName = "待校验" });
                lstState.Add(new ModState { stateCode = "1", stateName = "校验失败" });
                lstState.Add(new ModState { stateCode = "Y", stateName = "校验通过" });
                cbo_state.ItemsSource = lstState;
                // Index 0 selects the "-1" entry, so the grid starts unfiltered.
                cbo_state.SelectedIndex = 0;
            }
            catch (Exception)
            {
            }
        }
        WebServiceBLL wsBll = new WebServiceBLL();
        ExcelHelper excelHelper = new ExcelHelper();
        /// <summary>
        /// Holds the header read from the sheet; the code reads it as lstBhlyImp[0] everywhere, so
        /// it has one entry after an import.
        /// </summary>
        List<ModBHLYImp> lstBhlyImp = new List<ModBHLYImp>();
        /// <summary>
        /// Holds one entry per non-blank sheet row. Its order must match the index x that
        /// CheckResult passes to UpdateSupInfo.
        /// </summary>
        List<ModBHLYImpInfo> lstBhlyImpInfo = new List<ModBHLYImpInfo>();
        /// <summary>
        /// Filled from the counter web service during import; CheckResult needs its first entry to
        /// have counterStatus "1".
        /// </summary>
        List<ModCounter> lstCounter = new List<ModCounter>();//字典档案专柜集合
        List<ModUnit> lstUnitl_JGLX = new List<ModUnit>();
        GetWSDate getWsDt = new GetWSDate();
        BhlyImpBLL bhlyImpbll = new BhlyImpBLL();
        /// <summary>
        /// 行号样式
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows " 1" and the tenth shows " 10".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        /// <summary>
        /// 页面加载
        /// </summary>
        private void page_Load(object sender, System.Windows.RoutedEventArgs e)
        {

        }
        private void btn_searchDate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Reapplies the combo's state filter to the grid without checking again.
            search_Dt();
        }
        /// <summary>
        /// 选择上传文件
        /// </summary>
        private void btn_selectFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //选择文件；
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            // Filter index 1 is "all files", so any file can be picked; the reader decides whether
            // it can open it.
            dialog.Filter = "所有文件|*.*|EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A new file hides the check button until its rows have been staged again.
                btn_checkOrImp.Visibility = Visibility.Hidden;
                //获取文件名和文件路径
                txt_upFile.Text = dialog.FileName;
                txt_upFileName.Text = dialog.SafeFileName;
                // Resets the filter to all rows so the newly read rows are not hidden by the
                // previous filter.
                cbo_state.SelectedIndex = 0;
                //读取EXCEL;
                ExcelImp_BHLY();
            }
        }
        /// <summary>验证
        /// 校验
        /// </summary>
        private void btn_checkOrImp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Exceptions thrown while CheckResult is starting are logged with the login user
                // and reported; failures during the per-row checks are logged inside CheckResult.
                CheckResult();
            }
            catch (Exception ex)
            {
                DataHelper.LogHelper.WriteLog(typeof(ProExcelImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货联营数据导入操作失败！原因：" + ex.Message.ToString());
                new MessageWindow("操作失败，失败原因已记入日志。请在程序根目录下查看。", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// 数据导出
        /// </summary>
        private void btn_expDate_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The codes here differ from search_Dt: "1" keeps every row whose isState is neither
            // "Y" nor "0", and the default matches isState exactly. So "Y" exports only "Y" rows,
            // not "MQ" rows.
            List<ModBHLYImpInfo> lst = new List<ModBHLYImpInfo>();
            ModState selectMod = cbo_state.SelectedItem as ModState;
            // Throws if no combo entry is selected, since selectMod would be null.
            switch (selectMod.stateCode)
            {

                case "-1":
                    lst = lstBhlyImpInfo;
                    break;
                case "1":
                    // Rows still at "N" count as not passed here. For states N, 3 and Y, only the
                    // N and 3 rows are exported.
                    lst = lstBhlyImpInfo.Where(o => o.isState != "Y" && o.isState != "0").ToList();
                    break;
                case "2":
                    lst = lstBhlyImpInfo.Where(o => o.isState == "1").ToList();
                    break;
                default:
                    // Used for "N" and "Y": an exact match on isState.
                    lst = lstBhlyImpInfo.Where(o => o.isState == selectMod.stateCode).ToList();
                    break;
            }
            // Returning early also keeps lstBhlyImp[0] from being read when nothing was imported.
            if (lst.Count < 1)
            {
                new MessageWindow("此状态无可导出的数据!", "提示").ShowDialog();
                return;
            }
            //创建Excel文件的对象
            string filePath = "";
            System.Windows.Forms.SaveFileDialog ExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            ExportFileDialog.Filter = "EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            // FilterIndex is 1-based, so 2 preselects the second "EXCEL文件" entry (*.xls).
            ExportFileDialog.FilterIndex = 2;
            ExportFileDialog.RestoreDirectory = true;
            // The default name ends with the current date as yyyy-MM-dd.
            ExportFileDialog.FileName = "百货单品联营数据导出_" + DateTime.Now.ToString("yyyy-MM-dd");
            if (ExportFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filePath = ExportFileDialog.FileName;
                // The header from lstBhlyImp[0] is passed with the rows, so the export writes the
                // filtered rows with that header's data.
                if (excelHelper.ExportEasyTo_List(filePath, lst, lstBhlyImp[0]))
                {
                    new MessageWindow("数据导出成功!", "提示", true).ShowDialog();
                }
                else
                {
                    new MessageWindow("数据导出失败!", "提示").ShowDialog();
                }
            }
        }

        /// <summary>
        /// 读取导入的EXCEL
        /// </summary>
        private void ExcelImp_BHLY()
        {
            try
            {
                //读取EXCEL
                lstBhlyImp.Clear();
                // All three lists are emptied before reading, so a failed import leaves no rows
                // from an earlier file.
                lstBhlyImpInfo.Clear();
                lstCounter.Clear();
                ModBHLYImp bhlyImp = new ModBHLYImp();
                List<NpoiDataType> lstColumnDtType = new List<NpoiDataType>();//EXCEL列类型数组
                // Builds 34 entries (i = 0 to 33), all String, so ExcelHelper reads every column
                // as text; numeric checks happen later in CheckResult.
                for (int i = 0; i <= 33; i++)
                {
                    lstColumnDtType.Add(NpoiDataType.String);
                }
                // The paths are copied to locals before the LoadingData callback, so the callback
                // does not read the text boxes itself.
                string upFile = txt_upFile.Text.ToString();
                string upFileName = txt_upFileName.Text.ToString();
                MainWindow.LoadingData((obj, args) =>
                {
                    DataTable dt = new DataTable();
                    // Reading starts at sheet row 4 (see GetListSupplierInfo's row counter); the
                    // header fields are returned through the ref parameter bhlyImp.
                    dt = excelHelper.ReadBHLYExcel(upFile, 4, upFileName, lstColumnDtType, ref bhlyImp);//第四行开始读取
                    // The header is added before it is checked, so lstBhlyImp[0] exists in the
                    // branches below, including the permission branch that reads its ID.
                    lstBhlyImp.Add(bhlyImp);
                    string GetCounterURL = ConfigurationManager.AppSettings["GetCounterURL"];
                    // A null header is treated as an unreadable file, and the message asks the
                    // user to close the Excel template. Each failure branch below only posts a
                    // message to the UI thread and stages nothing.
                    if (bhlyImp == null)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败，请检查是否关闭EXCEL模板!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (string.IsNullOrEmpty(bhlyImp.SupplierCode))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!供应商代码不能为空!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (string.IsNullOrEmpty(bhlyImp.SupplierName))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!供应商名称不能为空!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (string.IsNullOrEmpty(bhlyImp.CounterCode))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!专柜号不能为空!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (string.IsNullOrEmpty(bhlyImp.ModeOperation))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!经营方式不能为空!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }

                    else if (string.IsNullOrEmpty(bhlyImp.ProcurementPersonnelNumber))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!采购人员编号不能为空!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (string.IsNullOrEmpty(bhlyImp.EntryNumber))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!录入人员编号不能为空!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (bhlyImp.EntryNumber != bhlyImp.ProcurementPersonnelNumber || bhlyImp.EntryNumber != FirstLoadLst.LoginUser || bhlyImp.ProcurementPersonnelNumber != FirstLoadLst.LoginUser)
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            new MessageWindow("数据导入失败!登录人员和录入人员以及采购人员必须一致!", "提示").ShowDialog();
                            bhlyImp = new ModBHLYImp();
                            return;
                        });
                    }
                    else if (FirstLoadLst.LstUserCounter.Where(o => o.counterCode.Equals(bhlyImp.CounterCode)).Count() < 1)
                    {
                        // Runs on the callback thread with the header's ID, before the UI thread
                        // empties the lists and refreshes both grids.
                        bhlyImpbll.DetBhlyImpInfo(lstBhlyImp[0].ID);
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            bhlyImp = new ModBHLYImp();
                            lstBhlyImp.Clear();
                            lstBhlyImpInfo.Clear();
                            dataGrid1.Items.Refresh();
                            dataGrid2.Items.Refresh();
                            new MessageWindow("数据导入失败。\r\n\r\n您没有导入此专柜的权限!", "提示").ShowDialog();
                            return;
                        });
                    }
                    else
                    {
                        // Looks up the sheet's counter for the current store. Its first result
                        // names the header and is kept in lstCounter for CheckResult's
                        // counterStatus check.
                        lstCounter = wsBll.GetModCounter(GetCounterURL, new ModCounter_Input { code = lstBhlyImp[0].CounterCode, storeCode = FirstLoadLst.StoreCode });
                        if (lstCounter.Count > 0)
                        {
                            lstBhlyImp[0].CounterName = lstCounter[0].name;
                        }

                        // Fills lstBhlyImpInfo from the data table. This must follow the header
                        // checks, because each row copies supplier, counter, staff and
                        // operating-mode fields from lstBhlyImp[0].
                        GetListSupplierInfo(dt);

                        // Writes the header and all rows to the staging store. A negative result
                        // is treated as failure and skips the counts and the check button.
                        int successCount = bhlyImpbll.InsBhlyImpInfo(lstBhlyImpInfo, lstBhlyImp[0]);//插入临时表
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                        {
                            // After a successful import all rows are "N", so the total, audited
                            // and not-passed labels all show the same row count until CheckResult
                            // recomputes the last two.
                            if (successCount >= 0)
                            {
                                txt_UpCount.Text = "待校验";
                                txt_sumCount.Text = lstBhlyImpInfo.Count.ToString() + "条";
                                txt_auditCount.Text = lstBhlyImpInfo.Count.ToString() + "条";
                                txt_noPass.Text = lstBhlyImpInfo.Count.ToString() + "条";
                                dataGrid1.Items.Refresh();
                                dataGrid2.Items.Refresh();
                                btn_checkOrImp.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                // On failure only the button text is reset; the button stays
                                // hidden, so the rows cannot be checked.
                                btn_checkOrImp.Content = "校验";
                                return;
                            }
                        });
                    }
                }, "正在导入,请稍候...");
            }
            catch (Exception ex)
            {
                // Covers exceptions raised before or by the LoadingData call. The message assumes
                // the cause is an open template.
                DataHelper.LogHelper.WriteLog(typeof(ProExcelImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货联营数据导入失败！原因：" + ex.Message.ToString());
                new MessageWindow("数据导入失败，请关闭EXCEL模板!", "提示").ShowDialog();
            }
        }
        /// <summary>
        /// 数据验证
        /// </summary>
        private void CheckResult()
        {
            // Each row runs through an ordered chain of checks. The first one that fails sets
            // isState and stateName, saves them with UpdateSupInfo and moves to the next row. The
            // codes are: 2 for length or format, 3 for an unusable counter, 4 for a required empty
            // field, 5 to 8 for product-code lookups, 9 for a number format, 10 for a missing
            // dictionary, 11 for a value not found in a dictionary, and Y for passed.
            MainWindow.LoadingData((obj, args) =>
            {

                try
                {
                    // Throws if no import has filled lstBhlyImp; the outer catch then logs the
                    // error and the finally block still refreshes the UI.
                    string supplierCode = lstBhlyImp[0].SupplierCode.Trim();
                    // x starts at -1 and is incremented first in each pass, so it equals the
                    // current item's index in lstBhlyImpInfo when UpdateSupInfo uses it.
                    int x = -1;
                    string GetBrandURL = ConfigurationManager.AppSettings["GetBrandURL"];
                    string WSModProUrl = ConfigurationManager.AppSettings["GetErpProductURL"];
                    foreach (ModBHLYImpInfo item in lstBhlyImpInfo)
                    {
                        Console.WriteLine("开始时间：" + DateTime.Now.ToString());
                        x++;
                        int year = 0;
                        // The counter result comes from the import, so it is the same for every
                        // row. With no counter, or a counter whose status is not "1", every row
                        // gets state 3.
                        if (lstCounter.Count < 1 || !lstCounter[0].counterStatus.Equals("1"))
                        {
                            item.isState = "3"; //专柜字典数据无效
                            item.stateName = "专柜字典数据无效";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else if (item.productName.Trim() == "" || item.productName == null)//商品名称为空
                        {
                            item.isState = "4";
                            item.stateName = "商品名称数据为空";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else if (!CheckValue.exceedLengthChAndEnAny(item.productName.Trim(), 40))//判断商品名称长度是否大于40
                        {
                            item.isState = "2";
                            item.stateName = "商品名称长度应小于等于40字节";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else if (!CheckValue.exceedLengthChAndEnAny(item.productAbbr.Trim(), 40))
                        {
                            item.isState = "2";
                            item.stateName = "商品简称长度应小于等于40字节";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else if (item.productNum.Trim() == "" || item.productNum == null)
                        {
                            item.isState = "4";
                            item.stateName = "款号数据为空";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else if (!CheckValue.checkIsChinseAndLength(item.productNum.Trim(), 20))
                        {
                            item.isState = "2";
                            item.stateName = "款号应为非中文长度小于20";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else if (item.erpProductCode.Trim() == "" || item.erpProductCode.Trim() == null)
                        {
                            item.isState = "4";
                            item.stateName = "商品大码数据为空";
                            UpdateSupInfo(item, x);
                            continue;
                        }
                        else
                        {
                            List<ModErpCode> lstModCode = new List<ModErpCode>();
                            // One web-service call per row that reaches this point, using the
                            // header's counter and supplier with the row's product code. Rows that
                            // fail earlier checks make no call.
                            lstModCode = wsBll.GetModErpCode(WSModProUrl, new ModErpCode_Input { counterCode = lstBhlyImp[0].CounterCode, erpProductCode = item.erpProductCode, storeCode = FirstLoadLst.StoreCode, supplierCode = lstBhlyImp[0].SupplierCode });
                            if (lstModCode.Count < 1)
                            {
                                item.isState = "5";
                                item.stateName = "大码字典数据缺失或专柜不一样";
                                UpdateSupInfo(item, x);
                                continue;
                            }
                            //验证供应商代码和大码上的供应商一致性
                            else if (!lstModCode[0].supplierCode.Equals(supplierCode))
                            {
                                item.isState = "6";
                                item.stateName = "供应商代码和大码上的供应商不一致";
                                UpdateSupInfo(item, x);
                                continue;
                            }
                            else if (lstModCode[0].erpSkuType != "4" && lstModCode[0].erpSkuType != "5")
                            {
                                item.isState = "7";
                                item.stateName = "大码字典数据类型不对应";
                                UpdateSupInfo(item, x);
                                continue;
                            }
                            else if (lstModCode[0].status != "0")
                            {
                                item.isState = "8";
                                item.stateName = "大码字典数据状态不可用";
                                UpdateSupInfo(item, x);
                                continue;
                            }
                            else
                            {
                                // The tag price is required (an empty value gets state 4) and must
                                // pass CheckValue.IsNumberic (otherwise state 9).
                                if (!string.IsNullOrEmpty(item.marketPrice.Trim()))
                                {
                                    if (!CheckValue.IsNumberic(item.marketPrice.Trim()))
                                    {
                                        item.isState = "9";
                                        item.stateName = "吊牌价应为正整数或带两位小数的数据";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                }
                                else
                                {
                                    item.isState = "4";
                                    item.stateName = "吊牌价应为必填项";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                if (item.brandCode.Trim() == "" || item.brandCode == null)
                                {
                                    item.isState = "4";
                                    item.stateName = "品牌编码数据为空";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!CheckValue.checkIsNumAndLength(item.brandCode, 12))
                                {
                                    item.isState = "2";
                                    item.stateName = "品牌编码数据必须为数字且长度小于12位";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                // Brand lookups go through two shared caches. listTrueBrand holds
                                // brands already found, and listFailseBrand holds codes already
                                // rejected. Only a code in neither list calls the brand web
                                // service.
                                ModBrand_Relust modBrand = FirstLoadLst.listTrueBrand.Where(t => t.code == item.brandCode).FirstOrDefault();
                                if (modBrand == null)
                                {
                                    // A code already in the rejected cache fails without a service
                                    // call. For example, two rows with the same unknown code
                                    // "1001" cause one call; the second row is rejected here.
                                    // Another entry for the code is still added to the cache.
                                    if (FirstLoadLst.listFailseBrand.Where(t => t.code == item.brandCode).Count() > 0)
                                    {
                                        FirstLoadLst.listFailseBrand.Add(new ModBrand_Relust { code = item.brandCode });
                                        item.isState = "11";
                                        item.stateName = "品牌编码在字典数据中不存在";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    List<ModBrand_Relust> brands = wsBll.GetBrand(GetBrandURL, new ModBrand_Input { code = item.brandCode, storeType = FirstLoadLst.StoreType });
                                    // A null reply fails the row like an empty one.
                                    if (brands == null || brands.Count <= 0)
                                    {
                                        FirstLoadLst.listFailseBrand.Add(new ModBrand_Relust { code = item.brandCode });
                                        item.isState = "11";
                                        item.stateName = "品牌编码在字典数据中不存在";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    // All returned brands join the found cache, so later rows with
                                    // the same code skip the service.
                                    FirstLoadLst.listTrueBrand.AddRange(brands);
                                }
                                if (item.brandName == null || item.brandName.Trim() == "")
                                {
                                    item.isState = "4";
                                    item.stateName = "品牌名称数据为空";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!(FirstLoadLst.listTrueBrand.Where(t => t.name == item.brandName).Count() > 0))
                                {
                                    item.isState = "11";
                                    item.stateName = "品牌名称在字典数据中不存在";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (item.unitCode == "" || item.unitCode == null)
                                {
                                    item.isState = "4";
                                    item.stateName = "单位数据为空";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!(FirstLoadLst.listXsdw.Count() > 0))
                                {
                                    item.isState = "10";
                                    item.stateName = "单位字典缺失";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!(FirstLoadLst.listXsdw.Where(t => t.name == item.unitCode).Count() > 0))
                                {
                                    item.isState = "11";
                                    item.stateName = "单位在字典数据中不存在";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (item.colorCode.Trim() == "" || item.colorCode == null)
                                {
                                    item.isState = "4";
                                    item.stateName = "色码数据为空";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!CheckValue.checkIsLength(item.colorCode.Trim(), 20))
                                {
                                    item.isState = "2";
                                    item.stateName = "色码长度应小于20";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (item.colorName.Trim() == "" || item.colorName == null)
                                {
                                    item.isState = "4";
                                    item.stateName = "颜色为空";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (item.proColor.Trim() == "" || item.proColor == null)
                                {
                                    item.isState = "4";
                                    item.stateName = "色系为空";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!(FirstLoadLst.listColor.Count() > 0))
                                {
                                    item.isState = "10";
                                    item.stateName = "色系字典缺失";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else if (!(FirstLoadLst.listColor.Where(t => t.colorName == item.proColor).Count() > 0))
                                {
                                    item.isState = "11";
                                    item.stateName = "色系在字典数据中不存在";
                                    UpdateSupInfo(item, x);
                                    continue;
                                }
                                else
                                {
                                    List<ModProductCategory> lstproCate;
                                    // A category code given in the sheet must exist in
                                    // ListModProCategory. Without a code, the code is derived from
                                    // the category name under the first root entry (parentCode
                                    // "0").
                                    if (item.prodCategoryCode.Trim() != "" && item.prodCategoryCode != null)
                                    {
                                        lstproCate = FirstLoadLst.ListModProCategory.Where(o => { return o.code == item.prodCategoryCode.Trim() ? true : false; }).ToList();//查询工业分类字典
                                        if (lstproCate.Count < 1)
                                        {
                                            item.isState = "10";
                                            item.stateName = "工业分类字典数据缺失";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        lstproCate = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == "0").ToList();
                                        // If there is no root category, the row continues with an
                                        // empty category code and no state is set here.
                                        if (lstproCate.Count > 0)
                                        {
                                            string cateCode = GetCategoty(item.prodCategoryName.Trim(), lstproCate[0].code);
                                            // GetCategoty returns "" when the name does not split
                                            // into four parts or a level is not found; both cases
                                            // get state 10.
                                            if (cateCode.Length < 1)
                                            {
                                                item.isState = "10";
                                                item.stateName = "工业分类字典数据缺失";
                                                UpdateSupInfo(item, x);
                                                continue;
                                            }
                                            else
                                            {
                                                // The derived code is written into the row, and the
                                                // row is saved with it by the next UpdateSupInfo
                                                // call.
                                                item.prodCategoryCode = cateCode;
                                            }
                                        }
                                    }

                                    if (item.sizeCode == "" || item.sizeCode == null)
                                    {
                                        item.isState = "4";
                                        item.stateName = "尺码数据为空";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    else if (!CheckValue.checkIsLength(item.sizeCode.Trim(), 20))
                                    {
                                        item.isState = "2";
                                        item.stateName = "尺码长度应小于20";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    else if (item.yearToMarket.Trim() == "")
                                    {
                                        item.isState = "4";
                                        item.stateName = "年份不能为空";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    else if (!(int.TryParse(item.yearToMarket, out year)))
                                    {
                                        item.isState = "9";
                                        item.stateName = "年份数据错误";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    else if (item.seasonName.Trim() == "" || item.seasonName == null)
                                    {
                                        item.isState = "4";
                                        item.stateName = "季节数据为空";
                                        UpdateSupInfo(item, x);
                                        continue;
                                    }
                                    else
                                    {
                                        if (!string.IsNullOrEmpty(item.seasonName.Trim()))
                                        {
                                            if (!(FirstLoadLst.listJj.Count() > 0))
                                            {
                                                item.isState = "10";
                                                item.stateName = "季节字典数据缺失";
                                                UpdateSupInfo(item, x);
                                                continue;
                                            }
                                            // The season name is looked up in FirstLoadLst.listJj.
                                            // Its code replaces the seasonCode set during import,
                                            // which may have been null.
                                            ModUnit mod = FirstLoadLst.listJj.Where(t => t.name == item.seasonName.Trim()).FirstOrDefault();
                                            if (mod == null)
                                            {
                                                item.isState = "11";
                                                item.stateName = "季节在字典数据中不存在";
                                                UpdateSupInfo(item, x);
                                                continue;
                                            }
                                            item.seasonCode = mod.code;
                                        }

                                        if (item.placeOfOrigin.Trim() == "" || item.placeOfOrigin == null)
                                        {
                                            item.isState = "4";
                                            item.stateName = "产地数据为空";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else if (item.placeOfOrigin.Length > 20)
                                        {
                                            item.isState = "2";
                                            item.stateName = "产地数据长度不得大于20";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }

                                        else if (item.discountLimit.Trim() == "" || item.discountLimit == null)
                                        {
                                            item.isState = "4";
                                            item.stateName = "折扣底线数据为空";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else if (!CheckHelper.IsValidDiscountRate(item.discountLimit.Trim()))
                                        {
                                            item.isState = "9";
                                            item.stateName = "折扣底线数据格式错误";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else if (!string.IsNullOrEmpty(item.standardBarCode) && !CheckValue.checkIsNumAndLength(item.standardBarCode, 20))
                                        {
                                            item.isState = "2";
                                            item.stateName = "国标条码应为数字且长度小于20位";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else if (item.modelNum == null || item.modelNum.Trim() == "")
                                        {
                                            item.isState = "4";
                                            item.stateName = "货号数据为空";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else if (!CheckValue.checkIsChinseAndLength(item.modelNum, 40))
                                        {
                                            item.isState = "2";
                                            item.stateName = "货号应为非中文长度小于20";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else if (!string.IsNullOrEmpty(item.inventory.Trim()) && !CheckValue.checkIsPositive(item.inventory.Trim()))
                                        {
                                            item.isState = "2";
                                            item.stateName = "库存应为正整数";
                                            UpdateSupInfo(item, x);
                                            continue;
                                        }
                                        else
                                        {
                                            // The audience is optional: an empty value skips this
                                            // block. A non-empty one needs a non-empty listSyrq
                                            // with a matching name.
                                            if (!string.IsNullOrEmpty(item.crowdUser.Trim()))
                                            {
                                                if (!(FirstLoadLst.listSyrq.Count() > 0))
                                                {
                                                    item.isState = "10";
                                                    item.stateName = "适用人群字典数据缺失";
                                                    UpdateSupInfo(item, x);
                                                    continue;
                                                }
                                                ModUnit mod = FirstLoadLst.listSyrq.Where(t => t.name == item.crowdUser.Trim()).FirstOrDefault();
                                                if (mod == null)
                                                {
                                                    item.isState = "11";
                                                    item.stateName = "适用人群在字典数据中不存在";
                                                    UpdateSupInfo(item, x);
                                                    continue;
                                                }
                                            }
                                            // The management category and offer number are checked
                                            // untrimmed with string.IsNullOrEmpty, so a value of
                                            // only spaces passes the empty check.
                                            if (string.IsNullOrEmpty(item.manageCateGory))
                                            {
                                                item.isState = "4";
                                                item.stateName = "管理分类编码为空";
                                                UpdateSupInfo(item, x);
                                                continue;
                                            }
                                            else if (!CheckValue.checkIsNumAndLength(item.manageCateGory, 12))
                                            {
                                                item.isState = "2";
                                                item.stateName = "管理分类编码应为纯数字且长度小于12";
                                                UpdateSupInfo(item, x);
                                                continue;
                                            }
                                            else if (string.IsNullOrEmpty(item.offerNumber))
                                            {
                                                item.isState = "4";
                                                item.stateName = "要约号为空";
                                                UpdateSupInfo(item, x);
                                                continue;
                                            }
                                            else
                                            {
                                                // Only a row that passes every check gets "Y".
                                                // updateName is set before saving so that
                                                // UpdateSupInfo keeps "验证通过" instead of replacing
                                                // it.
                                                item.isState = "Y";
                                                item.stateName = "终端验证通过";
                                                item.updateName = "验证通过";
                                                UpdateSupInfo(item, x);
                                                Console.WriteLine("结束时间：" + DateTime.Now.ToString());
                                                continue;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    // An exception stops the loop. Rows after the failing one keep their earlier
                    // state, usually "N". The error goes to ErrorLogBLL with the client IP address
                    // and the full exception text.
                    ErrorLogBLL.setErrorLog(
                                                   ErrorLogEnum.ProExcelImportPage.ToString(),
                                                   "百货联营数据校验失败！",
                                                   ErrorLogEnum.ProExcelImportPage.ToString(),
                                                   "百货联营数据校验失败",
                                                   ErrorLogEnum.ProExcelImportPage.ToString(),
                                                   FirstLoadLst.IpAddress + "  -------" + e.ToString(),
                                                   e.Message.ToString(),
                                                   "2",
                                                   "0");
                }
                finally
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate
                    {
                        // Index 2 is the "1" entry, so after checking the grid shows only rows
                        // that did not pass.
                        cbo_state.SelectedIndex = 2;
                        search_Dt();
                        // Counts come from isState: "Y" rows are audited and every other state,
                        // including "N", counts as not passed.
                        txt_auditCount.Text = lstBhlyImpInfo.ToList().Where(o => o.isState == "Y").Count().ToString() + "条";
                        txt_noPass.Text = lstBhlyImpInfo.ToList().Where(o => o.isState != "Y").Count().ToString() + "条";
                        txt_UpCount.Text = "已校验";
                        btn_checkOrImp.Visibility = System.Windows.Visibility.Hidden;
                        // The grid is rebound to the full list, so all rows show even though the
                        // combo shows the failed-only filter.
                        dataGrid2.ItemsSource = lstBhlyImpInfo;
                        dataGrid2.Items.Refresh();
                    });
                }
            }, "正在校验,请稍候...");


        }
        /// <summary>
        /// 状态查询
        /// </summary>
        private void search_Dt()
        {
            try
            {
                List<ModBHLYImpInfo> lst = new List<ModBHLYImpInfo>();
                ModState selectMod = cbo_state.SelectedItem as ModState;
                // Throws if no combo entry is selected; the empty catch then leaves the grid
                // unchanged.
                switch (selectMod.stateCode)
                {
                    case "-1":
                        // "-1" binds the live list itself, while the other cases bind a filtered
                        // copy that does not follow later changes.
                        lst = lstBhlyImpInfo;
                        break;
                    case "N":
                        lst = lstBhlyImpInfo.Where(o => o.isState == "N").ToList();
                        break;
                    case "1":
                        // Failed rows are those in any state other than "Y", "0", "MQ" or "N",
                        // which covers the codes 2 to 11 set in CheckResult.
                        lst = lstBhlyImpInfo.Where(o => o.isState != "Y" && o.isState != "0" && o.isState != "MQ" && o.isState != "N").ToList();
                        break;//校验失败
                    case "Y":
                        // Rows in state "MQ" are shown as passed along with "Y".
                        lst = lstBhlyImpInfo.Where(o => o.isState == "Y" || o.isState == "MQ").ToList();
                        break;
                    default:
                        // Matches isState exactly for any state code without its own case.
                        lst = lstBhlyImpInfo.Where(o => o.isState == selectMod.stateCode).ToList();
                        break;
                }
                dataGrid2.ItemsSource = lst;
            }
            catch (Exception)
            {
            }
        }

        /*************正则验证价格********************/
        /// <summary>  
        /// 数字验证：只能输入N位小数  
        /// </summary>  
        /// <param name="TagPrice"></param>  
        /// <returns></returns>  
        public static bool IsTagPrice(string TagPrice)
        {
            if (string.IsNullOrEmpty(TagPrice)) return false;
            //不允许出现负数
            string Pattern = @"^(([0-9]+\.[0-9]*[1-9][0-9]*)|([0-9]*[1-9][0-9]*\.[0-9]+)|([0-9]*[1-9][0-9]*))$";
            Regex rx = new Regex(Pattern, RegexOptions.IgnoreCase);
            return rx.IsMatch(TagPrice);
        }
        /// <summary>
        /// 处理供应商信息
        /// </summary>
        private void GetListSupplierInfo(DataTable dt)
        {
            if (lstBhlyImp.Count < 0) return;
            // Starts at 3 and is incremented before use, so the first data row is labeled row 4,
            // the row ExcelHelper starts reading at. Skipped blank rows still advance it, so
            // labels stay aligned with sheet rows.
            int x = 3;//行号
            foreach (DataRow row in dt.Rows)
            {
                x++;
                ModBHLYImpInfo slif = new ModBHLYImpInfo();
                slif.rowLine = "Excel行号：" + x;  //行号
                // Each row gets a new GUID, also used as its line number, and is linked to the
                // header through BHLYIMPID.
                slif.ID = Guid.NewGuid().ToString();//ID
                slif.BHLYIMPID = lstBhlyImp[0].ID;//主表ID
                slif.lineNumber = slif.ID;//行序号
                slif.type = "0";//商品类型
                slif.erpProductCode = row["c1"].ToString().Trim();
                slif.brandCode = row["c2"].ToString().Trim();//品牌编码
                slif.brandName = row["c3"].ToString().Trim();//品牌名称
                slif.standardBarCode = row["c4"].ToString().Trim();//国标条码
                slif.productNum = row["c5"].ToString().Trim();//款号
                slif.modelNum = row["c6"].ToString().Trim();//货号
                slif.productName = row["c7"].ToString().TrimEnd().TrimStart();//商品名称
                slif.productAbbr = row["c8"].ToString().TrimEnd().TrimStart();//商品简称
                slif.unitCode = row["c9"].ToString().Trim();//单位代码
                slif.proColor = row["c10"].ToString().TrimStart().TrimEnd();//色系
                slif.colorCode = row["c11"].ToString().Trim();//色码
                slif.colorName = row["c12"].ToString().Trim();//颜色
                // The discount floor and processing type are fixed to "1" rather than read from
                // the sheet, and column c13 is not read.
                slif.discountLimit = "1";//折扣底线      
                slif.placeOfOrigin = row["c14"].ToString().TrimEnd().TrimStart();//产地
                slif.processingType = "1";//加工模式
                slif.OneClass = row["c15"].ToString().Trim();
                slif.TwoClass = row["c16"].ToString().Trim();
                // New rows start in state "N", which the filters show as not yet checked.
                slif.isState = "N";//订单状态
                slif.ThreeClass = row["c17"].ToString().Trim();
                slif.stateName = "待验证";//状态名称
                slif.prodCategoryName = row["c18"].ToString().Trim();//工业分类
                slif.prodCategoryCode = row["c19"].ToString().Trim();//国标分类编码
                slif.finalClassiFicationCode = row["c20"].ToString().Trim();
                slif.sizeCode = row["c21"].ToString().Trim();//尺码
                slif.yearToMarket = row["c22"].ToString().Trim();//上市年份
                slif.seasonName = row["c23"].ToString().Trim();//季节
                // Gets the season code for the sheet's season name, or null when there is none;
                // CheckResult sets it again from the same dictionary.
                slif.seasonCode = FirstLoadLst.listJj.Where(t => t.name == slif.seasonName).Select(t => t.code).FirstOrDefault();//季节编码
                // Maps the header's operating-mode text to codes "0" to "4". A value matching no
                // case leaves operateMode unset on every row.
                switch (lstBhlyImp[0].ModeOperation.Trim())
                {
                    case "经销":
                        slif.operateMode = "0";//经营方式
                        break;
                    case "代销":
                        slif.operateMode = "1";//经营方式
                        break;
                    case "联营":
                        slif.operateMode = "2";//经营方式
                        break;
                    case "平台服务":
                        slif.operateMode = "3";//经营方式
                        break;
                    case "租赁":
                        slif.operateMode = "4";//经营方式
                        break;
                }
                slif.crowdUser = row["c24"].ToString().Trim();//适用人群
                slif.marketPrice = row["c25"].ToString().Trim();//吊牌价
                slif.inventory = row["c26"].ToString().Trim();//库存
                slif.remarks = row["c27"].ToString().Trim();//备注
                slif.offerNumber = row["c28"].ToString().Trim();//要约号
                slif.manageCateGory = row["c29"].ToString().Trim();//管理分类编码编码
                slif.supplierCode = lstBhlyImp[0].SupplierCode;//供应商代码
                slif.entryNumber = lstBhlyImp[0].EntryNumber;//录入人编号
                slif.procurementPersonnelNumber = lstBhlyImp[0].ProcurementPersonnelNumber;//采购人编码
                slif.counterCode = lstBhlyImp[0].CounterCode;//专柜号    
                slif.updateName = "等待验证";
                // A row is skipped only if product code, brand code, name, short name, color code
                // and size are all empty. For example, a row with only a remark filled is dropped.
                if (slif.erpProductCode.Trim() == "" && slif.brandCode.Trim() == "" && slif.productName.Trim() == "" && slif.productAbbr.Trim() == "" && slif.colorCode.Trim() == "" && slif.sizeCode.Trim() == "") continue;
                lstBhlyImpInfo.Add(slif);
            }
        }
        /// <summary>
        /// 获取分类码
        /// </summary>
        private string GetCategoty(string categoryName, string parentId)
        {
            // The walk starts at parentId, the root category code, and each level's code becomes
            // the parent for the next level.
            string prdCode = parentId;
            string[] cateArr = categoryName.Split(new char[] { '-' });//工业分类
            // The name must have exactly four parts separated by '-'. For example, "A-B-C" returns
            // "" without any lookup.
            if (cateArr.Length != 4)
            {
                return "";
            }
            for (int i = 0; i < cateArr.Length; i++)
            {
                // A level that is not found yields "", which is then used as the parent for the
                // next level's lookup.
                prdCode = GetCategotyCode(cateArr[i], prdCode);
            }
            return prdCode;
        }
        /// <summary>
        /// 获取内码集合
        /// </summary>
        private string GetCategotyCode(string categoryName, string parentId)
        {
            // Finds a category by name under the given parent. Only the first match is used when
            // several share the name and parent.
            List<ModProductCategory> lstproCate = FirstLoadLst.ListModProCategory.Where(o => { return o.name == categoryName && o.parentCode == parentId ? true : false; }).ToList();
            if (lstproCate.Count > 0)
            {
                return lstproCate[0].code;
            }
            else
                return "";
        }
        /// <summary>
        /// 更新供应商信息(校验修改)
        /// </summary>
        private void UpdateSupInfo(ModBHLYImpInfo item, int x)
        {
            // The in-memory row is changed only when the staging update reports at least one row
            // affected. If the save fails, the list entry keeps its earlier state.
            if (bhlyImpbll.UpdateBhlyImpInfo(item) > 0)
            {
                // x is the item's index in lstBhlyImpInfo (see CheckResult), so this writes back
                // to the entry being checked.
                lstBhlyImpInfo[x].isState = item.isState;
                lstBhlyImpInfo[x].stateName = item.stateName;
                // Any row saved through here gets updateName "验证失败" unless it already reads
                // "验证通过". A passing row has that text set just before the call.
                if (!lstBhlyImpInfo[x].updateName.Equals("验证通过"))
                {
                    lstBhlyImpInfo[x].updateName = "验证失败";
                }
            }
        }



    }
}
