/*
 * Loads one stock sheet from an Excel file, checks its header and rows, saves them, shows them in
 * two grids, and can send the rows that passed to a remote stock service or export them back to
 * Excel. The fields lstModInv (one header after a good read) and lstModInvInfo (the detail rows)
 * are shared by every handler. ReadStockExcel fills them, GetListInventory and CheckListInventory
 * set each row's isState, and the export and send handlers read them. The steps run in order:
 * choosing a file reads and saves it, a successful save shows the send button, and sending marks
 * each delivered row "MQ" through UpdateSupInfo.
 */
using DataHelper;
using Microsoft.Win32;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using win = System.Windows.Controls;

namespace StoreMan.Pages
{
    /// <summary>
    /// StockImportPage.xaml 的交互逻辑
    /// </summary>
    public partial class StockImportPage : Page
    {
        /// <summary>
        /// One ExcelHelper serves the read and both exports, so all Excel work on this page goes
        /// through the same instance.
        /// </summary>
        private ExcelHelper excelHelper = new ExcelHelper();              //上传公用类
        /// <summary>
        /// Holds the sheet header once a read gets past validation; elsewhere in this page it is
        /// read only as lstModInv[0].
        /// </summary>
        private List<ModInventory> lstModInv = new List<ModInventory>();
        /// <summary>
        /// Detail rows of the current sheet, each with an isState code ("0" passed, "MQ" sent, any
        /// other value failed) and a matching StateName text.
        /// </summary>
        private List<ModInventoryInfo> lstModInvInfo = new List<ModInventoryInfo>();
        InventoryBLL inventoryBll = new InventoryBLL();
        InventoryInfoBLL invInfoBll = new InventoryInfoBLL();
        GetWSDate getWsDt = new GetWSDate();
        WebServiceBLL wsBll = new WebServiceBLL();

        public StockImportPage()
        {
            InitializeComponent();

            // The send button stays hidden until a file has been read and saved without error.
            this.btn_checkOrImp.Visibility = System.Windows.Visibility.Hidden;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Grid row headers are 1-based: the first row shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        /// <summary>
        /// 选择上传文件
        /// </summary>
        private void btn_selectFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog OFD = new System.Windows.Forms.OpenFileDialog();
            OFD.Filter = "EXCEL文件|*.xlsx|所有文件|*.*";
            if (OFD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.txt_upFile.Text = OFD.FileName;
                this.txt_upFileName.Text = OFD.SafeFileName;

                // The read starts right after a file is chosen, so picking a new file replaces
                // everything loaded before.
                ReadStockExcel();
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        private void btn_checkOrImp_Click(object sender, RoutedEventArgs e)
        {
            // StockToOMS runs inside the LoadingData callback, and every control update is posted
            // through Dispatcher.BeginInvoke. When StockToOMS returns false, the error has only
            // been logged and no message appears.
            MainWindow.LoadingData((obj, args) =>
            {
                if (StockToOMS())
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {                  
                        // After sending, the pass count includes rows already marked "MQ" by
                        // UpdateSupInfo as well as rows still at "0".
                        this.txt_auditCount.Text = lstModInvInfo.Where(o => o.isState == "0" || o.isState == "MQ").ToList().Count + "条";

                        // Success is judged by whether any row is still at "0", not by
                        // StockToOMS's return value, which stays true even when a batch fails. For
                        // example, if 3 batches are sent and the second one throws, its rows
                        // remain "0" and the failure message is shown. If no row had passed,
                        // nothing is sent and this success branch still runs.
                        if (lstModInvInfo.Where(o => o.isState == "0").ToList().Count < 1)
                        {                       
                            this.btn_checkOrImp.Visibility = System.Windows.Visibility.Hidden;
                            this.txt_UpCount.Text = "已发送";
                            this.txt_upFile.Text = "           ";
                            this.txt_upFileName.Text = "          ";                         
                            dataGrid2.Items.Refresh();

                            new MessageWindow("数据发送成功!\r\n请到库存数据管理--库存导入--库存查询下查看导入结果!", "提示", true).ShowDialog();
                        }
                        else 
                        {
                            // Rows whose batch failed keep state "0" and the send button stays
                            // visible, so pressing it again sends only those rows.
                            new MessageWindow("数据发送失败!\r\n失败原因请查看日志！", "提示").ShowDialog();
                        }
                    }));
                }
            }, "正在导入,请稍候...");
        }

        /// <summary>
        /// 读取Excel模板
        /// </summary>
        private void ReadStockExcel()
        {
            // A new read hides the send button again, so it shows only once this file is saved.
            this.btn_checkOrImp.Visibility = System.Windows.Visibility.Hidden;
            // Both lists are emptied before reading, so rows from the previous file cannot mix
            // with the new one.
            this.lstModInv.Clear();
            this.lstModInvInfo.Clear();
            ModInventory modInv = new ModInventory();
            // Twelve column types are passed to ReadExcelStock, and every one is String, so each
            // cell arrives as text. Quantities are checked later with CheckHelper.IsNumber.
            var lstColumnDtType = new List<NpoiDataType>();
            for (int i = 0; i <= 11; i++)
            {
                lstColumnDtType.Add(NpoiDataType.String);
            }
            // The file name and path are copied out of the text boxes here, before the callback,
            // and the callback then uses only these locals.
            string fileName = this.txt_upFileName.Text;
            string filePath = this.txt_upFile.Text;
            MainWindow.LoadingData((obj, args) =>
            {
                try
                {
                    DataTable dt = new DataTable();

                    // The detail rows come back as the DataTable, and the header is returned
                    // through the ref parameter modInv.
                    dt = excelHelper.ReadExcelStock(filePath, 4, fileName, lstColumnDtType, ref modInv);

                    // A null header means the file could not be read, and the message asks the
                    // user to close the Excel file.
                    if (modInv == null)
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n请检查是否关闭EXCEL模板!", "提示").ShowDialog();
                            modInv = new ModInventory();
                        }));
                        return;
                    }
                    // The header checks run in order and stop at the first failure: supplier code,
                    // counter code, store code, then the full-or-delta flag, which must be exactly
                    // "是" or "否" after trimming.
                    if (modInv.supplierCode == null || modInv.supplierCode.Trim().Equals(""))
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n供应商编码不能为空!", "提示").ShowDialog();
                        }));
                        return;                      
                    }
                    //判断专柜编码是否为空并给出提示
                    if (modInv.counterCode == null || modInv.counterCode.Trim().Equals(""))
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n专柜编码不能为空!", "提示").ShowDialog();
                        }));
                        return;
                    }
                    //判断门店编码是否为空并给出提示
                    if (modInv.StoreCode == null || modInv.StoreCode.Trim().Equals(""))
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n门店编码不能为空!", "提示").ShowDialog();
                        }));           
                        return;
                    }
                    //判断是否全量是否为空并给出提示
                    if (modInv.IsAmount == null || modInv.IsAmount.Trim().Equals(""))
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n是否全量不能为空!", "提示").ShowDialog();
                        }));
                        return;
                    }
                    //判断是否全量是否为（是、否）并给出提示
                    if ((!modInv.IsAmount.Trim().Equals("是")) && (!modInv.IsAmount.Trim().Equals("否")))
                    {
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n是否全量填写错误。\r\n 只能填写（是、否）!", "提示").ShowDialog();
                        }));                     
                        return;
                    }
                    //判断专柜是否需要导入
                    if ((FirstLoadLst.LstUserCounter).Where(o => o.counterCode.Equals(modInv.counterCode)).Count() < 1)
                    {
                        inventoryBll.DetInventory(modInv.InventoryCode);

                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            modInv = new ModInventory();
                            lstModInv.Clear();
                            lstModInvInfo.Clear();
                            dataGrid1.Items.Refresh();
                            dataGrid2.Items.Refresh();
                            new MessageWindow("数据导入失败。\r\n\r\n您没有导入此专柜的权限!", "提示").ShowDialog();
                        }));
                        return;
                    }
                    //获得专柜名称
                    var lstCounter = getWsDt.getCounter(modInv.StoreCode, modInv.counterCode);
                    if (lstCounter != null && lstCounter.Count > 0)
                    {
                        modInv.counterName = lstCounter[0].name;
                    }
                    // The header must be added before GetListInventory, because every detail row
                    // copies lstModInv[0].InventoryCode.
                    lstModInv.Add(modInv);
                    GetListInventory(dt);
                    // The header and all detail rows are inserted, including rows that failed
                    // validation, which keep their failing isState.
                    bool resSucess = inventoryBll.InsertInventory(lstModInv[0], lstModInvInfo);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            if (resSucess)
                            {
                                // Only a successful insert shows the send button, captioned "发送".
                                this.btn_checkOrImp.Content = "发送";
                                this.btn_checkOrImp.Visibility = System.Windows.Visibility.Visible;

                            }
                            else
                            {
                                // When the insert fails, the header's InventoryCode goes to
                                // DetInventory and both lists are emptied, so the grids below are
                                // bound to empty lists.
                                inventoryBll.DetInventory(lstModInv[0].InventoryCode);
                                lstModInv.Clear();
                                lstModInvInfo.Clear();
                                new MessageWindow("导入失败!\r\n错误原因请查看错误日志。", "提示").ShowDialog();
                            }
                            dataGrid1.ItemsSource = lstModInv;
                            // Rows are sorted by isState descending, so failed codes such as "5",
                            // "4", "3" and "1" appear above passed "0" rows. Because the grid is
                            // given a copy, later changes to the list need a fresh ItemsSource,
                            // while changes to the row objects themselves show after
                            // Items.Refresh.
                            dataGrid2.ItemsSource = lstModInvInfo.OrderByDescending(o => o.isState).ToList();
                            dataGrid1.Items.Refresh();
                            dataGrid2.Items.Refresh();
                            // Total, passed and failed counts always add up, because passed means
                            // "0" or "MQ" and failed means anything else.
                            txt_sumCount.Text = lstModInvInfo.Count + "条";
                            txt_auditCount.Text = lstModInvInfo.Where(o => o.isState == "0" || o.isState == "MQ").ToList().Count + "条";
                            txt_noPass.Text = lstModInvInfo.Where(o => o.isState != "0" && o.isState != "MQ").ToList().Count + "条";

                        }));
                }
                catch (Exception ex)
                {
                    // Any exception while reading, looking up or saving ends here. The lists are
                    // cleared and the exception message is shown to the user.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        lstModInv.Clear();
                        lstModInvInfo.Clear();
                        dataGrid1.Items.Refresh();
                        dataGrid2.Items.Refresh();
                        new MessageWindow("数据导入失败!\r\n" + ex.Message, "提示").ShowDialog();
                    }));
                }
            }, "正在导入,请稍候...");
        }

        /// <summary>
        /// 获得明细对象
        /// </summary>
        private void GetListInventory(DataTable dtInventoryInfo)
        {
            if (dtInventoryInfo.Rows.Count < 0)
            {
                return;
            }
            // Tracks the supplier internal codes (column c4) seen so far. The first row with a
            // given code keeps "0" and any later row with the same code gets "5". Empty codes
            // count too: the second row with an empty c4 is marked as a duplicate.
            List<string> lstSupplierIntProdCode = new List<string>();
            foreach (DataRow item in dtInventoryInfo.Rows)
            {
                ModInventoryInfo modInv = new ModInventoryInfo();

                // Every row shares the header's InventoryCode, which links the detail rows to
                // their header when they are saved.
                modInv.InventoryCode = lstModInv[0].InventoryCode.Trim();        //库存单号
                // A new GUID per row becomes STOCK_REQ_DATA.guid when sending, and UpdateSupInfo
                // uses it to find the row again.
                modInv.ID = Guid.NewGuid().ToString();                                  //行ID

                modInv.brandCode = item["c1"].ToString().Trim();                 //品牌编码
                modInv.brandName = item["c2"].ToString().Trim();                 //品牌名称
                modInv.ERPproductCode = item["c3"].ToString().Trim();            //专柜商品编码
                modInv.supplierIntProdCode = item["c4"].ToString().Trim();       //供应商内部商品编码
                modInv.productNum = item["c5"].ToString().Trim();                //货号
                modInv.colorCode = item["c6"].ToString().Trim();                 //颜色编码
                modInv.marketPrice = item["c7"].ToString().Trim();               //市场零售价
                modInv.sizeCode = item["c8"].ToString().Trim();                  //尺码
                modInv.Inventory = item["c9"].ToString().Trim();                 //库存数量

                modInv.StateName = "校验通过";                                          //状态名称
                modInv.isState = "0";   // 校验通过：0      数量格式不正确：1  商品编码为空：2    
                // Later checks overwrite earlier ones, so the last failing rule decides the state.
                // For example, a duplicate c4 (state "5") whose quantity is "abc" ends up as "1".
                if (!lstSupplierIntProdCode.Contains(modInv.supplierIntProdCode))
                {
                    lstSupplierIntProdCode.Add(modInv.supplierIntProdCode);
                }
                else
                {
                    modInv.StateName = "库存数据已存在";
                    modInv.isState = "5";
                }
                // The quantity has already been trimmed, so it is tested exactly as it will be
                // sent.
                if (!CheckHelper.IsNumber(modInv.Inventory.Trim()))
                {
                    modInv.StateName = "库存格式不正确";
                    modInv.isState = "1";                                         //数量格式不正确：1 
                }
                if (modInv.ERPproductCode.Equals(""))
                {
                    modInv.StateName = "专柜商品编码为空";
                    modInv.isState = "2";
                }
                // Rows with an empty counter product code (c3) or an empty quantity (c9) are left
                // out entirely. They are not shown, saved or counted, but their c4 still counts in
                // the duplicate check.
                if (modInv.ERPproductCode.Trim() != "" && modInv.Inventory.Trim() != "")
                {
                    lstModInvInfo.Add(modInv);
                }
            }
            //数据库中商品是否存在商品
            CheckListInventory();
            return;
        }
        /// <summary>
        /// 检查明细中的商品是否存在专柜商品编码
        /// </summary>
        private void CheckListInventory()
        {
            try
            {
                ModProductCodes_Input mod = new ModProductCodes_Input();
                ModProduct_Res res_mod = new ModProduct_Res();
                // All kept rows, including ones that already failed, are checked in one service
                // call using their ERPproductCode values.
                mod.itemIds = new List<string>();
                string errMessage = "";

                foreach (var item in lstModInvInfo)
                {
                    mod.itemIds.Add(item.ERPproductCode);
                }

                // The result comes back through res_mod. errMessage is filled but is not read
                // afterwards.
                wsBll.GetlistProductCodes(mod, ref res_mod, ref errMessage);

                // Each row whose code is missing from the response, or every row when the response
                // is null or empty, is set to "3". A row whose code is found keeps its earlier
                // state only if a matching product also passes the rule checked below.
                foreach (var item in lstModInvInfo)
                {
                    if (res_mod != null && res_mod.products != null && res_mod.products.Count > 0 && res_mod.products.Where(o => item.ERPproductCode.Equals(o.productCode)).Count() > 0)
                    {
                        // A product that exists must have industrySid "0" and operateMode "Z003",
                        // otherwise (a missing field included) it gets state 4.
                        if (res_mod.products.Where(o => item.ERPproductCode.Equals(o.productCode) && "0".Equals(o.industrySid) && "Z003".Equals(o.operateMode)).Count() < 1)
                        {
                            item.isState = "4";
                            item.StateName = "经营方式不是百货联营";
                        }
                    }
                    else
                    {
                        // This overwrites any earlier state. For example, a duplicate row at "5"
                        // whose code is unknown ends up as "3".
                        item.isState = "3";
                        item.StateName = "专柜商品不存在";
                    }
                }
            }
            catch (Exception)
            {
                // Rows not checked must not stay passed; the import stops in ReadStockExcel's catch.
                throw;
            }
            return;
        }
        /// <summary>
        /// 导出库存易带模板（EXCEL）
        /// </summary>
        private void btn_ExportStock_Click(object sender, RoutedEventArgs e)
        {
            // Both exports need at least one detail row. The file name then uses
            // lstModInv[0].counterCode, which exists whenever rows were loaded.
            if (lstModInvInfo.Count < 1)
            {
                new MessageWindow("暂无可导出的数据!", "提示").ShowDialog();
            }
            else
            {
                var fName = "";
                var sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "EXCEL文件|*.xlsx";
                sfd.FilterIndex = 2;
                sfd.RestoreDirectory = true;
                // The suggested name is the counter code, "_KC_" and a timestamp, for example
                // C001_KC_20240105093015.
                sfd.FileName = lstModInv[0].counterCode + "_KC_" + DateTime.Now.ToString("yyyyMMddhhmmss");

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    fName = sfd.FileName;
                    // The stock export hands over the live header and row list, so it writes every
                    // row whatever its state.
                    MainWindow.LoadingData((obj, args) =>
                    {
                        // This runs inside the LoadingData callback; the header and all rows are
                        // exported, whatever their state. The message is shown on the UI thread.
                        bool resExport = excelHelper.ExportEasyToSTOCK(fName, lstModInv[0], lstModInvInfo);
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                        if (resExport)
                       new MessageWindow("文件保存成功!", "提示", true).ShowDialog();
                        else
                        new MessageWindow("文件保存失败!", "提示").ShowDialog();
                        }));
                    }, "正在导出,请稍候...");
                }
            }
        }
        /// <summary>
        /// 导出商品易带模板（EXCEL）
        /// </summary>
        private void btn_ExportDate_Click(object sender, RoutedEventArgs e)
        {
            if (lstModInvInfo.Count < 1)
            {
                new MessageWindow("暂无可导出的数据!", "提示").ShowDialog();
            }
            else
            {
                var fName = "";
                var sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "EXCEL文件|*.xlsx";
                sfd.FilterIndex = 2;
                sfd.RestoreDirectory = true;
                // The product export uses the marker "_SP_" in the file name, where the stock
                // export uses "_KC_".
                sfd.FileName = lstModInv[0].counterCode + "_SP_" + DateTime.Now.ToString("yyyyMMddhhmmss");

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    
                    fName = sfd.FileName;
                    // A copy of the row list is taken before the callback, so the DataTable built
                    // from it does not depend on later changes to lstModInvInfo.
                    List<ModInventoryInfo> lstExPort = lstModInvInfo.ToList();
                    MainWindow.LoadingData((obj, args) =>
                    {
                        // The rows are turned into a DataTable by ToDataHelper.StockToDataTable,
                        // and that table is exported with the header through ExportEasySTOCK.
                        DataTable dtExPort = ToDataHelper.StockToDataTable(lstExPort);
                        ModInventory exMod = lstModInv[0];
                        
                        bool resExport = excelHelper.ExportEasySTOCK(dtExPort, fName, exMod);
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                        if (resExport)
                           new MessageWindow("文件保存成功!", "提示", true).ShowDialog();
                        else
                        new MessageWindow("文件保存失败!", "提示").ShowDialog();
                        }));
                    }, "正在导出,请稍候...");
                }
            }
        }

        #region 库存发送MQ
        /// <summary>
        ///  推送库存到门店供采平台
        /// </summary>
        private bool StockToOMS()
        {
            try
            {
                // Only rows still at "0" are sent. Failed rows and rows already marked "MQ" are
                // skipped, so pressing send again resends only unsent rows.
                var lstDataInfo = lstModInvInfo.Where(o => o.isState == "0").ToList();
                List<STOCK_REQ_DATA> lstStok = new List<STOCK_REQ_DATA>();
                foreach (ModInventoryInfo item in lstDataInfo)
                {
                    STOCK_REQ_DATA rdata = new STOCK_REQ_DATA();
                    rdata.sku = item.supplierIntProdCode;
                    rdata.supplyProductId = item.ERPproductCode;
                    rdata.location = lstModInv[0].counterCode;
                    rdata.locationOwnerId = lstModInv[0].StoreCode;
                    rdata.inventory = item.Inventory;
                    // IsAmount has already been limited to "是" or "否" by ReadStockExcel, so "是"
                    // sends the type "ALL" and "否" sends "DELTA".
                    if (lstModInv[0].IsAmount.Trim().Equals("是"))
                    {
                        rdata.type = "ALL";  //ALL  DELTA 
                    }
                    else
                    {
                        rdata.type = "DELTA";
                    }
                    rdata.source = "ImportClient";
                    rdata.operators = FirstLoadLst.LoginUser;
                    rdata.guid = item.ID;

                    lstStok.Add(rdata);
                   
                }
                // A single header object is shared by every batch. Only its count changes from one
                // batch to the next, and the other fields are fixed values sent with each request.
                SHeader header = new SHeader();
                header.bizType = "14";
                string callbackUrl = System.Configuration.ConfigurationManager.AppSettings["MQCallBackService"];
                header.callbackUrl = "http://" + callbackUrl + "/store/changestock/stock/stockInfoResult.htm";
                header.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                header.destCallType = 0;
                string postStock = System.Configuration.ConfigurationManager.AppSettings["PostStock"];
                header.destUrl = "http://" + postStock + "/stockImport/findStockImportFromPcm.htm";
                header.priority = "2";
                header.routeKey = "PIS";
                header.serviceID = "P012_10";
                header.sourceSysID = "P112";
                header.token = "";
                header.version = FirstLoadLst.version;

                if (lstStok.Count > 0)
                {
                    // The number of batches is rounded up. For example, 250 rows with
                    // FirstLoadLst.proCount at 100 give Math.Ceiling(2.5) = 3 batches of 100, 100
                    // and 50 rows.
                    double batchCount = Math.Ceiling((lstStok.Count * 1.0) / FirstLoadLst.proCount);
                    for (int i = 0; i < batchCount; i++)
                    {
                        try
                        {                           
                            // Batch i takes rows i*proCount up to (i+1)*proCount - 1, so the last
                            // batch may be shorter.
                            List<STOCK_REQ_DATA> listInfoRes = lstStok.Skip((FirstLoadLst.proCount * i)).Take(FirstLoadLst.proCount).ToList();
                            header.count = listInfoRes.Count.ToString();
                            pushStockToMDERP addData = new pushStockToMDERP();
                            addData.data = listInfoRes;
                            addData.header = header;
                            // Only a batch accepted by SubmitStock updates its rows' state. Rows
                            // in a rejected batch stay at "0".
                            if (wsBll.SubmitStock(addData))
                            {
                                UpdateSupInfo(listInfoRes);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing batch is only logged, and the loop goes on to the next
                            // batch, so one bad batch does not stop the rest.
                            LogHelper.WriteLog(typeof(StockImportPage), "用户：" + FirstLoadLst.LoginUser + "  库存发送发送失败！原因：" + ex.Message.ToString());
                        }
                    }
                }
                // This returns true once the loop ends, even if batches failed. The caller decides
                // success from the rows left at "0".
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(StockImportPage), "用户：" + FirstLoadLst.LoginUser + "  库存发送发送失败！原因：" + ex.Message.ToString());
                return false;
            }
            
        }
        /// <summary>
        /// 根据MQ推送后的返回数据更新对应数据
        /// </summary>        
        private void UpdateSupInfo(List<STOCK_REQ_DATA> listInfo)
        {
            // The in-memory rows change only after UpdateStockInfoState reports success, so the
            // screen follows what was saved.
            bool resFlag = invInfoBll.UpdateStockInfoState(listInfo);

            if (resFlag)
            {
                foreach (var item in listInfo)
                {
                    // Each sent guid is matched back to its row by ID. If First found no match it
                    // would throw, and that exception would land in StockToOMS's per-batch catch
                    // and be logged.
                    lstModInvInfo.Where(o => o.ID == item.guid).First().isState = "MQ";
                    lstModInvInfo.Where(o => o.ID == item.guid).First().StateName = "数据已提交";
                }
            }           
        }

        #endregion

    }
}
