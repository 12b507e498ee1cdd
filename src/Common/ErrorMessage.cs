/*
 * Builds category trees for tree views from three cached lists in FirstLoadLst, and also holds
 * binding models for Excel import errors and role validation, plus two WPF value converters for
 * approval status. TreeItemTJFLModel starts from a placeholder root and recursively attaches
 * ITreeItemQXModel nodes whose parent code matches, beginning at "0", then exposes only the first
 * top-level node through Items with its Parent cleared. The Excel error classes raise
 * PropertyChanged from their property setters so bindings refresh when a value is replaced. Each
 * converter maps status text to a display value, and neither supports converting back.
 */
using System.ComponentModel;
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using StoreModel;
#endregion

namespace StoreMan.Common
{
    /// <summary>
    /// 商品分类树
    /// </summary>
    public class TreeItemTJFLModel
    {
         /// <summary>
         /// Builds the product-category tree keyed by code, like isType 0.
         /// </summary>
         public TreeItemTJFLModel()
        {
            // The placeholder root is never exposed; it only collects the top-level nodes as its
            // Children.
            ITreeItemQXModel rootItem = new ITreeItemQXModel();
            GetProCataGory(rootItem, "0");
            //获得项目
            List<ITreeItemQXModel> list = new List<ITreeItemQXModel>();
             // Without a category whose parentCode is "0", Children is still null and Items stays
             // empty. Only the first top-level node is kept; its siblings are dropped.
             if (rootItem.Children != null) list.Add(rootItem.Children[0]);
            // Clearing Parent makes the exposed top node a true root, so walking Parent upward
            // stops there instead of reaching the hidden placeholder.
            foreach (var it in list)
            {
                it.Parent = null;
            }
            Items = list;
        }
         /// <summary>
         /// 获取 产品类型
         /// </summary>
         /// <param name="treeItem"></param>
         /// <param name="parentCode"></param>
         private void GetProCataGory(ITreeItemQXModel treeItem, string parentCode)
         {

             // The cached list is filtered again at every level, and children keep the list's
             // order. The codes must form a tree without cycles, because the recursion follows
             // codes with no visited check.
             List<ModProductCategory> childModels = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == parentCode).ToList();

             foreach (ModProductCategory childModel in childModels)
             {


                 ITreeItemQXModel item = new ITreeItemQXModel();
                 item.Id = childModel.code;
                 item.text = childModel.name;
                 // Every node gets the same icon path, whatever its depth or type.
                 item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                 item.Parent = treeItem;
                 // Children is created only when the first child arrives, so leaf nodes keep a
                 // null Children rather than an empty list.
                 if (treeItem.Children == null)
                 {
                     treeItem.Children = new List<ITreeItemQXModel>();
                 }
                 treeItem.Children.Add(item);

                 // The walk is depth-first: each child's whole subtree is built before its next
                 // sibling is read.
                 GetProCataGory(item, childModel.code);

             }
         }
         /// <summary>
         /// 获取 产品类型
         /// </summary>
         /// <param name="treeItem"></param>
         /// <param name="parentCode"></param>
         private void GetProCataGorySid(ITreeItemQXModel treeItem, string parentCode)
         {

             List<ModProductCategory> childModels = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == parentCode).ToList();

             foreach (ModProductCategory childModel in childModels)
             {


                 ITreeItemQXModel item = new ITreeItemQXModel();
                 // Id takes sid, but the recursion below still passes code, because parentCode
                 // refers to codes. For a category with code "01" and sid "A7", the node's Id is
                 // "A7", and its children are the rows whose parentCode is "01".
                 item.Id = childModel.sid;
                 item.text = childModel.name;
                 item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                 item.Parent = treeItem;
                 if (treeItem.Children == null)
                 {
                     treeItem.Children = new List<ITreeItemQXModel>();
                 }
                 treeItem.Children.Add(item);

                 GetProCataGorySid(item, childModel.code);

             }
         }
         /// <summary>
         /// 获取 最终产品分类
         /// </summary>
         /// <param name="treeItem"></param>
         /// <param name="parentCode"></param>
         private void GetProFinalClassi(ITreeItemQXModel treeItem, string parentCode)
         {

             // Same shape as GetProCataGory, but over the final-classification list, with Id taken
             // from code.
             List<ModFinalClassiFication> childModels = FirstLoadLst.ListModFinalClassiFication.Where(o => o.parentCode == parentCode).ToList();

             foreach (ModFinalClassiFication childModel in childModels)
             {


                 ITreeItemQXModel item = new ITreeItemQXModel();
                 item.Id = childModel.code;
                 item.text = childModel.name;
                 item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                 item.Parent = treeItem;
                 if (treeItem.Children == null)
                 {
                     treeItem.Children = new List<ITreeItemQXModel>();
                 }
                 treeItem.Children.Add(item);

                 GetProFinalClassi(item, childModel.code);

             }
         }
         /// <summary>
         /// 获取 最终产品分类
         /// </summary>
         /// <param name="treeItem"></param>
         /// <param name="parentCode"></param>
         private void GetProFinalClassiSid(ITreeItemQXModel treeItem, string parentCode)
         {

             // Final-classification tree again, with Id from sid while children are still linked
             // by code.
             List<ModFinalClassiFication> childModels = FirstLoadLst.ListModFinalClassiFication.Where(o => o.parentCode == parentCode).ToList();

             foreach (ModFinalClassiFication childModel in childModels)
             {


                 ITreeItemQXModel item = new ITreeItemQXModel();
                 item.Id = childModel.sid;
                 item.text = childModel.name;
                 item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                 item.Parent = treeItem;
                 if (treeItem.Children == null)
                 {
                     treeItem.Children = new List<ITreeItemQXModel>();
                 }
                 treeItem.Children.Add(item);

                 GetProFinalClassiSid(item, childModel.code);

             }
         }
         /// <summary>
         /// 获取 管理类别
         /// </summary>
         /// <param name="treeItem"></param>
         /// <param name="parentCode"></param>
         private void GetProManageCateGory(ITreeItemQXModel treeItem, string parentCode)
         {

             // Management categories link to their parent through SJCODE instead of parentCode,
             // and they use the upper-case CODE and NAME fields.
             List<ModManagementCategory> childModels = FirstLoadLst.ListManagementCategory.Where(o => o.SJCODE == parentCode).ToList();

             foreach (ModManagementCategory childModel in childModels)
             {
                 ITreeItemQXModel item = new ITreeItemQXModel();
                 item.Id = childModel.CODE;
                 item.text = childModel.NAME;
                 item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                 item.Parent = treeItem;
                 if (treeItem.Children == null)
                 {
                     treeItem.Children = new List<ITreeItemQXModel>();
                 }
                 treeItem.Children.Add(item);

                 GetProManageCateGory(item, childModel.CODE);

             }
         }
         /// <summary>
         /// 获取 管理类别
         /// </summary>
         /// <param name="treeItem"></param>
         /// <param name="parentCode"></param>
         private void GetProManageCateGorySid(ITreeItemQXModel treeItem, string parentCode)
         {

             List<ModManagementCategory> childModels = FirstLoadLst.ListManagementCategory.Where(o => o.SJCODE == parentCode).ToList();

             foreach (ModManagementCategory childModel in childModels)
             {
                 ITreeItemQXModel item = new ITreeItemQXModel();
                 // As in the other sid builders, Id is sid, while children are still found by
                 // passing CODE as the SJCODE to match.
                 item.Id = childModel.sid;
                 item.text = childModel.NAME;
                 item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                 item.Parent = treeItem;
                 if (treeItem.Children == null)
                 {
                     treeItem.Children = new List<ITreeItemQXModel>();
                 }
                 treeItem.Children.Add(item);

                 GetProManageCateGorySid(item, childModel.CODE);

             }
         }
         public TreeItemTJFLModel(int isType)
        {
            ITreeItemQXModel rootItem = new ITreeItemQXModel();
            // 0–2 build code-keyed trees for product categories, final classifications and
            // management categories. 3–5 build the same three trees keyed by sid. Any other value
            // adds no children, so Items ends up empty.
            switch (isType)
            {
                case 0:
                    GetProCataGory(rootItem, "0");
                    break;
                case 1:
                    GetProFinalClassi(rootItem, "0");
                    break;
                case 2:
                    GetProManageCateGory(rootItem, "0");
                    break;
                case 3:
                    GetProCataGorySid(rootItem, "0");
                    break;
                case 4:
                    GetProFinalClassiSid(rootItem, "0");
                    break;
                case 5:
                    GetProManageCateGorySid(rootItem, "0");
                    break;
            }
            //获得项目
            List<ITreeItemQXModel> list = new List<ITreeItemQXModel>();
            try
            { 
                // rootItem is never null here. If no row has parent "0", Children is still null
                // and reading Count throws a NullReferenceException, which the catch below turns
                // into an empty Items.
                if (rootItem != null&&rootItem.Children.Count > 0)
                {  
                    // As in the parameterless constructor, only the first top-level node is
                    // exposed, and its siblings are left out.
                    list.Add(rootItem.Children[0]);
                }
                foreach (var it in list)
                {
                    it.Parent = null; 
                } 
                Items = list;
            }
            catch (Exception)
            {
                // Any exception still leaves Items set to the list built so far. In the
                // no-children case, that list is empty.
                Items = list; 
            }
        }
        /// <summary>
        /// Items is never null once a constructor has finished.
        /// </summary>
        private List<ITreeItemQXModel> items;
        public List<ITreeItemQXModel> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// The class has no change notification, so setting SelectedItem from code does not refresh
        /// bound controls.
        /// </summary>
        private ITreeItemQXModel selectedItem;
        public ITreeItemQXModel SelectedItem
        {
            get { return selectedItem; }
            set { selectedItem = value; }
        }
    }

    /// <summary>
    ///Excel导入—错误信息DataContext
    /// </summary>
    public class ExcelErrorMessage : INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor replaces this null with an empty dictionary, so ErrorInfo starts out
        /// non-null.
        /// </summary>
        private Dictionary<string, ExcelErrorMessageInfo> _ErrorInfo = null;

        public ExcelErrorMessage()
        {
            ErrorInfo = new Dictionary<string, ExcelErrorMessageInfo>();
        }

        public string ValidationName { get; set; }

        public string ValidationName2 { get; set; }

        public Dictionary<string, ExcelErrorMessageInfo> ErrorInfo
        {
            get { return this._ErrorInfo; }
            set
            {
                // PropertyChanged fires only when the whole dictionary is replaced. Adding or
                // removing entries in the existing dictionary raises nothing.
                this._ErrorInfo = value;
                if (this.PropertyChanged != null)
                {
                    // The handler is invoked directly after the null check, so it runs on the
                    // caller's thread.
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ErrorInfo"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ExcelErrorMessageInfo : INotifyPropertyChanged
    {
        private string _TaskName = null;

        private TaskErrorStatic _TaskStatic;

        private string _TaskErrorInfoSketchy = null;

        private string _TaskErrorInfo = null;

        /// <summary>
        /// This is a public field, not a property, and changes to its entries raise no
        /// PropertyChanged.
        /// </summary>
        public Dictionary<string, string> ItemsError = new Dictionary<string, string>();

        public string TaskName
        {
            get { return this._TaskName; }
            set
            {
                // Each setter stores the value and then notifies under the property's own name.
                // The four setters all follow this order, so handlers already see the new value.
                this._TaskName = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("TaskName"));
                }
            }
        }

        public TaskErrorStatic TaskStatic
        {
            get { return this._TaskStatic; }
            set
            {
                // The event fires even when the new value equals the old one, because there is no
                // equality check.
                this._TaskStatic = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("TaskStatic"));
                }
            }
        }

        public string TaskErrorInfoSketchy
        {
            get { return this._TaskErrorInfoSketchy; }
            set
            {
                this._TaskErrorInfoSketchy = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("TaskErrorInfoSketchy"));
                }
            }
        }

        public string TaskErrorInfo
        {
            get { return this._TaskErrorInfo; }
            set
            {
                this._TaskErrorInfo = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("TaskErrorInfo"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class UACRoleMessage
    {
        /// <summary>
        /// The list starts empty. IsSuccess is set on its own and is not derived from whether the
        /// list has entries.
        /// </summary>
        public List<UACRoleValidationError> ErrorDic = new List<UACRoleValidationError>();

        public bool IsSuccess { get; set; }
    }

    public class UACRoleValidationError
    {
        public string ErrorCode { get; set; }

        public string ErrorMsg { get; set; }
    }

    /// <summary>
    /// 送样流程状态显示方式转换器
    /// </summary>
    public class PriceApprovalStaticColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null status gets the same blue brush as any unrecognized status.
            if (value == null)
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Blue);
            }
            else if (value.ToString() == "通过")
            {
                // This case returns a hex color string rather than a SolidColorBrush, unlike every
                // other branch.
                return "#05c143";
            }
            else if (value.ToString() == "未通过")
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            else if (value.ToString() == "作废")
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Silver);
            }
            else
            {
                return new SolidColorBrush(System.Windows.Media.Colors.Blue);
            }
        }

        /// <summary>
        /// Conversion is one-way only. A two-way binding that tries to write back gets
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 价格核准子表状态对应可见性
    /// </summary>
    public class PriceApprovalItemVisableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values are trimmed before comparison, so null, empty, whitespace-only and "作废" with
            // padding are all hidden. For example, "  作废 " is Hidden here, while the colour
            // converter above leaves that same text blue because it does not trim.
            if (value == null || value.ToString().Trim() == "" || value.ToString().Trim() == "作废")
            {
                // The result is the text "Hidden" or "Visible", not a Visibility value.
                return "Hidden";
            }
            else
            {
                return "Visible";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Like the colour converter, this one supports only source-to-target conversion.
            throw new NotSupportedException();
        }
    }
}
