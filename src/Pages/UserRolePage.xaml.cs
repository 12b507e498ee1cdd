/*
 * A WPF page that lists users in a paged grid and opens dialogs for the selected user. A pager
 * control is built in the constructor and calls ChengPage whenever the page changes; ChengPage and
 * the search button both go through GetUser(int). GetUser(int) reads the filters, queries UserBLL
 * inside MainWindow.LoadingData, then uses the Dispatcher to push the rows and the total page
 * count back to the grid and the pager. The selected row can open a password-change window or a
 * role window, and the role window receives this page and isTypes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using StoreMan.Controls;
using StoreManBLL;
using StoreModel;

namespace StoreMan.Pages
{
    /// <summary>
    /// UserRolePage.xaml 的交互逻辑
    /// </summary>
    public partial class UserRolePage : Page
    {
        /// <summary>
        /// Pager created by InitialPager. GetUser and btn_searchDate_Click use it without a null
        /// check, so it must exist before any query runs.
        /// </summary>
        PageUserControl control;
        #region 变量
        public int pageIndex { get; set; }                                      //数据当前页数，从1开始
        /// <summary>
        /// The int value is copied from FirstLoadLst.pageSize once, when the page is constructed.
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// Reset to 0 before each paged query and then filled by the BLL call through ref.
        /// </summary>
        public int MaxPage = 0;
        PageUserControl.ProcessDelegate d = null;
        #endregion
        /// <summary>
        /// Kept so it can be passed to SetUserRoleWindow; it stays "0" when the parameterless
        /// constructor is used.
        /// </summary>
        string isTypes = "0";
        #region 构造函数
        public UserRolePage()
        {
            InitializeComponent();
            // This runs after InitializeComponent because it adds the pager to PageGrid, which
            // must already exist.
            InitialPager();
        }
        public UserRolePage(string isType)
        {
            isTypes = isType;
            InitializeComponent();
            InitialPager(isType);
        }
        #endregion
        /// <summary>
        /// 初始化分页控件
        /// </summary>
        private void InitialPager()
        {
            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                // Both pageIndex and MaxPage are still 0 at this point, so the pager starts with
                // no page count.
                control = new PageUserControl(pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);
            }
            catch (Exception e1)
            {

            }
        }
        private void InitialPager(string isType)
        {
            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                control = new PageUserControl(pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);

            }
            catch (Exception e1)
            {
            }
        }
        /// <summary>
        /// 翻页事件
        /// </summary>
        public void ChengPage(int i)
        {
            pageIndex = i;
            GetUser(i);
        }
        StoreMan.Common.TreeItemQX root = new StoreMan.Common.TreeItemQX();
        #region 事件

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based and start with a space, so row index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        bool hasSearched = false;
        /// <summary>
        /// 查询
        /// </summary>
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Sets the pager back to page 1 so it matches the first page loaded below.
            control.NowPage = 1;
            GetUser(1);

        }
        /// <summary>
        /// 修改密码
        /// </summary>
        private void btn_rePwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when no row is selected or when the selected item is not a User.
                if (this.dataGrid1.SelectedIndex != -1)
                {
                    var selectUser = this.dataGrid1.SelectedItem as User;
                    if (selectUser != null)
                    {
                        StoreMan.Windows.ChengePassWordWindow win = new Windows.ChengePassWordWindow(selectUser.UserCode);
                        win.ShowDialog();
                    }
                }
            }
            catch (Exception e1)
            {

            }
        }
        #endregion
        #region 方法

        private void GetUser()
        {
            // The filter text is read here on the UI thread, outside the LoadingData callback,
            // because that callback updates the grid only through the Dispatcher.
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();
            MainWindow.LoadingData((obj, args) =>
            {
                listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    dataGrid1.ItemsSource = listUser;
                }));
            }, "正在查询用户,请稍候...");
        }

        UserBLL UB = new UserBLL();
        List<User> listUser = new List<User>();
        private void GetUser(int pageIndex)
        {
            // MaxPage is cleared first so that a failed query does not leave the previous total
            // page count in place.
            MaxPage = 0;
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();
            MainWindow.LoadingData((obj, args) =>
            {

                // Returns only the requested page of pageSize rows and writes the total page count
                // into MaxPage.
                listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode, pageIndex, pageSize, ref MaxPage);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    control.MaxPage = MaxPage;
                    dataGrid1.ItemsSource = listUser;
                    // Refresh redraws the grid even when the same list instance is assigned again.
                    dataGrid1.Items.Refresh();
                }));
            }, "正在加载,请稍候...");

        }

        #endregion

        private void btn_Enable_Click(object sender, RoutedEventArgs e)
        {
            var selectUser = this.dataGrid1.SelectedItem as User;
            if (selectUser != null)
            {
                StoreMan.Windows.SetUserRoleWindow win = new Windows.SetUserRoleWindow(selectUser, isTypes);
                win.ShowInTaskbar = false;
                // With the main window as Owner, the dialog stays above it; userRolePage gives the
                // dialog a reference back to this page.
                win.Owner = MainWindow.GetThis();
                win.userRolePage = this;
                win.ShowDialog();
            }
        }
    }
}
