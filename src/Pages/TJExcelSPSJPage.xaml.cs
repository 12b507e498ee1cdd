/*
 * Drives a WPF form for entering one new product with its SKUs and barcodes and submitting it
 * through WebServiceBLL.SubmitProduct. The constructor fills the category trees and the
 * dictionary, color, product-type, supplier, brand and counter drop-downs. Choosing a counter sets
 * cbo_isType.Tag, and a counter or supplier change reloads the business pattern and contract list.
 * setVisible then switches fields and grid columns by that Tag and clears every SKU and barcode
 * already entered. SKUs live in skuProps_FZ and barcodes in lstBarcode_FZ, joined by each SKU's
 * guid. Saving runs checkDate, then getDate and getAttr copy the controls, attribute grid and both
 * lists into mainDate before the submit, and failed SKUs are reported back by guid.
 */
using StoreMan.Common;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataHelper;
using System.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// TJExcelSPSJPage.xaml 的交互逻辑
    /// </summary>
    public partial class TJExcelSPSJPage : Page
    {
        /// <summary>
        /// 记录当前工业分类（用于点击其他选项跳转后返回再点击加载品类库AttributeCateGory）
        /// </summary>
        ITreeItemQXModel NowITreeItemQXModel;
        /// <summary>
        /// Unit dictionary loaded by getUnit and bound to cbo_unitl; getDate sends the combo's
        /// display text, not a code, as the unit.
        /// </summary>
        List<ModUnit> lstUnitl = new List<ModUnit>();

        /// <summary>
        /// Service wrapper used here for the dictionaries, suppliers, brands, counters and contract
        /// lookups; getWs below serves the category, color, product-type and attribute loads.
        /// </summary>
        GetWSDate getWsDt = new GetWSDate();

        private List<ModEdErpSupplier> lstErpSupplier = new List<ModEdErpSupplier>();//供应商列表
        /// <summary>
        /// Bound to cbo_supplier after each supplyName is prefixed with its code;
        /// getContractOfNumber reads businessPattern and supplyCode from it, matching on sid.
        /// </summary>
        private List<ModEdErpSupplier_SID> lstErpSupplier_Sid = new List<ModEdErpSupplier_SID>(); //供应商

        // 柜台集合，用于绑定 
        private List<ModCounter> lstCounter = new List<ModCounter>();

        /// <summary>
        /// Counters of the current store that passed the user-counter filter in getBrandAndCounter;
        /// getContractOfNumber looks up the selected counter's shoppeCode here by sid.
        /// </summary>
        private List<ModCounter_SID> lstCounter_Sid = new List<ModCounter_SID>();

        /// <summary>
        /// Receives one business-pattern entry per getContractOfNumber run; only the supplier
        /// handler clears it, so a counter change appends to what is already there.
        /// </summary>
        private List<ModState> lstState = new List<ModState>();
        private List<ModState> lstProcessingType = new List<ModState>(); //加工类型
        private List<ModOrgStruct> lstStores = new List<ModOrgStruct>(); //仓库店铺

        /// <summary>
        /// Submits the assembled mainDate in btn_saveDate_Click.
        /// </summary>
        private WebServiceBLL wsBll = new WebServiceBLL();

        private List<ModState> standardBarCodeType = new List<ModState>(); //标准码类型

        /// <summary>
        /// Bound to cbo_storeBrand with code-prefixed names; getDate sends the selected value as
        /// brandSid.
        /// </summary>
        private List<ModBrand_Relust> lstStoreBrand = new List<ModBrand_Relust>(); //专卖店品牌

        /// <summary>
        /// Attributes of the chosen industrial category; getAttri lays them out in
        /// Grid_AttributeCateGory, and getAttr later reads the values back from those grid cells,
        /// not from this list.
        /// </summary>
        private List<AttributeCateGory> lstAttriCtG = new List<AttributeCateGory>();
        GetWSDate getWs = new GetWSDate();

        /// <summary>
        /// These tax lists can grow: cbo_offerNumber_Click appends a contract's rate when no entry
        /// carries that name.
        /// </summary>
        List<ModUnit> lstUnitl_JXS = new List<ModUnit>(); //可做进项税的税率
        List<ModUnit> lstUnitl_XXS = new List<ModUnit>(); //可做销项税的税率
        List<ModUnit> lstUnitl_XFS = new List<ModUnit>(); //可做消费税的税率
        List<ModUnit> lstIsType = new List<ModUnit>(); //用途

        List<Mod_Product_Counter_date> skuProps = new List<Mod_Product_Counter_date>(); //商品sku信息
        List<Mod_Product_Counter_date_FZ> skuProps_FZ = new List<Mod_Product_Counter_date_FZ>(); //服装sku信息

        /// <summary>
        /// Refilled by getAttr on every save and attached to mainDate.parameters as the same list
        /// object.
        /// </summary>
        List<MainProData_LR_Attr> parameters = new List<MainProData_LR_Attr>();   //参数信息
        /// <summary>
        /// Shop sid resolved in getBrandAndCounter from FirstLoadLst.StoreCode; used as the counter
        /// query's shopSid and later as mainDate.shopCode.
        /// </summary>
        string storeSid = "";
        /// <summary>
        /// Latest contract lookup result; its contractList and erpList feed the offer-number and
        /// ERP-code drop-downs. A lookup that throws keeps the previous object.
        /// </summary>
        ModContractOfNumber modCotOfNub = new ModContractOfNumber();//加载扣率码供应码返回值
        /// <summary>
        /// Holds the selected supplier's sid, since it is matched against ModEdErpSupplier_SID.sid;
        /// it is empty when no supplier or no counter is selected.
        /// </summary>
        string supplierCode = ""; //供应商code
        /// <summary>
        /// Supplier businessPattern code; setVisible treats "2" together with Tag "0" as the case
        /// that shows the ERP code and hides the tax fields.
        /// </summary>
        string operaModeCode = ""; //经营方式code
        string operaModeName = ""; //经营方式名称
        /// <summary>
        /// Holds the selected counter's sid, matched against lstCounter_Sid in getContractOfNumber.
        /// </summary>
        string counterCode = ""; //专柜Code
        //商品色码尺码
        List<ModState> lstProList = new List<ModState>();
        //barcode
        List<Mod_Product_Counter_FZ1_List> lstBarcode = new List<Mod_Product_Counter_FZ1_List>();
        /// <summary>
        /// Barcodes bound to dataGrid1; each carries the guid of the SKU chosen in cbo_proList,
        /// which ties it to a row of skuProps_FZ.
        /// </summary>
        List<Mod_Product_Counter_FZ1_List_FZ> lstBarcode_FZ = new List<Mod_Product_Counter_FZ1_List_FZ>();

        /// <summary>
        /// Payload reused across saves; getDate overwrites its fields and refills its lists each
        /// time before SubmitProduct.
        /// </summary>
        Mod_Product_Counter mainDate = new Mod_Product_Counter(); //商品主档信息

        /// <summary>
        /// Tree selections captured by checkDate and read afterwards by getDate, so checkDate has
        /// to run first.
        /// </summary>
        ITreeItemQXModel selectManage = new ITreeItemQXModel();
        ITreeItemQXModel selectProCate = new ITreeItemQXModel();
        ITreeItemQXModel selectFinalCate = new ITreeItemQXModel();
        public TJExcelSPSJPage()
        {
            InitializeComponent();
            //加载管理分类，区别于combobox，此为层级分类加载
            getWs.GetModManagementCategory();//加载管理分类,保存在全局变量里
            getWs.getModOrgStruct();//加载店铺仓库结构,保存在全局变量里
            trv_productManageCategory.DataContext = new TreeItemTJFLModel(2);
            trv_productFinalCategory.DataContext = new TreeItemTJFLModel(1);
            trv_productIndustrialCategory.DataContext = new TreeItemTJFLModel(0);
            // Each loader below fills its controls inside Dispatcher.BeginInvoke, so the combos
            // are populated only after the constructor has returned, not in call order.
            getUnit();//获取商品各种属性
            setValue();//取上个页面传过来赋值到氛围页面
            getProductColor();//色系
            getProductType();
            // The login user prefills the entry-person field that getDate sends as entryNumber.
            txt_entryNumber.Text = FirstLoadLst.LoginUser;
            // Loaded last; selecting the first supplier and counter can raise their selection
            // handlers when those are attached, which run setVisible and getContractOfNumber.
            getBrandAndCounter();
        }

        #region  加载数据 单位

        /// <summary>
        /// Loads the unit list and six dictionaries: input, output and consumption tax rates,
        /// barcode types, processing types and usage. It binds six combos with their first entry
        /// selected; the usage list is kept for cbo_counter_Click instead of being bound.
        /// </summary>
        private void getUnit()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                    {
                        lstUnitl = getWsDt.getModUnitl(); //单位

                        List<ModUnit> lstUnitl_TMLX = new List<ModUnit>(); //条码类型
                        List<ModUnit> lstUnitl_JGLX = new List<ModUnit>(); //加工类型

                        // Each dictionary is taken from the first element of getModDict's data,
                        // under the member named like the key; tax and usage lists are sorted by
                        // code, barcode and processing types keep service order.
                        lstUnitl_JXS = getWsDt.getModDict("jxs").data[0].jxs.OrderBy(o => o.code).ToList();
                        lstUnitl_XXS = getWsDt.getModDict("xxs").data[0].xxs.OrderBy(o => o.code).ToList();
                        lstUnitl_XFS = getWsDt.getModDict("xfs").data[0].xfs.OrderBy(o => o.code).ToList();
                        lstUnitl_TMLX = getWsDt.getModDict("tmlx").data[0].tmlx;
                        lstUnitl_JGLX = getWsDt.getModDict("jglx").data[0].jglx;
                        lstIsType = getWsDt.getModDict("yt").data[0].yt.OrderBy(o => o.code).ToList();
                        // Controls are only touched inside Dispatcher.BeginInvoke, which queues
                        // the delegate on the page's UI thread; WPF controls throw when accessed
                        // from another thread.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                           delegate()
                           {
                               cbo_processingType.ItemsSource = lstUnitl_JGLX;
                               cbo_processingType.SelectedIndex = 0;

                               cbo_unitl.ItemsSource = lstUnitl;
                               cbo_unitl.SelectedIndex = 0;

                               txt_inputTax.ItemsSource = lstUnitl_JXS;
                               txt_inputTax.SelectedIndex = 0;

                               txt_consumptionTax.ItemsSource = lstUnitl_XFS;
                               txt_consumptionTax.SelectedIndex = 0;

                               txt_outputTax.ItemsSource = lstUnitl_XXS;
                               txt_outputTax.SelectedIndex = 0;

                               cbo_standardBarCodeType.ItemsSource = lstUnitl_TMLX;
                               cbo_standardBarCodeType.SelectedIndex = 0;
                           }));
                    }

                    , "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
                // Exceptions reaching this catch are discarded without a message; the other
                // loaders below handle theirs the same way.
                return;
            }
        }

        #endregion

        #region 商品颜色加载

        /// <summary>
        /// Loads the color-family list through getWs and binds it to cbo_productColor with the
        /// first entry selected; btn_addPro_Click refuses a new SKU while this combo has no
        /// selected value.
        /// </summary>
        private void getProductColor()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                {
                    List<ModProductColor> lstModProductColor = getWs.getProductColor
                      ();

                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                       delegate()
                       {
                           cbo_productColor.ItemsSource = lstModProductColor;

                           cbo_productColor.SelectedIndex = 0;
                           cbo_productColor.Items.Refresh();
                       }));
                }

                    , "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
                return;
            }
        }

        #endregion


        #region 商品类型

        /// <summary>
        /// Loads product types into cbo_productType with the first preselected; checkDate rejects a
        /// save with no selected value and getDate sends it as proTypeSid.
        /// </summary>
        private void getProductType()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                {
                    List<ModProductType> lstModProductType = getWs.getProductType();

                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                       delegate()
                       {
                           cbo_productType.ItemsSource = lstModProductType;

                           cbo_productType.SelectedIndex = 0;
                           cbo_productType.Items.Refresh();
                       }));
                }
                    , "加载商品类型,请稍候..."
                    );
            }
            catch (Exception ex)
            {
                return;
            }
        }

        #endregion


        #region  //取上个页面传过来赋值到氛围页面
        /// <summary>
        /// Shows the store name and binds both grids to the live lists skuProps_FZ and
        /// lstBarcode_FZ; because these are plain lists, every later change to them is followed by
        /// an explicit Items.Refresh.
        /// </summary>
        private void setValue()
        {
            try
            {
                cbo_store.Text = FirstLoadLst.StoreCodeName;
                dataGrid2.ItemsSource = skuProps_FZ;
                dataGrid1.ItemsSource = lstBarcode_FZ;
            }
            catch (Exception ex)
            {

                return;
            }
        }
        #endregion

        #region 获取工业分类下所有的属性

        /// <summary>
        /// Rebuilds Grid_AttributeCateGory for the given category: one label and one input per
        /// attribute, three pairs per row. Each label's Tag holds the attribute code that getAttr
        /// later sends as propSid.
        /// </summary>
        private void getAttri(string productCateGory)
        {
            string url;
            try
            {
                url = System.Configuration.ConfigurationManager.AppSettings["GetAttributeCategory"];

                MainWindow.LoadingData((obj, args) =>
                {
                    lstAttriCtG = getWs.getAttributeCateGory(productCateGory);

                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                       delegate()
                       {
                           // Rows and children are cleared first so a new category does not leave
                           // the previous category's inputs behind for getAttr to collect.
                           Grid_AttributeCateGory.RowDefinitions.Clear();
                           Grid_AttributeCateGory.Children.Clear();
                           for (int i = 0; i < lstAttriCtG.Count; i++)
                           {
                               //创建新行，常规属性分几行全靠这几行代码
                               if (i % 3 == 0)//每行3个，商品常规属性类别太多，显示不下，所以每3个为1行
                               {
                                   // A row is added when i is 0, 3, 6 and so on; seven attributes
                                   // therefore give three rows.
                                   RowDefinition rowNew = new RowDefinition();
                                   rowNew.Height = new GridLength(40);
                                   Grid_AttributeCateGory.RowDefinitions.Add(rowNew);
                               }
                               TextBlock textFeature = new TextBlock();
                               textFeature.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                               textFeature.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                               textFeature.FontSize = 14;
                               textFeature.Text = lstAttriCtG[i].name;
                               textFeature.Tag = lstAttriCtG[i].code;
                               textFeature.Margin = new Thickness(0, 0, 5, 0);
                               Grid_AttributeCateGory.Children.Add(textFeature);
                               // Attribute i goes to row i / 3, label column (i % 3) * 2 and input
                               // column one further right; for i = 4 that is row 1, columns 2 and
                               // 3. getAttr finds the cells by this same layout.
                               Grid.SetRow(textFeature, i / 3);//根据i / 3 赋值给在哪一行 显示
                               Grid.SetColumn(textFeature, i % 3 * 2);

                               // isEnumProp "1" gets a free-text box; any other value gets a combo
                               // over the attribute's attr list.
                               if (lstAttriCtG[i].isEnumProp.Equals("1"))//自定义属性
                               {
                                   TextBox txtFeature = new TextBox();//这对于自定义的属性就没有选项，那么就应该采用一个文本框来显示
                                   txtFeature.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                   txtFeature.FontSize = 14;
                                   txtFeature.Text = "";
                                   txtFeature.Width = 165;
                                   txtFeature.Height = 30;
                                   Grid_AttributeCateGory.Children.Add(txtFeature);
                                   Grid.SetRow(txtFeature, i / 3);
                                   Grid.SetColumn(txtFeature, i % 3 * 2 + 1);
                               }
                               else
                               {
                                   ComboBox comboBox = new ComboBox();
                                   comboBox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                   comboBox.FontSize = 14;
                                   comboBox.ItemsSource = lstAttriCtG[i].attr;
                                   comboBox.DisplayMemberPath = "name";
                                   comboBox.Width = 165;
                                   comboBox.Height = 30;
                                   Grid_AttributeCateGory.Children.Add(comboBox);
                                   Grid.SetRow(comboBox, i / 3);
                                   Grid.SetColumn(comboBox, i % 3 * 2 + 1);
                                   // The combo starts on its first value, so getAttr sends that
                                   // value unless the user picks another.
                                   comboBox.SelectedIndex = 0;
                               }
                           }

                           // The outer grid is 120 high with two or more attribute rows and 80
                           // otherwise; four attributes, for instance, make two rows and height
                           // 120.
                           if (Grid_AttributeCateGory.RowDefinitions.Count > 1)
                           {
                               MainGrid.Height = 120;
                           }
                           else
                           {
                               MainGrid.Height = 80;
                           }
                           for (int i = 0; i < Grid_AttributeCateGory.RowDefinitions.Count; i++)
                           {
                               for (int j = 0; j < 3; j++)
                               {
                                   UIElement labelCell = null;
                                   UIElement valueCell = null;
                                   for (int z = 0; z < Grid_AttributeCateGory.Children.Count; z++)
                                   {
                                       if (Grid.GetRow(Grid_AttributeCateGory.Children[z]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[z]) == j * 2 && null == labelCell)
                                       {
                                           labelCell = Grid_AttributeCateGory.Children[z];
                                       }
                                       if (Grid.GetRow(Grid_AttributeCateGory.Children[z]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[z]) == j * 2 + 1 && null == valueCell)
                                       {
                                           valueCell = Grid_AttributeCateGory.Children[z];
                                       }
                                       if (null != labelCell && null != valueCell)
                                       {
                                           break;
                                       }
                                   }
                                   TextBlock label = labelCell as TextBlock;
                                   TextBox textBox = valueCell as TextBox;
                                   ComboBox comboBox = valueCell as ComboBox;
                               }

                           }
                       }));
                }

                    , "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
                return;
            }

        }

        #endregion

        #region  //行头函数
        /// <summary>
        /// Numbers rows from 1 with a leading space: the row at index 0 shows " 1".
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion


        #region  工业分类 鼠标点击事件

        //工业分类点击加载商品属性
        private void combcategory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The comparison is by reference, so only a different node object triggers a reload;
            // clicking the same node again keeps the attribute values already typed in.
            try
            {
                //此if当点击工业分类后点第二个页面再返回，使用户不用再点击工业分类才能加载商品属性，
                //记录第一次点击工业分类的记录，之后每次只有点击工业分类与第一次点击不同时才会加载属性品类
                if (NowITreeItemQXModel != trv_productIndustrialCategory.SelectedItem as ITreeItemQXModel)
                {
                    NowITreeItemQXModel = trv_productIndustrialCategory.SelectedItem as ITreeItemQXModel;
                    // The lookup returns the same string as the node's Id and only confirms it
                    // exists in FirstLoadLst.ListModProCategory. With no match First throws and no
                    // attributes load, yet NowITreeItemQXModel already holds the new node, so
                    // clicking it again does nothing.
                    string CategoryCode = FirstLoadLst.ListModProCategory.Where(o => o.code == NowITreeItemQXModel.Id).First().code;

                    getAttri(CategoryCode);
                }
            }
            catch (Exception ex)
            {
                return;
            }

        }
        #endregion

        #region 品牌，专厂

        /// <summary>
        /// Loads the store's suppliers, the brands for the store type and the store's counters,
        /// keeps counters matching the user's counters of type "01", prefixes codes onto display
        /// names and binds the three combos with the first entry selected.
        /// </summary>
        private void getBrandAndCounter()
        {
            try
            {
                // Cleared before the load so a repeated call does not append to earlier counters.
                lstCounter_Sid.Clear();

                MainWindow.LoadingData((obj, args) =>
                {

                    lstErpSupplier_Sid = getWsDt.getErpSupplierSID(FirstLoadLst.StoreCode); //供应商
                    // Resolves the shop sid by store code; First throws if the store code is not
                    // in FirstLoadLst.lstStore_Sid.
                    storeSid = FirstLoadLst.lstStore_Sid.Where(o => o.organizationCode == FirstLoadLst.StoreCode).First().sid;//店铺sid
                    lstStoreBrand = getWsDt.getBrand(FirstLoadLst.StoreType, "", ""); //专卖店品牌
                    foreach (ModBrand_Relust m in lstStoreBrand)
                    {
                        // Names are rewritten in place as code, two spaces, name; a brand with
                        // code B01 and name X is shown as "B01  X".
                        m.name = m.code + "  " + m.name;
                    }

                    ModCounter_Input_SID counterInput = new ModCounter_Input_SID();
                    // Only the first page of up to 1000 counters is requested.
                    counterInput.pageSize = 1000;
                    counterInput.currentPage = 1;
                    counterInput.shopSid = storeSid;
                    List<ModCounter_SID> counters = getWsDt.getCounter(counterInput);
                    //过滤掉租赁专柜
                    foreach (var item in FirstLoadLst.LstUserCounter.Where(o => o.counterType.Equals("01")).ToList())
                    {
                        // A user counter with no match among the returned counters is skipped; a
                        // match adds the first returned counter with that shoppeCode.
                        if (counters.Where(o => o.shoppeCode.Equals(item.counterCode)).Count() > 0) {
                            lstCounter_Sid.Add(counters.Where(o => o.shoppeCode.Equals(item.counterCode)).First());
                        }
                    }

                    foreach (ModEdErpSupplier_SID m in lstErpSupplier_Sid)
                    {
                        m.supplyName = m.supplyCode + "  " + m.supplyName;
                    }
                    foreach (ModCounter_SID m in lstCounter_Sid)
                    {
                        m.shoppeName = m.shoppeCode + "  " + m.shoppeName;
                    }

                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                    delegate()
                    {
                        cbo_supplier.ItemsSource = lstErpSupplier_Sid;
                        cbo_supplier.Items.Refresh();
                        cbo_storeBrand.ItemsSource = lstStoreBrand;
                        cbo_storeBrand.Items.Refresh();
                        cbo_counter.ItemsSource = lstCounter_Sid;
                        cbo_counter.Items.Refresh();

                        // Selecting index 0 after each ItemsSource assignment can raise the
                        // supplier and counter selection handlers, which load the contract data
                        // for that first pair.
                        cbo_supplier.SelectedIndex = 0;
                        cbo_storeBrand.SelectedIndex = 0;
                        cbo_counter.SelectedIndex = 0;
                    }));
                }, "正在查询数据,请稍候...");


            }
            catch (Exception e)
            {
                return;
            }
        }
        #endregion

        #region 仓库选择之后事件

        private void cbo_storeChange_Click(object sender, SelectionChangedEventArgs e)
        {

        }
        #endregion

        #region 专柜选择之后事件

        /// <summary>
        /// Derives the usage type from the chosen counter: cbo_isType.Tag gets the counter's
        /// industryConditionSid and its text the matching name from lstIsType. The rest of the page
        /// branches on that Tag.
        /// </summary>
        private void cbo_counter_Click(object sender, SelectionChangedEventArgs e)
        {
            // Blanked first; if the name lookup below finds no matching code, First throws and the
            // catch leaves the Tag holding the new sid but the text empty.
            cbo_isType.Text = "";
            cbo_isType.Tag = "";
            try
            {
                ModCounter_SID selectCounter = cbo_counter.SelectedItem as ModCounter_SID;
                if (selectCounter != null)
                {
                    cbo_isType.Tag = selectCounter.industryConditionSid;
                    cbo_isType.Text = lstIsType.Where(o => o.code == selectCounter.industryConditionSid).First().name;
                }
                else
                {
                    cbo_isType.Tag = "";
                    cbo_isType.Text = "";
                }

            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs whether or not the lookup succeeded: setVisible applies the new Tag and
                // clears entered SKUs and barcodes, then getContractOfNumber reloads contract data
                // for the new counter.
                setVisible();
                getContractOfNumber();
            }
        }
        #endregion

        #region 供应商选择之后事件

        private void cbo_supplierChange_Click(object sender, SelectionChangedEventArgs e)
        {
            // Resets everything derived from the previous supplier before reloading; the
            // null-conditional calls cover modCotOfNub or its lists being null, for example after
            // a lookup that returned null.
            operaModeCode = "";
            lstState.Clear();
            operaModeName = "";
            counterCode = "";
            modCotOfNub?.contractList?.Clear();
            modCotOfNub?.erpList?.Clear();
            getContractOfNumber();//根据供应商加载要约号
        }
        #endregion

        #region 用途选择之后事件
        private void txt_isType_Changed(object sender, TextChangedEventArgs e)
        {
            try
            {
                setVisible();
            }
            catch (Exception ex)
            {

            }
            skuProps.Clear();
            skuProps_FZ.Clear();
            dataGrid2.Items.Refresh();
        }


        #endregion

        #region 要约号 扣率码加载
        /// <summary>
        /// Looks up the supplier's businessPattern, turns it into a display name and fetches the
        /// contract and ERP-code lists for store, supplier code, pattern and counter code. The
        /// result fills cbo_offerNumber and cbo_erpProductCode, then setVisible runs, clearing
        /// entered SKUs and barcodes.
        /// </summary>
        private void getContractOfNumber()
        {
            try
            {
                // SelectedValue is null when nothing is selected, so ToString throws; the catch
                // then blanks both codes, even if only one combo was empty.
                counterCode = cbo_counter.SelectedValue.ToString();
                supplierCode = cbo_supplier.SelectedValue.ToString();
            }
            catch (Exception ex)
            {
                counterCode = "";
                supplierCode = "";
            }
            MainWindow.LoadingData((obj, args) =>
            {
                try
                {
                    // With a blank or unknown supplier sid First throws; the catch skips the rest,
                    // and the finally still updates the controls with whatever operaModeName and
                    // modCotOfNub already hold.
                    operaModeCode = lstErpSupplier_Sid.Where(o => o.sid == supplierCode).First().businessPattern;
                    // Codes outside "0" to "4" leave operaModeName at its previous value.
                    switch (operaModeCode)
                    {
                        case "0":
                            operaModeName = "经销";
                            break;
                        case "1":
                            operaModeName = "代销";
                            break;
                        case "2":
                            operaModeName = "联营";
                            break;
                        case "3":
                            operaModeName = "平台服务";
                            break;
                        case "4":
                            operaModeName = "租赁";
                            break;

                    }


                    lstState.Add(new ModState()//供应商名称加到管理方下拉列表
                    {
                        stateCode = operaModeCode,
                        stateName = operaModeName
                    });


                    // The service gets the supplier's supplyCode and the counter's shoppeCode,
                    // both found by sid; a counter sid missing from lstCounter_Sid throws and
                    // leaves modCotOfNub unchanged.
                    modCotOfNub = getWsDt.getContractOfNumber(new ModContractOfNumber_Input
                    {
                        storeCode = FirstLoadLst.StoreCode,
                        supplyCode = lstErpSupplier_Sid.Where(o => o.sid == supplierCode).First().supplyCode,
                        manageType = operaModeCode,
                        shoppeCode = lstCounter_Sid.Where(o => o.sid.Equals(counterCode)).First().shoppeCode
                    });
                }
                catch (Exception)
                {

                }
                finally
                {
                    // Runs in every case so the type text and drop-downs are redrawn; a null
                    // result keeps the drop-downs' previous sources.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                    delegate()
                    {
                        txt_modelType.Text = operaModeName;
                        if (modCotOfNub != null)
                        {
                            cbo_offerNumber.ItemsSource = modCotOfNub.contractList;
                            cbo_offerNumber.SelectedIndex = 0;
                            cbo_erpProductCode.ItemsSource = modCotOfNub.erpList;
                            cbo_erpProductCode.SelectedIndex = 0;
                        }
                        cbo_offerNumber.Items.Refresh();
                        cbo_erpProductCode.Items.Refresh();

                        // Called after the type text is set because setVisible applies its tax/ERP
                        // switch only when txt_modelType is non-empty; it also empties all SKU and
                        // barcode lists.
                        setVisible();
                    }));

                }
            }, "正在上传及保存,请稍候...");
        }
        #endregion

        #region

        /// <summary>
        /// Applies the chosen contract: shows its manageType as the business-pattern name and
        /// selects its input and output tax rates, adding a rate to its list when absent. The
        /// consumption tax is only reset to "0".
        /// </summary>
        private void cbo_offerNumber_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The three tax texts are reset first so a null selection leaves them at "0".
                txt_inputTax.Text = "0";
                txt_consumptionTax.Text = "0";
                txt_outputTax.Text = "0";
                ModContractOfNumber_List contract = cbo_offerNumber.SelectedItem as ModContractOfNumber_List;
                if (contract != null)
                {
                    if (contract.manageType != null)
                    {
                        // manageType is trimmed before matching; codes outside "0" to "4" keep the
                        // text set by getContractOfNumber.
                        switch (contract.manageType.Trim())
                        {
                            case "0":
                                txt_modelType.Text = "经销";
                                break;
                            case "1":
                                txt_modelType.Text = "代销";
                                break;
                            case "2":
                                txt_modelType.Text = "联营";
                                break;
                            case "3":
                                txt_modelType.Text = "平台服务";
                                break;
                            case "4":
                                txt_modelType.Text = "租赁";
                                break;
                        }
                    }

                    //如果系统中没有 这个进项税则添加一个
                    if (lstUnitl_JXS.Where(o => o.name == contract.inputTax).ToList().Count < 1)
                    {
                        // The added entry uses the rate as both code and name; a contract input
                        // tax of "9" absent from the dictionary is appended and then selected by
                        // the loop below. Added rates remain for later contracts.
                        lstUnitl_JXS.Add(new ModUnit { code = contract.inputTax, sid = "", name = contract.inputTax });
                    }
                    // Refresh makes the combo show any appended entry before SelectedIndex points
                    // at it.
                    txt_inputTax.Items.Refresh();
                    // Selects the first entry whose name equals the contract's rate.
                    for (int i = 0; i < lstUnitl_JXS.Count; i++)
                    {
                        if (lstUnitl_JXS[i].name.Equals(contract.inputTax))
                        {
                            txt_inputTax.SelectedIndex = i; break;
                        }
                    }

                    // Same add-then-select steps for the output tax.
                    if (lstUnitl_XXS.Where(o => o.name == contract.outputTax).ToList().Count < 1)
                    {
                        lstUnitl_XXS.Add(new ModUnit { code = contract.outputTax, sid = "", name = contract.outputTax });
                    }
                    txt_outputTax.Items.Refresh();
                    for (int i = 0; i < lstUnitl_XXS.Count; i++)
                    {
                        if (lstUnitl_XXS[i].name.Equals(contract.outputTax))
                        {
                            txt_outputTax.SelectedIndex = i; break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {

            }
        }
        #endregion

        #region 全局方法

        //根据条件隐藏相关区域
        private void setVisible()
        {
            // Switches the form between the Tag "0" layout (style and model number shown, main
            // attribute and the 特性 column hidden) and the other layout (main attribute shown, 色码
            // and 货号 columns hidden), then the tax/ERP layout, and finally clears all entered
            // SKUs, barcodes and the SKU drop-down.
            try
            {
                // Cleared on every call because these inputs mean something different under each
                // usage type.
                txt_mainAttribute.Text = "";
                txt_productNum.Text = "";
                txt_modelNum.Text = "";
                // A Tag of "" (no counter) takes the other layout; a null Tag throws into the
                // catch, skipping the layout switch while the clearing at the end still runs.
                if (cbo_isType.Tag.Equals("0"))//经验品
                {
                    lbl_productNum.Visibility = System.Windows.Visibility.Visible;
                    txt_productNum.Visibility = System.Windows.Visibility.Visible;
                    lbl_mainAttribute.Visibility = System.Windows.Visibility.Hidden;
                    txt_mainAttribute.Visibility = System.Windows.Visibility.Hidden;
                    lbl_modelNum.Visibility = System.Windows.Visibility.Visible;
                    txt_modelNum.Visibility = System.Windows.Visibility.Visible;
                    lbl_featuresOrColor.Text = "色码";
                    // Every column is shown first and the unwanted one hidden again, so columns
                    // hidden by the other layout come back; columns are found by header text.
                    for (int i = 0; i < dataGrid2.Columns.Count; i++)
                    {
                        dataGrid2.Columns[i].Visibility = System.Windows.Visibility.Visible;
                        if (dataGrid2.Columns[i].Header.ToString().Equals("特性")) {
                            dataGrid2.Columns[i].Visibility = System.Windows.Visibility.Hidden;
                        }

                    }
                }
                else//非经验品
                {
                    lbl_productNum.Visibility = System.Windows.Visibility.Hidden;
                    txt_productNum.Visibility = System.Windows.Visibility.Hidden;
                    lbl_mainAttribute.Visibility = System.Windows.Visibility.Visible;
                    txt_mainAttribute.Visibility = System.Windows.Visibility.Visible;
                    lbl_modelNum.Visibility = System.Windows.Visibility.Hidden;
                    txt_modelNum.Visibility = System.Windows.Visibility.Hidden;
                    lbl_featuresOrColor.Text = "特性";
                    for (int i = 0; i < dataGrid2.Columns.Count; i++)
                    {
                        dataGrid2.Columns[i].Visibility = System.Windows.Visibility.Visible;
                        if (dataGrid2.Columns[i].Header.ToString().Equals("色码")) {
                            dataGrid2.Columns[i].Visibility = System.Windows.Visibility.Hidden;
                        }
                        if (dataGrid2.Columns[i].Header.ToString().Equals("货号"))
                        {
                            dataGrid2.Columns[i].Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                }
                // The tax/ERP switch applies only once a business-pattern name is shown; before
                // that the tax fields keep their current visibility.
                if (!txt_modelType.Text.Trim().Equals(""))
                {
                    // Pattern "2" with Tag "0" shows the ERP-code combo and hides and empties the
                    // three tax fields, so getDate then sends empty tax strings.
                    if (operaModeCode.Equals("2") && cbo_isType.Tag.Equals("0"))//联营+用途经验品
                    {
                        txt_erpName.Text = "扣率码";
                        txt_erpName.Visibility = System.Windows.Visibility.Visible;
                        cbo_erpProductCode.Visibility = System.Windows.Visibility.Visible;

                        txt_inputTax.Visibility = System.Windows.Visibility.Hidden;
                        txt_inputTax.Text = "";
                        txt_consumptionTax.Visibility = System.Windows.Visibility.Hidden;//消费税
                        txt_consumptionTax.Text = "";
                        txt_outputTax.Visibility = System.Windows.Visibility.Hidden;
                        txt_outputTax.Text = "";
                        lbl_inputTax.Visibility = System.Windows.Visibility.Hidden;
                        lbl_consumptionTax.Visibility = System.Windows.Visibility.Hidden;
                        lbl_outputTax.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        txt_erpName.Visibility = System.Windows.Visibility.Hidden;
                        cbo_erpProductCode.Visibility = System.Windows.Visibility.Hidden;
                        txt_inputTax.Visibility = System.Windows.Visibility.Visible;
                        txt_consumptionTax.Visibility = System.Windows.Visibility.Visible;//消费税
                        txt_outputTax.Visibility = System.Windows.Visibility.Visible;
                        lbl_inputTax.Visibility = System.Windows.Visibility.Visible;
                        lbl_consumptionTax.Visibility = System.Windows.Visibility.Visible;
                        lbl_outputTax.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {

            }
            //清空列表
            skuProps.Clear();
            // This clearing sits outside the try so it runs even when the layout switch throws;
            // both grids and the SKU combo are refreshed because their sources were just emptied.
            skuProps_FZ.Clear();
            lstProList.Clear();
            lstBarcode_FZ.Clear();
            dataGrid2.Items.Refresh();
            dataGrid1.Items.Refresh();
            cbo_proList.Items.Refresh();
        }

        #endregion

        #region 新增sku
        //新增服装sku
        private void btn_addPro_Click(object sender, RoutedEventArgs e)
        {
            // Checks the required inputs in order and reports only the first gap: color/feature
            // text, size, tag price, sale price, stock, then a selected color family.
            if (txt_featuresOrColor.Text.Trim() == "")
            {
                new MessageWindow("色码或特性不能为空!", "提示").ShowDialog();
            }
            else if (txt_sizeCode.Text.Trim() == "")
            {
                new MessageWindow("尺码信息不能为空!", "提示").ShowDialog();
            }
            else if (txt_marketPrice.Text.Trim() == "")
            {
                new MessageWindow("吊牌价信息不能为空!", "提示").ShowDialog();
            }
            else if (txt_price.Text.Trim() == "")
            {
                new MessageWindow("销售价信息不能为空!", "提示").ShowDialog();
            }
            else if (txt_inventory.Text.Trim() == "")
            {
                new MessageWindow("库存数信息不能为空!", "提示").ShowDialog();
            }
            else if (cbo_productColor.SelectedValue == null)
            {
                new MessageWindow("色系不能为空!", "提示").ShowDialog();
            }
            else
            {
                //判断销售价和吊牌价大小
                decimal market = new decimal();
                decimal sellingPrice = new decimal();
                // Unparsable prices become 0 through TryParse: a tag price "abc" with sale price
                // 50 compares 50 > 0 and is refused, while two unparsable prices compare 0 > 0 and
                // pass. The raw texts, not the parsed values, are stored.
                decimal.TryParse(txt_marketPrice.Text.Trim(), out market);
                decimal.TryParse(txt_price.Text.Trim(), out sellingPrice);
                if (sellingPrice > market)
                {
                    new MessageWindow("销售价不能大于吊牌价!", "提示").ShowDialog();
                    return;
                }
                // Tag "1" identifies an SKU by color family, feature and size; any other Tag takes
                // the color-code path below.
                if (cbo_isType.Tag.Equals("1"))//非经验品
                {
                    List<Mod_Product_Counter_date_FZ> sameSkus = skuProps_FZ.Where(o => o.proColor == cbo_productColor.SelectedValue.ToString()
                                          && o.features == txt_featuresOrColor.Text.Trim() &&
                                          o.sizeCode == txt_sizeCode.Text.Trim()).ToList();
                    // A duplicate only shows a message; the inputs are still cleared further down.
                    if (sameSkus.Count < 1)
                    {
                        skuProps_FZ.Add(new Mod_Product_Counter_date_FZ
                        {
                            proColor = cbo_productColor.SelectedValue.ToString(),
                            features = txt_featuresOrColor.Text.Trim(),
                            proColorName = cbo_productColor.Text,
                            sizeCode = txt_sizeCode.Text.Trim(),
                            isChecked = false,
                            guid = Guid.NewGuid().ToString(),
                            marketPrice = txt_marketPrice.Text.Trim(),
                            salePrice = txt_price.Text.Trim(),
                            inventory = txt_inventory.Text.Trim()
                        });
                    }
                    else
                    {
                        new MessageWindow("此商品信息已存在!", "提示").ShowDialog();
                    }
                }
                else
                {
                    //多加一个颜色判断如果颜色码不一样允许加入，如果一样不允许
                    List<Mod_Product_Counter_date_FZ> proNameCheck = skuProps_FZ.Where(O => O.proColor == cbo_productColor.SelectedValue.ToString()).ToList();
                    // Color family and color code must stay paired one to one. If the family is
                    // already used, the typed code must be one already used with it: with family A
                    // holding code 01, adding A with 02 is refused here.
                    if (proNameCheck.Count > 0)
                    {
                        proNameCheck = proNameCheck.Where(O => O.colorCode == txt_featuresOrColor.Text.Trim()).ToList();
                        if (!(proNameCheck.Count > 0)) {
                            new MessageWindow("此商品信息不允许添加!", "提示").ShowDialog();
                            return;
                        }
                    }
                    // The reverse check: a code already used must belong to the same family, so
                    // adding family B with code 01 is refused.
                    proNameCheck = skuProps_FZ.Where(O => O.colorCode == txt_featuresOrColor.Text.Trim()).ToList();
                    if (proNameCheck.Count > 0)
                    {
                        proNameCheck = proNameCheck.Where(O => O.proColor == cbo_productColor.SelectedValue.ToString()).ToList();
                        if (!(proNameCheck.Count > 0)) {
                            new MessageWindow("此商品信息不允许添加!", "提示").ShowDialog();
                            return;
                        }
                    }

                    // Within an allowed pair, color family, color code and size together must be
                    // unique.
                    List<Mod_Product_Counter_date_FZ> sameSkus = skuProps_FZ.Where(o => o.proColor == cbo_productColor.SelectedValue.ToString()
                                          && o.colorCode == txt_featuresOrColor.Text.Trim() &&
                                          o.sizeCode == txt_sizeCode.Text.Trim()
                                          ).ToList();
                    if (sameSkus.Count < 1)
                    {
                        // colorName is stored as the same typed text as colorCode; modelNum comes
                        // from txt_modelNum, which only the Tag "0" layout shows.
                        skuProps_FZ.Add(new Mod_Product_Counter_date_FZ
                        {
                            proColor = cbo_productColor.SelectedValue.ToString(),
                            proColorName = cbo_productColor.Text,
                            colorCode = txt_featuresOrColor.Text.Trim(),
                            colorName = txt_featuresOrColor.Text.Trim(),
                            sizeCode = txt_sizeCode.Text.Trim(),
                            isChecked = false,
                            guid = Guid.NewGuid().ToString(),
                            marketPrice = txt_marketPrice.Text.Trim(),
                            salePrice = txt_price.Text.Trim(),
                            inventory = txt_inventory.Text.Trim(),
                            modelNum=txt_modelNum.Text.Trim()
                        });
                    }
                    else
                    {
                        new MessageWindow("此商品信息已存在!", "提示").ShowDialog();
                    }

                }
                // Color/feature and size are cleared after every attempt that reaches here,
                // duplicates included; prices and stock stay for the next SKU.
                txt_featuresOrColor.Text = "";
                txt_sizeCode.Text = "";
                dataGrid2.Items.Refresh();

                //整理商品下拉列表
                setProList();

            }
        }


        #endregion

        #region 商品下拉列表整理

        /// <summary>
        /// Rebuilds the SKU drop-down from skuProps_FZ: each entry's stateCode is the SKU guid that
        /// btn_add_Click stores on a new barcode, and the label shows the color code for Tag "0"
        /// and the feature otherwise.
        /// </summary>
        private void setProList()
        {
            try
            {
                lstProList.Clear();
                //经验品
                if (cbo_isType.Tag.Equals("0"))
                {

                    foreach (Mod_Product_Counter_date_FZ o in skuProps_FZ)
                    {
                        lstProList.Add(new ModState()
                        {
                            stateCode = o.guid,
                            stateName = " 色系：" + o.proColorName + "--色码：" + o.colorName + "--规格：" + o.sizeCode
                        });
                    }
                }
                else
                {
                    foreach (Mod_Product_Counter_date_FZ o in skuProps_FZ)
                    {
                        lstProList.Add(new ModState()
                        {
                            stateCode = o.guid,
                            stateName = " 色系：" + o.proColorName + "--特性：" + o.features + "--规格：" + o.sizeCode
                        });
                    }
                }
                cbo_proList.ItemsSource = lstProList;
                // The first SKU is preselected so a barcode can be added without picking one.
                cbo_proList.SelectedIndex = 0;
            }
            catch (Exception E)
            {

            }
            // Refresh runs outside the try so the combo redraws even after an exception.
            cbo_proList.Items.Refresh();
        }

        #endregion

        #region  删除sku
        //删除服装sku
        private void btn_detPro_Click(object sender, RoutedEventArgs e)
        {
            // Checked SKUs are copied with ToList before removal, since removing from skuProps_FZ
            // while enumerating a query over it would throw. Barcodes sharing a removed SKU's guid
            // are removed too, so no barcode points at a missing SKU.
            List<Mod_Product_Counter_date_FZ> proList = skuProps_FZ.Where(o => o.isChecked == true).ToList();
            foreach (Mod_Product_Counter_date_FZ p in proList)
            {
                skuProps_FZ.Remove(p);
                lstBarcode_FZ.RemoveAll(o => o.guid == p.guid);
            }
            dataGrid2.Items.Refresh();
            dataGrid1.Items.Refresh();
            // The drop-down is rebuilt so removed SKUs can no longer be picked for barcodes.
            setProList();

        }
        #endregion

        #region 勾选delete


        //全选
        private void chk_checked_Click(object sender, RoutedEventArgs e)
        {
            // Sets every SKU's isChecked from the header box; Refresh makes the grid redraw its
            // rows with the new flags.
            if (btn_checked.IsChecked == true)
            {
                foreach (Mod_Product_Counter_date_FZ o in skuProps_FZ)
                {
                    o.isChecked = true;
                }
            }
            else
            {
                foreach (Mod_Product_Counter_date_FZ o in skuProps_FZ)
                {
                    o.isChecked = false;
                }
            }
            dataGrid2.Items.Refresh();
        }

        //列点击
        private void chk_columnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Copies a row checkbox's state to its SKU; a sender that is not a CheckBox, or a
                // row of another type, raises NullReferenceException, which the catch ignores.
                Mod_Product_Counter_date_FZ select = (sender as CheckBox).DataContext as Mod_Product_Counter_date_FZ;
                select.isChecked = (sender as CheckBox).IsChecked == true;
            }
            catch (Exception ex)
            {

            }

        }



        #endregion

        #region 条码勾选

        //全选
        private void chk_select_Click(object sender, RoutedEventArgs e)
        {
            // Same select-all as for SKUs, applied to lstBarcode_FZ and dataGrid1.
            if (btn_brChecked.IsChecked == true)
            {
                foreach (Mod_Product_Counter_FZ1_List_FZ o in lstBarcode_FZ)
                {
                    o.isChecked = true;
                }
            }
            else
            {
                foreach (Mod_Product_Counter_FZ1_List_FZ o in lstBarcode_FZ)
                {
                    o.isChecked = false;
                }
            }
            dataGrid1.Items.Refresh();
        }

        //列点击
        private void chk_brColumnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same write-back as for SKU rows, applied to a barcode row's checkbox.
                Mod_Product_Counter_FZ1_List_FZ select = (sender as CheckBox).DataContext as Mod_Product_Counter_FZ1_List_FZ;
                select.isChecked = (sender as CheckBox).IsChecked == true;
            }
            catch (Exception ex)
            {

            }
        }

        #endregion

        #region 添加barcode

        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            string proCode;
            string proName;
            try
            {
                // A barcode always belongs to an SKU, so at least one SKU must exist first.
                if (skuProps_FZ.Count < 1)
                {
                    new MessageWindow("请先添加单品信息!", "提示").ShowDialog();
                    return;
                }
                // With no SKU selected SelectedValue is null and ToString throws, which ends in
                // the generic failure message.
                proCode = cbo_proList.SelectedValue.ToString(); ;
                proName = cbo_proList.Text.ToString(); ;

                if (txt_standardBarCode.Text.Trim().Equals(""))
                {
                    new MessageWindow("条码编码不能为空!", "提示").ShowDialog();
                    return;
                }
                if (txt_placeOfOrigin.Text.Trim().Equals(""))
                {
                    new MessageWindow("产地不能为空!", "提示").ShowDialog();
                    return;
                }

                // Barcode text must be unique across all SKUs, not only the selected one.
                List<Mod_Product_Counter_FZ1_List_FZ> sameBarcodes = lstBarcode_FZ.Where(o => o.barcode == txt_standardBarCode.Text.Trim()).ToList();
                if (sameBarcodes.Count < 1)
                {
                    // type comes from the barcode-type combo's value and guid from the selected
                    // SKU; a null barcode-type value also ends in the failure message.
                    lstBarcode_FZ.Add(new Mod_Product_Counter_FZ1_List_FZ
                    {
                        type = cbo_standardBarCodeType.SelectedValue.ToString().Trim(),
                        typeName = cbo_standardBarCodeType.Text,
                        barcode = txt_standardBarCode.Text.Trim(),
                        originLand = txt_placeOfOrigin.Text.Trim(),
                        isChecked = false,
                        guidName = proName,
                        guid = proCode
                    });
                    dataGrid1.Items.Refresh();
                }
                else
                {
                    new MessageWindow("此条码已添加，不能重复添加!", "提示").ShowDialog();
                }
            }
            catch (Exception ex)
            {
                new MessageWindow("条码添加失败!", "提示").ShowDialog();
            }

        }

        #endregion

        #region 删除barcode
        private void btn_detBarcode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked barcodes are copied with ToList before removal so the list is not
                // changed while the query enumerates it.
                List<Mod_Product_Counter_FZ1_List_FZ> checkedBarcodes = lstBarcode_FZ.Where(o => o.isChecked == true).ToList();
                foreach (Mod_Product_Counter_FZ1_List_FZ p in checkedBarcodes)
                {
                    lstBarcode_FZ.Remove(p);
                }

                dataGrid1.Items.Refresh();
            }
            catch (Exception ex)
            {
                // Failures are only logged with the login user; nothing is shown on screen.
                LogHelper.WriteLog(typeof(TJExcelSPSJPage), "删除条码失败： 操作人" + FirstLoadLst.LoginUser);
            }
        }
        #endregion

        #region 数据抓取

        /// <summary>
        /// 插入商品数据到服务器数据库方法
        /// </summary>
        private void btn_saveDate_Click(object sender, RoutedEventArgs e)
        {
            // checkDate shows its own message on failure, so a false result just ends the click.
            if (checkDate())
            {//基本数据通过验证进行后续处理
                //验证成功，抓取所有数据放到model准备插入数据
                getDate();
                // getDate above reads every control before the submit starts; result is filled by
                // SubmitProduct through ref and read once the call returns.
                Mod_Product_Counter_Result result = new Mod_Product_Counter_Result();
                Mod_Product_Counter_FZ saveDate = new Mod_Product_Counter_FZ();
                // A fresh ID per click, with the login user as creator.
                saveDate.ID = Guid.NewGuid().ToString();
                saveDate.createUser = FirstLoadLst.LoginUser;
                // The usage type is captured now because the failure message below formats each
                // SKU by it.
                string isType = cbo_isType.Tag.ToString();
                MainWindow.LoadingData((obj, args) =>
                {
                    //插入商品主档信息
                    bool success;
                    // On a false return, result.data holds per-SKU states matched back to
                    // skuProps_FZ by guid.
                    success = wsBll.SubmitProduct(mainDate, ref result, saveDate);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
                    delegate()
                    {
                        if (!success)
                        {
                            StringBuilder sbMes = new StringBuilder();
                            // Only entries with state false are reported; each is traced to its
                            // SKU by guid, and First throws if the guid is not in skuProps_FZ.
                            List<Mod_Product_Counter_Result_data> failList = result.data.Where(o => o.state.Equals(false)).ToList();
                            foreach (var item in failList)
                            {
                                var sku = skuProps_FZ.Where(o => o.guid == item.guid).First();
                                if (isType.Equals("1"))
                                {
                                    sbMes.AppendFormat(" 色系：{0},特性：{1}，规格：{2} 信息添加失败，原因:{3}。 \r\n", sku.proColorName, sku.colorCode, sku.features, item.resMessage);
                                }
                                else
                                {
                                    sbMes.AppendFormat(" 色系：{0},色码：{1}，规格：{2} 信息添加失败，原因:{3}。 \r\n", sku.proColorName, sku.colorCode, sku.sizeCode, item.resMessage);
                                }
                            }
                            // With no failed entries no message appears, even though the submit
                            // returned false.
                            if (failList.Count > 0)
                            {
                                new MessageWindow("数据提交失败，请重新提交!\r\n失败原因：" + sbMes.ToString(), "提示").ShowDialog();
                            }
                        }
                        else
                        {
                            new MessageWindow("数据提交成功!", "提示", true).ShowDialog();
                        }

                    }));
                }, "正在上传及保存,请稍候...");
            }
        }

        /// <summary>
        /// 验证商品数据是否完整
        /// </summary>
        /// <returns>返回是否验证通过</returns>
        private bool checkDate()
        {

            // The three tree selections are stored in fields here and read by getDate afterwards.
            // Checks run in a fixed order and stop at the first failure with its message.
            selectManage = trv_productManageCategory.SelectedItem as ITreeItemQXModel;
            selectProCate = trv_productIndustrialCategory.SelectedItem as ITreeItemQXModel;
            selectFinalCate = trv_productFinalCategory.SelectedItem as ITreeItemQXModel;
            if (selectProCate == null)
            {
                new MessageWindow("工业分类不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (selectFinalCate == null)
            {
                new MessageWindow("统计分类不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (cbo_supplier.SelectedValue == null)
            {
                new MessageWindow("供应商不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (cbo_counter.SelectedValue == null)
            {
                new MessageWindow("专柜不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (txt_productNum.Text.Trim() == "" && cbo_isType.Tag.Equals("0"))//用途为经验品且款号为空
            {
                // Style number is required only for Tag "0"; the next check requires the main
                // attribute for every other Tag, matching the fields setVisible shows.
                new MessageWindow("款号不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (txt_mainAttribute.Text.Trim() == "" && !(cbo_isType.Tag.Equals("0")))
            {
                new MessageWindow("主属性不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (selectManage == null)
            {
                new MessageWindow("管理分类不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (txt_productName.Text.Trim() == "")
            {
                new MessageWindow("商品名称不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (txt_proAttName.Text.Trim() == "")
            {
                new MessageWindow("商品简称不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (cbo_offerNumber.Text.Trim().Equals(""))
            {
                new MessageWindow("要约号不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (cbo_storeBrand.SelectedValue == null)
            {
                new MessageWindow("专卖店品牌不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (cbo_productType.SelectedValue == null)
            {
                new MessageWindow("商品类型不能为空!", "提示").ShowDialog();
                return false;
            }
            else if (cbo_processingType.SelectedValue == null)
            {
                new MessageWindow("加工类型不能为空!", "提示").ShowDialog();
                return false;
            }
            else
                return true;
        }
        /// <summary>
        /// 获取数据，将基本数据和属性数据都放到model里
        /// </summary>
        private void getDate()
        {
            // Cleared first because mainDate keeps references to these lists across saves;
            // otherwise a second save would send every SKU and barcode twice.
            lstBarcode.Clear();
            skuProps.Clear();
            // Converts each grid SKU into the service model, keeping its guid so barcodes and
            // failure reports can be matched to it.
            foreach (Mod_Product_Counter_date_FZ item in skuProps_FZ)
            {
                skuProps.Add(new Mod_Product_Counter_date
                {
                    proColor = item.proColor,
                    colorCode = item.colorCode,
                    colorName = item.colorName,
                    sizeCode = item.sizeCode,
                    features = item.features,
                    marketPrice = item.marketPrice,
                    salePrice = item.salePrice,
                    inventory = item.inventory,
                    guid = item.guid,
                    modelNum = item.modelNum
                });
            }

            // Combo values are read with ToString; checkDate has already confirmed brand, product
            // type and processing type are selected.
            mainDate.brandSid = cbo_storeBrand.SelectedValue.ToString();
            mainDate.categoryName = selectProCate.text;
            mainDate.finalClassiFicationCode = selectFinalCate.Id;
            mainDate.mainAttribute = txt_mainAttribute.Text.Trim();
            mainDate.prodCategoryCode = selectProCate.Id;

            mainDate.productNum = txt_productNum.Text.Trim();
            mainDate.proTypeSid = cbo_productType.SelectedValue.ToString();
            // type sends the usage Tag that drove the form layout.
            mainDate.type = cbo_isType.Tag.ToString();

            // getAttr has to run before this assignment; parameters is the same list object it
            // refills.
            getAttr();
            mainDate.parameters = parameters;
            mainDate.skuProps = skuProps;


            // shopCode takes the store sid resolved in getBrandAndCounter, not the store code.
            mainDate.shopCode = storeSid;
            mainDate.supplierCode = cbo_supplier.SelectedValue.ToString(); //供应商编码
            mainDate.counterCode = cbo_counter.SelectedValue.ToString();
            mainDate.offerNumber = cbo_offerNumber.Text.Trim();//要约号
            // erpProductCode is read from the combo text whether or not setVisible has hidden that
            // combo.
            mainDate.erpProductCode = cbo_erpProductCode.Text.Trim();
            mainDate.inputTax = txt_inputTax.Text.Trim(); //进项税
            mainDate.consumptionTax = txt_consumptionTax.Text.Trim(); //消费税
            mainDate.outputTax = txt_outputTax.Text.Trim();//销项税
            mainDate.manageCateGory = selectManage.Id;//管理分类
            // The unit is sent as the combo's display text.
            mainDate.unitCode = cbo_unitl.Text.Trim();//单位
            mainDate.productName = txt_productName.Text.Trim();//商品名
            mainDate.productAbbr = txt_proAttName.Text.Trim();
            mainDate.discountLimit = txt_discountLimit.Text.Trim();//扣率下限

            // Both flags default to "1" and become "0" when their radio button is checked.
            mainDate.isPromotion = "1"; //是否可促销
            mainDate.isAdjustPrice = "1";//是否调价
            if (rdo_isPromotion.IsChecked == true)
            {
                mainDate.isPromotion = "0";
            }
            if (rdo_isAdjustPrice.IsChecked == true)
            {
                mainDate.isAdjustPrice = "0";
            }

            mainDate.processingType = cbo_processingType.SelectedValue.ToString();

            mainDate.entryNumber = txt_entryNumber.Text.Trim(); //录入人编号
            mainDate.procurementPersonnelNumber = txt_procurementPersonnelNumber.Text.Trim(); //采购人员编号

            // Barcodes are copied without the display-only fields; guid keeps each one linked to
            // its SKU in skuProps.
            foreach (Mod_Product_Counter_FZ1_List_FZ o in lstBarcode_FZ)
            {
                lstBarcode.Add(new Mod_Product_Counter_FZ1_List
                {
                    type = o.type,
                    barcode = o.barcode,
                    originLand = o.originLand,
                    guid = o.guid
                });
            }
            mainDate.barcodes = lstBarcode;

        }
        /// <summary>
        /// 循环获取属性,将属性放到对应集合里
        /// </summary>
        private void getAttr()
        {
            // Walks the attribute grid by the layout getAttri builds: for row i and slot j, the
            // label sits in column 2j and the input in 2j + 1. parameters is emptied first since
            // mainDate shares it.
            parameters.Clear();
            for (int i = 0; i < Grid_AttributeCateGory.RowDefinitions.Count; i++)
            {
                // Empty slots in the last row find no cells and add nothing; with four attributes,
                // slots 1 and 2 of row 1 are skipped.
                for (int j = 0; j < 3; j++)
                {
                    MainProData_LR_Attr attr = new MainProData_LR_Attr();
                    UIElement labelCell = null;
                    UIElement valueCell = null;
                    // Scans all children for each slot, keeping the first label and first input at
                    // that position.
                    for (int z = 0; z < Grid_AttributeCateGory.Children.Count; z++)
                    {
                        if (Grid.GetRow(Grid_AttributeCateGory.Children[z]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[z]) == j * 2 && null == labelCell)
                        {
                            labelCell = Grid_AttributeCateGory.Children[z];
                        }
                        //一个属性name，另一个是属性值
                        if (Grid.GetRow(Grid_AttributeCateGory.Children[z]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[z]) == j * 2 + 1 && null == valueCell)
                        {
                            valueCell = Grid_AttributeCateGory.Children[z];
                        }
                        if (null != labelCell && null != valueCell)//这两个值都不为空时退出循环
                        {
                            break;
                        }
                    }

                    TextBlock label = labelCell as TextBlock;  //组内属性
                    TextBox textBox = valueCell as TextBox;
                    ComboBox comboBox = valueCell as ComboBox;
                    // When a drop-down has no selection, selected is null and that cell is skipped
                    // through the catch.
                    try
                    {
                        // A text box gives an empty valueSid and its text; a combo gives the
                        // selected value's code and its display text.
                        if (label != null && textBox != null)
                        {
                            // A label without a Tag throws here, and the catch skips that cell.
                            attr.propSid = label.Tag.ToString();
                            attr.propName = label.Text.ToString();
                            attr.valueSid = "";
                            attr.valueName = textBox.Text;//自定义属性保存值改变
                            parameters.Add(attr);
                        }
                        else if (label != null && comboBox != null)
                        {
                            attr.propSid = label.Tag.ToString();
                            attr.propName = label.Text.ToString();
                            AttributeCateGory_att selected = comboBox.SelectedItem as AttributeCateGory_att;
                            attr.valueSid = selected.code;
                            attr.valueName = comboBox.Text;
                            parameters.Add(attr);
                        }
                    }
                    catch (Exception ex)
                    {
                        continue;
                    }
                }
            }
        }


        #endregion

        #region  取消提交
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region  只能输入浮点型数据

        /// <summary>
        /// Filters keys for decimal fields: keypad digits, keypad point, Tab and keypad minus pass,
        /// as do main-row digits, period and minus without Shift. A second "." or "-" anywhere in
        /// the text is stopped, and a main-row "." is stopped while the text is empty; any other
        /// key is marked handled.
        /// </summary>
        private void txt_deciml_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox txt = sender as TextBox;
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key == Key.Decimal || e.Key.ToString() == "Tab" || e.Key == Key.Subtract)//小键盘0-9，点，tab
            {
                // With "12.5" in the box another point key is marked handled; "-" is checked only
                // for presence, not for position.
                if ((txt.Text.Contains(".") && e.Key == Key.Decimal) || (txt.Text.Contains("-") && e.Key == Key.Subtract))
                //首次输入时文本框为空 ，输入“.”符号，text中得到“.”再连续输入一次“.”符号时，这个”.”不会在文本框中显示，回退事件中的删除代码也就没有执行，显示异常
                {
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9 || e.Key == Key.OemPeriod || e.Key == Key.OemMinus) && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)//主键盘0-9，点,tab
            {
                if ((txt.Text.Contains(".") && e.Key == Key.OemPeriod) || (txt.Text.Contains("-") && e.Key == Key.OemMinus))//同上    
                {
                    e.Handled = true;
                }
                else if (e.Key == Key.OemPeriod && txt.Text.Trim().Length < 1)
                {
                    // Only the main-row period is refused on an empty box; the keypad branch above
                    // has no such check.
                    e.Handled = true;
                }
                else
                    e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 限制只能输入数字
        /// </summary>
        private void txt_intCheck_KeyDown(object sender, KeyEventArgs e)
        {
            // Integer fields: keypad digits, main-row digits without Shift and Tab pass; every
            // other key is marked handled.
            TextBox txt = sender as TextBox;
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key.ToString() == "Tab")//小键盘0-9,tab
            {
                e.Handled = false;
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)//主键盘0-9
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        //输入的数字限制长度，转换为浮点型如果有小数点后面不能超过2位
        private void txt_deciml_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Undoes an insertion that leaves text Double.TryParse rejects: typing "a" after "12"
            // gives "12a", so the character added at offset 2 is removed and the caret goes back
            // to offset 2. Only the first recorded change is examined.
            TextBox txt = sender as TextBox;
            TextChange[] change = new TextChange[e.Changes.Count];//为更改的集合赋值，从集合的0位开始往后面添加修改集合
            e.Changes.CopyTo(change, 0);
            int changeOffset = change[0].Offset;//截出集合第一个位置的值
            if (change[0].AddedLength > 0)//如果根据该值集合长度大于0，说明进行了添加操作
            {
                double value = 0.0;
                if (!Double.TryParse(txt.Text, out value))//浮点型转变为为双精度类型，失败（即不是小数）则退出此方法
                {
                    txt.Text = txt.Text.Remove(changeOffset, change[0].AddedLength);//将文本显示DjNum区域中未转换成双精度类型的数据清除掉
                    txt.Select(changeOffset, 0);
                }
            }
        }
        #endregion
    }
}
