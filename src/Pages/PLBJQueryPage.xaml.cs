/*
 * Lists the current store's batch price-change import batches, filtered by supplier and counter
 * code, and shows the per-item results of the selected batch in a second grid. The paging control
 * calls getBatchDate with a page number, and the query button restarts at page 1. getBatchDate
 * fills dataGrid1, passes the page count to the pager, then loads details through
 * getBatchDateInfo, which also runs on selection change. Every load goes through
 * MainWindow.LoadingData with a message and updates the grids inside Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreModel;

namespace StoreMan.Pages
{
    /// <summary>
    /// PLBJQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class PLBJQueryPage : Page
    {
        /// <summary>
        /// Paging bar; it is created inside setValue's dispatched callback, not directly in the
        /// constructor.
        /// </summary>
        StoreMan.Controls.PageUserControl control;

        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// Total page count; getBatchDate resets it, the batch query writes it through ref, and it
        /// is then copied to control.MaxPage.
        /// </summary>
        public int MaxPage = 0;
        private StoreMan.Controls.PageUserControl.ProcessDelegate d = null;//委托属性
        private GetWSDate getWs = new GetWSDate();//webbll
        private StoreManBLL.PushBatchPriceImpBLL batchPriceBll = new StoreManBLL.PushBatchPriceImpBLL();//批量变价bll

        private List<pushBatchPriceImp> lst_batchPrice = new List<pushBatchPriceImp>();//查询结果集合
        private List<pushPriceList_Return> lst_batchPrice_res = new List<pushPriceList_Return>();//查询结果集合


        public PLBJQueryPage()
        {
            InitializeComponent();
            setValue();
        }

        #region  /****** Initial DataSet ******/
        private void setValue()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        // With getBatchDate as the pager's delegate, every page change the control
                        // reports reruns the batch query for that page number.
                        d = new StoreMan.Controls.PageUserControl.ProcessDelegate(getBatchDate);
                        control = new StoreMan.Controls.PageUserControl(pageIndex, MaxPage, d);
                        PageGrid.Children.Add(control);
                    }));
                }, "初始化数据,请稍候...");                
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Header is the 1-based position within the grid's current items, so row index 0 shows
            // " 1" and numbering restarts on each page.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void ButtonBTn_Click(object sender, RoutedEventArgs e)
        {
            // Keeps the pager's displayed page in step with the first-page query started next.
            control.NowPage = 1;
            getBatchDate(1);

        }

        /// <summary>
        /// 主表选择更改,查询对应明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            getBatchDateInfo();
        }

        /// <summary>
        /// 查询导入批次
        /// </summary>
        /// <param name="pageIn"></param>
        private void getBatchDate(int pageIn)
        {
            try
            {                
                MaxPage = 1;

                string storeCode = FirstLoadLst.StoreCode;
                // Filter values are read from the text boxes before LoadingData, so the callback
                // uses only the captured strings.
                string supplierCode = txt_supplierCode.Text.Trim();
                string counterCode = txt_counterCode.Text.Trim();

                MainWindow.LoadingData((obj, args) => 
                {                    
                    lst_batchPrice = batchPriceBll.GetBatchPriceImp(storeCode, supplierCode, counterCode, counterCode, pageIn, pageSize, ref MaxPage);                    
                    
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        control.MaxPage = MaxPage;
                        dataGrid1.ItemsSource = lst_batchPrice;
                        dataGrid1.Items.Refresh();

                        // Details load for whatever dataGrid1.SelectedItem is at this point,
                        // before the SelectedIndex = 0 assignment that follows.
                        getBatchDateInfo();

                        dataGrid1.SelectedIndex = 0;
                    }));
                }, "正在查询导入数据,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 查询导入结果
        /// </summary>
        private void getBatchDateInfo()
        {  
            // Clearing the current list object empties whatever dataGrid2 is still bound to, so
            // with no batch selected the final Refresh shows an empty detail grid.
            lst_batchPrice_res.Clear();

            pushBatchPriceImp selectDt = dataGrid1.SelectedItem as pushBatchPriceImp;            

            if (selectDt != null)
            {                
                MainWindow.LoadingData((obj, args) =>
                {                    
                    // Results are sorted by resultcode, and the sorted copy replaces the field
                    // before the status names are set.
                    lst_batchPrice_res = batchPriceBll.GetBatchPriceImp_Result(selectDt.guid).OrderBy(o => o.resultcode).ToList();
                    foreach (pushPriceList_Return info in lst_batchPrice_res)
                    {
                        // Only the exact code "Y" counts as success; any other value, including
                        // empty or missing, is shown as failed.
                        if ("Y".Equals(info.resultcode))
                        {
                            info.updateName = "变价成功";
                        }
                        else
                        {
                            info.updateName = "变价失败";
                        }
                    }                    
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        // Rebinding is needed because lst_batchPrice_res now refers to a new list,
                        // not the one dataGrid2 held.
                        dataGrid2.ItemsSource = lst_batchPrice_res;
                        dataGrid2.SelectedIndex = 0;
                        dataGrid2.Items.Refresh();
                    }));
                }, "正在查询导入结果,请稍候...");
            }

            // Runs right after LoadingData is called, whether or not a batch was selected.
            dataGrid2.Items.Refresh();
        }
    }
}
