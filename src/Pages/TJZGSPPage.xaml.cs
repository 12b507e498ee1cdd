/*
 * Searches SKU products by code, color, size spec and name through a web service at the address in
 * the GetSkuProductListURL app setting, and lists them in dataGrid1. The toolbar button opens an
 * empty AddZGSPWindow. Each row's add button opens the same window preloaded with that row's
 * product and owned by the main window. The search runs inside MainWindow.LoadingData and binds
 * results back on the UI thread; the reset button only clears the filter boxes.
 */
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
    /// TJZGSPPage.xaml 的交互逻辑
    /// </summary>
    public partial class TJZGSPPage : Page
    {
        private GetWSDate getWs = new GetWSDate();
        private WebServiceBLL wsbll = new WebServiceBLL();

        /// <summary>
        /// One input object is reused for every search; each search overwrites all four of its
        /// filter properties before the call.
        /// </summary>
        private ModSkuProduct_Input mod_input = new ModSkuProduct_Input();
        private List<ModSkuProduct> lstSkuPro = new List<ModSkuProduct>();

        public TJZGSPPage()
        {
            InitializeComponent();
            // Both GetWSDate lookups run once when the page is built; nothing from them is stored
            // in this page's fields.
            getWs.GetModManagementCategory();
            getWs.getModOrgStruct();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            AddZGSPWindow addZGSP = new AddZGSPWindow();

            addZGSP.ShowDialog();
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            getSkuProductList();
        }

        private void btn_reset_Click(object sender, RoutedEventArgs e)
        {
            // Only the four filter boxes are cleared; the grid keeps its last results until the
            // next search.
            txt_skuProductName.Text = "";
            txt_skuProductCode.Text = "";
            txt_sizeCode.Text = "";
            txt_colorCode.Text = "";
        }

        private void getSkuProductList()
        {
            try
            {
                string postIp = System.Configuration.ConfigurationManager.AppSettings["GetSkuProductListURL"];//获取接口地址

                mod_input.sid = txt_skuProductCode.Text.Trim();//商品编码
                mod_input.colorCode = txt_colorCode.Text.Trim();//颜色
                mod_input.stanCode = txt_sizeCode.Text.Trim();//规格
                mod_input.skuName = txt_skuProductName.Text.Trim();

                MainWindow.LoadingData((obj, args) =>
                {
                    // The list the grid still shows is emptied before the service's new list
                    // replaces the field.
                    lstSkuPro.Clear();
                    lstSkuPro = wsbll.GetlistSKUProduct(postIp, mod_input);

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        //刷新表数据
                        dataGrid1.ItemsSource = lstSkuPro;
                        dataGrid1.Items.Refresh();
                        dataGrid1.SelectedIndex = 0;
                    }));

                }, "正在查询,请稍候...");

            }
            catch (Exception)
            {
                // If starting the search throws, the grid is refreshed against whatever list it
                // already holds.
                dataGrid1.Items.Refresh();
            }
        }

        private void btn_addSkuProduct_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row's button does not select the row itself, so this uses the clicked
                // button's row.
                ModSkuProduct mod = (sender as Button).DataContext as ModSkuProduct;

                // The clicked row's product is passed in, whereas Button_Click_1 uses the
                // parameterless constructor and opens the window without a product.
                StoreMan.Windows.AddZGSPWindow addZGSP = new StoreMan.Windows.AddZGSPWindow(mod);
                addZGSP.ShowInTaskbar = false;
                addZGSP.Owner = MainWindow.GetThis();
                addZGSP.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
    }
}
