/*
 * Searches inventory records for the logged-in store by SKU, product, supplier, channel and a
 * create-date range, one page at a time through a PageUserControl pager. The constructor loads the
 * channel and supplier lists in a LoadingData call, putting a blank-valued "all" entry first in
 * each. It then builds the pager and binds the combo boxes inside a Dispatcher callback. The pager
 * gets getData as its callback, so changing page reruns the query, but getData does nothing until
 * the search button has set hasSearched. Each query result is bound to dataGrid1, and the returned
 * page count is written back into the pager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using DataHelper;
using StoreManBLL;
using StoreModel;
using StoreMan.Controls;

namespace StoreMan.Pages
{
    public partial class KWGLCXPage : Page
    {
        /// <summary>
        /// Pager, created only inside the dispatcher callback in setValue; btn_searchData_Click
        /// sets NowPage on it, so it must exist before a search is started.
        /// </summary>
        PageUserControl control;
        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// Passed by ref to the BLL query, which writes the total page count into it; getData then
        /// copies that value into control.MaxPage.
        /// </summary>
        public int MaxPage   = 0;
        PageUserControl.ProcessDelegate d = null;

        GetWSDate getWs = new GetWSDate();
        List<ModChannel> lstChannel = new List<ModChannel>();
        List<ModEdErpSupplier_SID> lstErpSupplier_Sid = new List<ModEdErpSupplier_SID>();
        /// <summary>
        /// Gate for getData, so page changes reported by the pager before the first explicit search
        /// send no query.
        /// </summary>
        bool hasSearched = false;
        StockTypeUpdateBLL stockTUBll = new StockTypeUpdateBLL();
        List<ModGetInventory_Date> lst_Inv_Dt = new List<ModGetInventory_Date>();
        public KWGLCXPage()
        {
            InitializeComponent();
            setValue();
        }
        private void setValue()
        {
            try
            {

                MainWindow.LoadingData((obj, args) =>
                {

                    // The placeholder is added before the fetched rows so that SelectedIndex 0
                    // selects it, sending empty sid and code values to the query.
                    lstChannel.Add(new ModChannel() { sid = "", code = "", name = "<---全部渠道--->" });
                    lstErpSupplier_Sid.Clear();
                    lstErpSupplier_Sid.Add(new ModEdErpSupplier_SID() { sid = "", supplyCode = "", supplyName = "<---全部供应商--->", businessPattern = "", shopSid = "" });
                    lstChannel.AddRange(getWs.getChannel().data);
                    lstErpSupplier_Sid.AddRange(getWs.getErpSupplierSID(FirstLoadLst.StoreCode));
                    
                        // Controls are touched only inside BeginInvoke, which queues the work onto
                        // the page's dispatcher thread.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                        {
                            d = new PageUserControl.ProcessDelegate(getData);
                            // The pager starts with pageIndex (0 unless set) and MaxPage 0; the
                            // real page count arrives after the first query.
                            control = new PageUserControl(pageIndex, MaxPage, d);
                            PageGrid.Children.Add(control);

                            cbo_channel.ItemsSource = lstChannel;
                            cbo_channel.SelectedIndex = 0;
                            cbo_supplier.ItemsSource = lstErpSupplier_Sid;
                            cbo_supplier.SelectedIndex = 0;
                            cbo_supplier.Items.Refresh();
                        })); 
                }, "初始化数据,请稍候...");
            }
            catch (Exception) { }
        }
      
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row numbers are 1-based: index 0 shows " 1", index 9 shows " 10".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_searchData_Click(object sender, RoutedEventArgs e)
        {
            // hasSearched must be set before getData runs, or getData returns at once. NowPage is
            // reset so that the pager and the query both start on page 1.
            hasSearched = true;
            control.NowPage = 1;
            getData(1);
        }
        //查询
        private void getData(int pageIn)
        {
            try
            {
                if (!hasSearched)
                {
                    return;
                }

                if (dtp_beginTime.Text.Trim().Equals(""))
                {
                    MessageWindow messageW = new MessageWindow("转入开始时间不能为空!", "提示");
                    messageW.ShowDialog();
                    return;
                }

                if (dtp_endTime.Text.Trim().Equals(""))
                {
                    MessageWindow messageW = new MessageWindow("转入时间不能为空!", "提示");
                    messageW.ShowDialog();
                    return;
                }

                DateTime date = new DateTime();
                DateTime.TryParse(dtp_endTime.Text.Trim(), out date);
                // Add one day to the end date so records created on that day are included. If the
                // text does not parse, date stays DateTime.MinValue and is sent as 0001-01-02.
                date = date.AddDays(1);

                // Reset before each query; the BLL call overwrites it by ref.
                MaxPage = 1;
                ModGetInventory_Input modInv_Input = new ModGetInventory_Input();
                modInv_Input.skuCode = txt_skuCode.Text.Trim();
                modInv_Input.storeCode = FirstLoadLst.StoreCode;
                // SelectedValue.ToString() throws if nothing is selected, and the catch below only
                // logs the error.
                modInv_Input.supplierCode = cbo_supplier.SelectedValue.ToString();
                modInv_Input.productCode = txt_productCode.Text.Trim();
                modInv_Input.channelSid = cbo_channel.SelectedValue.ToString();
                modInv_Input.createEndDate = date.ToString("yyyy-MM-dd");
                
                // This reuses date for the begin date, so it must come after createEndDate has been
                // formatted from the end date.
                DateTime.TryParse(dtp_beginTime.Text.Trim(), out date);
                modInv_Input.createDate = date.ToString("yyyy-MM-dd");
                MainWindow.LoadingData((obj, args) =>
                {
                    // The page number and page size go to the BLL, and MaxPage is filled with the
                    // total page count for this filter.
                    lst_Inv_Dt = stockTUBll.GetStockTypeUpdate_KCPD(modInv_Input,"0", pageIn, pageSize,ref MaxPage);

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        // Runs after the fetch, so the pager's page count and the grid rows come
                        // from the same query.
                        control.MaxPage = MaxPage;
                        dataGrid1.ItemsSource = lst_Inv_Dt;
                        dataGrid1.SelectedIndex = 0;
                        dataGrid1.Items.Refresh();
                    })); 
                }, "正在查询数据,请稍候...");
            }
            catch (Exception E)
            {
                // Only failures thrown while building the input and starting LoadingData reach
                // this handler, and they are logged without a message to the user.
                LogHelper.WriteLog(typeof(KCPDCXPage), "用户：" + FirstLoadLst.LoginUser + "  查询失败！原因：" + E.Message.ToString());
            }
        }
       
    }
}
