/*
 * Assigns management categories and counters to roles, one store at a time, in a WPF page. Loading
 * the roles fills the store combo box. Choosing a store builds the category tree (indexed in
 * TreeDic by category sid), the store's counter list (UserCurrent) and that store's role list, and
 * then check_Click marks what the selected role already holds. Saving collects the fully checked
 * category nodes and the checked counters and writes them for the first checked role, categories
 * before counters. Service calls run inside MainWindow.LoadingData callbacks, and control updates
 * made from those callbacks go through Dispatcher.Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.ObjectModel;
using StoreMan.Common;
using StoreMan.Windows;
using StoreManBLL;
using StoreModel;
using System.Threading;
using System.Data;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    public partial class SetRoleMageCategorysPage : Page
    {

        /// <summary>
        /// Every role returned by the last BindingUacRole load, across all stores; the store combo
        /// and the per-store role tree are both derived from it.
        /// </summary>
        List<UacRole> ListRole;

        /// <summary>
        /// Maps a category sid to its tree node, so check_Click can find a role's saved category by
        /// code without walking the tree. It is rebuilt for each store.
        /// </summary>
        Dictionary<string, TreeItemUacManageCategory> TreeDic = new Dictionary<string, TreeItemUacManageCategory>();
        /// <summary>
        /// Only starts the chain. BindingUacRole fills the store combo, and selecting its first
        /// entry raises the selection event that loads everything else.
        /// </summary>
        public SetRoleMageCategorysPage()
        {
            InitializeComponent();
            BindingUacRole();
        }

        /// <summary>
        /// Saves the current tree and counter selections for the checked role. Only the first
        /// checked role is saved, because the loop returns as soon as it has queued the save for
        /// that role.
        /// </summary>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Only the top-level nodes come from ItemsSource; deeper levels are reached by
            // getSeleceTreeItem.
            ObservableCollection<TreeItemUacManageCategory> SourceMagecategorys = treeViewQQFP.ItemsSource as ObservableCollection<TreeItemUacManageCategory>;
            List<ModManagementCategory> seaveItems = new List<ModManagementCategory>();
            var seaveCounters = new List<RoleUacCounter>();

            if (SourceMagecategorys != null)
            {
                foreach (TreeItemUacManageCategory item in SourceMagecategorys)
                {
                    if (item != null)
                    {
                        getSeleceTreeItem(item, seaveItems);
                    }
                }
            }

            // Reads UserCurrent rather than the grid's current ItemsSource, so counters hidden by
            // the search filter are still saved if they are checked.
            foreach (ModCounterUAC item in UserCurrent)
            {
                if (item.isChecked)
                {
                    seaveCounters.Add(new RoleUacCounter
                    {
                        CounterCode = item.code,
                        CounterName = item.name,
                        CounterType = item.counterType
                    });
                }
            }
            // The role tree lists only roles of the selected store. The first checked one receives
            // the selections.
            var ItemsSourceJSXX = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (ItemsSourceJSXX != null)
            {
                foreach (var item in ItemsSourceJSXX)
                {
                    if (item.IsChecked == true)
                    {
                        // The lambda captures seaveItems and seaveCounters, which were built on
                        // the calling thread before the save starts.
                        MainWindow.LoadingData((obj, args) =>
                        {  
                            // Counters are written only after the categories are written
                            // successfully. If the counter insert fails, the failure is shown.
                            bool res = new RoleUacMagecategorysBLL().InsRoleUacMagecategorys(item.Id, seaveItems);

                            if (res)
                            {
                                if (new RoleUacCounterBLL().InsRoleUacCounter(item.Id, seaveCounters))
                                {
                                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                    {
                                        new MessageWindow("保存成功", "提示", true).ShowDialog();
                                    }));
                                }
                                else
                                {
                                    Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                    {
                                        new MessageWindow("保存失败", "提示").ShowDialog();
                                    }));
                                }
                            }
                            else
                            {
                                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                    {
                                        new MessageWindow("保存失败", "提示").ShowDialog();
                                    }
                                  ));
                            }
                        }, "正在保存,请稍候...");
                        // Leaving here keeps a second checked role from queuing another save with
                        // the same lists.
                        return;
                        
                    }
                }
            }
        }
        /// <summary>
        /// 遍历信息 
        /// </summary> 
        /// <param name="treeItem"></param>
        /// <param name="seaveItems"></param>
        private void getSeleceTreeItem(TreeItemUacManageCategory treeItem, List<ModManagementCategory> seaveItems)
        {
            // A false or null node contributes nothing. A fully checked node is added on its own,
            // without its descendants, so a checked parent stands for its whole branch. A partly
            // checked (null) node is searched child by child, and a null child ends the search of
            // that level.
            if (treeItem == null || treeItem.IsChecked == false)
            {
            }
            else
            {
                if (treeItem.IsChecked == true)
                {
                    seaveItems.Add(treeItem.uacManageCategory);
                }
                else
               {
                    if (treeItem.children == null || treeItem.children.Count == 0)
                    {
                        return;
                    }

                    foreach (TreeItemUacManageCategory item in treeItem.children)
                    {
                        if (item != null)
                        {
                            getSeleceTreeItem(item, seaveItems);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 角色选择事件，加载该角色已有的品类和专柜权限
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_Click(object sender, RoutedEventArgs e)
        {
            // Clears the current marks, then loads and marks the categories and counters saved for
            // the checked role. It runs after a store change, after a role is added, and when a
            // role is clicked.
            ObservableCollection<TreeItemUacManageCategory> sourceManageCategory = treeViewQQFP.ItemsSource as ObservableCollection<TreeItemUacManageCategory>;

            //角色为权限时，先把权限列表重置
            if (sourceManageCategory != null)
            {
                // Only top-level nodes are reset here, to false when they are true or partly
                // checked.
                foreach (TreeItemUacManageCategory item in sourceManageCategory)
                {
                    if (item.IsChecked == true || item.IsChecked == null)
                    {
                        item.IsChecked = false;
                    }
                }
            }

            // The counter check flags are cleared in place, so the grid shows the reset at its
            // next refresh.
            if (UserCurrent != null)
            {
                foreach (ModCounterUAC item in UserCurrent)
                {
                    if (item.isChecked)
                    {
                        item.isChecked = false;
                    }
                }
            }

            var ItemsSourceJSXX = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (ItemsSourceJSXX != null)
            {
                foreach (var item in ItemsSourceJSXX)
                {
                    if (item.IsChecked == true)
                    {
                        // No return follows, so each checked role triggers its own load. The role
                        // tree checks only one role by default.
                        MainWindow.LoadingData((obj, args) =>
                        {
                            List<RoleUacMagecategorys> resListUacMagecategorys = new RoleUacMagecategorysBLL().GetRoleUacMagecategorys(item.Id);
                             
                            List<RoleUacCounter> resRoleUacCounter = new RoleUacCounterBLL().GetRoleUacCounter(item.Id);

                            //权限显示
                            if (resListUacMagecategorys != null)
                            {
                                TreeItemUacManageCategory SelectitemAs;
                                foreach (RoleUacMagecategorys resitem in resListUacMagecategorys)
                                {
                                    // A saved category code matches only if TreeDic holds that sid
                                    // for the current store. Codes from another store's tree are
                                    // skipped.
                                    if (TreeDic != null && TreeDic.Count > 0)
                                    {

                                        // Only the matching node is set. The tree's nodes handle
                                        // any effect of this on parents or children.
                                        if (TreeDic.TryGetValue(resitem.MAGECATEGORYCODE, out SelectitemAs))
                                        {
                                            SelectitemAs.IsChecked = true;
                                        }
                                    }

                                }
                            }
                            // Counters are matched by code against UserCurrent, and the inner loop
                            // stops at the first match. For example, a saved CounterCode of 1001
                            // sets isChecked on the first ModCounterUAC whose code is 1001.
                            if (UserCurrent != null && resRoleUacCounter != null)
                            {
                                foreach (RoleUacCounter resitem in resRoleUacCounter)
                                {
                                    foreach (ModCounterUAC counter in UserCurrent)
                                    {
                                        if (resitem.CounterCode == counter.code)
                                        {
                                            counter.isChecked = true;
                                            break;
                                        }
                                    }
                                }
                            }


                        }, "正在查询,请稍候...");
                    }
                }
            }
        }

        /// <summary>
        /// 角色管理 添加角色菜单
        /// </summary>
        private void AddRole_Click(object sender, RoutedEventArgs e)
        {
            var role = new UacRole();
            var UacRoleWindow = new UacRoleMageWindow();
            UacRoleWindow.Owner = MainWindow.GetThis();
            // The insert runs only when the dialog returns true, and it uses the UacRole that the
            // dialog builds.
            if (UacRoleWindow.ShowDialog() == true)
            {
                role = UacRoleWindow.GetUacRole();
                MainWindow.LoadingData((obj, args) =>
                {
                    if (new RoleUacBLL().InsertUacRoleData(role.RoleCode, role.RoleName, role.Remarks, role.StoreCode, role.StoreName))
                    {
                        Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            // After an insert, the roles and the store combo are reloaded, and the
                            // page's role marks are refreshed.
                            BindingUacRole();
                            check_Click(null, null);
                            new MessageWindow("添加成功", "提示", true).ShowDialog();
                        }));
                    }
                    else
                    {
                        Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                           {
                               new MessageWindow("添加失败", "提示").ShowDialog();
                           }
                    ));
                    }
                }, "正在查询,请稍候...");
            }

        }
        /// <summary>
        /// 角色管理 修改角色菜单
        /// </summary> 
        private void EditRole_Click(object sender, RoutedEventArgs e)
        {
            var role = new UacRole();
            // Opens the edit dialog for the first checked role only. The update runs on the
            // calling thread, not inside LoadingData.
            var ItemsSourceJSXX = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (ItemsSourceJSXX != null)
            {
                foreach (var item in ItemsSourceJSXX)
                {
                    if (item.IsChecked == true)
                    {
                        // Copies name, code, store code and remarks from the tree item. The store
                        // name is not copied, so the value passed to the update comes from the
                        // dialog's GetUacRole result.
                        role.RoleName = item.text;
                        role.RoleCode = item.Id;
                        role.StoreCode = item.storecode;
                        role.Remarks = item.Remarks;
                        var UacRoleWindow = new UacRoleMageWindow(role);
                        UacRoleWindow.Owner = MainWindow.GetThis();
                        if (UacRoleWindow.ShowDialog() == true)
                        {
                            role = UacRoleWindow.GetUacRole();
                            if (new RoleUacBLL().UpdataUacRoleData(role.RoleCode, role.RoleName, role.Remarks, role.StoreCode, role.StoreName))
                            {
                                BindingUacRole();
                                new MessageWindow("修改成功", "提示", true).ShowDialog();
                            }
                            else
                                new MessageWindow("修改失败", "提示").ShowDialog();
                            // Returns only when the dialog was confirmed. A cancelled dialog lets
                            // the loop go on to any later checked role.
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads all roles and fills Cmb_Store with one entry per distinct StoreCode/StoreName
        /// pair. Each entry is a UacRole that carries only those two fields.
        /// </summary>
        public void BindingUacRole()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                {
                    var RoleUacBLL = new RoleUacBLL(); 
                    ListRole = RoleUacBLL.GetUacRoleList(); 
                     
                    if (ListRole != null)
                    {
                        Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                        { 
                            Cmb_Store.Items.Clear();
                            // Grouping on the pair gives one combo entry per store. For example,
                            // three roles in store S1 and one in S2 produce two entries.
                            var query = from emp in ListRole
                                        group emp by new
                                        {
                                            emp.StoreCode,
                                            emp.StoreName
                                        } into g
                                        select new
                                        {
                                            Key = g.Key
                                        };
                            foreach (var store in query)
                            {
                                 UacRole storeRole = new UacRole();
                                 storeRole.StoreCode= store.Key.StoreCode;
                                 storeRole.StoreName= store.Key.StoreName;
                                 Cmb_Store.Items.Add(storeRole);
                            }
                            // Setting SelectedIndex to 0 raises Cmb_Store_SelectionChanged, which
                            // loads that store's tree, counters and roles. An empty role list
                            // leaves the combo empty and nothing further loads.
                            if (Cmb_Store.Items.Count > 0)
                            {
                                this.Cmb_Store.SelectedIndex = 0;
                            }
                        }));
                    }
                }, "正在查询,请稍候...");

            }
            catch (Exception)
            {
            }
        }
        //绑定品类
        private void BindingManagementCategory(string UserStoreCode)
        {
            try
            { 
                // Clearing TreeDic first keeps sids from a previously selected store from
                // matching, and it keeps Add in GetManageCategory from meeting keys already
                // present.
                TreeDic.Clear();//清楚字典查找 便于切换数据查询 
                TreeItemUacManageCategory treeItemSouce = new TreeItemUacManageCategory();

                List<ModManagementCategory> ManagementCategory = FirstLoadLst.GetstoreManagementCategorysDic(UserStoreCode);
                // The root is the category whose SJCODE is "0". If there is none, First throws,
                // the catch runs, and the tree is left empty.
                ModManagementCategory root = ManagementCategory.Where(o => o.SJCODE == "0").ToList().First();
                if (root != null)
                {
                    // The root node itself is not shown or indexed. Its children become the tree's
                    // top level.
                    GetManageCategory(treeItemSouce, root.sid, ManagementCategory);
                }

                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        treeViewQQFP.ItemsSource = treeItemSouce.children;
                    }
                    ));
            }
            catch (Exception)
            {
                // Any failure while building shows an empty category tree.
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    treeViewQQFP.ItemsSource = null;
                }
                ));

            }
        }

        /// <summary>
        /// Holds the selected store's counters as check-box rows. check_Click marks them, the
        /// search filters them, and btn_save_Click reads their isChecked flags.
        /// </summary>
        private List<ModCounterUAC> UserCurrent = new List<ModCounterUAC>();
        //绑定专柜权限
        private void BindingCurrent(string UserStoreCode)
        {

            try
            {
                // The same list instance is cleared and refilled, so the references held by the
                // grid and the filter stay valid.
                UserCurrent.Clear();
                List<ModCounter> Counter = FirstLoadLst.GetstoreCounterDic(UserStoreCode);

                foreach (ModCounter item in Counter)
                {
                    var model = new ModCounterUAC();

                    model.floorName = item.floorName;
                    model.code = item.code;
                    model.name = item.name;
                    model.floorCode = item.floorCode;
                    model.counterType = item.counterType;
                    model.industryConditionSid = item.industryConditionSid;
                    model.isChecked = false;
                    model.isNegInventory = item.isNegInventory;
                    model.relateCounter = item.relateCounter;
                    model.storeCode = item.storeCode;
                    model.storeName = item.storeName;
                    model.supplierCode = item.supplierCode;
                    model.supplierErpCode = item.supplierErpCode;
                    model.supplierName = item.supplierName;
                    // Code 01 and code 02 each get their own label. Any other value gets the third
                    // label. A null counterType throws here, and the catch then empties the grid.
                    if (item.counterType.Equals("01"))
                    {
                        model.counterTypeName = "单品管理专柜";
                    }
                    else if (item.counterType.Equals("02"))
                    {
                        model.counterTypeName = "非单品管理专柜";

                    }
                    else
                    {
                        model.counterTypeName = "部分单品管理专柜";
                    }
                    UserCurrent.Add(model);
                }
                // Resets the filter inputs so the grid shows the full, unfiltered list after a
                // store change.
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        txt_counterCode.Text = "";
                        txt_counterName.Text = "";
                        Chb_Ischecked.IsChecked = false;
                        grid_Current.ItemsSource = UserCurrent;
                        grid_Current.Items.Refresh();

                    }
                ));
            }
            catch (Exception)
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    grid_Current.ItemsSource = null;
                }
                ));
            }
        }
        /// <summary>
        /// 递归构建管理品类树
        /// </summary>
        private void GetManageCategory(TreeItemUacManageCategory treeItem, String parentCode, List<ModManagementCategory> managementCategory)
        {
            try
            {
                // Clears the node's children first, so rebuilding a node replaces its children
                // instead of adding to them.
                treeItem.children.Clear();
                // Children are the categories whose SJCODE equals the parent's sid. Each level
                // rescans the whole list.
                List<ModManagementCategory> childCategories = managementCategory.Where(o => o.SJCODE == parentCode).ToList();

                foreach (ModManagementCategory item in childCategories)
                {
                    TreeItemUacManageCategory itm = new TreeItemUacManageCategory();
                    itm.uacManageCategory = item;
                    itm.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                    itm.parentNote = treeItem;
                    treeItem.children.Add(itm);

                    // Dictionary.Add throws on a duplicate sid. The catch below then ends the
                    // building of this level without adding its remaining categories.
                    TreeDic.Add(itm.uacManageCategory.sid, itm);

                    if (itm.IsChecked == true)
                    {
                        treeItem.IsChecked = true;
                    }

                    // Descends depth-first. A category that names itself as its own parent would
                    // recurse without end.
                    GetManageCategory(itm, item.sid, managementCategory);

                }
            }
            catch (Exception)
            {

            }
        }

        //表格 加载行的时候启动
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            //在数据表格中显示行号函数 
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        /// <summary>
        /// 角色管理  下拉改变事件
        /// </summary>
        private void Cmb_Store_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo entries are the UacRole objects created in BindingUacRole, so the cast holds
            // for every entry. A cleared combo gives null, and the method returns.
            UacRole SelectStore = Cmb_Store.SelectedItem as UacRole;

            if (SelectStore == null)
            {
                return;
            }
            // The order matters: categories and counters are bound for the store before
            // check_Click runs, because check_Click reads TreeDic and UserCurrent.
            MainWindow.LoadingData((obj, args) =>
            {
                BindingManagementCategory(SelectStore.StoreCode);
                BindingCurrent(SelectStore.StoreCode);
                var rootRole = new TreeItemQX();
                bool roleChecked = false;
                // ListRole comes from the last BindingUacRole load.
                if (ListRole.Count > 0)
                {
                    foreach (UacRole item in ListRole)
                    {
                        //只显示所选门店的角色
                        if (item.StoreCode != SelectStore.StoreCode)
                        {
                            continue;
                        }
                        TreeItemQX itm = new TreeItemQX();
                        itm.text = item.RoleName;
                        itm.parent = rootRole;
                        itm.Id = item.RoleCode.ToString();
                        itm.storecode = item.StoreCode.ToString();
                        itm.Remarks = item.Remarks;
                        // Only the first role of the selected store is checked, so check_Click and
                        // save both act on it by default.
                        if (!roleChecked)
                        {
                            //默认选择
                            itm.IsChecked = true;
                            roleChecked = true;  
                        }
                        itm.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                        rootRole.children.Add(itm);
                    }
                }
                // The role tree is set on the UI thread, and check_Click runs only afterwards,
                // because it reads treeViewJSXX.ItemsSource to find the checked role.
                Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    treeViewJSXX.ItemsSource = rootRole.children;
                    check_Click(null, null);
                }
                    )); 
                    

            }, "正在查询,请稍候...");
        }

        //专柜查看
        private void Btn_SearchCurrent_Click(object sender, RoutedEventArgs e)
        {
            // An empty or all-space box matches every counter, and other text matches by substring
            // of name or code. A ticked box keeps only checked counters, while an unticked box
            // keeps all of them. An indeterminate (null) box fails both tests and keeps none.
            List<ModCounterUAC> resall = UserCurrent.Where(counter => (counter.name.Contains(txt_counterName.Text) || txt_counterName.Text.Trim() == "")
                                                         && (counter.code.Contains(txt_counterCode.Text) || txt_counterCode.Text.Trim() == "")
                                                         && ((counter.isChecked == Chb_Ischecked.IsChecked) || Chb_Ischecked.IsChecked == false)).ToList();
            // The filtered result is a new list, and UserCurrent itself is unchanged.
            grid_Current.ItemsSource = resall;
            grid_Current.Items.Refresh();

        }
        //专柜查看 过滤
        private void txt_counter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Re-runs the filter on every text change, so the grid follows typing without a button
            // click.
            Btn_SearchCurrent_Click(null, null);
        }

        private void EditRole11_Click_1(object sender, RoutedEventArgs e)
        {
            // Fetches every role-category entry into a local list. Nothing else reads that list.
            List<String> res = FirstLoadLst.GetroleUacMagecategorysAll();
        }
    }
}
