/*
 * Looks up organisation records by a code the user enters and lists them in a grid. The search
 * button calls getStoreDate, which reads the service address from the GetStoreURL app setting. It
 * runs the web-service call inside MainWindow.LoadingData's callback and posts the result to the
 * grid through the Dispatcher.
 */
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// StoreDictPage.xaml 的交互逻辑
    /// </summary>
    public partial class StoreDictPage : Page
    {
        WebServiceBLL wsbll = new WebServiceBLL();
        #region DataGrid实现行号显示
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The header shows a 1-based row number, so index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1).ToString();
        }
        #endregion
        public StoreDictPage()
        {
            InitializeComponent();
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            getStoreDate();
        }

        /// <summary>
        /// 从WCS获取业务组织数据
        /// </summary>
        private void getStoreDate()
        {
            string Url = ConfigurationManager.AppSettings["GetStoreURL"];
            ModOrgStruct_Input store_input = new ModOrgStruct_Input();
            List<ModOrgStruct> lstStore = new List<ModOrgStruct>();
            store_input.code = txt_storeCode.Text.Trim();
            // The request type is fixed at "3" for every search.
            store_input.type = "3";
            MainWindow.LoadingData(
                (object obj, EventArgs args) =>
                {
                    // lstStore is local to each search, so every search binds a list of its own.
                    lstStore = wsbll.GetModOrgStruct(Url, store_input);
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        this.dataGrid1.ItemsSource = lstStore;
                    }));
                }, "正在查询,请稍候...");
        }
    }
}
