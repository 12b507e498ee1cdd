/*
 * Shows inventory records that match a counter code and a supplier code in the upper grid, and the
 * stock-update status rows of one record in the lower grid. A pager control built in the
 * constructor calls ChengPage through a delegate to reload the chosen page. The search button sets
 * hasSearched and loads page 1, and paging does nothing until a search has been made. Each load
 * runs the business-layer query inside MainWindow.LoadingData's callback, then posts the grid
 * updates back through the Dispatcher. LstInv, LstInvInfo and MaxPage are fields shared by the
 * callback and the posted UI work. Choosing a row in the upper grid fetches that record's status
 * rows and shows them sorted by status text.
 */
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreMan.Controls;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// StockQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class StockQueryPage : Page
    {
        /// <summary>
        /// The pager. It is created in the constructor and is given MaxPage after each paged load.
        /// </summary>
        PageUserControl control = null;
        public int pageIndex { get; set; }
        /// <summary>
        /// Rows per page, read from FirstLoadLst when the page is built.
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// Page count. The paged query fills it through a ref argument, and it is reset to 0 before
        /// each paged load.
        /// </summary>
        public int MaxPage = 0;
        // 定义委托切换页面
        PageUserControl.ProcessDelegate d = null;

        InventoryBLL InvenBll = new InventoryBLL();
        InventoryInfoBLL InvenInfoBll = new InventoryInfoBLL();
        /// <summary>
        /// LstInv and LstInvInfo hold the latest results and are the lists bound to the grids; each
        /// load replaces them instead of editing them.
        /// </summary>
        List<ModInventory> LstInv = new List<ModInventory>();
        List<ModInventoryInfo> LstInvInfo = new List<ModInventoryInfo>();

        // 查询条件时，是否点击过查询，否则翻页直接查询
        bool hasSearched = false;//默认为没有查询过

        #region DataGrid实现行号显示
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The header shows a 1-based row number, so the row at index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1).ToString();
        }
        #endregion
        public StockQueryPage()
        {
            InitializeComponent();
            // Any exception while the pager is created is swallowed, so the page still opens
            // without it.
            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                // The pager starts with pageIndex 0 and MaxPage 0, and it calls ChengPage whenever
                // the user moves to another page.
                control = new PageUserControl(this.pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
            }
            catch (Exception)
            {
            }
        }
        //切换页面
        public void ChengPage(int i)
        {
            // Stores the page number and then reloads. GetInventory(int) returns at once if no
            // search has been made yet.
            this.pageIndex = i;
            GetInventory(i);
        }

        private void btn_SearchList_Click(object sender, RoutedEventArgs e)
        {
            // This must be set before the load, because GetInventory(int) exits while it is false.
            hasSearched = true;
            // A new search asks for page 1, so the pager is moved back to page 1 with it.
            control.NowPage = 1;
            GetInventory(1);
        }

        /// <summary>
        /// 获取库存数据
        /// </summary>
        private void GetInventory()
        {
            try
            {
                // The filter values are read from the text boxes here on the UI thread, before
                // LoadingData's callback runs.
                ModInventory ModInv = new ModInventory();
                ModInv.counterCode = txt_counterCode.Text.Trim();
                ModInv.supplierCode = txt_supplierCode.Text.Trim();
                MainWindow.LoadingData(
                    (object obj, EventArgs args) =>
                    {
                        // The logged-in user from FirstLoadLst is passed along with the filters.
                        LstInv = InvenBll.GetInventory(ModInv, FirstLoadLst.LoginUser);
                        // On an empty result both grids are emptied, so rows from the previous
                        // search do not stay visible.
                        if (LstInv.Count <= 0)
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                            {
                                this.dataGrid1.ItemsSource = LstInv;
                                this.dataGrid2.ItemsSource = null;
                            }));
                            return;
                        }

                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                            ModInventory modInv = this.dataGrid1.SelectedItem as ModInventory;
                            // Keeps the record already selected in the upper grid, or else the
                            // first one; LstInv[0] exists because the empty case returned above.
                            // Its status rows are loaded into LstInvInfo before both grids are
                            // rebound.
                            if (modInv == null) { modInv = LstInv[0]; }
                            GetInventoryInfo(modInv.InventoryCode);
                            this.dataGrid1.ItemsSource = LstInv;
                            this.dataGrid2.ItemsSource = LstInvInfo;
                        }));
                    }, "正在载入,请稍候...");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 获取库存数据的分页
        /// </summary>
        /// <param name="pageIndex"></param>
        private void GetInventory(int pageIndex)
        {
            try
            {
                if (!hasSearched)
                {
                    return;
                }
                // Reset before each query. The paged query writes the new count back through ref.
                this.MaxPage = 0;
                ModInventory ModInv = new ModInventory();
                ModInv.counterCode = txt_counterCode.Text.Trim();
                ModInv.supplierCode = txt_supplierCode.Text.Trim();
                MainWindow.LoadingData(
                    (object obj, EventArgs args) =>
                    {
                        // pageIndex and pageSize choose which slice is returned, and MaxPage
                        // receives the total page count.
                        LstInv = InvenBll.GetInventory(ModInv, FirstLoadLst.LoginUser, pageIndex, this.pageSize,ref this.MaxPage);
                        if (LstInv.Count <= 0)
                        {
                            // An empty result still empties both grids and updates the pager.
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                            {
                                // The pager gets the new page count even when the page has no
                                // rows.
                                this.control.MaxPage = this.MaxPage;
                                this.dataGrid1.ItemsSource = LstInv;
                                this.dataGrid2.ItemsSource = null;
                            }));
                            return;
                        }

                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            this.control.MaxPage = this.MaxPage;
                            ModInventory modInv = this.dataGrid1.SelectedItem as ModInventory;
                            // Status rows are reloaded here only when a row is already selected,
                            // and then they are loaded for the first record of the new page.
                            if (modInv != null)
                            {
                                modInv = LstInv[0];
                                GetInventoryInfo(modInv.InventoryCode);
                            }

                            this.dataGrid1.ItemsSource = LstInv;
                            this.dataGrid2.ItemsSource = LstInvInfo;
                            // Selecting index 0 after the rebind normally raises
                            // dg_SelectionChanged, which loads the first record's status rows and
                            // rebinds the lower grid sorted.
                            this.dataGrid1.SelectedIndex = 0;
                        }));
                    }, "正在载入,请稍候...");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 获取物流库存更新状态
        /// </summary>
        /// <param name="InventoryCode"></param>
        private void GetInventoryInfo(string InventoryCode)
        {
            // A new empty list replaces the old one first so a failed lookup leaves an empty list
            // rather than stale rows; the old list may be bound to the grid, so it is not cleared
            // here off the UI thread.
            LstInvInfo = new List<ModInventoryInfo>();
            try
            {
                LstInvInfo = InvenInfoBll.GetInventoryInfo(InventoryCode);

                // Sets each row's display text from isState: "true" means the update succeeded,
                // "MQ" means it is waiting to be processed, and any other value means it failed.
                foreach (ModInventoryInfo modInvenInfo in LstInvInfo)
                {
                    // Equals is case-sensitive, so "True" gets the failure text. A null isState
                    // throws here, the catch below swallows it, and the rows after it are left
                    // unlabelled.
                    if (modInvenInfo.isState.Equals("true"))
                    {
                        modInvenInfo.updateName = "库存更新成功";
                    }
                    else if (modInvenInfo.isState.Equals("MQ"))
                    {
                        modInvenInfo.updateName = "等待处理";
                    }
                    else
                    {
                        modInvenInfo.updateName = "库存更新失败";
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 库存信息datagrid选中改变查询出物流库存信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // -1 means nothing is selected, as happens after ItemsSource is replaced, and then
                // nothing is loaded.
                if (dataGrid1.SelectedIndex == -1)
                {
                    return;
                }
                // The newly selected record is taken from AddedItems, not from SelectedItem.
                ModInventory modInv = (e.AddedItems[0] as ModInventory);
                MainWindow.LoadingData(
                    (object obj, EventArgs args) =>
                    {
                        // The lookup runs inside LoadingData's callback, and only the binding of
                        // the grid is posted to the UI thread.
                        GetInventoryInfo(modInv.InventoryCode);
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            this.dataGrid2.ItemsSource = LstInvInfo.OrderBy(o => o.updateName).ToList<ModInventoryInfo>(); //查询出的结果按更新状态排序
                        }));
                    }, "正在载入,请稍候...");
            }
            catch (Exception)
            {
            }
        }
    }
}
