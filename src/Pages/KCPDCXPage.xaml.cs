/*
 * Loads supplier and brand filter lists for the logged-in store, then queries inventory-count
 * records by model, colour, size, supplier, brand and date range, showing them a page at a time. A
 * PageUserControl calls back into getData through a ProcessDelegate whenever the user changes
 * page, so the search button and the pager share one query path. The work is handed to
 * MainWindow.LoadingData, and the results are written into the combo boxes and grid through the
 * Dispatcher. The hasSearched flag keeps the pager from running a query before the search button
 * has been pressed once.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using StoreManBLL;
using DataHelper;
using StoreModel;
using System.Windows.Threading;
using System.Threading;
using StoreMan.Controls;
using System.Windows.Documents;

namespace StoreMan.Pages
{
    /// <summary>
    /// KCPDCXPage.xaml 的交互逻辑
    /// </summary>
    public partial class KCPDCXPage : Page
    {
        /// <summary>
        /// Paging control created in setValue; getData updates its MaxPage after each query, and
        /// the search button resets its NowPage.
        /// </summary>
        private PageUserControl control;
        public int pageIndex { get; set; }
        private List<ModEdErpSupplier> lstErpSupplier = new List<ModEdErpSupplier>();
        private List<ModEdErpSupplier_SID> lstErpSupplier_Sid = new List<ModEdErpSupplier_SID>();
        private List<ModBrand_Relust> lstStoreBrand = new List<ModBrand_Relust>();
        private GetWSDate getWs = new GetWSDate();
        public int pageSize = FirstLoadLst.pageSize;
        public int MaxPage = 0;
        private PageUserControl.ProcessDelegate d = null;
        /// <summary>
        /// Set only by the search button, so page requests coming from the pager do nothing until a
        /// first search has supplied the filters.
        /// </summary>
        private bool hasSearched = false;
        private StockTypeUpdateBLL stockTUBll = new StockTypeUpdateBLL();

        public KCPDCXPage()
        {
            InitializeComponent();
            this.getWs.getModOrgStruct();
            this.setValue();
        }

        #region "初始化数据"
        /// <summary>
        /// Builds the pager first and then fills the supplier and brand combos. The lists are
        /// rebound only after LoadingData's handler has filled them.
        /// </summary>
        private void setValue()
        {
            try
            {
                d = new PageUserControl.ProcessDelegate(getData);
                control = new PageUserControl(this.pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);

                try
                {
                    lstErpSupplier_Sid.Clear();
                    lstStoreBrand.Clear();
                    // Each list starts with an "all" entry whose code is empty, so index 0 means
                    // no filter on that field. The fetched items are appended after it.
                    lstErpSupplier_Sid.Add(new ModEdErpSupplier_SID { supplyCode = "", supplyName = "<---全部--->", sid = "" });
                    lstStoreBrand.Add(new ModBrand_Relust { code = "", name = "<---全部品牌--->", superCode = "", name2 = "<---全部品牌--->" });


                    EventHandler<EventArgs> handlerMethod = (obj, args) =>
                    {
                        this.lstErpSupplier_Sid.AddRange(this.getWs.getErpSupplierSID(FirstLoadLst.StoreCode));
                        this.lstStoreBrand.AddRange(this.getWs.getBrand(FirstLoadLst.StoreType, "", ""));

                        // Items.Refresh is needed because List<T> raises no change notifications,
                        // and the same list instances are reused across loads.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                        {
                            this.cbo_supplier.ItemsSource = this.lstErpSupplier_Sid;
                            this.cbo_supplier.SelectedIndex = 0;
                            this.cbo_supplier.Items.Refresh();
                            this.cbo_storeBrand.ItemsSource = this.lstStoreBrand;
                            this.cbo_storeBrand.SelectedIndex = 0;
                            this.cbo_storeBrand.Items.Refresh();
                        }));
                    };
                    MainWindow.LoadingData(handlerMethod, "正在查询数据,请稍候...");
                }
                catch (Exception)
                {

                }

            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region "行号"
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row's header reads " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion

        #region "查询事件"
        private void btn_searchData_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Resets the pager to page 1 before fetching page 1, so a new search never stays on an
            // earlier result's page.
            control.NowPage = 1;
            getData(1);
        }

        List<ModGetInventory_Date> lst_Inv_Dt = new List<ModGetInventory_Date>();
        /// <summary>
        /// 查盘点信息
        /// </summary>
        private void getData(int pageIn)
        {
            ModGetInventory_Input modInv_Input;
            try
            {
                if (!hasSearched)
                {
                    return;
                }
                // Both date pickers must hold text; the two checks run in order, so only the first
                // missing date is reported.
                if (dtp_beginTime.Text.Trim().Equals(""))
                {
                    new MessageWindow("转入开始时间不能为空!", "提示").ShowDialog();
                    return;
                }
                else if (dtp_endTime.Text.Trim().Equals(""))
                {
                    new MessageWindow("转入时间不能为空!", "提示").ShowDialog();
                    return;
                }

                DateTime beginTime = DateTime.MinValue;
                DateTime endTime = DateTime.MinValue;
                // If parsing fails, endTime stays at DateTime.MinValue, and the query still runs
                // with the day after it as the end bound.
                DateTime.TryParse(dtp_endTime.Text.Trim(), out endTime);
                // The end bound is moved one day forward, so the query's createEndDate is the day
                // after the date the user chose.
                endTime = endTime.AddDays(1);

                // Reset before the query because MaxPage is passed by ref, and the service call
                // overwrites it with the page count for these filters.
                MaxPage = 1;
                modInv_Input = new ModGetInventory_Input();
                modInv_Input.modelCode = txt_modelCode.Text.Trim();
                modInv_Input.storeCode = FirstLoadLst.StoreCode;
                // SelectedValue is null while the combos have no selection, for example before
                // their lists have loaded. The resulting exception falls into the catch below and
                // shows the failure message.
                modInv_Input.supplierCode = cbo_supplier.SelectedValue.ToString();
                modInv_Input.colorCode = txt_colorCode.Text.Trim();
                modInv_Input.brandGroupCode = cbo_storeBrand.SelectedValue.ToString();
                modInv_Input.stanCode = txt_sizeCode.Text.Trim();
                modInv_Input.createEndDate = endTime.ToString("yyyy-MM-dd");

                DateTime.TryParse(dtp_beginTime.Text.Trim(), out beginTime);
                modInv_Input.createDate = beginTime.ToString("yyyy-MM-dd");


                MainWindow.LoadingData((obj, args) =>
                {
                    // The "1" argument is passed through as given. pageIn and pageSize choose the
                    // slice, and the returned list replaces lst_Inv_Dt for the grid.
                    lst_Inv_Dt = stockTUBll.GetStockTypeUpdate_KCPD(modInv_Input, "1", pageIn, pageSize, ref MaxPage);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                        {
                            control.MaxPage = MaxPage;
                            this.dataGrid1.ItemsSource = lst_Inv_Dt;
                            this.dataGrid1.SelectedIndex = 0;
                            this.dataGrid1.Items.Refresh();
                        }));

                }, "正在查询数据,请稍候...");
            }
            catch (Exception ex)
            {
                // Any failure while building the input shows a retry prompt and writes the user
                // and the exception message to the log.
                new MessageWindow("查询数据失败，请重新查询!", "提示").ShowDialog();
                LogHelper.WriteLog(typeof(KCPDCXPage), "用户：" + FirstLoadLst.LoginUser + "  查询失败！原因：" + ex.Message.ToString());
            }
        }

        #endregion

    }
}
