/*
 * Lists the users of the current store page by page and opens modal windows to edit the selected
 * user's system, PAD and menu rights, counters, password or details. The search button resets the
 * pager to page 1 and calls GetUser; the pager calls back through ChengPage with the new page.
 * GetUser reads the code and name boxes, passes them with FirstLoadLst.StoreCode to UserBLL inside
 * MainWindow.LoadingData and queues binding and the page count through the dispatcher. Each edit
 * handler reads dataGrid1.SelectedItem and does nothing when no user is selected.
 */
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using StoreMan.Windows;
using System.Windows.Threading;
using System.Threading;
using StoreMan.Controls;
namespace StoreMan.Pages
{
    /// <summary>
    /// SetAddUerPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetAddUerPage : Page
    {

        /// <summary>
        /// Pager control added to PageGrid in the constructor; GetUser updates its MaxPage after
        /// each query.
        /// </summary>
        PageUserControl  control = null;

        /// <summary>
        /// 当前页
        /// </summary>
        public int pageIndex { get; set; }
        /// <summary>
        /// 每页页数
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;

        /// <summary>
        /// 总页数
        /// </summary>
        public int MaxPage = 0;
        //换页委托
        PageUserControl.ProcessDelegate d = null;
        UserBLL userBll = new UserBLL();

        /// <summary>
        /// Users of the current page, replaced by each query.
        /// </summary>
        List<User> listUser = new List<User>();

        /// <summary>
        /// Set by the search button; GetUser does not read it, so a page change from the pager
        /// queries even before a search.
        /// </summary>
        bool hasSearched = false;
        public SetAddUerPage()
        {
            InitializeComponent();
            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                // Created with pageIndex 0 and MaxPage 0; it calls ChengPage with the chosen page.
                control = new PageUserControl(pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 委托换页
        /// </summary>
        /// <param name="i"></param>
        public void ChengPage(int i)
        {
            // Stores the page and reloads that page of users.
            this.pageIndex = i;
            GetUser(i);
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)//自定义行号
        {
            // Row header shows a 1-based number, e.g. index 0 becomes " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Resets the pager so it shows page 1 for the new search.
            this.control.NowPage = 1;
            GetUser(1);
        }

        /// <summary>
        /// 查询用户
        /// </summary>
        private void searchDate()
        {
            // Queries through the SelectlistUser overload without page arguments and binds the
            // whole result to dataGrid1.
            try
            {
                string userCode = txt_userCode1.Text.Trim();
                string userName = txt_userName.Text.Trim();
                MainWindow.LoadingData((obj, args) =>
                {
                    this.listUser = userBll.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                     new ThreadStart(delegate
                     {
                         this.dataGrid1.ItemsSource = null;
                         this.dataGrid1.ItemsSource = listUser;
                     }));
                },"正在查询,请稍候...");
            }
            catch (Exception ex)
            {

            }
        }
        private void GetUser(int pageIndex)
        {
            string userCode = txt_userCode1.Text.Trim();
            string userName = txt_userName.Text.Trim();
            // Reset before the query; SelectlistUser writes the real page count through the ref
            // parameter.
            MaxPage = 0;
            MainWindow.LoadingData((obj, args) =>
            {
                // The pageIndex parameter, not the property, picks the page to load.
                this.listUser = userBll.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode, pageIndex, this.pageSize, ref this.MaxPage);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                    new ThreadStart(delegate
                                    {
                                        // Runs on the dispatcher so the pager and grid are updated
                                        // together after the query.
                                        control.MaxPage = MaxPage;
                                        this.dataGrid1.ItemsSource = null;
                                        this.dataGrid1.ItemsSource = listUser;
                                        this.dataGrid1.Items.Refresh();
                                    }));
            },"正在加载,请稍候...");
        }

        /// <summary>
        /// 系统功能权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_EnableXTRole_Click(object sender, RoutedEventArgs e)
        {
            User selectUser = this.dataGrid1.SelectedItem as User;
            if (selectUser != null)
            {
                // Passes "0" as the second argument for system rights; the PAD handler passes "1"
                // to the same window.
                SetUserRoleWindow win = new SetUserRoleWindow(selectUser, "0");
                win.ShowInTaskbar = false;
                // Owned by the main window so the dialog stays above it while open.
                win.Owner = MainWindow.GetThis();
                win.ShowDialog();
            }
        }

        /// <summary>
        /// PAD功能权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_EnablePADRole_Click(object sender, RoutedEventArgs e)
        {
            User selectUser = this.dataGrid1.SelectedItem as User;
            if (selectUser != null)
            {
                SetUserRoleWindow win = new SetUserRoleWindow(selectUser,"1");
                win.ShowInTaskbar = false;
                win.Owner = MainWindow.GetThis();
                win.ShowDialog();
            }
        }

        private void btn_rePwd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns early when no row is selected.
                if (this.dataGrid1.SelectedIndex == -1) return;
                User curModUser = this.dataGrid1.SelectedItem as User;
                if (curModUser != null)
                {
                    // The password window receives only the selected user's UserCode.
                    ChengePassWordWindow win = new ChengePassWordWindow(curModUser.UserCode);
                    win.ShowInTaskbar = false;
                    win.Owner = MainWindow.GetThis();
                    win.ShowDialog();
                }
            }
            catch (Exception ex)
            {

            }

        }
        private void btn_EnableCounter_Click(object sender, RoutedEventArgs e)
        {
            User selectUser = this.dataGrid1.SelectedItem as User;
            if (selectUser != null)
            {
                // The counter window receives the whole selected User.
                SetUserCounterWindow win = new SetUserCounterWindow(selectUser);
                win.ShowInTaskbar = false;
                win.Owner = MainWindow.GetThis();
                win.ShowDialog();
            }
        }

        /// <summary>
        /// 添加、修改用户
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_addUser_Click(object sender, RoutedEventArgs e)
        {
            User selectUser = this.dataGrid1.SelectedItem as User;
            if (selectUser != null)
            {
                // The window receives the selected User, so it only opens when a user is selected.
                AddUserWindow win = new AddUserWindow(selectUser);
                win.ShowInTaskbar = false;
                win.Owner = MainWindow.GetThis();
                win.ShowDialog();
            }
        }

        /// <summary>
        /// APP菜单权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_EnableMenu_Click(object sender, RoutedEventArgs e)
        {
            User selectUser = this.dataGrid1.SelectedItem as User;
            if (selectUser != null)
            {
                // The menu window receives the selected user with "3" as its second argument.
                SetUserMenuWindow win = new SetUserMenuWindow(selectUser,"3");
                win.ShowInTaskbar = false;
                win.Owner = MainWindow.GetThis();
                win.ShowDialog();
            }
        }
    }
}
