/*
 * Loads a user list for a fixed user code into dataGrid1 when the page is built, and numbers the
 * grid rows. The query runs in a delegate passed to MainWindow.LoadingData, and the grid is filled
 * through the page's Dispatcher.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreMan.Windows;
using StoreMan.Controls;

using StoreManBLL;
using StoreModel;
using System.Threading;

namespace StoreMan.Pages
{
    public partial class PADQXPZPage : Page
    {
        List<User> listUser = new List<User>();
        UserBLL userBll = new UserBLL();

        public PADQXPZPage()
        {
            InitializeComponent();
            GetUser();
        }
        private void GetUser()
        {
            // The code is fixed and the name filter is empty, so every load asks for the same
            // list.
            string userCode = "2102";
            string userName = "";
            MainWindow.LoadingData(delegate
            {
                listUser = userBll.GetlistUser(userCode, userName);
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                    {
                        this.dataGrid1.ItemsSource = listUser;
                        this.dataGrid1.Items.Refresh();
                    });
            }, "正在加载,请稍候...");
        }

        #region//DataGrid列序号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row index 0 gets the header " 1", and index 4 gets " 5".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion

        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
