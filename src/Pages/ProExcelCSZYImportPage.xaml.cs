/*
 * Loads a supermarket own-brand or joint-operation product template from Excel, saves its single
 * header and its item rows, then checks every item row and lets the user filter and export the
 * rows by check state. Choosing a file starts ExcelImp_CS. Inside a MainWindow.LoadingData
 * callback, ExcelImp_CS reads the header into lstCsImp and the rows into lstCsImpInfo through
 * GetListSupplierInfo. It validates the header, the user's counter rights and the supplier
 * contract, and only then saves the rows through csImpBLL. A successful save sets checkIndex to 2
 * and shows the button, whose click runs CheckResult; CheckResult stamps a state on each row
 * through UpdateSupInfo and recounts the totals. search_Dt and the export handler both filter the
 * same lstCsImpInfo by the state chosen in cbo_state, and every UI change made from the loading
 * callbacks is posted through Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using System.Windows.Threading;
using DataHelper;

namespace StoreMan.Pages
{
    public partial class ProExcelCSZYImportPage : Page
    {
        SeasonBLL seasonBll = new SeasonBLL();
        InventoryInfoBLL InvenInfoBll = new InventoryInfoBLL();
        /// <summary>
        /// Web-service client. ExcelImp_CS uses it for the counter lookup and CheckResult uses it
        /// for brand codes that are not yet cached.
        /// </summary>
        WebServiceBLL wsBll = new WebServiceBLL();
        /// <summary>
        /// 校验索引
        /// </summary>
        int checkIndex = 1;
        /// <summary>
        /// Used twice: ExcelImp_CS reads the template with ReadCSExcel, and the export handler
        /// writes the filtered rows with ExportEasyTo_List.
        /// </summary>
        ExcelHelper excelHelper = new ExcelHelper();

        /// <summary>
        /// 超市自、联营商品导入列表
        /// </summary>
        List<ModCSImp> lstCsImp = new List<ModCSImp>();
        /// <summary>
        /// Item rows of the current import. This is the same list object that dataGrid2 shows under
        /// the "all" filter. CheckResult passes each row's position in this list to UpdateSupInfo,
        /// so the list's order must stay fixed while a check runs.
        /// </summary>
        List<ModCSImpInfo> lstCsImpInfo = new List<ModCSImpInfo>();

        /// <summary>
        /// Persistence for the header and the rows: InsCsImpInfo saves a new import,
        /// UpdateCsImpInfo writes each row's check result, and DetCsImpInfo is called with the
        /// header ID when the user lacks rights for the counter.
        /// </summary>
        CsImpBLL csImpBLL = new CsImpBLL();

        /// <summary>
        /// 专柜字典
        /// </summary>
        List<ModCounter> lstCounter = new List<ModCounter>();
        /// <summary>
        /// 加工类型字典
        /// </summary>
        List<ModUnit> lstUnitl_JGLX = new List<ModUnit>();

        /// <summary>
        /// Builds the state filter used by search_Dt and the export handler. "-1" shows everything,
        /// "N" shows pending rows, "1" stands for every failure code, and "Y" shows passed rows.
        /// </summary>
        public ProExcelCSZYImportPage()
        {
            InitializeComponent();
            try
            {             
                // The check button stays hidden until an import has been saved; the import's
                // success callback makes it visible.
                btn_checkOrImp.Visibility =  Visibility.Hidden;
                List<ModState> stateList = new List<ModState>();
                // "-1" is never stored on a row; the filter code treats it as "no filter" and
                // binds the whole list.
                stateList.Add(new ModState { stateCode = "-1", stateName = "<--全部-->" });
                stateList.Add(new ModState { stateCode = "N", stateName = "待校验" });
                // No row is ever stamped "1". The filters expand it to every state other than Y, 0
                // and MQ, which covers the 2, 3, 4, 9, 10 and 11 codes that CheckResult writes.
                stateList.Add(new ModState { stateCode = "1", stateName = "校验失败" });
                stateList.Add(new ModState { stateCode = "Y", stateName = "校验通过" });
                cbo_state.ItemsSource = stateList;
                // Index 0 is the "all" entry. CheckResult later switches the selection to index 2,
                // the failure entry.
                cbo_state.SelectedIndex = 0;             
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Shows a 1-based row number in the row header, so the row at index 0 is labelled " 1".
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        /// <summary>
        /// Nothing loads here; the grids stay empty until a file is chosen and imported.
        /// </summary>
        private void page_Load(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Supplies the processing-type dictionary ("jglx") that CheckResult loads at the start of
        /// each check.
        /// </summary>
        GetWSDate getWsDt = new GetWSDate();

        /// <summary>
        /// checkIndex selects the action. It is 1 before a successful import, when a click does
        /// nothing, and 2 afterwards, when a click runs CheckResult.
        /// </summary>
        private void btn_checkOrImp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any checkIndex value other than 2 matches no case, so the click is ignored.
                switch (checkIndex)
                {
                    case 2:                     
                            CheckResult();                       
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors thrown directly from CheckResult end up here. The log entry carries the
                // logged-in user and the exception message, and the user only sees a generic
                // notice.
                LogHelper.WriteLog(typeof(ProExcelCSZYImportPage), "用户：" + FirstLoadLst.LoginUser + "  超市数据导入操作失败！原因：" + ex.Message.ToString());
                new MessageWindow("操作失败，失败原因已记入日志。", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// 导入
        /// </summary>

        private void ExcelImp_CS()
        {
            try
            {
                
                // Clears the previous import first, so that lstCsImp[0] is always the header of
                // the file now being read and the row lists do not mix two files.
                lstCsImp.Clear();
                lstCsImpInfo.Clear();
                lstCounter.Clear();                
                // Passed by ref to ReadCSExcel, which fills it with the sheet's header fields;
                // every header check below reads this object.
                ModCSImp csImp = new ModCSImp();
                
                List<NpoiDataType> lstColumnDtType = new List<NpoiDataType>();
                // Declares 34 columns (indexes 0 to 33), all as strings. Every cell therefore
                // arrives as text, and numeric rules such as price and year are checked later on
                // those strings.
                for (int i = 0; i <= 33; i++)
                {
                    lstColumnDtType.Add(NpoiDataType.String);
                }
                // The path and file name are read from the text boxes here, before the loading
                // callback starts, and the callback uses these local copies.
                string upFile = txt_upFile.Text.ToString();
                string upFileName = txt_upFileName.Text.ToString();

                // Everything inside this callback runs under the "正在导入" busy message. Dialogs and
                // grid changes inside it are posted to the dispatcher instead of being done
                // directly.
                MainWindow.LoadingData((obj, args) =>
                {
                    
                    DataTable dt = new DataTable();
                    // Reads rows starting at 4 and fills the header through the ref argument. The
                    // header is added to lstCsImp before it is checked, and later code reads it
                    // as lstCsImp[0].
                    dt = excelHelper.ReadCSExcel(upFile, 4, upFileName, lstColumnDtType, ref csImp);
                    lstCsImp.Add(csImp);

                    // The header checks form one chain: the first check that fails posts its
                    // message and nothing further runs. Only when every check passes does the
                    // final branch look up the counter, check the contract and save.
                    if (csImp == null)
                    {
                        Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            new MessageWindow("数据导入失败，请检查是否关闭EXCEL模板!", "提示").ShowDialog();
                            // Replaces only the local csImp after the message closes; the header
                            // object already added to lstCsImp stays in that list.
                            csImp = new ModCSImp();
                        }
                       ), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                    else
                    if (string.IsNullOrEmpty(csImp.SupplierName))
                    {
                        Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            new MessageWindow("数据导入失败!供应商名称不能为空!", "提示").ShowDialog();
                            csImp = new ModCSImp();
                        }
                       ), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                    else
                        if (string.IsNullOrEmpty(csImp.OfferNumber))
                        {
                            Dispatcher.BeginInvoke((ThreadStart)(() =>
                            {
                                new MessageWindow("数据导入失败!要约号不能为空!", "提示").ShowDialog();
                                csImp = new ModCSImp();
                            }
                          ), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        else
                            if (string.IsNullOrEmpty(csImp.CounterCode))
                                {
                                    Dispatcher.BeginInvoke((ThreadStart)(() =>
                                    {
                                        new MessageWindow("数据导入失败!专柜号不能为空!", "提示").ShowDialog();
                                        csImp = new ModCSImp();
                                    }
                                    ), System.Windows.Threading.DispatcherPriority.Normal);
                                }
                                else
                                if (string.IsNullOrEmpty(csImp.ModeOperation))
                                {
                                    Dispatcher.BeginInvoke((ThreadStart)(() =>
                                    {
                                        new MessageWindow("数据导入失败!经营方式不能为空!", "提示").ShowDialog();
                                        csImp = new ModCSImp();
                                    }
                                    ), System.Windows.Threading.DispatcherPriority.Normal);
                                }
                                    else
                                    if (string.IsNullOrEmpty(csImp.ManageCateGory))
                                    {
                                        Dispatcher.BeginInvoke((ThreadStart)(() =>
                                        {
                                            new MessageWindow("数据导入失败!管理分类编码不能为空!", "提示").ShowDialog();
                                            csImp = new ModCSImp();
                                        }
                                        ), System.Windows.Threading.DispatcherPriority.Normal);
                                    }
                                    else
                                        if (!CheckValue.checkIsNumAndLength(csImp.ManageCateGory,12))
                                        {
                                            // The message text gives the rule for the management
                                            // category code: digits only and shorter than 12
                                            // characters.
                                            Dispatcher.BeginInvoke((ThreadStart)(() =>
                                            {
                                                new MessageWindow("数据导入失败!管理分类编码必须为数字且长度小于12位!", "提示").ShowDialog();
                                                csImp = new ModCSImp();
                                            }
                                            ), System.Windows.Threading.DispatcherPriority.Normal);
                                        }

                    else
                    if (string.IsNullOrEmpty(csImp.ProcurementPersonnelNumber))
                    {
                        Dispatcher.BeginInvoke((ThreadStart)(() =>
                        {
                            new MessageWindow("数据导入失败!采购人员编号不能为空!", "提示").ShowDialog();
                            csImp = new ModCSImp();
                        }
                        ), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                    else
                        if (string.IsNullOrEmpty(csImp.EntryNumber))
                        {
                            Dispatcher.BeginInvoke((ThreadStart)(() =>
                            {
                                new MessageWindow("数据导入失败!录入人员编号不能为空!", "提示").ShowDialog();
                                csImp = new ModCSImp();
                            }
                            ), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        else
                            if (FirstLoadLst.LstUserCounter.Where(o => o.counterCode.Equals(csImp.CounterCode)).Count() < 1)
                            {
                                // The user's counter list has no entry for this header's counter
                                // code. DetCsImpInfo is called with the header ID, and then the
                                // lists and grids are emptied on the dispatcher.
                                csImpBLL.DetCsImpInfo(lstCsImp[0].ID);

                                // The lists are cleared inside the posted callback, after
                                // DetCsImpInfo has already run with the header ID.
                                Dispatcher.BeginInvoke((ThreadStart)(() =>
                                {
                                    csImp = new ModCSImp();
                                    lstCsImp.Clear();
                                    lstCsImpInfo.Clear();                                    
                                    dataGrid1.Items.Refresh();
                                    dataGrid2.Items.Refresh();
                                    new MessageWindow("数据导入失败。\r\n\r\n您没有导入此专柜的权限!", "提示").ShowDialog();
                                }
                                ), System.Windows.Threading.DispatcherPriority.Normal);
                            }

                            else
                            {
                                // The counter service address comes from the GetCounterURL app
                                // setting, and the request pairs the header's counter code with
                                // the current store code.
                                string url = ConfigurationManager.AppSettings["GetCounterURL"];
                                // The result replaces lstCounter. CheckResult later tests every
                                // row against lstCounter[0], so an empty result here makes every
                                // row fail with state "3".
                                lstCounter = wsBll.GetModCounter(url, new ModCounter_Input()
                                {
                                    code = lstCsImp[0].CounterCode,
                                    storeCode = FirstLoadLst.StoreCode
                                });
                                // Only a non-empty result marks the header with IsState "0" and
                                // fills in its counter name from the first returned entry.
                                if (lstCounter.Count > 0)
                                {
                                    lstCsImp[0].IsState = "0";
                                    lstCsImp[0].CounterName = lstCounter[0].name;
                                }

                                // Builds lstCsImpInfo from the data rows. It must run before
                                // InsCsImpInfo below, which saves that list.
                                GetListSupplierInfo(dt);
                                // The contract check is keyed on the header's counter, category,
                                // offer number, operating mode and supplier code.
                                ModContract_Input contractInput = new ModContract_Input();
                                contractInput.counterCode = csImp.CounterCode;
                                contractInput.manageCateGory = csImp.ManageCateGory;
                                contractInput.offerNumber = csImp.OfferNumber;
                                contractInput.operateMode = csImp.ModeOperation;
                                contractInput.supplierCode = csImp.SupplierCode;
                                // Maps the operating-mode name to the service code: 经销 "0", 代销
                                // "1", 联营 "2", 平台服务 "3", 租赁 "4". Any other name is sent unchanged.
                                // GetListSupplierInfo uses the same mapping for each row.
                                switch (contractInput.operateMode.Trim())
                                {
                                    case "经销": contractInput.operateMode = "0"; break;
                                    case "代销": contractInput.operateMode = "1"; break;
                                    case "联营": contractInput.operateMode = "2"; break;
                                    case "平台服务": contractInput.operateMode = "3"; break;
                                    case "租赁": contractInput.operateMode = "4"; break;
                                }                                
                                // GetContractState sets this by ref. An empty string means no
                                // usable answer, "false" means the contract is invalid and
                                // modCont.errorMsg explains why, and any other value lets the
                                // import continue.
                                string success = "";
                                ModContract modCont = CheckHelper.GetContractState(contractInput, ref success);
                                // This callback only shows the failure message and clears the
                                // lists. The decision to stop is made again below, on the loading
                                // side, from the same success value.
                                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)(() =>
                                {
                                    if (success.Equals(""))
                                    {
                                        lstCsImp.Clear();
                                        lstCsImpInfo.Clear();
                                        new MessageWindow("合同校验失败，请稍后重新校验！", "提示").ShowDialog();
                                    }
                                    else
                                        if (success.Equals("false"))
                                        {
                                            lstCsImp.Clear();
                                            lstCsImpInfo.Clear();
                                            new MessageWindow(modCont.errorMsg + ",请修改后重新校验！", "提示").ShowDialog();
                                        }
                                }));

                                // The rows are saved only when the contract check passed.
                                if (success.Equals("") || success.Equals("false"))
                                    return;
                                // Saves the header together with all parsed rows. Any result of 0
                                // or more counts as success, so a file whose rows were all blank
                                // is still accepted with an empty list.
                                int successCount = csImpBLL.InsCsImpInfo(lstCsImpInfo, lstCsImp[0]);
                                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)(() =>
                                {
                                    // A negative count leaves checkIndex at 1 and the button
                                    // hidden, so no check can start.
                                    if (successCount >= 0)
                                    {
                                        // Binds the grids to the live lists, so the states that
                                        // CheckResult changes in place show up after each
                                        // Items.Refresh.
                                        dataGrid1.ItemsSource = lstCsImp;
                                        dataGrid2.ItemsSource = lstCsImpInfo;
                                        dataGrid1.Items.Refresh();
                                        dataGrid2.Items.Refresh();
                                        // All three counters start at the total row count.
                                        // CheckResult later recomputes the passed and not-passed
                                        // counts from the row states.
                                        txt_sumCount.Text = lstCsImpInfo.Count.ToString() + "条";
                                        txt_auditCount.Text = lstCsImpInfo.Count.ToString() + "条";
                                        txt_noPass.Text = lstCsImpInfo.Count.ToString() + "条";
                                        // From now on the button click runs CheckResult, and the
                                        // label and caption show that the rows await checking.
                                        checkIndex = 2;
                                        txt_UpCount.Text = "待校验";
                                        btn_checkOrImp.Content = "校验";
                                        btn_checkOrImp.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        // Stays on 1, so a later button click does nothing.
                                        checkIndex = 1;
                                    }

                                }));


                            }
                }, "正在导入,请稍候...");
            }
            catch (Exception ex)
            {
                // Catches exceptions raised while this method sets up the import. The user message
                // points to a template file still open in Excel.
                LogHelper.WriteLog(typeof(ProExcelBHZYImportPage), "用户：" + FirstLoadLst.LoginUser + "  超市商品数据导入失败！原因：" + ex.Message.ToString());
                new MessageWindow("数据导入失败!\r\n请关闭EXCEL模板!或查看日志。", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// Turns each DataTable row into a ModCSImpInfo. Each row gets a new ID, copies the
        /// header's counter, offer, category, staff and supplier fields, and starts in state "N".
        /// Rows that are blank in every key column are dropped.
        /// </summary>
        private void GetListSupplierInfo(DataTable dt)
        {
            if (lstCsImp.Count < 0)
                return;
                // i starts at 3 and is incremented before use, so the first data row is labelled
                // 4, matching the start row 4 given to ReadCSExcel. The third DataRow, for
                // example, becomes "行号：6".
                int i = 3;
                foreach (DataRow dr in dt.Rows)
                {
                    i++;
                    ModCSImpInfo ep = new ModCSImpInfo();
                    ep.rowLine = "行号：" + i;
                    // lineNumber repeats the ID. The overload of UpdateSupInfo that takes a result
                    // list finds rows by matching a result's lineNumber against this ID.
                    ep.ID = Guid.NewGuid().ToString();
                    ep.CsImpID = lstCsImp[0].ID;
                    ep.lineNumber = ep.ID;
                    // Every row from this template gets type "1".
                    ep.type = "1";
                    ep.brandCode = dr["c1"].ToString().Trim();
                    ep.brandName = dr["c2"].ToString().Trim();
                    ep.standardBarCode = dr["c3"].ToString().Trim();
                    ep.mainAttribute = dr["c4"].ToString().Trim();
                    ep.registeredTradeName = dr["c5"].ToString().TrimEnd().TrimStart();
                    ep.productAbbr = dr["c6"].ToString().TrimEnd().TrimStart();
                    ep.unitCode = dr["c7"].ToString().Trim();
                    ep.proColor = dr["c8"].ToString().TrimStart().TrimEnd();
                    ep.colorCode = dr["c9"].ToString().Trim();
                    // Column c9 feeds both colorCode and colorName, so the two always hold the
                    // same text and CheckResult's two color checks test the same cell.
                    ep.colorName = dr["c9"].ToString().Trim();
                    ep.features = dr["c10"].ToString().Trim();
                    ep.sizeCode = dr["c11"].ToString().Trim();
                    ep.inputTax = dr["c12"].ToString().Trim();
                    ep.outputTax = dr["c13"].ToString().Trim();
                    ep.consumptionTax = dr["c14"].ToString().Trim();
                    ep.rate_price = dr["c15"].ToString().Trim();
                    ep.purchasePrice_taxRebate = dr["c16"].ToString().Trim();
                    // The discount floor is always "1" and is not read from the sheet, so the
                    // discount checks in CheckResult always see "1".
                    ep.discountLimit = "1";
                    ep.placeOfOrigin = dr["c18"].ToString().TrimEnd().TrimStart();
                    ep.processingType = dr["c19"].ToString().Trim();
                    ep.OneClass = dr["c20"].ToString().Trim();
                    ep.TwoClass = dr["c21"].ToString().Trim();
                    // "N" is the pending state that the "待校验" filter entry selects; CheckResult
                    // later overwrites it.
                    ep.isState = "N";
                    ep.ThreeClass = dr["c22"].ToString().Trim();

                    ep.stateName = "待验证";
                    ep.prodCategoryName = dr["c23"].ToString().Trim();


                    ep.prodCategoryCode = dr["c24"].ToString().Trim();
                    ep.finalClassiFicationCode = dr["c25"].ToString().Trim();
                    ep.updateName = "等待验证";
                    ep.yearToMarket = dr["c26"].ToString().Trim();
                    ep.seasonName = dr["c27"].ToString().Trim();
                    ep.countryOfOrigin = dr["c28"].ToString().Trim();
                    ep.crowdUser = dr["c29"].ToString().Trim();
                    ep.marketPrice = dr["c30"].ToString().Trim();
                    ep.productCode = dr["c31"].ToString().Trim();
                    ep.remarks = dr["c32"].ToString().Trim();

                    ep.supplierCode = lstCsImp[0].SupplierCode;
                    // Sets a provisional season code from fixed names, for example 秋冬 gives "07".
                    // An unlisted name leaves seasonCode unset, and CheckResult replaces the code
                    // with the one from the season dictionary whenever a season name is given.
                    switch (ep.seasonName)
                    {
                        case "春": ep.seasonCode = "01"; break;
                        case "夏": ep.seasonCode = "02"; break;
                        case "秋": ep.seasonCode = "03"; break;
                        case "冬": ep.seasonCode = "04"; break;
                        case "春夏": ep.seasonCode = "05"; break;
                        case "春秋": ep.seasonCode = "06"; break;
                        case "秋冬": ep.seasonCode = "07"; break;
                        case "四季": ep.seasonCode = "08"; break;
                        case "春夏秋": ep.seasonCode = "09"; break;
                    }
                    // Uses the same operating-mode mapping as the contract request. ModeOperation
                    // is known to be non-empty here because the header checks ran first.
                    switch (lstCsImp[0].ModeOperation.Trim())
                    {
                        case "经销": ep.operateMode = "0"; break;
                        case "代销": ep.operateMode = "1"; break;
                        case "联营": ep.operateMode = "2"; break;
                        case "平台服务": ep.operateMode = "3"; break;
                        case "租赁": ep.operateMode = "4"; break;
                    }

                    // The header fields are copied onto every row, so each row carries them when
                    // UpdateCsImpInfo saves it on its own.
                    ep.entryNumber = lstCsImp[0].EntryNumber;
                    ep.procurementPersonnelNumber = lstCsImp[0].ProcurementPersonnelNumber;
                    ep.manageCateGory = lstCsImp[0].ManageCateGory;
                    ep.counterCode = lstCsImp[0].CounterCode;
                    ep.offerNumber = lstCsImp[0].OfferNumber;

                    // A row is dropped only when all seven of these cells are empty; a row with
                    // only a price or a barcode is kept. i has already advanced, so the labels of
                    // later rows still match their sheet rows.
                    if (ep.brandCode.Trim() == "" && ep.brandName.Trim() == "" && ep.mainAttribute.Trim() == "" && ep.registeredTradeName.Trim() == "" && ep.unitCode.Trim() == "" && ep.sizeCode.Trim() == "" &&
                        ep.finalClassiFicationCode.Trim() == "")
                    {
                        continue;
                    }
                    else
                    {
                        lstCsImpInfo.Add(ep);
                    }

                }
                
            
        }

        /// <summary>
        /// 校验
        /// </summary>

        private void CheckResult()
        {
            // Checks each row in list order and stops at the first rule the row breaks. The row
            // gets a state code and message, which UpdateSupInfo saves: "2" for length or format,
            // "3" for the counter, "4" for an empty field, "9" for a bad number, "10" for a
            // missing dictionary, "11" for a value missing from a dictionary, and "Y" when every
            // rule passes.
            MainWindow.LoadingData((obj, args) =>
            {
                try
                {
                    try
                    {
                        // Any failure to fetch the processing-type dictionary is ignored and the
                        // previous list is kept, which is initially empty. With an empty list
                        // every row that reaches that step fails with "加工类型字典缺失".
                        lstUnitl_JGLX = getWsDt.getModDict("jglx").data[0].jglx;
                    }
                    catch (Exception)
                    {
                    }
                    string code = lstCsImp[0].CounterCode.Trim();
                    // k tracks the item's index in lstCsImpInfo for UpdateSupInfo. It is
                    // incremented before any check so that it stays aligned even when a row exits
                    // early with continue.
                    int k = -1;
                    // Brand service address, used only for brand codes found in neither brand
                    // cache.
                    string url = ConfigurationManager.AppSettings["GetBrandURL"];
                    foreach (var item in lstCsImpInfo)
                    {
                        k++;
                        int year = 0;

                        // This depends only on the counter loaded during import, so either every
                        // row fails here with "3" or none does. It fails when nothing was found or
                        // counterStatus is not "1".
                        if (lstCounter.Count() < 1 || !lstCounter[0].counterStatus.Equals("1"))
                        {
                            item.isState = "3";
                            item.stateName = "专柜字典数据无效";
                            UpdateSupInfo(item, k);
                            continue;
                        }
                        else if (!CheckValue.exceedLengthChAndEnAny(item.productAbbr.Trim(), 40))
                        {
                            // The message gives the rule for the product short name: at most 40
                            // bytes.
                            item.isState = "2";
                            item.stateName = "商品简称长度应小于等于40字节";
                            UpdateSupInfo(item, k);
                            continue;
                        }
                        else if (item.mainAttribute.Trim() == "" || item.mainAttribute == null)
                        {
                            item.isState = "4";
                            item.stateName = "主属性数据为空";
                            UpdateSupInfo(item, k);
                            continue;
                        }
                        else if (item.finalClassiFicationCode.Trim() == "" || item.finalClassiFicationCode == null)
                        {
                            item.isState = "4";
                            item.stateName = "末级统计分类代码数据为空";
                            UpdateSupInfo(item, k);
                            continue;
                        }
                        else
                            if (!string.IsNullOrEmpty(item.marketPrice.Trim()))
                            {
                                // The tag price is required and must pass IsNumberic; an empty
                                // price is handled in the else branch with state "4".
                                if (!CheckValue.IsNumberic(item.marketPrice.Trim()))
                                {
                                    item.isState = "9";
                                    item.stateName = "吊牌价应为正整数或带两位小数的数据";
                                    UpdateSupInfo(item, k);
                                    continue;
                                }
                            }
                            else
                            {
                                item.isState = "4";
                                item.stateName = "吊牌价应为必填项";
                                UpdateSupInfo(item, k);
                                continue;
                            }

                        // Brand code is required, and the next branch requires it to be numeric
                        // and shorter than 12 characters, as the message states.
                        if (item.brandCode.Trim() == "" || item.brandCode == null)
                        {
                            item.isState = "4";
                            item.stateName = "品牌数据为空";
                            UpdateSupInfo(item, k);
                            continue;
                        }
                        else if (!CheckValue.checkIsNumAndLength(item.brandCode, 12))
                        {
                            // The rows after this point all depend on a brand code that has the
                            // valid format.
                            item.isState = "2";
                            item.stateName = "品牌编码数据必须为数字且长度小于12位";
                            UpdateSupInfo(item, k);
                            continue;
                        }

                        // Brand codes are looked up in three steps: the shared cache of known
                        // brands, then the cache of codes already found bad, then the web service.
                        // Both caches are filled from the service results, so 50 rows with the
                        // same unknown code cause one service call, and the other 49 are answered
                        // from listFailseBrand.
                        ModBrand_Relust modBrand = FirstLoadLst.listTrueBrand.Where(t => t.code == item.brandCode).FirstOrDefault();
                        if (modBrand == null)
                        {
                            // This code was already rejected earlier, so the row fails at once
                            // without a new service call.
                            if (FirstLoadLst.listFailseBrand.Where(t => t.code == item.brandCode).Count() > 0)
                            {
                                FirstLoadLst.listFailseBrand.Add(new ModBrand_Relust { code = item.brandCode });
                                item.isState = "11";
                                item.stateName = "品牌编码在字典数据中不存在";
                                UpdateSupInfo(item, k);
                                continue;
                            }
                            // The query uses the code plus the store type and store code from
                            // FirstLoadLst.
                            List<ModBrand_Relust> brands = wsBll.GetBrand(url, new ModBrand_Input()
                            {
                                code = item.brandCode,
                                storeType = FirstLoadLst.StoreType,
                                storeCode = FirstLoadLst.StoreCode
                            });
                            // An empty or null service result marks the code as bad.
                            if (brands == null || brands.Count <= 0)
                            {
                                FirstLoadLst.listFailseBrand.Add(new ModBrand_Relust { code = item.brandCode });
                                item.isState = "11";
                                item.stateName = "品牌编码在字典数据中不存在";
                                UpdateSupInfo(item, k);
                                continue;
                            }
                            else
                            {
                                // Every returned brand goes into the shared cache. Later rows with
                                // the same code skip the service, and the name check below can
                                // match any of these entries.
                                FirstLoadLst.listTrueBrand.AddRange(brands);
                            }
                        }
                        // From here on the checks form one if/else chain with no continue, so each
                        // branch writes exactly one state and ends the row.
                        if (item.brandName == null || item.brandName.Trim() == "")
                        {
                            item.isState = "4";
                            item.stateName = "品牌名称数据为空";
                            UpdateSupInfo(item, k);
                        }
                        else
                        {
                            // The brand name is matched against every cached known brand by name,
                            // not only against the entries returned for this row's code.
                            if (FirstLoadLst.listTrueBrand.Where(t => t.name == item.brandName).Count() <= 0)
                            {
                                item.isState = "11";
                                item.stateName = "品牌名称在字典数据中不存在";
                                UpdateSupInfo(item, k);
                            }
                            else
                                if (item.unitCode == "" || item.unitCode == null)
                                {
                                    item.isState = "4";
                                    item.stateName = "单位数据为空";
                                    UpdateSupInfo(item, k);
                                }
                                else
                                    if (FirstLoadLst.listXsdw.Count <= 0)
                                    {
                                        // An empty unit dictionary fails each row with "10"
                                        // instead of reporting the unit as unknown.
                                        item.isState = "10";
                                        item.stateName = "单位字典缺失";
                                        UpdateSupInfo(item, k);
                                    }
                                    else
                                        if (FirstLoadLst.listXsdw.Where(t => t.name == item.unitCode).Count() <= 0)
                                        {
                                            // The unit cell is matched by name, not by code,
                                            // against listXsdw.
                                            item.isState = "11";
                                            item.stateName = "单位在字典数据中不存在";
                                            UpdateSupInfo(item, k);
                                        }
                                        else
                                            if (item.colorCode.Trim() == "" || item.colorCode == null)
                                            {
                                                // colorCode and colorName both come from column c9,
                                                // so the check after this one can only fail when
                                                // this one already has.
                                                item.isState = "4";
                                                item.stateName = "色码数据为空";
                                                UpdateSupInfo(item, k);
                                            }
                                            else
                                                if (item.colorName.Trim() == "" || item.colorName == null)
                                                {
                                                    item.isState = "4";
                                                    item.stateName = "颜色为空";
                                                    UpdateSupInfo(item, k);
                                                }
                                                else
                                                    if (item.proColor.Trim() == "" || item.proColor == null)
                                                    {
                                                        item.isState = "4";
                                                        item.stateName = "色系为空";
                                                        UpdateSupInfo(item, k);
                                                    }
                                                    else
                                                        if (FirstLoadLst.listColor.Count <= 0)
                                                        {
                                                            item.isState = "10";
                                                            item.stateName = "色系字典缺失";
                                                            UpdateSupInfo(item, k);
                                                        }
                                                        else
                                                            if (FirstLoadLst.listColor.Where(t => t.colorName == item.proColor).Count() <= 0)
                                                            {
                                                                // The color family (proColor) must match a colorName
                                                                // entry in listColor.
                                                                item.isState = "11";
                                                                item.stateName = "色系在字典数据中不存在";
                                                                UpdateSupInfo(item, k);
                                                            }
                                                            else
                                                            {
                                                                // A given industry category code must exist in
                                                                // ListModProCategory. Without a code, the code is
                                                                // derived from the category name path, starting at
                                                                // the first root category (parentCode "0").
                                                                if (item.prodCategoryCode.Trim() != "" && item.prodCategoryCode != null)
                                                                {
                                                                    // Here the code is only checked for existence; the
                                                                    // name in the row is not compared with it.
                                                                    List<ModProductCategory> lst = FirstLoadLst.ListModProCategory.Where(o => o.code == item.prodCategoryCode.Trim()).ToList();
                                                                    
                                                                    if (lst.Count < 1)
                                                                    {
                                                                        item.isState = "10";
                                                                        item.stateName = "工业分类字典数据缺失";
                                                                        UpdateSupInfo(item, k);
                                                                        continue;
                                                                    }
                                                                }
                                                                else
                                                                {                                                                    
                                                                    // Only the first root category found is used as the
                                                                    // start of the name path.
                                                                    List<ModProductCategory> prolist = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == "0").ToList();
                                                                    if (prolist.Count > 0)
                                                                    {                                                                        
                                                                        // Resolves a four-level "A-B-C-D" name into the code
                                                                        // of the last level; an empty result means the path
                                                                        // did not resolve.
                                                                        string cateCode = GetCategoty(item.prodCategoryName.Trim(), prolist[0].code);
                                                                        // When there is no root category at all, this block
                                                                        // is skipped and the row continues with an empty
                                                                        // category code.
                                                                        if (cateCode.Length < 1)
                                                                        {
                                                                            item.isState = "10";
                                                                            item.stateName = "工业分类字典数据缺失";
                                                                            UpdateSupInfo(item, k);
                                                                            continue;
                                                                        }
                                                                        else
                                                                        {
                                                                            // The derived code is written back into the row, so
                                                                            // UpdateSupInfo saves it along with the state.
                                                                            item.prodCategoryCode = cateCode;
                                                                        }

                                                                    }
                                                                }
                                                                
                                                                // The remaining checks again form one chain, and
                                                                // each row gets one state from it.
                                                                if (item.sizeCode == "" || item.sizeCode == null)
                                                                {
                                                                    item.isState = "4";
                                                                    item.stateName = "尺码数据为空";
                                                                    UpdateSupInfo(item, k);
                                                                }
                                                                else
                                                                    if (item.yearToMarket.Trim() == "")
                                                                    {
                                                                        item.isState = "4";
                                                                        item.stateName = "年份不能为空";
                                                                        UpdateSupInfo(item, k);
                                                                    }
                                                                    else
                                                                        if (!int.TryParse(item.yearToMarket, out year))
                                                                        {
                                                                            // Only parsing is checked and the parsed year is not
                                                                            // used afterwards, so any integer text, such as "1"
                                                                            // or "-5", passes.
                                                                            item.isState = "9";
                                                                            item.stateName = "年份数据错误";
                                                                            UpdateSupInfo(item, k);
                                                                        }
                                                                        else
                                                                        {
                                                                            // Season is optional. When it is given it must
                                                                            // appear in listJj by name, and the dictionary code
                                                                            // then replaces the provisional code set during
                                                                            // import.
                                                                            if (!string.IsNullOrEmpty(item.seasonName.Trim()))
                                                                            {
                                                                                if (FirstLoadLst.listJj.Count <= 0)
                                                                                {
                                                                                    item.isState = "10";
                                                                                    item.stateName = "季节字典数据缺失";
                                                                                    UpdateSupInfo(item, k);
                                                                                    continue;
                                                                                }
                                                                                ModUnit season = FirstLoadLst.listJj.Where(t => t.name == item.seasonName.Trim()).FirstOrDefault();
                                                                                if (season == null)
                                                                                {
                                                                                    item.isState = "11";
                                                                                    item.stateName = "季节在字典数据中不存在";
                                                                                    UpdateSupInfo(item, k);
                                                                                    continue;
                                                                                }
                                                                                item.seasonCode = season.code;
                                                                            }

                                                                            // Place of origin is required; the next branch
                                                                            // limits its length.
                                                                            if (item.placeOfOrigin.Trim() == "" || item.placeOfOrigin == null)
                                                                            {
                                                                                item.isState = "4";
                                                                                item.stateName = "产地数据为空";
                                                                                UpdateSupInfo(item, k);
                                                                            }
                                                                            else
                                                                                if (item.placeOfOrigin.Length > 20)
                                                                                {
                                                                                    // Length counts characters here, while the message
                                                                                    // for the short-name check speaks of bytes.
                                                                                    item.isState = "2";
                                                                                    item.stateName = "产地数据长度不得大于20";
                                                                                    UpdateSupInfo(item, k);
                                                                                }
                                                                                else
                                                                                    if (item.discountLimit.Trim() == "" || item.discountLimit == null)
                                                                                    {
                                                                                        item.isState = "4";
                                                                                        item.stateName = "折扣底线数据为空";
                                                                                        UpdateSupInfo(item, k);
                                                                                    }
                                                                                    else
                                                                                        if (!CheckHelper.IsValidDiscountRate(item.discountLimit.Trim()))
                                                                                        {
                                                                                            // The import always sets discountLimit to "1", so
                                                                                            // this check always tests that fixed value.
                                                                                            item.isState = "9";
                                                                                            item.stateName = "折扣底线数据格式错误";
                                                                                            UpdateSupInfo(item, k);
                                                                                        }
                                                                                        else
                                                                                            if (!string.IsNullOrEmpty(item.standardBarCode) && !CheckValue.checkIsNumAndLength(item.standardBarCode, 20))
                                                                                            {
                                                                                                // The barcode is optional; when present, the message
                                                                                                // gives the rule as digits only and shorter than 20
                                                                                                // characters.
                                                                                                item.isState = "2";
                                                                                                item.stateName = "国标条码应为数字且长度小于20位";
                                                                                                UpdateSupInfo(item, k);
                                                                                            }
                                                                                            else
                                                                                                if (item.registeredTradeName == null || item.registeredTradeName.Trim() == "")
                                                                                                {
                                                                                                    item.isState = "4";
                                                                                                    item.stateName = "商品注册商标名为空";
                                                                                                    UpdateSupInfo(item, k);
                                                                                                }
                                                                                                else
                                                                                                    if (item.features == null || item.features.Trim() == "")
                                                                                                    {
                                                                                                        item.isState = "4";
                                                                                                        item.stateName = "特性数据为空";
                                                                                                        UpdateSupInfo(item, k);
                                                                                                    }
                                                                                                    else
                                                                                                        if (item.inputTax == null || item.inputTax.Trim() == "")
                                                                                                        {
                                                                                                            item.isState = "4";
                                                                                                            item.stateName = "进项税数据为空";
                                                                                                            UpdateSupInfo(item, k);
                                                                                                        }
                                                                                                        else
                                                                                                            if (item.outputTax == null || item.outputTax.Trim() == "")
                                                                                                            {
                                                                                                                item.isState = "4";
                                                                                                                item.stateName = "销项税数据为空";
                                                                                                                UpdateSupInfo(item, k);
                                                                                                            }
                                                                                                            else if (string.IsNullOrEmpty(item.purchasePrice_taxRebate) && string.IsNullOrEmpty(item.rate_price))
                                                                                                            {
                                                                                                                // At least one of the two purchase prices is
                                                                                                                // required, and each one given must be numeric. For
                                                                                                                // example, rate_price "12.5" with the tax-inclusive
                                                                                                                // price empty passes, while both empty gives "4".
                                                                                                                item.isState = "4";
                                                                                                                item.stateName = "进价和含税进价请选择其一";
                                                                                                                UpdateSupInfo(item, k);
                                                                                                            }
                                                                                                            else if (!string.IsNullOrEmpty(item.purchasePrice_taxRebate) && !CheckValue.IsNumberic(item.purchasePrice_taxRebate))
                                                                                                            {
                                                                                                                item.isState = "9";
                                                                                                                item.stateName = "含税进价必须为正整数或两位小数的数据";
                                                                                                                UpdateSupInfo(item, k);
                                                                                                            }
                                                                                                            else if (!string.IsNullOrEmpty(item.rate_price) && !CheckValue.IsNumberic(item.rate_price))
                                                                                                            {
                                                                                                                item.isState = "9";
                                                                                                                item.stateName = "进价必须为正整数或两位小数的数据";
                                                                                                                UpdateSupInfo(item, k);
                                                                                                            }
                                                                                                            else
                                                                                                                if (item.processingType == null || item.processingType.Trim() == "")
                                                                                                                {
                                                                                                                    item.isState = "4";
                                                                                                                    item.stateName = "加工类型数据为空";
                                                                                                                    UpdateSupInfo(item, k);
                                                                                                                }
                                                                                                                else if (lstUnitl_JGLX == null || lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType.Trim())).Count() < 1)
                                                                                                                {
                                                                                                                    // The processing type must match a name in the jglx
                                                                                                                    // dictionary loaded at the start of this check, and
                                                                                                                    // the same message covers an empty dictionary.
                                                                                                                    item.isState = "10";
                                                                                                                    item.stateName = "加工类型字典缺失";
                                                                                                                    UpdateSupInfo(item, k);
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // Target group is optional; when given it must match
                                                                                                                    // a name in listSyrq, and a missing dictionary gives
                                                                                                                    // "10".
                                                                                                                    if (!string.IsNullOrEmpty(item.crowdUser.Trim()))
                                                                                                                    {
                                                                                                                        if (FirstLoadLst.listSyrq.Count <= 0)
                                                                                                                        {
                                                                                                                            item.isState = "10";
                                                                                                                            item.stateName = "适用人群字典数据缺失";
                                                                                                                            UpdateSupInfo(item, k);
                                                                                                                            continue;
                                                                                                                        }
                                                                                                                        ModUnit crowd = FirstLoadLst.listSyrq.Where(t => t.name == item.crowdUser.Trim()).FirstOrDefault();
                                                                                                                        if (crowd == null)
                                                                                                                        {
                                                                                                                            item.isState = "11";
                                                                                                                            item.stateName = "适用人群在字典数据中不存在";
                                                                                                                            UpdateSupInfo(item, k);
                                                                                                                            continue;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    // This is the only branch that sets "Y". Setting
                                                                                                                    // updateName to "验证通过" first stops UpdateSupInfo
                                                                                                                    // from overwriting it with "验证失败".
                                                                                                                    item.isState = "Y";
                                                                                                                    item.stateName = "终端验证通过";
                                                                                                                    item.updateName = "验证通过";
                                                                                                                    UpdateSupInfo(item, k);
                                                                                                                }
                                                                        }

                                                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Records the failure with the machine IP and the full exception text. Rows
                    // not yet reached keep their previous state.
                    ErrorLogBLL.setErrorLog(ErrorLogEnum.StoreMan_HQ_Pro_Import_ProExcelCSZYImportPage_CheckResult.ToString(),
                            "超市自、联营数据校验失败！",
                            ErrorLogEnum.StoreMan_HQ_Pro_Import_ProExcelCSZYImportPage_CheckResult.ToString(),
                            "超市自、联营数据校验失败",
                            ErrorLogEnum.StoreMan_HQ_Pro_Import_ProExcelCSZYImportPage_CheckResult.ToString(),
                            FirstLoadLst.IpAddress + "  -------" + ex.ToString(), ex.Message.ToString(), "2", "0");
                    // After a failure checkIndex stays at 2 and the caption is reset to "校验", but
                    // the finally block below still hides the button.
                    Dispatcher.BeginInvoke((ThreadStart)(() => { btn_checkOrImp.Content = "校验"; }), System.Windows.Threading.DispatcherPriority.Normal);
                    checkIndex = 2;
                }
                finally
                {
                    // Runs after success and after failure alike: it recounts and refreshes the
                    // grid from whatever states the rows now hold.
                    Dispatcher.BeginInvoke((ThreadStart)(() =>
                    {

                        // Index 2 is the "校验失败" entry in the list built by the constructor.
                        cbo_state.SelectedIndex = 2;                        
                        // Passed means state "Y" exactly. Everything else counts as not passed,
                        // including rows still "N" because an exception ended the loop early.
                        txt_auditCount.Text = lstCsImpInfo.Where(o => o.isState == "Y").ToList().Count().ToString() + "条";
                        txt_noPass.Text = lstCsImpInfo.Where(o => o.isState != "Y").ToList().Count().ToString() + "条";
                        txt_UpCount.Text = "已校验";
                        btn_checkOrImp.Visibility = Visibility.Hidden;
                        dataGrid2.Items.Refresh();
                    }
                           ), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }, "正在校验,请稍候..."
            );
        }

        /// <summary>
        /// Resolves a dash-separated name path into a category code. The path must have exactly
        /// four parts, and each part is looked up by name under the code found for the part before
        /// it, starting at parentId. For "A-B-C-D" under root R, the lookup finds A under R, then B
        /// under A's code, and so on, and returns D's code.
        /// </summary>
        private string GetCategoty(string categoryName, string parentId)
        {
            
                string code = parentId;
                string[] names = categoryName.Split('-');
                // Any other number of parts, such as the three in "A-B-C", returns "", which
                // CheckResult reports as a missing category.
                if (names.Length != 4)
                {
                    return "";
                }
                else
                {
                    // A level that is not found yields "", and the next level is then looked up
                    // with "" as its parent. CheckResult only treats an empty final code as a
                    // failure.
                    for (int i = 0; i < names.Length; i++)
                    {
                        code = GetCategotyCode(names[i], code);
                    }
                    return code;
                }
        }

        private string GetCategotyCode(string categoryName, string parentId)
        {            
            // When several categories share a name under one parent, the first one in
            // ListModProCategory wins.
            List<ModProductCategory> lst = FirstLoadLst.ListModProCategory.Where(o => o.name == categoryName && o.parentCode == parentId).ToList();

            if (lst.Count > 0)
            {
                return lst[0].code;                
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Batch form. It saves all results at once, then copies each messageCode and messageName
        /// onto the row whose ID equals the result's lineNumber.
        /// </summary>
        private void UpdateSupInfo(List<MainProData_Return> results)
        {
            // The rows in memory change only when the save reports at least one updated record.
            if (csImpBLL.UpdateCsImpInfo(results) > 0)
            {
                foreach (var result in results)
                {
                    // First() requires a matching row, so every lineNumber in the results must be
                    // the ID of a row in lstCsImpInfo.
                    lstCsImpInfo.Where(o => o.ID == result.lineNumber).First().isState = result.messageCode.ToString();
                    lstCsImpInfo.Where(o => o.ID == result.lineNumber).First().stateName = result.messageName;
                }
            }
        }

        private void UpdateSupInfo(ModCSImpInfo item, int x)
        {
            // Saves one row's state. The list copy is updated only when the save affects at least
            // one record, so the grid reflects what was stored.
            if (csImpBLL.UpdateCsImpInfo(item) > 0)
            {
                // The caller passes k, which is the item's position in lstCsImpInfo. The index
                // and the item must refer to the same row, so the list must not be reordered or
                // filtered while CheckResult runs.
                lstCsImpInfo[x].isState = item.isState;
                lstCsImpInfo[x].stateName = item.stateName;
                // Any state other than a pass sets updateName to "验证失败". Only the pass branch in
                // CheckResult sets "验证通过" before calling here.
                if (!lstCsImpInfo[x].updateName.Equals("验证通过"))
                {
                    lstCsImpInfo[x].updateName = "验证失败";
                }
            }
        }

        /// <summary>
        /// 验证吊牌价格是否匹配正整数或者不超过小数点后最多两位的数据
        /// </summary>
        /// <param name="TagPrice"></param>
        /// <returns></returns>
        public static bool IsTagPrice(string TagPrice)
        {
            // Null or empty text is rejected before the pattern is used.
            if (string.IsNullOrEmpty(TagPrice))
                return false;
            else
            {
                // The pattern accepts unsigned decimals that contain at least one non-zero digit,
                // with any number of decimal places. For example, "10", "0.5", "1.0" and "3.14159"
                // match, while "0", "0.00", "-1" and ".5" do not.
                string pattern = @"^(([0-9]+\.[0-9]*[1-9][0-9]*)|([0-9]*[1-9][0-9]*\.[0-9]+)|([0-9]*[1-9][0-9]*))$";
                Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
                return r.IsMatch(TagPrice);
            }
        }


        #region 查找文件

        private void btn_selectFile_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms dialog from WPF; the first filter entry shows all files.
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            // Filter entries come in label and pattern pairs: all files, then .xlsx, then .xls.
            ofd.Filter = "所有文件|*.*|EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                txt_upFile.Text = ofd.FileName;
                // The full path and the bare file name are both passed to ReadCSExcel later.
                txt_upFileName.Text = ofd.SafeFileName;
                // Hides the check button before the new import, so it cannot run against the
                // previous file's rows.
                btn_checkOrImp.Visibility = Visibility.Hidden;

                // Choosing a file starts the import immediately; there is no separate import
                // button.
                ExcelImp_CS();
            }
        }

        #endregion

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            search_Dt();
        }

        private void search_Dt()
        {
            try
            {                
                // Holds the rows to show for the state selected in cbo_state.
                List<ModCSImpInfo> modCSInfoList = new List<ModCSImpInfo>();
                // With nothing selected the cast gives null, the switch throws, the empty catch
                // swallows it, and the grid stays as it was.
                ModState selectMod = cbo_state.SelectedItem as ModState;
                switch (selectMod.stateCode) { 
                    case "-1":
                        // "-1" binds the live list itself rather than a copy, so in-place state
                        // changes show on refresh.
                        modCSInfoList = lstCsImpInfo;
                        break;
                    case "1":
                        // "Failed" means any state except Y, 0 and MQ, so pending "N" rows also
                        // appear under this filter.
                        modCSInfoList = lstCsImpInfo.Where(o => o.isState != "Y" && o.isState !="0" && o.isState !="MQ").ToList();
                        break;
                    case "Y":
                        // Both "Y" and "MQ" count as passed under this filter.
                        modCSInfoList = lstCsImpInfo.Where(o => o.isState == "Y" || o.isState == "MQ").ToList();
                        break;
                    default:
                        // Any other code, such as "N", is matched exactly against the row state.
                        modCSInfoList = lstCsImpInfo.Where(o => o.isState == selectMod.stateCode).ToList();
                        break;
                }
                // Assigning a new ItemsSource redraws the grid, so no Items.Refresh call is needed
                // here.
                dataGrid2.ItemsSource = modCSInfoList;
            }
            catch (Exception)
            {
            }
        }

        private void btn_expDate_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same state filter as search_Dt, so the export contains what the search
            // would show for the current selection.
            List<ModCSImpInfo> modCSInfoList = new List<ModCSImpInfo>();
            ModState selectMod = cbo_state.SelectedItem as ModState;
            switch (selectMod.stateCode)
            {
                case "-1":
                    modCSInfoList = lstCsImpInfo;
                    break;
                case "1":
                    modCSInfoList = lstCsImpInfo.Where(o => o.isState != "Y" && o.isState != "0" && o.isState != "MQ").ToList();
                    break;
                case "Y":
                    modCSInfoList = lstCsImpInfo.Where(o => o.isState == "Y" || o.isState == "MQ").ToList();
                    break;
                default:
                    modCSInfoList = lstCsImpInfo.Where(o => o.isState == selectMod.stateCode).ToList();
                    break;
            }
            // An empty selection is reported to the user and no save dialog opens.
            if (modCSInfoList.Count < 1)
            {
                new MessageWindow("此状态无可导出的数据!", "提示").ShowDialog();
            }
            else
            {
                string filePath = "";
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "EXCEL文件|*.xlsx|EXCEL文件|*.xls";
                // FilterIndex is 1-based, so 2 preselects the .xls entry.
                sfd.FilterIndex = 2;
                sfd.RestoreDirectory = true;
                // The default name ends in a 14-digit local timestamp taken from the
                // yyyyMMddHHmmss format.
                sfd.FileName = "超市单品数据导出_" + (System.DateTime.Now).ToString("yyyyMMddHHmmss");
                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The chosen path is used exactly as returned by the dialog, with the
                    // extension from the selected filter.
                    filePath = sfd.FileName;
                    // The export writes the selected rows together with the single loaded header,
                    // lstCsImp[0].
                    if (excelHelper.ExportEasyTo_List(filePath, modCSInfoList, lstCsImp[0]))
                    {
                        // A true result from ExportEasyTo_List is reported as success; a false
                        // result shows the failure message.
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
}
