/*
 * Lets the user pick a store, loads that store's suppliers and brands as filter choices, and
 * searches its product stock through getProduct_KWGL, with results paged by a PageUserControl. The
 * latest search result is kept in searchResult; the grid shows its list, and saving sends back the
 * rows from that same list whose inventoryNum is above zero. Loading, searching and saving all run
 * through MainWindow.LoadingData, and their results are applied to controls through the
 * Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using StoreModel;
using StoreMan.Controls;
using System.Threading;
using System.Windows.Threading;
using DataHelper;
using StoreManBLL;

namespace StoreMan.Pages
{
    /// <summary>
    /// KCPDPage.xaml 的交互逻辑
    /// </summary>
    public partial class KCPDPage : Page
    {

        private PageUserControl control;
        public int pageIndex { get; set; }
        private GetWSDate getWs = new GetWSDate();
        public int pageSize = FirstLoadLst.pageSize;
        public int MaxPage = 0;
        private PageUserControl.ProcessDelegate d = null;
        private List<ModEdErpSupplier> lstErpSupplier = new List<ModEdErpSupplier>();
        private List<ModEdErpSupplier_SID> lstErpSupplier_Sid = new List<ModEdErpSupplier_SID>();
        private List<ModBrand_Relust> lstStoreBrand = new List<ModBrand_Relust>();
        /// <summary>
        /// Taken from the selected store when its filter lists load.
        /// </summary>
        private string storeSid = "";
        /// <summary>
        /// Shared by searchData, which replaces it, and saveData, which reads its data.list. It
        /// starts as an empty result object.
        /// </summary>
        private ModGetInventory_KCPD_Result searchResult = new ModGetInventory_KCPD_Result();


        private StockTypeUpdateBLL stockTpUBll = new StockTypeUpdateBLL();
        #region "构造函数和初始化"
        public KCPDPage()
        {
            InitializeComponent();
            this.getWs.getModOrgStruct();
            this.setValue();
        }

        private void setValue()
        {
            try
            {
                // Store choices come from the list loaded at startup, and index 0 is preselected.
                this.cbo_store.ItemsSource = FirstLoadLst.lstStore_Sid;
                cbo_store.SelectedIndex = 0;

                d = new PageUserControl.ProcessDelegate(searchData);
                control = new PageUserControl(this.pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region "事件"
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1).ToString();
        }
        #endregion

        #region "门店选择事件"
        /// <summary>
        /// Rebuilds the supplier and brand choices for the newly selected store. Suppliers are
        /// looked up by the store's organizationCode and brands by its storeType.
        /// </summary>
        private void cbo_storeChange_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The lists are cleared and refilled in place, so the "all" entry stays first and
                // the earlier store's entries are dropped.
                this.lstErpSupplier_Sid.Clear();
                this.lstStoreBrand.Clear();
                ModOrgStruct_SID storeMod = cbo_store.SelectedItem as ModOrgStruct_SID;

                this.lstErpSupplier_Sid.Add(new ModEdErpSupplier_SID { supplyCode = "", supplyName = "<---全部--->", sid = "" });
                this.lstStoreBrand.Add(new ModBrand_Relust { code = "", name = "<---全部品牌--->", superCode = "", name2 = "<---全部品牌--->" });

                MainWindow.LoadingData((obj, args) =>
                    {
                        this.lstErpSupplier_Sid.AddRange(getWs.getErpSupplierSID(storeMod.organizationCode));
                        storeSid = storeMod.sid;
                        string storeType = storeMod.storeType;
                        this.lstStoreBrand.AddRange(this.getWs.getBrand(storeType, "", ""));
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                        {
                            this.cbo_supplier.ItemsSource = this.lstErpSupplier_Sid;
                            this.cbo_supplier.SelectedIndex = 0;
                            this.cbo_supplier.Items.Refresh();
                            this.cbo_storeBrand.ItemsSource = this.lstStoreBrand;
                            this.cbo_storeBrand.SelectedIndex = 0;
                            this.cbo_storeBrand.Items.Refresh();
                        }));

                    }, "正在查询数据,请稍候...");
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs at once, before the loaded items arrive, so the combos show just the "all"
                // entries until the dispatcher callback rebinds them with the full lists.
                this.cbo_supplier.ItemsSource = this.lstErpSupplier_Sid;
                this.cbo_supplier.Items.Refresh();
                this.cbo_supplier.SelectedIndex = 0;
                this.cbo_storeBrand.ItemsSource = this.lstStoreBrand;
                this.cbo_storeBrand.Items.Refresh();
                this.cbo_storeBrand.SelectedIndex = 0;
            }
        }
        #endregion

        #region "查询事件"
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            this.searchData(1);
        }

        private void searchData(int pageIn)
        {
            try
            {
                ModGetInventory_Input modInv_Input = new ModGetInventory_Input();
                // The store filter comes from the store combo's SelectedValue, not from the
                // logged-in store. currentPage carries the page requested by the button or the
                // pager.
                modInv_Input.storeCode = this.cbo_store.SelectedValue.ToString();

                modInv_Input.currentPage = pageIn;
                // Each optional filter is set only when non-empty, so blank fields leave those
                // input properties at their defaults.
                if (!this.cbo_supplier.SelectedValue.ToString().Equals(""))
                {
                    modInv_Input.supplierCode = this.cbo_supplier.SelectedValue.ToString();
                }
                if (!this.txt_modelCode.Text.Trim().Equals(""))
                {
                    modInv_Input.modelCode = this.txt_modelCode.Text.Trim().ToString();
                }
                if (!this.txt_colorCode.Text.Trim().Equals(""))
                {
                    modInv_Input.colorCode = this.txt_colorCode.Text.Trim();
                }
                if (!this.txt_sizeCode.Text.Trim().Equals(""))
                {
                    modInv_Input.stanCode = this.txt_sizeCode.Text.Trim();
                }
                MainWindow.LoadingData((obj, args) =>
                {
                    searchResult = getWs.getProduct_KWGL(modInv_Input);
                    // Dispatcher.Invoke waits until the grid and the pager's MaxPage are updated
                    // from data.pages before the loading handler returns.
                    this.Dispatcher.Invoke(DispatcherPriority.Normal,
                             (System.Threading.ThreadStart)(() =>
                             {
                                 this.control.MaxPage = searchResult.data.pages;
                                 dataGrid1.ItemsSource = searchResult.data.list;
                                 this.dataGrid1.SelectedIndex = 0;
                                 this.dataGrid1.Items.Refresh();
                             }));

                }, "正在查询数据,请稍候...");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(KCPDCXPage), "用户：" + FirstLoadLst.LoginUser + "  查询失败！原因：" + ex.Message.ToString());
            }
        }

        #endregion

        #region "保存盘点数"
        private void dataGrid1_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {

        }


        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            //盘点保存
            saveData();
        }

        /// <summary>
        /// Sends only the rows from the last search whose inventoryNum is above zero, together with
        /// the login user.
        /// </summary>
        private void saveData()
        {
            try
            {
                // searchResult starts as an empty result, so its data may be null before the
                // first search; that NullReferenceException is swallowed by the catch and Save
                // then does nothing.
                if (searchResult.data.list != null)
                {
                    List<ModGetInventory_Date> lst_Inv = new List<ModGetInventory_Date>();
                    // For example, rows with counts 0, 5 and 2 send two rows; a row counted as 0
                    // is never saved.
                    lst_Inv = searchResult.data.list.Where(o => o.inventoryNum > 0).ToList();
                    // If no row is above zero, the user is told there is nothing to save and no
                    // service call is made.
                    if (lst_Inv.Count < 1)
                    {
                        new MessageWindow("没有可保存的数据!", "提示").ShowDialog();
                        return;
                    }


                    MainWindow.LoadingData((obj, args) =>
                        {
                            int success = stockTpUBll.InsStockTypeUpdate_KCPD(lst_Inv, FirstLoadLst.LoginUser);
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                            {
                                // The insert result counts as success only when it is greater than
                                // zero; zero or a negative value shows the network-check failure
                                // message.
                                if (success > 0)
                                {
                                    new MessageWindow("保存成功!", "提示", true).ShowDialog();
                                }
                                else
                                {
                                    new MessageWindow("保存失败!请检查网络。", "提示").ShowDialog();
                                }
                            }));

                        }, "正在保存,请稍候...");
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
