/*
 * Shows price-change import records for the current store, filtered by change code and product
 * code, one page at a time. A search resets the pager to page 1, and the pager asks for other
 * pages through ChengPage. Each query runs inside MainWindow.LoadingData and gives every record a
 * status label based on isState. It then updates the pager's page count and binds the rows on the
 * UI thread through the Dispatcher. The pager is created in a dispatcher callback during
 * construction, so control stays null until that callback has run.
 */
using StoreMan.Controls;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// DYBJQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class DYBJQueryPage : Page
    {
        private PageUserControl control;
        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// Reset to 0 before each query, filled with the total page count by GetPriceImp through
        /// ref, then copied into control.MaxPage.
        /// </summary>
        public int MaxPage = 0;
        PageUserControl.ProcessDelegate d = null;

        private PushPriceImpBLL priceBll = new PushPriceImpBLL();

        private List<pushPriceImp> lst_priceDt = new List<pushPriceImp>();
        private GetWSDate getWs = new GetWSDate();

        public DYBJQueryPage()
        {
            InitializeComponent();
            // setValue reads d only inside its queued dispatcher callback, and d is assigned on
            // the next line after setValue returns; moving the pager creation out of that callback
            // would hand the pager a null delegate.
            setValue();
            d = new PageUserControl.ProcessDelegate(ChengPage);
        }

        public void ChengPage(int i)
        {
            pageIndex = i;
            getPriceData(i);
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based within the grid's current items, so the first row shows " 1"
            // and numbering starts again at 1 on every page.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            // A new search always starts from the first page, so the pager is set back to 1 to
            // match the page being queried.
            control.NowPage = 1;
            getPriceData(1);
        }

        /// <summary>
        /// 获取价格数据
        /// </summary>
        private void getPriceData(int pageIndex)
        {
            try
            {
                string storeCode = FirstLoadLst.StoreCode;

                string changecode = txt_changecode.Text.Trim();
                string productCode = txt_productCode.Text.Trim();
                MaxPage = 0;

                MainWindow.LoadingData((obj, args) =>
                {
                    lst_priceDt = priceBll.GetPriceImp(storeCode, changecode, productCode, pageIndex, pageSize, ref MaxPage);

                    foreach (pushPriceImp mod in lst_priceDt)
                    {
                        // An isState of "Y" gets the success label, "MQ" gets the pending label,
                        // and any other value gets the failure label.
                        if (mod.isState.Equals("Y"))
                        {
                            mod.updateName = "变价成功";
                        }
                        else if (mod.isState.Equals("MQ"))
                        {
                            mod.updateName = "等待处理";
                        }
                        else
                        {
                            mod.updateName = "变价失败";
                        }
                    }

                    // Controls may be changed only on the UI thread, so the pager count and grid
                    // binding are queued through the page's Dispatcher.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        //刷新表数据
                        control.MaxPage = MaxPage;

                        dataGrid1.ItemsSource = lst_priceDt;
                        dataGrid1.SelectedIndex = 0;
                        dataGrid1.Items.Refresh();
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception)
            {

            }
        }

        private void setValue()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        // pageIndex and MaxPage are both still 0 here, so the pager has no page
                        // count until the first search sets control.MaxPage.
                        control = new PageUserControl(pageIndex, MaxPage, d);
                        PageGrid.Children.Add(control);

                    }));
                }, "初始化数据,请稍候...");
            }
            catch (Exception)
            {
            }
        }
    }
}
