/*
 * A brand lookup page. The search button builds a brand query from the code and name boxes plus
 * the store type and store code held in FirstLoadLst. It then calls WebServiceBLL.GetBrand at the
 * URL from the app settings, inside the callback passed to MainWindow.LoadingData with a waiting
 * message. The callback then posts the result to the grid through the page's Dispatcher. Grid row
 * headers count from 1.
 */
using DataHelper;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Threading;

namespace StoreMan.Pages
{
	public partial class BrandDictPage : Page
	{
        private WebServiceBLL wsbll = new WebServiceBLL();

		public BrandDictPage()
		{
			this.InitializeComponent();
		}

        public void ChengPage(int i)
        {
        }
        /// <summary>
        /// DataGrid中行的自定义序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row's header reads " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        /// <summary>
        /// 查询 品牌维护页面
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            this.getBrand();
        }
        private void getBrand()
        {
            // AppSettings returns null when the GetBrandURL key is absent from the configuration
            // file.
            string postIp = ConfigurationManager.AppSettings["GetBrandURL"];
            ModBrand_Input brand_input = new ModBrand_Input();
            List<StoreModel.ModBrand_Relust> lstBrand = new List<StoreModel.ModBrand_Relust>();
            brand_input.code = this.txt_brandCode.Text.Trim();
            brand_input.storeType = FirstLoadLst.StoreType;
            brand_input.name = this.txt_brandName.Text.Trim();
            brand_input.storeCode = FirstLoadLst.StoreCode;

            // The query runs inside the delegate handed to LoadingData, and the grid is only
            // touched through Dispatcher.BeginInvoke, which queues the ItemsSource assignment on
            // the page's dispatcher thread.
            MainWindow.LoadingData(delegate(object obj, EventArgs args)
            {
                // The closure reassigns the captured lstBrand, so the empty list created above is
                // replaced by the service result before the grid sees it.
                lstBrand = wsbll.GetBrand(postIp, brand_input);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                (ThreadStart)delegate()
                {
                    this.dataGrid1.ItemsSource = lstBrand;
                
                }); 
            }
            , "正在查询,请稍候...");
        }
	}
}
