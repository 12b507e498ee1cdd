/*
 * Searches products through a configured web service, using filters taken from the page controls.
 * It then adds per-product inventory from a second service and shows the result in dataGrid1; the
 * loaded rows can also be exported to an Excel file. Both the search and the export pass their
 * work to MainWindow.LoadingData with a waiting message and hand UI updates back through the
 * page's Dispatcher. listProduct is the shared state: the search replaces it, the inventory step
 * fills in its Inventory values, and the export writes it out.
 */
using DataHelper;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Configuration;
using System.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// singlePriceChangePage.xaml 的交互逻辑
    /// </summary>
    public partial class SinglePriceChangePage : Page
    {
        /// <summary>
        /// Rows of the last search; replaced on each search and read by the inventory step and the
        /// export.
        /// </summary>
        List<ModProduct> listProduct = new List<ModProduct>();
        WebServiceBLL websBll = new WebServiceBLL();
        /// <summary>
        /// One filter object reused by every search; each search overwrites the fields it sends.
        /// </summary>
        ModProduct_Input modPro_inp = new ModProduct_Input();
        ExcelHelper excelHelper = new ExcelHelper();
        /// <summary>
        /// Nothing in this file changes page, so every search asks for page 1.
        /// </summary>
        int page = 1;
        string pageSize = "500";
        public SinglePriceChangePage()
        {
            InitializeComponent();
            try
            {
                List<ModState> lstState = new List<ModState>();
                // The first entry, with an empty code, is the one selected at start.
                lstState.Add(new ModState { stateCode = "", stateName = "<--全部-->" });
                lstState.Add(new ModState { stateCode = "0", stateName = "已上架" });
                lstState.Add(new ModState { stateCode = "1", stateName = "已下架" });
                lstState.Add(new ModState { stateCode = "2", stateName = "待上架" });
                cbo_State.ItemsSource = lstState;
                cbo_State.SelectedIndex = 0;
            }
            catch (Exception ex)
            {

            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Numbers rows from 1 in the row header: index 0 shows " 1" and index 9 shows " 10".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            searchDate();
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void searchDate()
        {
            try
            {
                // The selected values are sent; nothing selected sends an empty filter.
                modPro_inp.brandCode = Convert.ToString(cbo_Brand.SelectedValue);
                modPro_inp.colorCode = txt_colorCode.Text.Trim();
                modPro_inp.counterCode = Convert.ToString(cbo_Counter.SelectedValue);
                modPro_inp.currentPage = page.ToString();
                modPro_inp.erpProductCode = txt_ERPCode.Text.Trim();
                modPro_inp.isPublished = Convert.ToString(cbo_State.SelectedValue);
                modPro_inp.sizeCode = txt_sizeCode.Text.Trim();
                modPro_inp.modelCode = txt_modelCode.Text.Trim();
                modPro_inp.pageSize = pageSize;
                // The handler is handed to LoadingData along with a waiting message; the URL comes
                // from the appSettings key GetSpecialCounterProducts.
                EventHandler<EventArgs> searchProducts = (object obj, EventArgs args) =>
                {
                    string url = ConfigurationManager.AppSettings["GetSpecialCounterProducts"];
                    listProduct = websBll.GetlistProduct(url, modPro_inp);
                    // Grid work goes through the Dispatcher, and GetProStockList runs first inside
                    // it, so the Inventory values are in place before the list is bound.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        GetProStockList();
                        // Each search gives a new list, so the grid shows its rows.
                        dataGrid1.ItemsSource = listProduct;
                    }));
                };
                MainWindow.LoadingData(searchProducts, "正在查询,请稍候...");

            }
            catch (Exception ex)
            {
                MessageWindow msg = new MessageWindow("查询失败!", "提示");
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// 获得库存
        /// </summary>
        private void GetProStockList()
        {
            try
            {
                // The inventory service URL comes from the appSettings key GetInventoryNumbers.
                string url = System.Configuration.ConfigurationManager.AppSettings["GetInventoryNumbers"];
                List<ModChannelInventory_Input> lstStockInp = new List<ModChannelInventory_Input>();
                // With no products, no inventory request is sent.
                if (listProduct.Count > 0)
                {
                    foreach (var item in listProduct)
                    {
                        // One request entry per listed row, keyed by counter, product and sku,
                        // each marked with source "Import".
                        ModChannelInventory_Input pro_inp = new ModChannelInventory_Input();
                        pro_inp.locationId = item.counterCode;
                        pro_inp.supplyProductId = item.productCode;
                        pro_inp.sku = item.skuCode;
                        pro_inp.source = "Import";
                        lstStockInp.Add(pro_inp);
                    }
                    if (lstStockInp.Count > 0)
                    {
                        List<ModChannelInventory> lstStocker = new List<ModChannelInventory>();
                        // Reply entries whose supplyProductId matches no listed product are
                        // ignored, and products missing from the reply keep the Inventory they
                        // came with.
                        lstStocker = websBll.GetlistSumInventory(url, lstStockInp);
                        foreach (var item in lstStocker)
                        {
                            // The reply gives one figure per productCode (it has no sku), so every
                            // listed row of that productCode receives it.
                            foreach (var pro in listProduct.Where(o => o.productCode == item.supplyProductId))
                                pro.Inventory = item.inventory;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed inventory query shows a message but returns normally, so the search
                // rows are still bound afterwards.
                MessageWindow msg = new MessageWindow("库存查询失败!", "提示");
                msg.ShowDialog();
            }
        }

        private void btn_updatePrice_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_expDate_Click(object sender, RoutedEventArgs e)
        {
            // Export does nothing until a search has returned at least one row.
            if (listProduct.Count < 1) return;
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "EXCEL文件|*.xlsx";
            saveFileDialog.FilterIndex = 2;
            saveFileDialog.RestoreDirectory = true;
            // The default name ends in the current time, so repeated exports suggest different
            // file names.
            saveFileDialog.FileName = "商品导出" + System.DateTime.Now.ToString("yyyyMMddhhmmss");
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string fName = saveFileDialog.FileName;
                EventHandler<EventArgs> exportProducts = (obj, args) =>
                {
                    // Runs inside LoadingData and shows the result dialog through the Dispatcher; it
                    // exports whatever listProduct holds when it runs.
                    bool saved = excelHelper.ExportEasyZenmeDexDateExport(fName, listProduct);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                    if (saved)
                    {
                        MessageWindow msg = new MessageWindow("文件保存成功!", "提示", true);
                        msg.ShowDialog();
                    }
                    else
                    {
                        MessageWindow msg = new MessageWindow("文件保存失败!", "提示");
                        msg.ShowDialog();
                    }
                    }));
                };
                MainWindow.LoadingData(exportProducts, "正在导出,请稍候...");
            }
        }
    }
}
