/*
 * Looks up ERP product codes for the current store by supplier, counter group and typed ERP code.
 * On construction the supplier list is loaded into cbo_supplier with a leading entry that has an
 * empty code and stands for "all". The supplier selection handler rebuilds the counter list from
 * that supplier's operateMode. The search button queries codes using the selected supplier and
 * counter codes. Each load runs its service call inside MainWindow.LoadingData and applies results
 * to controls through the Dispatcher. The lists are fields that are cleared and refilled in place,
 * which is why each binding is followed by Items.Refresh.
 */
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
    /// ErpProductDictPage.xaml 的交互逻辑
    /// </summary>
    public partial class ErpProductDictPage : Page
    {
        private WebServiceBLL wsbll = new WebServiceBLL();

        private List<ModEdErpSupplier> lst_erpSupplier = new List<ModEdErpSupplier>();//供应商
        private List<ModCounter> lst_counter = new List<ModCounter>();//柜组
        private GetWSDate getWs = new GetWSDate();//编码转换数据
        private List<ModErpCode> lst_ErpCode = new List<ModErpCode>();//ERP供应商+柜组+商品编码


        public ErpProductDictPage()
        {
            InitializeComponent();
            setValue();
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            getErpData();
        }

        /// <summary>
        /// 品牌
        /// </summary>
        private void getBrand()
        {
            //取数据的URL
            string postIp = System.Configuration.ConfigurationManager.AppSettings["GetBrandURL"];

            ModBrand_Input brand_input = new ModBrand_Input();
            List<ModBrand_Relust> lstBrand = new List<ModBrand_Relust>();

            // Brands are requested by the store type alone; the brand URL comes from the
            // GetBrandURL app setting.
            brand_input.storeType = FirstLoadLst.StoreType;

            MainWindow.LoadingData((obj, args) =>
            {
                lstBrand = wsbll.GetBrand(postIp, brand_input);

                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    //刷新表数据
                    dataGrid1.ItemsSource = lstBrand;
                }));
            }, "正在查询,请稍候...");
        }

        //初始化数据
        private void setValue()
        {
            try
            {
                // Only suppliers are loaded at start; counters follow from the supplier selection
                // handler, and codes follow from the search button.
                getSupplier();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 供应商
        /// </summary>
        private void getSupplier()
        {
            // After the first load this list is already the combo's ItemsSource, so it is cleared
            // in place; without Clear, each reload would add a second "all" entry and duplicate
            // suppliers.
            lst_erpSupplier.Clear();

            // The empty code marks the "all" choice: the label loop skips it, and getErpData sends
            // its empty code as supplierCode and its empty operateMode as businessTypeSid.
            lst_erpSupplier.Add(new ModEdErpSupplier { code = "", supplierName = "<----全部---->", operateMode = "" });

            MainWindow.LoadingData((obj, args) =>
            {
                lst_erpSupplier.AddRange(getWs.getErpSupplier(FirstLoadLst.StoreCode));

                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    foreach (ModEdErpSupplier mod in lst_erpSupplier)
                    {
                        // For example, code "S01" with name "Shoes" becomes "S01   Shoes" (three
                        // spaces), while the "all" entry keeps its plain label because its code is
                        // empty.
                        if (!mod.code.Equals(""))
                        {
                            mod.supplierName = mod.code + "   " + mod.supplierName;
                        }
                    }

                    cbo_supplier.ItemsSource = lst_erpSupplier;

                    // Index 0 is the "all" entry; Items.Refresh makes the view reread the list,
                    // because List<T> raises no change notifications.
                    cbo_supplier.SelectedIndex = 0;
                    cbo_supplier.Items.Refresh();
                }));
            }, "初始供应商信息,请稍候...");
        }

        //供应商 下拉选择事件
        private void cbo_supSelect_Click(object sender, SelectionChangedEventArgs e)
        {
            // Every selection change rebuilds the counter list for the supplier now selected.
            getCounter();
        }

        #region 初始化查询条件+表数据数据

        /// <summary>
        /// 柜组
        /// </summary>
        private void getCounter()
        {
            try
            {
                lst_counter.Clear();

                // Like the supplier list, the counter list opens with an empty-code "all" entry
                // that the label loop leaves unchanged.
                lst_counter.Add(new ModCounter { code = "", name = "<----全部---->" });

                // The selection is read here, outside the LoadingData delegate; the supplier's
                // operateMode is sent as businessTypeSid.
                ModEdErpSupplier selectSup = cbo_supplier.SelectedItem as ModEdErpSupplier;

                MainWindow.LoadingData((obj, args) =>
                {
                    lst_counter.AddRange(getWs.getCounter(new ModCounter_Input { storeCode = FirstLoadLst.StoreCode, businessTypeSid = selectSup.operateMode }));

                    foreach (ModCounter mod in lst_counter)
                    {
                        if (!mod.code.Equals(""))
                        {
                            // Same labelling as suppliers: code "G01" with name "Food" becomes
                            // "G01   Food".
                            mod.name = mod.code + "   " + mod.name;
                        }
                    }

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        cbo_counter.ItemsSource = lst_counter;

                        cbo_counter.SelectedIndex = 0;
                        cbo_counter.Items.Refresh();
                    }));
                }, "初始化数据,请稍候...");
            }
            catch (Exception)
            {
                
            }
            finally
            {
                // This binds lst_counter as soon as LoadingData returns, whether or not the
                // counters have been added yet; the dispatcher callback binds the same list again
                // and refreshes it once they have.
                cbo_counter.ItemsSource = lst_counter;

                cbo_counter.SelectedIndex = 0;
                cbo_counter.Items.Refresh();
            }
        }

        /// <summary>
        /// ERP供应商+柜组+商品编码
        /// </summary>
        private void getErpData()
        {
            try
            {
                // Selections and text are read before LoadingData, so the delegate works only on
                // these captured values and not on the controls.
                ModEdErpSupplier selectSup = cbo_supplier.SelectedItem as ModEdErpSupplier;
                ModCounter selectCounter = cbo_counter.SelectedItem as ModCounter;
                string erpProdtCode = txt_erpCode.Text.Trim();

                MainWindow.LoadingData((obj, args) =>
                {
                    lst_ErpCode = getWs.getErpCode(new ModErpCode_Input { storeCode = FirstLoadLst.StoreCode
                                                                    , supplierCode = selectSup.code
                                                                    , counterCode = selectCounter.code
                                                                    , erpProductCode = erpProdtCode });

                    foreach (ModErpCode mod in lst_ErpCode)
                    {
                        // erpSkuType codes "0" to "6" each get a Chinese type label; any other
                        // value leaves erpSkuTypeName as the service returned it.
                        switch (mod.erpSkuType)
                        {
                            case "0":
                                mod.erpSkuTypeName = "价格码";
                                break;
                            case "1":
                                mod.erpSkuTypeName = "长期统码";
                                break;
                            case "2":
                                mod.erpSkuTypeName = "促销统码";
                                break;
                            case "3":
                                mod.erpSkuTypeName = "特卖统码";
                                break;
                            case "4":
                                mod.erpSkuTypeName = "扣率码";
                                break;
                            case "5":
                                mod.erpSkuTypeName = "促销扣率码";
                                break;
                            case "6":
                                mod.erpSkuTypeName = "单品码";
                                break;
                        }
                    }

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        //刷新表数据
                        dataGrid1.ItemsSource = lst_ErpCode;
                        // Selecting row 0 highlights the first result after every search.
                        dataGrid1.SelectedIndex = 0;
                        dataGrid1.Items.Refresh();
                    }));
                }, "初始化数据,请稍候...");
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}
