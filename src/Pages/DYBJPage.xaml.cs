/*
 * Loads a price-change sheet from Excel, checks it against the store's price limits and product
 * records, and stores each row's status. Importing reads the sheet header into priceImp and the
 * item rows into LstpusPriceImp, which the grid shows. It then inserts the rows through
 * PushPriceImpBLL and, if any insert succeeds, shows the check button. Checking runs on a
 * LoadingData worker and gives each row an isState code: "0" pending, "1" passed, "2" to "6"
 * failures. It then writes every row back. postDate sends rows still in "1" in batches and marks
 * accepted ones "MQ", while the state filter binds the grid to the live list or to a filtered
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Configuration;
using StoreManBLL;
using StoreModel;
using System.Threading;
using System.Windows.Threading;
using StoreMan.Common;
using System.Windows.Forms;

namespace StoreMan.Pages
{
    /// <summary>
    /// DYBJPage.xaml 的交互逻辑
    /// </summary>
    public partial class DYBJPage : Page
    {
        /// <summary>
        /// Last price-limit reply for the store; checkDate replaces it on each run and reads upper,
        /// lower and their status flags from it.
        /// </summary>
        private ModPriceState modPriceSt = new ModPriceState();

        //将数据导入到datagrid
        private List<pushPriceImp> LstpusPriceImp = new List<pushPriceImp>();
        /// <summary>
        /// Inserts the imported rows (InsertPriceImp) and rewrites their stored states
        /// (UpdatePriceImp) after checking or sending.
        /// </summary>
        private PushPriceImpBLL pushPriceBll = new PushPriceImpBLL();

        ExcelHelper excelHelper = new ExcelHelper();
        /// <summary>
        /// Supplies the store's price limits that checkDate tests against.
        /// </summary>
        GetWSDate getWsDt = new GetWSDate();

        //价格数据
        private pushPriceImp priceImp = new pushPriceImp();
        /// <summary>
        /// Used for the product lookup in CheckListProduct and for batch submission in postDate.
        /// </summary>
        private WebServiceBLL websBll = new WebServiceBLL();
        private List<pushPriceList_Return> lstPrice_R = new List<pushPriceList_Return>();

        public DYBJPage()
        {
            InitializeComponent();
            // The grid is bound to the live master list, so Items.Refresh shows in-place changes
            // without rebinding.
            dataGrid1.ItemsSource = LstpusPriceImp;

            // These are filter codes, not row isState values; btn_searchDate_Click translates
            // them, e.g. "Y" matches rows in "1" or "MQ".
            List<ModState> lststate = new List<ModState>();
            lststate.Add(new ModState { stateCode = "-1", stateName = "<--全部-->" });
            lststate.Add(new ModState { stateCode = "0", stateName = "待校验" });
            lststate.Add(new ModState { stateCode = "N", stateName = "校验失败" });
            lststate.Add(new ModState { stateCode = "Y", stateName = "校验通过" });
            cbo_state.ItemsSource = lststate;
            cbo_state.SelectedIndex = 0;
        }

        #region DataGrid设置行号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets the header " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion

        #region  校验按钮

        private void btn_checkOrImp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the store code from the header of the latest import; before any import, or
                // after a failed read, priceImp is a fresh empty object. The try covers only
                // starting the worker, because errors during the check are handled inside
                // checkDate.
                checkDate(priceImp.storecode);
            }
            catch (Exception)
            {

            }

        }

        #endregion


        #region 导入主体数据

        #region 选择excel文件

        private void btn_selectFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "所有文件|*.*|EXCEL文件|*.xlsx|EXCEL文件|*.xls";

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txt_upFile.Text = dlg.FileName;
                txt_upFileName.Text = dlg.SafeFileName;
                // The import starts as soon as a file is chosen, using both the full path and the
                // short file name set just above.
                ExcelImp_Price();
            }
        }

        #endregion

        #region 导入excel,检验门店编码是否合法

        private void ExcelImp_Price()
        {
            // The list is cleared in place rather than replaced; the grid is bound back to it
            // here, since a state filter may have left it on a snapshot copy.
            LstpusPriceImp.Clear();
            dataGrid1.ItemsSource = LstpusPriceImp;
            dataGrid1.Items.Refresh();
            // Nine column types (i runs 0 to 8 inclusive), all string, so prices arrive as text
            // and are parsed later in checkDate.
            List<NpoiDataType> lstColumnDtType = new List<NpoiDataType>();
            for (int i = 0; i <= 8; i++)
            {
                lstColumnDtType.Add(NpoiDataType.String);
            }

            // Read on the UI thread before the worker starts, because the worker body touches
            // controls only through Dispatcher.
            string upFile = txt_upFile.Text;
            string upFileName = txt_upFileName.Text;

            MainWindow.LoadingData((obj, args) =>
            {
                DataTable dt = new DataTable();

                // The item rows come back as dt, and the sheet header replaces priceImp through
                // the ref argument; a null priceImp marks a failed read.
                dt = excelHelper.ReadPriceExcel(upFile, 7, upFileName, lstColumnDtType, ref priceImp);

                if (priceImp == null)
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        new MessageWindow("数据导入失败\r\n请检查EXCEL模板是否正确!", "提示").ShowDialog();
                        // Resets the header so a later check click has a non-null object; this
                        // runs asynchronously on the UI thread.
                        priceImp = new pushPriceImp();
                    }));
                    return;
                }


                // The header checks run in order, and the first failure shows its message and
                // stops. Nothing is inserted then, and the list stays empty because it was cleared
                // at the start.
                if (priceImp.changecode == null || priceImp.changecode.Trim().Equals(""))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                     {
                         new MessageWindow("数据导入失败!\r\n变价号不能为空!", "提示").ShowDialog();
                     }));

                    return;
                }
                else
                {
                    if (priceImp.storecode == null || priceImp.storecode.Trim().Equals(""))
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                         {
                             new MessageWindow("数据导入失败!\r\n门店编码不能为空!", "提示").ShowDialog();
                         }));

                        return;
                    }
                    else
                    {
                        // Both sides are trimmed, so " 1001" matches "1001"; a sheet for any other
                        // store is rejected.
                        if (!priceImp.storecode.Trim().Equals(FirstLoadLst.StoreCode.Trim()))
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                             {
                                 new MessageWindow("数据导入失败!\r\n不能导入其他门店数据!", "提示").ShowDialog();
                             }));

                            return;
                        }
                        else
                        {
                            if (priceImp.bdate == null || priceImp.bdate.Trim().Equals(""))
                            {
                                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                                 {
                                     new MessageWindow("数据导入失败!\r\n调价生效起始日期不能为空!", "提示").ShowDialog();

                                 }));
                                return;
                            }
                            else
                            {
                                // VerificationStartTime is called twice, with true before the end
                                // date is checked for blank and with false after. A non-empty
                                // return string means failure and is appended to the message.
                                var dateError = CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, true);
                                if (!string.IsNullOrEmpty(dateError))
                                {
                                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                                    {
                                        new MessageWindow("数据导入失败!\r\n" + dateError + "!", "提示").ShowDialog();

                                    }));
                                    return;
                                }

                                if (priceImp.edate == null || priceImp.edate.Trim().Equals(""))
                                {
                                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                                    {
                                        new MessageWindow("数据导入失败!\r\n调价生效结束日期不能为空!", "提示").ShowDialog();

                                    }));
                                    return;
                                }

                                dateError = CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, false);
                                if (!string.IsNullOrEmpty(dateError))
                                {
                                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                                    {
                                        new MessageWindow("数据导入失败!\r\n" + dateError + "!", "提示").ShowDialog();

                                    }));
                                    return;
                                }

                                // Fills LstpusPriceImp on the worker thread; the grid sees the
                                // rows only when the refresh below runs on the UI thread.
                                GetListSupplierInfo(dt, priceImp);

                                // When nothing is inserted, the header boxes and check button are
                                // left as they were, but the counters are still updated.
                                var successCount = pushPriceBll.InsertPriceImp(LstpusPriceImp);
                                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                                 {
                                     if (successCount > 0)
                                     {
                                         txt_changecode.Text = priceImp.changecode;
                                         txt_applicationNumber.Text = priceImp.applicationNumber;
                                         txt_procurementPersonnelNumber.Text = priceImp.procurementPersonnelNumber;
                                         txt_storecode.Text = priceImp.storecode;
                                         txt_bdate.Text = priceImp.bdate;
                                         txt_edate.Text = priceImp.edate;
                                         txt_salepricereason.Text = priceImp.salepricereason;

                                         dataGrid1.Items.Refresh();

                                         btn_checkOrImp.Visibility = Visibility.Visible;
                                     }

                                     // Every row is pending right after import, so all three
                                     // counters show the total; 12 rows give "12条" in each.
                                     txt_sumCount.Text = LstpusPriceImp.Count.ToString() + "条";
                                     txt_auditCount.Text = LstpusPriceImp.Count.ToString() + "条";
                                     txt_noPass.Text = LstpusPriceImp.Count.ToString() + "条";
                                 }));
                            }

                        }
                    }
                }

            }, "正在导入,请稍候...");

        }
        #endregion

        #region 获取价格校验后数据
        private void GetListSupplierInfo(DataTable dt, pushPriceImp sheetHeader)
        {
            if (sheetHeader == null)
                return;

            // One timestamp is shared by every row of this import; postDate appends "+0800" to it
            // when sending.
            string actionDate = DateTime.Now.ToString("yyyyMMdd.HHmmss");

            foreach (DataRow row in dt.Rows)
            {
                pushPriceImp lpri = new pushPriceImp();

                // Each row gets its own guid, which UpdateSupInfo uses to find the row again after
                // a batch is accepted.
                lpri.guid = Guid.NewGuid().ToString();
                lpri.action_code = "A";
                lpri.action_date = actionDate;

                // The header values are copied onto every row, so each row carries the change
                // code, store and date range on its own.
                lpri.changecode = sheetHeader.changecode.Trim();
                lpri.applicationNumber = sheetHeader.applicationNumber.Trim();
                lpri.procurementPersonnelNumber = sheetHeader.procurementPersonnelNumber.Trim();
                lpri.storecode = sheetHeader.storecode.Trim();
                lpri.bdate = sheetHeader.bdate.Trim();
                lpri.edate = sheetHeader.edate.Trim();

                lpri.salepricereason = sheetHeader.salepricereason.Trim();
                lpri.action_persion = sheetHeader.action_persion.Trim();
                lpri.sitecode = "";
                // New rows start at "0"; this is the state the "0" filter shows and the one
                // checkDate reverts to on failure.
                lpri.isState = "0";
                lpri.stateName = "待发送";

                // Sheet columns c1 to c8 map to product code, name, brand, number, colour, size,
                // old price and new price.
                lpri.supplierprodcode = row["c1"].ToString().Trim();

                lpri.productName = row["c2"].ToString().Trim();
                lpri.brandName = row["c3"].ToString().Trim();
                lpri.productNum = row["c4"].ToString().Trim();
                lpri.colorName = row["c5"].ToString().Trim();
                lpri.sizeName = row["c6"].ToString().Trim();
                lpri.oldPrice = row["c7"].ToString().TrimStart().TrimEnd();
                lpri.zsprice = row["c8"].ToString().TrimStart().TrimEnd();
                lpri.waers = "RMB";
                // A row is dropped only when both product code and new price are blank. A row with
                // a blank old price is kept, but checkDate later leaves it out.
                if (lpri.supplierprodcode.Trim() == "" && lpri.zsprice.Trim() == "")
                {
                    continue;
                }
                else
                    LstpusPriceImp.Add(lpri);
            }


        }
        #endregion
        #endregion


        #region 校验调价信息

        /// <summary>
        /// 检验调价信息接口
        /// </summary>
        private void checkDate(string storeCode)
        {

            MainWindow.LoadingData((obj, args) =>
            {
                try
                {
                    List<pushPriceImp> checkList = new List<pushPriceImp>();

                    // The limits are fetched again on every check, so a changed limit applies to
                    // the next run.
                    modPriceSt = getWsDt.GetModPriceLimit(storeCode);

                    // Rows with an empty old price are left out and keep their current state,
                    // which is usually "0".
                    checkList = LstpusPriceImp.Where(o => o.oldPrice != "").ToList();

                    // Any reply whose success is not exactly "true" after trimming changes no
                    // rows. The message is shown, but the finally block still saves and recounts.
                    if (modPriceSt != null && modPriceSt.success.Trim().Equals("true"))
                    {
                        decimal upper = 0;
                        // Unparsable limits default to 0: with upper 0 the ceiling equals the old
                        // price, and with lower 0 the floor is 0.
                        decimal.TryParse(modPriceSt.data.upper, out upper);
                        decimal lower = 0;
                        decimal.TryParse(modPriceSt.data.lower, out lower);

                        // Shared across iterations; it is assigned for each row before the range
                        // test, because rows with a bad old price skip ahead.
                        decimal oldPrice = 0;

                        foreach (var item in checkList)
                        {
                            if (!CheckHelper.IsDecimalNumber(item.oldPrice))
                            {
                                item.isState = "4";
                                item.stateName = "原价格式不正确";
                                continue;
                            }
                            else
                            {
                                decimal.TryParse(item.oldPrice, out oldPrice);
                            }

                            if (!CheckHelper.IsDecimalNumber(item.zsprice))
                            {
                                item.isState = "4";
                                item.stateName = "现价格式不正确";
                                continue;
                            }

                            #region 判断调价范围
                            try
                            {


                                decimal priceD = 0;
                                decimal.TryParse(item.zsprice, out priceD);

                                // Only applies when upperStatus is "0"; upper is a fraction added
                                // to 1. With old 100 and upper 0.2 the ceiling is 120: 120 passes,
                                // 120.01 becomes "2".
                                if (modPriceSt.data.upperStatus.Trim().Equals("0"))
                                {
                                    if (priceD > oldPrice * (1 + upper))
                                    {
                                        item.isState = "2";
                                        item.stateName = "商品价格超过上限值";
                                        continue;
                                    }
                                }

                                // Only applies when lowerStatus is "0"; lower is a direct
                                // multiplier. With old 100 and lower 0.8 the floor is 80: 80
                                // passes, 79.99 becomes "3".
                                if (modPriceSt.data.lowerStatus.Trim().Equals("0"))
                                {
                                    if (priceD < oldPrice * lower)
                                    {
                                        item.isState = "3";
                                        item.stateName = "商品价格超过下限值";
                                        continue;
                                    }
                                } 
                            }
                            catch (Exception ex)
                            {
                                // Rethrown to the outer catch, which moves rows already in "1"
                                // back to pending.
                                throw;
                            }
                            #endregion

                            // Only rows that pass both format checks and both range checks reach
                            // "1", and only these go on to the product check.
                            item.isState = "1";
                            item.stateName = "校验通过";
                        }
                        // The product check may move "1" rows to "5" or "6"; if it throws, the
                        // outer catch reverts every "1" row.
                        CheckListProduct();
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                         {
                             new MessageWindow("数据校验失败，请稍后重新校验!", "提示").ShowDialog();
                         }));
                    }
                }
                catch (Exception ex)
                {
                    // A check that throws (limit service reply, price range, product lookup) has
                    // not verified the rows still in "1", so they go back to pending.
                    foreach (var item in LstpusPriceImp.Where(o => o.isState == "1"))
                    {
                        item.isState = "0";
                        item.stateName = "待发送";
                    }
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                     {
                         new MessageWindow("数据校验失败，请稍后重新校验!", "提示").ShowDialog();
                     }));
                }
                finally
                {
                    // Runs on every path, so all row states are saved even when the limit reply
                    // failed; the UI work is then queued to the dispatcher.
                    UpdateSupInfo(LstpusPriceImp);
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                       {

                           dataGrid1.Items.Refresh();

                           // Hidden after each run; only an import with at least one insert shows
                           // it again.
                           btn_checkOrImp.Visibility = Visibility.Hidden;
                           txt_auditCount.Text = LstpusPriceImp.Where(o => o.isState == "1").ToList().Count.ToString() + "条";
                           // Counts everything not in "1", including pending rows, rows skipped
                           // for a blank old price and rows already in "MQ".
                           txt_noPass.Text = LstpusPriceImp.Where(o => o.isState != "1").ToList().Count.ToString() + "条";

                       }));
                }


            }, "正在校验,请稍候...");
        }
        #endregion

        #region 校验货号产品编码
        private void CheckListProduct()
        {
            try
            {
                // A single request carries the codes of all rows currently in "1"; repeated codes
                // are sent as they are.
                ModProductCodes_Input inpro = new ModProductCodes_Input();
                ModProduct_Res pros = new ModProduct_Res();
                inpro.itemIds = new List<string>();
                string ErrorMesage = "";
                foreach (var item in LstpusPriceImp.Where(o => o.isState.Equals("1")).ToList())
                {
                    inpro.itemIds.Add(item.supplierprodcode);
                }

                // ErrorMesage is not examined; a null or empty reply sends every "1" row to "5" in
                // the loop below.
                websBll.GetlistProductCodes(inpro, ref pros, ref ErrorMesage);


                foreach (var item in LstpusPriceImp.Where(o => o.isState.Equals("1")).ToList())
                {
                    // When the code is found, at least one matching entry must have industrySid
                    // "0" and operateMode "Z003", otherwise the row becomes "6"; one qualifying
                    // entry among duplicates is enough.
                    if (pros != null && pros.products != null && pros.products.Count > 0 && pros.products.Where(o => o.productCode.Equals(item.supplierprodcode)).Count() > 0)
                    {
                        if (pros.products.Where(o => o.productCode.Equals(item.supplierprodcode) && o.industrySid.Equals("0") && o.operateMode.Equals("Z003")).Count() < 1)
                        {
                            item.isState = "6";
                            item.stateName = "经营方式不是百货联营";
                        }
                    }
                    else
                    {
                        item.isState = "5";
                        item.stateName = "专柜商品不存在";
                    }
                }

            }
            catch (Exception ex)
            {
                // Rethrown so that checkDate's catch reverts the rows still in "1".
                throw;
            }


        }
        #endregion

        #region 推送数据到MQ
        /// <summary>
        /// 推送数据到MQ
        /// </summary>
        /// <returns></returns>
        private bool postDate()
        {
            List<pushPriceList> pplist = new List<pushPriceList>();

            try
            {
                // Only rows in "1" are sent; rows already in "MQ" are left out, so a repeated call
                // does not resend accepted rows.
                var priceData = LstpusPriceImp.Where(o => o.isState == "1").ToList();

                // Having nothing to send counts as success.
                if (priceData.Count < 1)
                    return true;

                foreach (var item in priceData)
                {
                    pushPriceList pp = new pushPriceList();
                    pp.action_code = item.action_code;
                    // The stored timestamp gets "+0800" appended before it is sent.
                    pp.action_date = item.action_date + "+0800";
                    pp.action_persion = item.action_persion;
                    pp.bdate = item.bdate;
                    pp.changecode = item.changecode;
                    pp.edate = item.edate;
                    pp.guid = item.guid;
                    pp.matnr = item.matnr;
                    pp.salepricereason = item.salepricereason;
                    pp.sitecode = item.sitecode;
                    pp.storecode = item.storecode;
                    pp.supplierprodcode = item.supplierprodcode;
                    pp.waers = item.waers;
                    pp.zsprice = item.zsprice;
                    pplist.Add(pp);
                }


                #region 数据推送到MQ
                SHeader priceHC = new SHeader();
                priceHC.bizType = "13";

                // Only the host part comes from app settings; a missing setting concatenates as an
                // empty string, leaving just the scheme before the fixed path.
                string CallBack = ConfigurationManager.AppSettings["MQCallBackService"];
                priceHC.callbackUrl = "http://" + CallBack + "/store/changeprice/price/returnPriceInfoDt.htm";
                priceHC.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                priceHC.destCallType = 0;

                string destUrl = ConfigurationManager.AppSettings["PostChangePrice"];
                priceHC.destUrl = "http://" + destUrl + "/changeprice/pis/importProPriceInfo.htm";
                priceHC.priority = "2";
                priceHC.routeKey = "PIS";
                priceHC.serviceID = "P012_08";
                priceHC.sourceSysID = "P112";
                priceHC.token = "";
                // One header object is reused by every batch; only count changes between sends.
                priceHC.version = FirstLoadLst.version;

                // Sets the batch count; for example, 250 rows with proCount 100 give Ceiling(2.5)
                // = 3 batches.
                double count = Math.Ceiling(priceData.Count * 1.0 / FirstLoadLst.proCount);
                for (int i = 0; i < count; i++)
                {
                    // A failing batch is caught on its own, so the remaining batches are still
                    // attempted.
                    try
                    {
                        // Skip and Take slice the batch, so with the numbers above the batches
                        // hold 100, 100 and 50 rows.
                        List<pushPriceList> tempPlist = pplist.Skip(FirstLoadLst.proCount * i).Take(FirstLoadLst.proCount).ToList();

                        priceHC.count = tempPlist.Count.ToString();

                        pushPriceToMDERP priceM = new pushPriceToMDERP();

                        priceM.data = tempPlist;
                        priceHC.count = priceM.data.Count.ToString();
                        priceM.header = priceHC;

                        // Only accepted batches are marked; rows of rejected batches stay in "1"
                        // and are sent again on the next call.
                        if (websBll.SubmitPrice(priceM))
                        {
                            UpdateSupInfo(tempPlist);
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Returns false only for failures outside the batch loop.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 发送成功后更新状态
        /// </summary>
        /// <param name="listInfo"></param>
        private void UpdateSupInfo(List<pushPriceList> listInfo)
        {
            // Local rows change only when the store reports updated rows; each sent guid is looked
            // up in LstpusPriceImp with First, which expects the row to be there.
            if (pushPriceBll.UpdatePriceImp(listInfo) > 0)
            {
                foreach (var item in listInfo)
                {
                    LstpusPriceImp.Where(o => o.guid == item.guid).First().isState = "MQ";
                    LstpusPriceImp.Where(o => o.guid == item.guid).First().stateName = "数据已提交";
                }
                // Shows the sent status in the page once at least one batch has been recorded.
                txt_UpCount.Text = "已发送";

            }
        }

        /// <summary>
        /// 校验货号
        /// </summary>
        /// <param name="listInfo"></param>
        private void UpdateSupInfo(List<pushPriceImp> listInfo)
        {
            try
            {
                // Writes the current state of every row given; errors are swallowed, so the stored
                // states can lag behind the in-memory ones.
                pushPriceBll.UpdatePriceImp(listInfo);
            }
            catch (Exception ex)
            {
            }


        }
        #endregion

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            List<pushPriceImp> shownRows = new List<pushPriceImp>();
            ModState model = cbo_state.SelectedItem as ModState;
            // Turns the filter code into an isState test on the master list.
            switch (model.stateCode)
            {
                case "-1":
                    // "-1" binds the live list itself; the other cases bind copies, which don't
                    // follow later changes until the next search or import rebinds the grid.
                    shownRows = LstpusPriceImp;
                    break;
                case "Y":
                    // "Y" counts submitted rows ("MQ") as passed as well.
                    shownRows = LstpusPriceImp.Where(o => o.isState == "1" || o.isState == "MQ").ToList();
                    break;
                case "N":
                    // "N" includes pending "0" rows as well as the failure codes.
                    shownRows = LstpusPriceImp.Where(o => o.isState != "1" && o.isState != "MQ").ToList();
                    break;
                case "0":
                    shownRows = LstpusPriceImp.Where(o => o.isState == "0").ToList();
                    break;

                // Any other code leaves the grid bound to an empty list.
                default:
                    break;
            }

            dataGrid1.ItemsSource = shownRows;
            dataGrid1.Items.Refresh();
        }
    }
}
