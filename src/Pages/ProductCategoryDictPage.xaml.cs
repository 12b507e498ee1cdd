/*
 * Shows the product category tree and, for the node a user clicks, that category's attribute
 * groups and their attributes in a data grid with expandable row details. At construction the tree
 * is built recursively from the cached list FirstLoadLst.ListModProCategory, starting from parent
 * code "0". Clicking a node's text stores its code and name in the shared atri object and calls
 * GetAtt, which queries the web service through MainWindow.LoadingData. The result goes back
 * through the UI dispatcher to DataGridViewModel.BindData, which rebuilds TemperatureCollection as
 * IndustryInfo rows, each carrying its own IndustryAttribute collection. The other handlers keep
 * row selection, row details and the header toggle button in step, number the row headers and hide
 * the grid's select-all corner button.
 */
using StoreManBLL;
using System;
using System.Data;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using StoreMan.Common;
using System.ComponentModel;
using System.Collections.ObjectModel;
using StoreModel;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// ProductCategoryDictPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProductCategoryDictPage : System.Windows.Controls.Page
    {

        /// <summary>
        /// Used only by GetAtt to fetch attribute groups; this one instance serves every query the
        /// page makes.
        /// </summary>
        WebServiceBLL wsbll = new WebServiceBLL();
        public ProductCategoryDictPage()
        {
            InitializeComponent();
            // This view model is a separate instance from dat; dataGrid1 gets dat below, and dat
            // is the model that BindData fills.
            this.DataContext = new DataGridViewModel();
            // Field initializers have already run, so tree_cataGory exists here; its children
            // become the tree's roots, which are the categories whose parentCode is "0".
            GetProCataGory(tree_cataGory, "0");
            tree_productCatagory.ItemsSource = tree_cataGory.children;
            // Posted at Normal priority, so it runs after the constructor returns, once the
            // dispatcher reaches it; the grid binds to dat, the model that GetAtt refreshes.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
            {
                dataGrid1.DataContext = dat;//加载后才绑定
            }));

        }

        /// <summary>
        /// 行展开图标点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // The click source may be any element inside the toggle button's template, so the loop
            // climbs the visual tree until it reaches the owning DataGridRow or runs out of
            // parents.
            DependencyObject dep = (DependencyObject)e.OriginalSource;
            while ((dep != null) && !(dep is DataGridRow))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep is DataGridRow)
            {
                // Selection is set to the opposite of the current details state: visible details
                // deselect the row and hidden details select it. If no row was found, nothing
                // changes.
                if ((dep as DataGridRow).DetailsVisibility == Visibility.Visible)
                    (dep as DataGridRow).IsSelected = false;
                else
                    (dep as DataGridRow).IsSelected = true;
            }
        }

        /// <summary>
        /// 行详情显示状态改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            DataGridRow dataGridRow = e.Row;
            // The toggle is found by name in the row's visual tree; if no element has that name,
            // the handler does nothing.
            FrameworkElement element = GetTemplateChildByName(dataGridRow, "RowHeaderToggleButton");
            if (element != null)
            {
                // Selection and the toggle's checked state both follow the new details visibility,
                // so the button matches whether details are shown, however they were opened.
                if (dataGridRow.DetailsVisibility == Visibility.Visible)
                {
                    dataGridRow.IsSelected = true;
                    (element as ToggleButton).IsChecked = true;
                }
                else
                {
                    dataGridRow.IsSelected = false;
                    (element as ToggleButton).IsChecked = false;
                }
            }
        }

        /// <summary>
        /// 按名称查找模板子元素
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static FrameworkElement GetTemplateChildByName(DependencyObject parent, string name)
        {
            // Depth-first, pre-order search: each child is tested before its descendants and the
            // first match is returned, so among duplicate names the earliest in tree order wins.
            // Returns null for a leaf or when nothing matches.
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is FrameworkElement && ((FrameworkElement)child).Name == name)
                {
                    return child as FrameworkElement;
                }
                else
                {
                    FrameworkElement element = GetTemplateChildByName(child, name);

                    if (element != null)
                        return element;
                }
            }

            return null;
        }

        /// <summary>
        /// 全选按钮 隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_Loaded(object sender, RoutedEventArgs e)
        {
            DataGrid datagrid = sender as DataGrid;
            // Follows a fixed path through the grid's template (Border, ScrollViewer, Grid, then
            // the Grid's first child), which is where this code expects the select-all button; the
            // command check below confirms it before anything is changed.
            Border brd = VisualTreeHelper.GetChild(datagrid, 0) as Border;
            ScrollViewer scrollViewer = VisualTreeHelper.GetChild(brd, 0) as ScrollViewer;
            Grid grid = VisualTreeHelper.GetChild(scrollViewer, 0) as Grid;
            Button btnSelectAll = VisualTreeHelper.GetChild(grid, 0) as Button;
            if (btnSelectAll != null && btnSelectAll.Command != null && btnSelectAll.Command == DataGrid.SelectAllCommand)
            {
                btnSelectAll.IsEnabled = false;
                // Opacity 0 keeps the button in the layout, so the header corner keeps its size,
                // while IsEnabled false stops it from selecting all rows.
                btnSelectAll.Opacity = 0;//隐藏  
            }
        }

        /// <summary>
        /// 行加载 行标题自动增加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows " 1", with the leading space as part
            // of the header text; the event fires again whenever a row container is prepared for
            // an item, so headers are renumbered then.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);//修改行表头样式

        }





        #region 产品类别
        private void getProductCateGory()
        {
            string postIp = ConfigurationManager.AppSettings["GetProductCategoryURL"];
            List<StoreModel.ModProductCategory> lstCategory = new List<StoreModel.ModProductCategory>();
            // The callback takes the cached category list instead of calling a service. It sets
            // the grid's ItemsSource through the dispatcher, so the assignment happens on the UI
            // thread whichever thread LoadingData calls back on.
            MainWindow.LoadingData((obj, args) =>
            {
                lstCategory = FirstLoadLst.ListModProCategory;
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() => { dataGrid1.ItemsSource = lstCategory; }));
            }, "正在查询,请稍候...");
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {

            getProductCateGory();
        }

        #endregion


        #region"根据父级查询"树结构的初始化
        //children只包含下级所有产品类别
        private void GetProCataGory(TreeItemQX treeItem, string parentCode)//定义一个参数，传当前的被选中节点
        {
            // Clearing first lets the method run again on a node that already has children without
            // duplicating them.
            treeItem.children.Clear();//至关重要，这个集合用来存放节点的子节点，在赋值新的子节点之前先清空原有的节点
            // Each call scans the whole cached list for direct children. With A (code "01", parent
            // "0") and B (code "0101", parent "01"), the call for "0" adds A, recursion for "01"
            // adds B under A, and the call for "0101" finds nothing and stops. The parentCode
            // links must contain no cycle, or the recursion never ends.
            List<StoreModel.ModProductCategory> reult_Info = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == parentCode).ToList();
            foreach (ModProductCategory Info in reult_Info)
            {
                TreeItemQX newItem = new TreeItemQX();
                newItem.Id = Info.code;//CODE
                newItem.text = Info.name;//NAME
                newItem.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                // Each child keeps a reference to its parent node, so the tree can be walked
                // upward as well as downward.
                newItem.parent = treeItem;//将parent属性是被选节点的项加入到这个被选节点的子节点中
                treeItem.children.Add(newItem);
                GetProCataGory(newItem, Info.code);
            }
        }
        #endregion

        /// <summary>
        /// Replaced wholesale by each GetAtt result, then handed to BindData.
        /// </summary>
        List<AttributeCateGory> lstAttribute = new List<AttributeCateGory>();//返回给子节点的类（绑定子属性）
        /// <summary>
        /// Shared by btn_check_Click and BindData: the click writes the selected category's code
        /// and name here, and BindData reads them only when it runs on the dispatcher. A later
        /// click made before that point changes the labels on the earlier result.
        /// </summary>
        StoreModel.AttributeCateGory atri = new StoreModel.AttributeCateGory();//属性分类（绑定父类属性值）
        TreeItemQX tree_cataGory = new TreeItemQX();

        DataGridViewModel dat = new DataGridViewModel();

        private void page_Load(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 选择产品类别事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void btn_check_Click(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only clicks whose source is a TextBlock count, and its DataContext is expected
                // to be the clicked node's TreeItemQX. Any exception, such as one from a different
                // DataContext type, is caught and ignored, which leaves atri and the grid
                // unchanged.
                TextBlock textBlock = e.Source as TextBlock;
                if (textBlock != null)
                {
                    TreeItemQX selectedTreeItem = textBlock.DataContext as TreeItemQX;

                    atri.code = selectedTreeItem.Id;//当前点击节点的产品类别编号
                    atri.name = selectedTreeItem.text;//当前点击节点的产品类别名称
                    GetAtt(selectedTreeItem.Id);
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// 根据类别的属性
        /// </summary>
        /// <param name="cateGoryCode"></param>
        private void GetAtt(string cateGoryCode)
        {
            try
            {
                string postIp = ConfigurationManager.AppSettings["GetAttributeCategory"];
                // The old list is cleared before the query; the callback then assigns a new list
                // that the web service returns for the clicked category code.
                lstAttribute.Clear();
                MainWindow.LoadingData((obj, args) =>
                {

                    lstAttribute = wsbll.GetAttributeCateGory(postIp, new StoreModel.AttributeCateGory_Input() { categorySid = cateGoryCode });//传属性类别编码



                    // BindData changes collections the grid is bound to, so it is posted to the
                    // dispatcher to run on the UI thread.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        dat.BindData(lstAttribute, atri);
                    }));

                }, "正在查询,请稍候...");



            }
            catch (Exception)
            {

            }
        }

    }

    #region 绑定表格(载入缓存，触发刷新界面)


    /// <summary>
    /// Holds the rows for dataGrid1: TemperatureCollection has one IndustryInfo per attribute
    /// group, and each row's Description holds that group's IndustryAttribute items.
    /// </summary>
    public class DataGridViewModel : INotifyPropertyChanged
    {
        private ObservableCollection<IndustryInfo> temperatureCollection;
        public ObservableCollection<IndustryInfo> TemperatureCollection
        {
            get { return temperatureCollection; }
            set
            {
                temperatureCollection = value;
                RaisePropertyChanged("TemperatureCollection");
            }
        }

        private ObservableCollection<IndustryAttribute> temperatureCollectionDeatil;
        /// <summary>
        /// 属性明细
        /// </summary>
        public ObservableCollection<IndustryAttribute> TemperatureCollectionDeatil
        {
            get { return temperatureCollectionDeatil; }
            set
            {
                temperatureCollectionDeatil = value;
                RaisePropertyChanged("TemperatureCollectionDeatil");
            }
        }



        public DataGridViewModel()
        {
            TemperatureCollection = new ObservableCollection<IndustryInfo>();
            // Assigned to the field directly, so no change notification is raised; at construction
            // there are no listeners yet.
            temperatureCollectionDeatil = new ObservableCollection<IndustryAttribute>();
        }

        public void BindData(List<StoreModel.AttributeCateGory> lstAttribute, StoreModel.AttributeCateGory atri)
        {
            // Cleared and refilled in place rather than replaced, so a grid bound to this
            // collection sees the change through collection notifications; an empty lstAttribute
            // leaves the grid empty.
            TemperatureCollection.Clear();
            foreach (StoreModel.AttributeCateGory item in lstAttribute)
            {
                // A new detail collection per group keeps each row's attributes separate;
                // afterwards the field holds the last group's collection, and no property change
                // is raised for it.
                temperatureCollectionDeatil = new ObservableCollection<IndustryAttribute>();
                for (int i = 0; i < item.attr.Count; i++)//枚举取数组长度
                {
                    // Example: selected category Shirts with groups Color [Red, Blue] and Size [S]
                    // yields two IndustryInfo rows. The Color row's Description holds Red and
                    // Blue, each with ClassificationNo "Color" (the group name) and
                    // ClassificationName "Shirts".
                    temperatureCollectionDeatil.Add(new IndustryAttribute(item.attr[i].code, item.attr[i].name, item.name, atri.name));//节点code、节点name、产品类别、属性类
                }
                TemperatureCollection.Add(new IndustryInfo(item.code, item.name, atri.code, atri.name) { Description = temperatureCollectionDeatil });//节点code、节点name、产品类别、属性类
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;//触发刷新界面


        public void RaisePropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }



    }

    /// <summary>
    /// Plain data without change notification, so changing a property after the row is bound does
    /// not refresh the grid; BindData sets Description after construction.
    /// </summary>
    public class IndustryInfo
    {
        private string attributeNo;
        private string attributeName;
        private string classificationNo;
        private string classificationName;
        private ObservableCollection<IndustryAttribute> description;

        public IndustryInfo(string attributeNo, string attributeName, string classificationNo, string classificationName)
        {
            this.AttributeNo = attributeNo;//节点code
            this.AttributeName = attributeName;//节点name
            this.ClassificationNo = classificationNo;//被选节点的code
            this.ClassificationName = classificationName;//被选节点的name
        }


        /// <summary>
        /// 节点code
        /// </summary>
        public string AttributeNo
        {
            get { return attributeNo; }
            set { this.attributeNo = value; }
        }

        /// <summary>
        /// 节点name
        /// </summary>
        public string AttributeName
        {
            get { return attributeName; }
            set { this.attributeName = value; }
        }


        /// <summary>
        /// 被选节点的code
        /// </summary>
        public string ClassificationNo
        {
            get { return classificationNo; }
            set { this.classificationNo = value; }
        }


        /// <summary>
        /// 被选节点的name
        /// </summary>
        public string ClassificationName
        {
            get { return classificationName; }
            set { this.classificationName = value; }
        }


        /// <summary>
        /// 被选子节点
        /// </summary>
        public ObservableCollection<IndustryAttribute> Description
        {
            get { return description; }
            set { description = value; }
        }
    }

    /// <summary>
    /// One attribute inside a group; BindData fills ClassificationNo with the group's name and
    /// ClassificationName with the selected category's name.
    /// </summary>
    public class IndustryAttribute
    {
        private string attributeNo;
        private string attributeName;
        private string classificationNo;
        private string classificationName;

        public IndustryAttribute(string attributeNo, string attributeName, string classificationNo, string classificationName)
        {
            this.AttributeNo = attributeNo;
            this.AttributeName = attributeName;
            this.ClassificationNo = classificationNo;
            this.ClassificationName = classificationName;
        }

        /// <summary>
        /// 子节点code
        /// </summary>
        public string AttributeNo
        {
            get { return attributeNo; }
            set { this.attributeNo = value; }
        }

        /// <summary>
        /// 子节点name
        /// </summary>
        public string AttributeName
        {
            get { return attributeName; }
            set { this.attributeName = value; }
        }


        /// <summary>
        /// 被选节点属性Id
        /// </summary>
        public string ClassificationNo
        {
            get { return classificationNo; }
            set { this.classificationNo = value; }
        }


        /// <summary>
        /// 被选节点name
        /// </summary>
        public string ClassificationName
        {
            get { return classificationName; }
            set { this.classificationName = value; }
        }

    }
    #endregion
}
