/*
 * Searches inventory location records by store, with optional channel, supplier, product-code and
 * SKU filters, shown one page at a time through a PageUserControl pager. Construction fetches the
 * channel list in the background and binds the store combo when the fetch completes; the channel
 * combo and pager are set up in a finally block. Changing the store reloads that store's supplier
 * list. The pager and the search button call searchData(int), which sends the page number and
 * updates the pager's page count. The parameterless overload runs the same query without either.
 * Selecting a row clears isChecked on every row and sets it on the chosen row. The adjust button
 * opens KCXXWindow for the selected row.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataHelper;
using StoreManBLL;
using StoreModel;
using StoreMan.Controls;
using StoreMan.Windows;

namespace StoreMan.Pages
{
    public partial class KWGLPage : Page
    {
        PageUserControl control;
        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        public int MaxPage = 0;
        PageUserControl.ProcessDelegate d = null;
        GetWSDate getWs = new GetWSDate();
        List<ModChannel> lstChannel = new List<ModChannel>();
        List<ModEdErpSupplier_SID> lstErpSupplier_Sid = new List<ModEdErpSupplier_SID>();
        /// <summary>
        /// Replaced by each query; data.list feeds the grid and data.pages feeds the pager.
        /// </summary>
        ModGetInventory_KCPD_Result searchResult = new ModGetInventory_KCPD_Result();

        public KWGLPage()
        {
            InitializeComponent();
            setValue();
        }

        private void setValue()
        {
            try
            {
                // Added before the background fetch appends to the list, so the "all" entry stays
                // at index 0.
                lstChannel.Add(new ModChannel(){code = "",name = "<---全部渠道--->",sid = ""});
                MainWindow.LoadingData((obj, args) =>
                {
                    getWs.getModOrgStruct();
                    lstChannel.AddRange(getWs.getChannel().data);
                        
                    // The store combo binds FirstLoadLst.lstStore only after the background work
                    // finishes; its selection change then triggers cbo_storeChange_Click.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        cbo_store.ItemsSource = FirstLoadLst.lstStore;
                        cbo_store.SelectedIndex = 0;
                    }));
                }, "初始化数据,请稍候...");
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // Because it is in finally, the channel combo and pager are set up even when
                // setValue throws. The same lstChannel instance is bound while the background work
                // may still be appending to it.
                cbo_channel.ItemsSource = lstChannel;
                cbo_channel.SelectedIndex = 0;
                // The pager calls the paged overload, so each page change reruns the current
                // filters for the new page.
                d = new PageUserControl.ProcessDelegate(searchData);
                control = new PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
                
            }
        }
                  
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        //调整库存
        private void BtnModifyInventory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing opens when no row is selected. The window receives the row, the shared
                // channel list, and this page through kwglPage.
                ModGetInventory_Date selectedRow = dataGrid1.SelectedItem as ModGetInventory_Date;
                if (selectedRow != null)
                {
                    KCXXWindow editWindow = 
                        new KCXXWindow(selectedRow,lstChannel)
                        { ShowInTaskbar = false, kwglPage = this, Owner = MainWindow.GetThis() };
                    editWindow.ShowDialog();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        private void cbo_storeChange_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The same list instance is cleared and refilled on every store change. The
                // placeholder's empty supplyCode means no supplier filter is applied.
                lstErpSupplier_Sid.Clear();
                ModOrgStruct storeMod = cbo_store.SelectedItem as ModOrgStruct;
                lstErpSupplier_Sid.Add(new ModEdErpSupplier_SID() { sid = "", supplyName = "<---全部--->", supplyCode = "" });

                MainWindow.LoadingData((obj, args) =>
                {
                    // Supplier rows come from the code of the store chosen when the event fired.
                    lstErpSupplier_Sid.AddRange(getWs.getErpSupplierSID(storeMod.code));
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        cbo_supplier.ItemsSource = lstErpSupplier_Sid;
                        cbo_supplier.Items.Refresh();
                        cbo_supplier.SelectedIndex = 0;
                    }));
                }, "正在查询数据,请稍候...");
            }
            catch (Exception) { }
            finally
            {
                // The finally runs straight away and binds the list while it holds only the
                // placeholder. The dispatcher callback rebinds once the fetch completes.
                // Items.Refresh is needed because the list is changed in place, not replaced.
                cbo_supplier.ItemsSource = lstErpSupplier_Sid;
                cbo_supplier.Items.Refresh(); 
                cbo_supplier.SelectedIndex = 0;
            }
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            // A search from the button always asks for page 1.
            searchData(1);
        }

        //查询
        public void searchData()
        {
            try
            {
                ModGetInventory_Input modInv_Input = new ModGetInventory_Input();

                modInv_Input.storeCode = cbo_store.SelectedValue.ToString();
                // Each filter is set only when its value is non-blank, so the placeholder entries
                // and empty text boxes add no constraint to the query.
                if (!cbo_channel.SelectedValue.ToString().Equals(""))
                {
                    modInv_Input.channelSid = cbo_channel.SelectedValue.ToString();
                }
                if (!cbo_supplier.SelectedValue.ToString().Equals(""))
                {
                    modInv_Input.supplierCode = cbo_supplier.SelectedValue.ToString();
                }
                if (!txt_productCode.Text.Trim().Equals(""))
                {
                    modInv_Input.productCode = txt_productCode.Text.Trim().ToString();
                }
                if (!txt_skuCode.Text.Trim().Equals(""))
                {
                    modInv_Input.skuCode = txt_skuCode.Text.Trim();
                }

                MainWindow.LoadingData((obj, args) =>
                {
                    searchResult = getWs.getProduct_KWGL(modInv_Input);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        dataGrid1.ItemsSource = searchResult.data.list;
                        dataGrid1.SelectedIndex = 0;
                        dataGrid1.Items.Refresh();
                    }));
                }, "正在查询数据,请稍候...");
            }
            catch(Exception E)
            {
                new MessageWindow("查询数据失败，请重新提交!","提示").ShowDialog();
                LogHelper.WriteLog(typeof(KWGLPage),"用户：" + FirstLoadLst.LoginUser + "  库位管理查询失败！原因：" + E.Message.ToString());
            }
        }

        //查询
        public void searchData(int pageIn)
        {
            try
            {
                ModGetInventory_Input modInv_Input = new ModGetInventory_Input();
                // Page number from the button (1) or from the pager; the page size is not set
                // here.
                modInv_Input.currentPage = pageIn;

                modInv_Input.storeCode = cbo_store.SelectedValue.ToString();
                if(!cbo_channel.SelectedValue.ToString().Equals(""))
                {
                    modInv_Input.channelSid = cbo_channel.SelectedValue.ToString();
                }
                if(!cbo_supplier.SelectedValue.ToString().Equals("")) 
                {
                    modInv_Input.supplierCode = cbo_supplier.SelectedValue.ToString();
                }
                if(!txt_productCode.Text.Trim().Equals(""))
                {
                    modInv_Input.productCode = txt_productCode.Text.Trim().ToString();
                }
                if(!txt_skuCode.Text.Trim().Equals(""))
                {
                    modInv_Input.skuCode = txt_skuCode.Text.Trim();
                }
                
                MainWindow.LoadingData((obj, args) =>
                {
                    searchResult = getWs.getProduct_KWGL(modInv_Input);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        // The pager's page count comes from the result, so it tracks the current
                        // filter.
                        control.MaxPage = searchResult.data.pages;
                        dataGrid1.ItemsSource = searchResult.data.list;
                        dataGrid1.SelectedIndex = 0;
                        dataGrid1.Items.Refresh();
                    }));
                }, "正在查询数据,请稍候...");
            }
            catch (Exception E)
            {
                LogHelper.WriteLog(typeof(KWGLPage), "用户：" + FirstLoadLst.LoginUser + "  库位管理查询失败！原因：" + E.Message.ToString());
            }
        }

        private void dataGrid1_Selected(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Clearing only happens when ItemsSource is a List<ModGetInventory_Date>, which
                // holds if getProduct_KWGL returns that list type.
                List<ModGetInventory_Date> lst_date = dataGrid1.ItemsSource as List<ModGetInventory_Date>;
                if (lst_date != null)
                {
                    foreach (ModGetInventory_Date item in lst_date)
                    {
                        item.isChecked = false;
                    }
                }

                ModGetInventory_Date selected_mod = dataGrid1.SelectedItem as ModGetInventory_Date;
                // When the selection becomes empty (for example after ItemsSource is replaced),
                // SelectedItem is null. The exception thrown here is swallowed by the empty catch.
                selected_mod.isChecked = true;
                dataGrid1.Items.Refresh();
            }
            catch (Exception)
            {
            }
        }

    }
}
