/*
 * Searches the current store's users by user code and name one page at a time, and opens a dialog
 * to set a user's counters. The paging control built in the constructor calls ChengPage with a
 * page number, which records it and runs GetUser for that page; the search button restarts at page
 * 1. GetUser reads the filters, queries through MainWindow.LoadingData, then on the dispatcher
 * rebinds dataGrid1 and hands the page count to the pager. Each row's button opens
 * SetUserCounterWindow for that row's user.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreMan.Windows;
using StoreModel;

namespace StoreMan.Pages
{
    /// <summary>
    /// UserCounterPage1.xaml 的交互逻辑
    /// </summary>
    public partial class UserCounterPage1 : Page
    {
        /// <summary>
        /// 分页控件
        /// </summary>
        StoreMan.Controls.PageUserControl control;
        /// <summary>
        /// 当前页数
        /// </summary>
        public int pageIndex { get; set; }
        /// <summary>
        /// 单页条数
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// 最大页数
        /// </summary>
        public int MaxPage = 0;

        /// <summary>
        /// 页面控件"单击事件"委托变量
        /// </summary>
        private StoreMan.Controls.PageUserControl.ProcessDelegate d = null;

        StoreManBLL.UserBLL UB = new StoreManBLL.UserBLL();

        bool hasSearched = false;

        List<User> listUser = new List<User>();

        StoreManBLL.WebServiceBLL wsbll = new StoreManBLL.WebServiceBLL();

        StoreManBLL.UserBLL userBll = new StoreManBLL.UserBLL();

        #region 初始化
        /// <summary>
        /// 初始化
        /// </summary>
        public UserCounterPage1()
        {
            InitializeComponent();
            // Binding the empty list first gives the grid a source before any search has run.
            dataGrid1.ItemsSource = listUser;
            try
            {
                d = new StoreMan.Controls.PageUserControl.ProcessDelegate(ChengPage);
                // pageIndex and MaxPage are both 0 here, so the pager starts with no page count
                // until a search returns one.
                control = new StoreMan.Controls.PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);

            }
            catch (Exception ex)
            {

            }

        }

        public void ChengPage(int i)
        {
            // The page number is stored in the pageIndex property before the load starts.
            this.pageIndex = i;
            GetUser(i);

        }

        #endregion

        #region   /****** 加载行号 ******/
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // 1-based row number within the current page: index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion

        #region  /****** 按钮事件 ******/
        private void select_user_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Puts the pager back on page 1 so it agrees with the page-1 query below.
            control.NowPage = 1;
            GetUser(1);
        }
        #endregion


        #region   /****** 功能函数 ******/
        /// <summary>
        /// Unpaged overload: loads every matching user for the store and leaves MaxPage and the
        /// pager untouched.
        /// </summary>
        private void GetUser()
        {
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();
            MainWindow.LoadingData((obj, args) =>
            {
                listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    this.dataGrid1.ItemsSource = listUser;
                    this.dataGrid1.Items.Refresh(); //刷新控件
                }));
            }, "正在加载,请稍候...");
        }

        /// <summary>
        /// The parameter shadows the pageIndex property, so the page queried is the argument and
        /// the property is not changed here.
        /// </summary>
        private void GetUser(int pageIndex)
        {
            // MaxPage is cleared before the query fills it through ref.
            MaxPage = 0;
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();
            MainWindow.LoadingData((obj, args) =>
            {
                listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode, pageIndex, pageSize, ref MaxPage);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    // The page count reaches the pager only after the query, inside the dispatched
                    // block.
                    control.MaxPage = this.MaxPage;
                    this.dataGrid1.ItemsSource = listUser;
                    this.dataGrid1.Items.Refresh(); //刷新控件
                }));
            }, "正在加载,请稍候...");
        }

        #endregion

        /// <summary>
        /// 设置用户柜组 按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Enable_Click(object sender, RoutedEventArgs e)
        {
            // Each row's button is inside the grid, so the user is the clicked button's own row,
            // whichever row is selected.
            User user = (sender as FrameworkElement).DataContext as User;
            if (user != null)
            {
                StoreMan.Windows.SetUserCounterWindow myWindow = new StoreMan.Windows.SetUserCounterWindow(user);
                myWindow.ShowInTaskbar = false;
                myWindow.Owner = MainWindow.GetThis();
                // Gives the dialog a reference back to this page.
                myWindow.usCtPage1 = this;
                // ShowDialog is modal, so this handler does not return until the window closes.
                myWindow.ShowDialog();
            }
        }
    }
}
