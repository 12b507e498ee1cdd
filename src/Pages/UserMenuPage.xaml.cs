/*
 * Lists the current store's users, filtered by user code and name, one page at a time, and opens
 * SetUserMenuWindow for the selected user. Both constructors build the pager with ChengPage as its
 * callback; the string constructor also stores a mode that is later handed to the menu window. A
 * search resets the pager to page 1 and queries that page, and the pager requests other pages
 * through ChengPage. Each paged query runs inside MainWindow.LoadingData and fills MaxPage by ref.
 * It then updates the pager's page count and the grid on the UI thread.
 */
using StoreMan.Controls;
using StoreMan.Windows;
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
    /// UserMenuPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserMenuPage : Page
    {
        private PageUserControl control;
        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        public int MaxPage = 0;
        PageUserControl.ProcessDelegate d = null;

        /// <summary>
        /// Stays "0" with the parameterless constructor; the string constructor documents "1" for
        /// add and "2" for modify.
        /// </summary>
        private string isTypes = "0";
        private bool hasSearched = false;

        /// <summary>
        /// 默认一个参数构造
        /// </summary>
        public UserMenuPage()
        {
            InitializeComponent();
            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                // pageIndex and MaxPage are still 0 here, so the pager has no page count until the
                // first search sets control.MaxPage.
                control = new PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 带参数构造
        /// </summary>
        /// <param name="isType">1新增，2修改</param>
        public UserMenuPage(string isType)
        {
            InitializeComponent();
            isTypes = isType;

            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                control = new PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
            }
            catch (Exception)
            {

            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers count from 1 within the current page, so they restart at " 1" on every
            // page.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // A new search always queries page 1, so the pager is moved back to 1 to match.
            control.NowPage = 1;
            GetUser(1);
        }

        UserBLL UB = new UserBLL();
        List<User> listUser = new List<User>();
        public void ChengPage(int i)
        {
            pageIndex = i;
            GetUser(i);
        }

        /// <summary>
        /// Loads every matching user in one unpaged call and leaves the pager's page count
        /// unchanged.
        /// </summary>
        private void GetUser()
        {
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();

            MainWindow.LoadingData((obj, args) =>
            {
                listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode);

                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    dataGrid1.ItemsSource = listUser;
                }));

            }, "正在加载,请稍候...");
        }

        private void GetUser(int pageIndex)
        {
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();
            // Set to 0 before the query; SelectlistUser then writes the total page count into it
            // through ref, and the dispatcher callback copies it to the pager.
            MaxPage = 0;

            MainWindow.LoadingData((obj, args) =>
            {
                listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode, pageIndex,pageSize,ref MaxPage);

                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    control.MaxPage = MaxPage;
                    dataGrid1.ItemsSource = listUser;
                    dataGrid1.Items.Refresh();
                }));

            }, "正在加载,请稍候...");
        }

        private void btn_Enable_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no row is selected; otherwise the modal window, owned by the
            // main window, receives the selected user and the mode stored in isTypes.
            User user = dataGrid1.SelectedItem as User;
            if (user != null)
            {
                Windows.SetUserMenuWindow usmw = new Windows.SetUserMenuWindow(user,isTypes);
                usmw.ShowInTaskbar = false;
                usmw.Owner = MainWindow.GetThis();
                usmw.ShowDialog();
            }
        }
    }
}
