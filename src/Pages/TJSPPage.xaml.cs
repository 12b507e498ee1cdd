/*
 * Builds a product-entry page: the user picks a store, brand, department, product type, category
 * and color, types SKU rows and attribute values, and submits one product record to a web service.
 * Lookups that need the web service each run through MainWindow.LoadingData, and the results are
 * pushed back into controls with Dispatcher.BeginInvoke. The rows the user adds are kept in
 * skuProps_FZ, which backs dataGrid2. On save, checkDate validates the form and stores the chosen
 * tree items, getDate copies the rows and form fields into mainProDate, and getAttr reads the
 * attribute values back out of the generated grid before the record is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StoreManBLL;
using StoreModel;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using StoreMan.Common;
using System.Windows.Threading;
using DataHelper;

namespace StoreMan.Pages
{
    /// <summary>
    /// TJSPPage.xaml 的交互逻辑
    /// </summary>
    public partial class TJSPPage : Page
    {
        /// <summary>
        /// Attribute definitions from the last getAttri request; the whole list is replaced on each
        /// fetch and drives how the attribute grid is built.
        /// </summary>
        private List<AttributeCateGory> lstAttriCtG = new List<AttributeCateGory>();

        /// <summary>
        /// Category tree item whose attributes were last requested, compared by reference so
        /// clicking the same item again does not refetch.
        /// </summary>
        private ITreeItemQXModel NowITreeItemQXModel;

        /// <summary>
        /// Service object used for the lookup calls (brands, product types, colors, attributes);
        /// saving uses the separate wsBll instance declared further down.
        /// </summary>
        private WebServiceBLL wsbll = new WebServiceBLL();

        /// <summary>
        /// Submission form of the SKU rows, rebuilt from skuProps_FZ on every save and given to
        /// mainProDate by reference.
        /// </summary>
        private List<MainProData_LR_Sku> skuProps = new List<MainProData_LR_Sku>();
        /// <summary>
        /// Rows shown in dataGrid2, including the display-only proColorName and the isChecked flag
        /// used for deletion; List&lt;T&gt; raises no change notifications, so each edit is
        /// followed by Items.Refresh.
        /// </summary>
        private List<MainProData_LR_Sku_FZ> skuProps_FZ = new List<MainProData_LR_Sku_FZ>();
        /// <summary>
        /// Attribute values collected by getAttr at save time.
        /// </summary>
        private List<MainProData_LR_Attr> parameters = new List<MainProData_LR_Attr>();
        /// <summary>
        /// A single record reused for every save; getDate overwrites its fields rather than
        /// creating a new one.
        /// </summary>
        private MainProData_LR mainProDate = new MainProData_LR();//商品实例

        /// <summary>
        /// Sets up the combo boxes and trees, then starts the product-type and color lookups;
        /// brands are loaded only when a store is picked, and attributes only when a category is
        /// clicked.
        /// </summary>
        public TJSPPage()
        {
            InitializeComponent();
            cbo_store.ItemsSource = FirstLoadLst.lstStore;
            cbo_store.SelectedIndex = 0;
            getIsType();
            getProductType();
            combcategory.DataContext = new TreeItemTJFLModel(3);
            trv_productFinalCategory.DataContext = new TreeItemTJFLModel(4);

            getProductColor();

            dataGrid2.ItemsSource = skuProps_FZ;
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based with a leading space, e.g. the row at index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void page_Load(object sender, RoutedEventArgs e)
        {
        }

        //加载品牌
        private void getBrand()
        {
            try
            {
                // If no store is selected this is null, and reading storeType below throws; the
                // empty catch then ends the call without sending a request.
                ModOrgStruct modOrgStruct = cbo_store.SelectedItem as ModOrgStruct;

                string postIp = System.Configuration.ConfigurationManager.AppSettings["GetBrandURL"];

                ModBrand_Input brand_input = new ModBrand_Input();
                List<ModBrand_Relust> lstBrand = new List<ModBrand_Relust>();
                // Only storeType narrows the query; code and name are sent empty.
                brand_input.code = "";
                brand_input.storeType = modOrgStruct.storeType;
                brand_input.name = "";

                EventHandler<EventArgs> updateTaskEventHandler = (obj, args) =>
                {
                    // The result replaces lstBrand, and the dispatcher callback below binds that
                    // list and selects its first entry.
                    lstBrand = wsbll.GetBrand(postIp, brand_input);
                    //因为主窗口的线程去请求数据,所以不在同一线程，要加载其它控件，需要使用以下方式
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        cbo_storeBrand.ItemsSource = lstBrand;
                        cbo_storeBrand.SelectedIndex = 0;
                    }
                    )) ;
                };
                MainWindow.LoadingData(updateTaskEventHandler, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 中心/部门加载
        /// </summary>
        private void getIsType()
        {
            // A fixed two-entry list, where index 0 is department store (code "0") and index 1 is
            // supermarket (code "1"); the other handlers test SelectedIndex 0/1, so the order of
            // these entries must not change.
            List<ModState> lstMod = new List<ModState>();
            lstMod.Add(new ModState() { stateCode = "0", stateName = "百货" });
            lstMod.Add(new ModState() { stateCode = "1", stateName = "超市" });
            cbo_isType.ItemsSource = lstMod;
            cbo_isType.SelectedIndex = 0;
        }


        /// <summary>
        /// 获取商品类型
        /// </summary>
        private void getProductType()
        {
            try
            {
                List<ModProductType> lstModProductType = new List<ModProductType>();

                string postIp = System.Configuration.ConfigurationManager.AppSettings["GetProductTypeURL"];
                EventHandler<EventArgs> updateTaskEventHandler = (obj, args) =>
                {
                    // Same pattern as getBrand: fetch inside the handler given to LoadingData,
                    // then set ItemsSource and select the first entry on the UI thread.
                    lstModProductType = wsbll.GetModProductType(postIp);
                    //因为主窗口的线程去请求数据,所以不在同一线程，要加载其它控件，需要使用以下方式
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        cbo_productType.ItemsSource = lstModProductType;
                        cbo_productType.SelectedIndex = 0;
                    }
                    )) ;
                };
                MainWindow.LoadingData(updateTaskEventHandler, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 获取工业分类
        /// </summary>
        /// <param name="treeitem"></param>
        /// <param name="parentCode"></param>
        private void GetProCataGory(TreeItemQX treeItem, string parentCode)
        {
            // Clearing first means a rebuild replaces the children instead of adding duplicates.
            treeItem.children.Clear();
            // The flat category list is filtered by parentCode, and each match recurses with its
            // own code, so the tree depth follows the parent chain in
            // FirstLoadLst.ListModProCategory.
            List<ModProductCategory> lstproCate = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == parentCode).ToList();
            foreach (ModProductCategory proCate in lstproCate)
            {
                TreeItemQX childItem = new TreeItemQX();
                childItem.Id = proCate.code;
                childItem.text = proCate.name;
                childItem.itemIcon = @"/StoreMan;component/Images/Ico/角色权限设置.png";
                childItem.parent = treeItem;
                treeItem.children.Add(childItem);
                GetProCataGory(childItem, proCate.code);
            }
        }

        /// <summary>
        /// 获取统计分类
        /// </summary>
        /// <param name="treeitem"></param>
        /// <param name="parentCode"></param>
        private void GetProfinalCataGory(TreeItemQX treeItem, string parentCode)
        {
            // Same recursive build as GetProCataGory, but from the final-classification list.
            treeItem.children.Clear();
            List<ModFinalClassiFication> lstfinalCate = FirstLoadLst.ListModFinalClassiFication.Where(o => o.parentCode == parentCode).ToList();
            foreach (ModFinalClassiFication finalClass in lstfinalCate)
            {
                TreeItemQX childItem = new TreeItemQX();
                childItem.Id = finalClass.code;
                childItem.text = finalClass.name;
                childItem.itemIcon = @"/StoreMan;component/Images/Ico/角色权限设置.png";
                childItem.parent = treeItem;
                treeItem.children.Add(childItem);
                GetProfinalCataGory(childItem, finalClass.code);
            }
        }


        /// <summary>
        /// 加载颜色code
        /// </summary>
        private void getProductColor()
        {
            try
            {
                List<ModProductColor> lstModProductColor = new List<ModProductColor>();

                string postIp = System.Configuration.ConfigurationManager.AppSettings["GetProductColorURL"];
                EventHandler<EventArgs> updateTaskEventHandler = (obj, args) =>
                {
                    // The colors are bound to cbo_productColor, whose SelectedValue and Text
                    // become proColor and proColorName when a SKU row is added.
                    lstModProductColor = wsbll.GetModProductColor(postIp);
                    //因为主窗口的线程去请求数据,所以不在同一线程，要加载其它控件，需要使用以下方式
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        cbo_productColor.ItemsSource = lstModProductColor;
                        cbo_productColor.SelectedIndex = 0;
                    }
                    )) ;
                };
                MainWindow.LoadingData(updateTaskEventHandler, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 根据选择的工业分类显示属性页
        /// </summary>
        /// <param name="productCateGory"></param>
        private void getAttri(string productCateGory)
        {
            try
            {
                string postIp = System.Configuration.ConfigurationManager.AppSettings["GetAttributeCategory"];
                EventHandler<EventArgs> updateTaskEventHandler = (obj, args) =>
                {
                    // The request is keyed by the category code passed in, and the response
                    // becomes the new lstAttriCtG that the layout below iterates over.
                    lstAttriCtG = wsbll.GetAttributeCateGory(postIp,new AttributeCateGory_Input() { categorySid = productCateGory });
                    //因为主窗口的线程去请求数据,所以不在同一线程，要加载其它控件，需要使用以下方式
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        // 视图清空
                        Grid_AttributeCateGory.RowDefinitions.Clear();
                        // Both the rows and the controls are cleared, so nothing from a previously
                        // chosen category stays in the grid.
                        Grid_AttributeCateGory.Children.Clear();
                        // 加载视图属性
                        for (int i = 0; i < lstAttriCtG.Count; i++)
                        {
                            // Three attributes go in each row, so a row is added only at every
                            // third index; 7 attributes give rows for i = 0, 3 and 6, which makes
                            // 3 rows.
                            if (i % 3 == 0)
                            {
                                RowDefinition rowd = new RowDefinition();
                                rowd.Height = new GridLength(40);
                                Grid_AttributeCateGory.RowDefinitions.Add(rowd);
                            }

                            TextBlock tb = new TextBlock();
                            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                            tb.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                            tb.FontSize = 14;
                            tb.Text = lstAttriCtG[i].name;
                            // The attribute code is kept in Tag so getAttr can send it as propSid.
                            tb.Tag = lstAttriCtG[i].code;
                            tb.Margin = new Thickness(0, 0, 5, 0);
                            Grid_AttributeCateGory.Children.Add(tb);
                            // Each attribute takes a label/value pair of columns: row i/3, label
                            // column (i%3)*2 and value column one to the right. For i = 4 that is
                            // row 1, label column 2, value column 3. getAttr depends on this exact
                            // placement.
                            Grid.SetRow(tb, i / 3);
                            Grid.SetColumn(tb, (i % 3) * 2);

                            // An isEnumProp value of "1" gives a free-text box; any other value
                            // gives a drop-down of the attribute's attr entries.
                            if (lstAttriCtG[i].isEnumProp.Equals("1"))
                            {
                                TextBox tx = new TextBox();
                                tx.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                tx.FontSize = 14;
                                tx.Text = "";
                                tx.Width = 165;
                                tx.Height = 30;
                                Grid_AttributeCateGory.Children.Add(tx);
                                Grid.SetRow(tx, i / 3);
                                Grid.SetColumn(tx, (i % 3) * 2 + 1);
                            }
                            else
                            {
                                ComboBox cbox = new ComboBox();
                                cbox.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                                cbox.FontSize = 14;
                                // The items are AttributeCateGory_att objects, and getAttr reads
                                // the selected item's code as valueSid.
                                cbox.ItemsSource = lstAttriCtG[i].attr;
                                cbox.DisplayMemberPath = "name";
                                cbox.Width = 165;
                                cbox.Height = 30;
                                Grid_AttributeCateGory.Children.Add(cbox);
                                Grid.SetRow(cbox, i / 3);
                                Grid.SetColumn(cbox, (i % 3) * 2 + 1);
                                // Selecting the first option means a drop-down starts with a value
                                // whenever its list is not empty.
                                cbox.SelectedIndex = 0;
                            }
                        }
                        // Row 1 of the outer grid is 80 high for zero or one attribute row and 120
                        // for any larger count; it does not grow further with more rows.
                        if (Grid_AttributeCateGory.RowDefinitions.Count <= 1)
                        {
                            MainGrid.RowDefinitions[1].Height = new GridLength(80);
                        }
                        else
                        {
                            MainGrid.RowDefinitions[1].Height = new GridLength(120);
                        }
                        for (int i = 0; i < Grid_AttributeCateGory.RowDefinitions.Count; i++)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                UIElement labelCell = null;
                                UIElement valueCell = null;
                                for (int l = 0; l < Grid_AttributeCateGory.Children.Count; l++)
                                {
                                    if (Grid.GetRow(Grid_AttributeCateGory.Children[l]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[l]) == (j * 2) && labelCell == null)
                                    {
                                        labelCell = Grid_AttributeCateGory.Children[l];
                                    }
                                    if (Grid.GetRow(Grid_AttributeCateGory.Children[l]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[l]) == (j * 2 + 1) && valueCell == null)
                                    {
                                        valueCell = Grid_AttributeCateGory.Children[l];
                                    }
                                    if (labelCell != null && valueCell != null)
                                    {
                                        break;
                                    }
                                }
                                TextBlock label = labelCell as TextBlock;
                                TextBox textBox = valueCell as TextBox;
                                ComboBox comboBox = valueCell as ComboBox;
                            }
                        }

                    }
                    )) ;
                };
                MainWindow.LoadingData(updateTaskEventHandler, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        #region 选择
        private void cbo_storChenge_Click(object sender, RoutedEventArgs e)
        {
            // Changing the store reloads the brands, because the brand query depends on the
            // store's storeType.
            getBrand();
        }
        private void cbo_storeBrandChenge_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the brand list is replaced, the selection can briefly be null; the
                // exception is then swallowed and the supplier brand text stays as it was.
                ModBrand_Relust brand = cbo_storeBrand.SelectedItem as ModBrand_Relust;
                txt_supplierBrand.Text = brand.superCode;    //供方品牌码
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        private void cbo_isTypeChenge_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Department store mode hides the main attribute and shows the color-code column;
                // supermarket mode shows the main attribute and the feature column. The columns
                // are found by their header text.
                if (cbo_isType.SelectedIndex == 0)          //百货
                {
                    lbl_mainAttribute.Visibility = Visibility.Collapsed;
                    txt_mainAttribute.Visibility = Visibility.Collapsed;
                    lbl_featuresOrColor.Text = "色码";
                    for (int i = 0; i < dataGrid2.Columns.Count; i++)
                    {
                        dataGrid2.Columns[i].Visibility = Visibility.Visible;
                        if (dataGrid2.Columns[i].Header.ToString().Equals("特性"))
                        {
                            dataGrid2.Columns[i].Visibility = Visibility.Collapsed;
                        }
                    }
                }
                else               //超市
                {
                    lbl_mainAttribute.Visibility = Visibility.Visible;
                    txt_mainAttribute.Visibility = Visibility.Visible;
                    lbl_featuresOrColor.Text = "特性";
                    for (int i = 0; i < dataGrid2.Columns.Count; i++)
                    {
                        dataGrid2.Columns[i].Visibility = Visibility.Visible;
                        if (dataGrid2.Columns[i].Header.ToString().Equals("色码"))
                        {
                            dataGrid2.Columns[i].Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
            // Switching department drops every entered SKU row, because rows in one mode carry
            // colorCode and in the other carry features, so they can't be mixed.
            skuProps.Clear();
            skuProps_FZ.Clear();
            dataGrid2.Items.Refresh();
        }

        /// <summary>
        /// 选择属性分类
        /// </summary>
        private void combcategory_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the same tree item again returns here without refetching.
                if (NowITreeItemQXModel == combcategory.SelectedItem as ITreeItemQXModel)
                {
                    return;
                }
                // This is recorded before the lookup, so if the lookup below fails, a later click
                // on the same item still returns early.
                NowITreeItemQXModel = combcategory.SelectedItem as ITreeItemQXModel;
                // The tree item's Id is matched against sid, but the attribute request uses that
                // category's code; First throws when there is no match, and the catch swallows it.
                string proCode = FirstLoadLst.ListModProCategory.Where(o => o.sid == NowITreeItemQXModel.Id).First().code; ;
                getAttri(proCode);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 添加色型码
        /// </summary>
        private void btn_addPro_Click(object sender, RoutedEventArgs e)
        {
            // Validation stops at the first empty field, in the order feature/color code, size,
            // color.
            if (txt_featuresOrColor.Text.Trim() == "" )
            {
                MessageWindow msg = new MessageWindow("色码或特性不能为空!", "提示");
                msg.ShowDialog();
                return;
            }
            if (txt_sizeCode.Text.Trim() == "")
            {
                MessageWindow msg = new MessageWindow("尺码信息不能为空!", "提示");
                msg.ShowDialog();
                return;
            }
            if (cbo_productColor.SelectedValue == null)
            {
                MessageWindow msg = new MessageWindow("颜色不能为空!", "提示");
                msg.ShowDialog();
                return;
            }
            // Supermarket rows are unique by color + features + size. Department store rows (the
            // else branch) are unique by color + colorCode + size and store the typed text as both
            // colorCode and colorName.
            if (cbo_isType.SelectedIndex == 1)          //超市
            {
                List<MainProData_LR_Sku_FZ> lst=skuProps_FZ.Where(o => o.proColor == cbo_productColor.SelectedValue.ToString() && o.features == txt_featuresOrColor.Text.Trim() && o.sizeCode == txt_sizeCode.Text.Trim()).ToList();
                if (lst.Count < 1)               //表示要添加的内容不存在
                {
                    skuProps_FZ.Add(new MainProData_LR_Sku_FZ()
                    {
                        proColor = cbo_productColor.SelectedValue.ToString(),
                        features = txt_featuresOrColor.Text.Trim(),
                        proColorName = cbo_productColor.Text, 
                        sizeCode = txt_sizeCode.Text.Trim(), 
                        isChecked = false
                    });
                }
                else
                {
                    MessageWindow msg = new MessageWindow("此商品信息已存在!", "提示");
                    msg.ShowDialog();
                }
            }
            else            //百货
            {
                List<MainProData_LR_Sku_FZ> lst = skuProps_FZ.Where(o => o.proColor == cbo_productColor.SelectedValue.ToString() && o.colorCode == txt_featuresOrColor.Text.Trim() && o.sizeCode == txt_sizeCode.Text.Trim()).ToList();
                if (lst.Count < 1)               //表示要添加的内容不存在
                {
                    skuProps_FZ.Add(new MainProData_LR_Sku_FZ()
                    {
                        proColor = cbo_productColor.SelectedValue.ToString(),
                        proColorName = cbo_productColor.Text,
                        colorCode = txt_featuresOrColor.Text.Trim(),
                        colorName = txt_featuresOrColor.Text.Trim(),
                        sizeCode = txt_sizeCode.Text.Trim(),
                        isChecked = false
                    });
                }
                else
                {
                    MessageWindow msg = new MessageWindow("此商品信息已存在!", "提示");
                    msg.ShowDialog();
                }
            }
            // The inputs are cleared whether the row was added or rejected as a duplicate; the
            // selected color stays.
            txt_featuresOrColor.Text = "";
            txt_sizeCode.Text = "";
            dataGrid2.Items.Refresh();
        }

        /// <summary>
        /// 删除色型码
        /// </summary>
        private void btn_detPro_Click(object sender, RoutedEventArgs e)
        {
            // The checked rows are copied into a separate list first, because removing from
            // skuProps_FZ while enumerating it would throw.
            List<MainProData_LR_Sku_FZ> checkedSkus = skuProps_FZ.Where(o => o.isChecked == true).ToList();
            foreach (MainProData_LR_Sku_FZ item in checkedSkus)
            {
                skuProps_FZ.Remove(item);
            }
            dataGrid2.Items.Refresh();
        }

        /// <summary>
        /// 检查商品页面是否已完整录入
        /// </summary>
        /// <returns></returns>
        private bool checkDate()
        {
            // The selected tree items are stored in fields, and getDate reads them later, so
            // checkDate must run before getDate.
            selectProCate = combcategory.SelectedItem as ITreeItemQXModel;
            selectFinalCate = trv_productFinalCategory.SelectedItem as ITreeItemQXModel;

            if (selectProCate == null)
            {
                MessageWindow msg = new MessageWindow("工业分类不能为空!", "提示");
                msg.ShowDialog();
                return false;
            }
            if (selectFinalCate == null)
            {
                MessageWindow msg = new MessageWindow("统计分类不能为空!", "提示");
                msg.ShowDialog();
                return false;
            }
            if (txt_productNum.Text.Trim() == "")
            {
                MessageWindow msg = new MessageWindow("款号不能为空!", "提示");
                msg.ShowDialog();
                return false;
            }
            // The main attribute is required only in supermarket mode (index 1).
            if (txt_mainAttribute.Text.Trim() == "" && cbo_isType.SelectedIndex == 1)
            {
                MessageWindow msg = new MessageWindow("主属性不能为空!", "提示");
                msg.ShowDialog();
                return false;
            }
            if (cbo_storeBrand.SelectedValue == null)
            {
                MessageWindow msg = new MessageWindow("品牌不能为空!", "提示");
                msg.ShowDialog();
                return false;
            }
            if (cbo_productType.SelectedValue == null)
            {
                MessageWindow msg = new MessageWindow("商品类型不能为空!", "提示");
                msg.ShowDialog();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 取得商品信息
        /// </summary>
        private void getDate()
        {
            //色型码
            skuProps.Clear();

            // Only the fields the service needs are copied, leaving out proColorName and
            // isChecked.
            foreach (MainProData_LR_Sku_FZ item in skuProps_FZ)
            {
                skuProps.Add(new MainProData_LR_Sku()
                {
                    proColor = item.proColor,
                    colorCode = item.colorCode,
                    colorName = item.colorName,
                    sizeCode = item.sizeCode,
                    features = item.features
                });
            }

            //商品信息
            mainProDate.brandSid = cbo_storeBrand.SelectedValue.ToString();             //品牌
            // The category name comes from the tree item's text and the category code from its Id.
            mainProDate.categoryName = selectProCate.text;                 //属性分类名称
            mainProDate.finalClassiFicationCode = selectFinalCate.Id; //统计分类
            mainProDate.mainAttribute = txt_mainAttribute.Text.Trim();       //主属性
            mainProDate.prodCategoryCode = selectProCate.Id;                                   //属性分类
            mainProDate.productNum = txt_productNum.Text.Trim();                        //款号
            mainProDate.proTypeSid = cbo_productType.SelectedValue.ToString();          //商品类型
            // This sends the department selection as the product's type.
            mainProDate.type = cbo_isType.SelectedValue.ToString();                                                //商品类型0百货1超市

            //属性值
            parameters.Clear();
            // The list is cleared before getAttr adds to it, so values from an earlier save do not
            // build up.
            getAttr();
            mainProDate.parameters = parameters;
            // Both lists are attached by reference, so mainProDate holds whatever they contain at
            // the time of submission.
            mainProDate.skuProps = skuProps;
        }

        /// <summary>
        /// 得到属性的值
        /// </summary>
        private void getAttr()
        {
                // Attribute values are read back from the generated grid by position. Each
                // attribute cell gives one entry in parameters.
                for (int i = 0; i < Grid_AttributeCateGory.RowDefinitions.Count; i++)
                {
                    // For each row, the cells checked are column pairs (0,1), (2,3) and (4,5). On
                    // a partly filled last row the empty pairs find no controls and add nothing;
                    // with 7 attributes, pairs 1 and 2 of row 2 are skipped.
                    for (int j = 0; j < 3; j++)
                    {
                        MainProData_LR_Attr item = new MainProData_LR_Attr();
                        UIElement labelCell = null;
                        UIElement valueCell = null;
                        // This takes the first child found at the label cell and the first at the
                        // value cell, stopping once both are found.
                        for (int l = 0; l < Grid_AttributeCateGory.Children.Count; l++)
                        {
                            if (Grid.GetRow(Grid_AttributeCateGory.Children[l]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[l]) == (j * 2) && labelCell == null)
                            {
                                labelCell = Grid_AttributeCateGory.Children[l];
                            }
                            if (Grid.GetRow(Grid_AttributeCateGory.Children[l]) == i && Grid.GetColumn(Grid_AttributeCateGory.Children[l]) == (j * 2 + 1) && valueCell == null)
                            {
                                valueCell = Grid_AttributeCateGory.Children[l];
                            }
                            if (labelCell != null && valueCell != null)
                            {
                                break;
                            }
                        }
                        TextBlock label = labelCell as TextBlock;
                        TextBox textBox = valueCell as TextBox;
                        ComboBox comboBox = valueCell as ComboBox;
                        try
                        {
                            if (label != null && textBox != null)
                            {
                                item.propSid = label.Tag.ToString();
                                item.propName = label.Text.ToString();
                                // Free-text attributes have no value id, so valueSid is empty and
                                // the typed text becomes valueName.
                                item.valueSid = "";
                                item.valueName = textBox.Text;
                                parameters.Add(item);
                            }
                            else if (label != null && comboBox != null)
                            {
                                item.propSid = label.Tag.ToString();
                                item.propName = label.Text.ToString();
                                // If the drop-down has no selection, att is null and att.code
                                // throws before Add, so that attribute is left out and the rest
                                // are still collected.
                                AttributeCateGory_att att = comboBox.SelectedItem as AttributeCateGory_att;
                                item.valueSid = att.code;
                                item.valueName = comboBox.Text;
                                parameters.Add(item);
                            }
                            else
                            {
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
        }

        //保存
        private void btn_savePro_Click(object sender, RoutedEventArgs e)
        {
            // Validation and collection run on the UI thread before the handler is created, so the
            // handler only touches mainProDate and not any controls.
            if(checkDate())
            {
                getDate();
                EventHandler<EventArgs> updateTaskEventHandler = (obj, args) =>
                {
                    // The record is submitted through wsBll, the second service instance, and the
                    // bool result decides which message is shown.
                    bool success =wsBll.SubmitProduct(mainProDate);
                    //因为主窗口的线程去请求数据,所以不在同一线程，要加载其它控件，需要使用以下方式
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        if (!success)
                        {
                            LogHelper.WriteLog(typeof(string), "数据提交失败！");
                            MessageWindow msg = new MessageWindow("数据提交失败，请重新提交!", "提示");
                            msg.ShowDialog();
                        }
                        else
                        {
                            MessageWindow msg = new MessageWindow("数据提交成功!", "提示", true);
                            msg.ShowDialog();
                            // After a successful submit only the style number is cleared; brand,
                            // category, attributes and SKU rows stay for the next entry.
                            txt_productNum.Text = "";
                        }
                    })); 
                                          
                };
                MainWindow.LoadingData(updateTaskEventHandler, "正在上传数据,请稍候...");
            }
        }

        private StoreManBLL.WebServiceBLL wsBll = new StoreManBLL.WebServiceBLL();
        /// <summary>
        /// These start as empty instances and are overwritten by checkDate on every save attempt.
        /// </summary>
        private ITreeItemQXModel selectProCate = new ITreeItemQXModel();
        private ITreeItemQXModel selectFinalCate = new ITreeItemQXModel();

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void chk_checked_Click(object sender, RoutedEventArgs e)
        {
            // Every row's flag follows the header checkbox, and the refresh redraws the row
            // checkboxes to match.
            if (btn_checked.IsChecked == true)
            {
                foreach (MainProData_LR_Sku_FZ item in skuProps_FZ)
                {
                    item.isChecked = true;
                }
            }
            else
            {
                foreach (MainProData_LR_Sku_FZ item in skuProps_FZ)
                {
                    item.isChecked = false;
                }
            }
            dataGrid2.Items.Refresh();
        }
        private void chk_columnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row item is the clicked checkbox's DataContext; if either cast gives null,
                // the exception is swallowed and no flag changes.
                MainProData_LR_Sku_FZ mod= (sender as CheckBox).DataContext as MainProData_LR_Sku_FZ;
                // The cell binding is OneWay, so clicking a row checkbox doesn't write back. The
                // flag is set here by hand on the clicked checkbox's row.
                mod.isChecked = (sender as CheckBox).IsChecked == true;
            }
            catch (Exception ex)
            {

            }
        }

    }
}
