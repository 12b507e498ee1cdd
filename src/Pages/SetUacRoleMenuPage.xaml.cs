/*
 * Lets a user pick a store, pick one of that store's roles, and tick the menu entries that role
 * may use, then saves the ticked set. On construction, a MainWindow.LoadingData callback does
 * three things in order: it loads ListRole and fills the store combo box, builds the menu tree
 * under root from ListMenu, and then calls check_Click to show the checked role's stored rights.
 * Changing the store rebuilds the role tree for that store and calls check_Click again. Saving
 * collects the checked menu codes from the menu tree and writes them for the first checked role.
 * Controls are assigned through Dispatcher.Invoke inside the LoadingData callbacks.
 */
using StoreMan.Common;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// SetUacRoleMenuPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetUacRoleMenuPage : Page
    {
        /// <summary>
        /// Roles for every store, as returned by RoleUacBLL. Cmb_Store_SelectionChanged filters
        /// this list by store code, so it must be loaded by BindingUacRole before that handler
        /// runs.
        /// </summary>
        List<UacRole> ListRole;
        /// <summary>
        /// Node that is never displayed. Its children become the menu tree's ItemsSource, and
        /// GetMenu clears and refills them.
        /// </summary>
        TreeItemQX root = new TreeItemQX();//默认头部
        /// <summary>
        /// Flat menu list. GetMenu links its entries into a tree by matching each entry's
        /// IsParentItem to a parent's MenuCode.
        /// </summary>
        List<ModMenu> ListMenu = new List<ModMenu>();//查询需要的菜单
        public SetUacRoleMenuPage()
        {
            InitializeComponent();
            // Roles and menus are bound before check_Click runs, because check_Click reads the
            // ItemsSource of both trees.
            MainWindow.LoadingData((obj, args) =>
            {
                BindingUacRole();
                BindingMenu();
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    check_Click(null, null);//默认打开角色 所拥有的菜单列表。
                }));
            }, "正在查询,请稍候...");
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Menu codes to store for the role, read from the menu tree three levels deep.
            List<ModMenu> listMenu = new List<ModMenu>();
            ObservableCollection<TreeItemQX> souceItem = treeViewQQFP.ItemsSource as ObservableCollection<TreeItemQX>;//加载
            if (souceItem != null)
            {
                foreach (TreeItemQX item in souceItem)
                {
                    // A node's children are visited only when the node itself is checked true. A
                    // null or false state skips the node and its whole subtree.
                    if (item.IsChecked != null && (bool)item.IsChecked)
                    {
                        listMenu.Add(new ModMenu { MenuCode = item.Id});
                        if (item.children != null && item.children.Count > 0)
                        {
                            foreach (TreeItemQX item_01 in item.children)
                            {
                                if (item_01.IsChecked != null && (bool)item_01.IsChecked)
                                {
                                    listMenu.Add(new ModMenu { MenuCode = item_01.Id});
                                    if (item_01.children != null && item_01.children.Count > 0)
                                    {
                                        // Nodes below this third level are never read, so they are
                                        // not saved.
                                        foreach (TreeItemQX item_02 in item_01.children)
                                        {
                                            if (item_02.IsChecked != null && (bool)item_02.IsChecked)
                                            {
                                                listMenu.Add(new ModMenu { MenuCode = item_02.Id});
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            ObservableCollection<TreeItemQX> souceItemJSXX = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (souceItemJSXX != null)
            {
                // Only the first checked role receives the list, because the loop breaks after one
                // save. If no role is checked, nothing is saved and no message appears.
                foreach (TreeItemQX item in souceItemJSXX)
                {
                    if (item.IsChecked != null && (bool)item.IsChecked)
                    {
                        if (new RoleUacMenuBLL().InsRoleUacMenu(item.Id, listMenu))
                        {
                            new MessageWindow("保存成功", "提示", true).ShowDialog();
                        }
                        else
                        {
                            new MessageWindow("保存失败", "提示", true).ShowDialog();
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 查询角色
        /// </summary>
        private void Cmb_Store_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Combo items are UacRole objects built in BindingUacRole, carrying only StoreCode and
            // StoreName.
            UacRole SelectStore = Cmb_Store.SelectedItem as UacRole;
            if (SelectStore == null)
                return;
            MainWindow.LoadingData((obj, args) =>
            {
                // A fresh root on each selection, so the role tree holds only the roles of the
                // chosen store.
                TreeItemQX rootRole = new TreeItemQX();
                //根据选中的店铺，筛选角色
                bool roleChecked = false;
                if (this.ListRole.Count > 0)
                {
                    foreach (UacRole Role in this.ListRole)
                    {
                        if (Role.StoreCode != SelectStore.StoreCode)
                        {
                            continue;
                        }
                        TreeItemQX item = new TreeItemQX();
                        item.text = Role.RoleName;
                        item.parent = rootRole;
                        item.Id = Role.RoleCode.ToString();
                        item.storecode = Role.StoreCode.ToString();
                        item.Remarks = Role.Remarks;
                        // The first matching role is marked checked, so that check_Click has a
                        // role whose rights it can load.
                        if (!roleChecked)
                        {
                            item.IsChecked = true;
                            roleChecked = true;
                        }
                        item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                        rootRole.children.Add(item);
                    }

                }

                this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new ThreadStart(() =>
                {
                    // The role tree must be assigned before check_Click runs, because check_Click
                    // looks for the checked role in it.
                    treeViewJSXX.ItemsSource = rootRole.children;
                    check_Click(null, null);//默认打开角色 所拥有的菜单列表。
                }));

            }, "正在查询,请稍候...");
        }
        /// <summary>
        /// 查询角色
        /// </summary>
        public void BindingUacRole()
        {
            // Any exception thrown inside this block is caught and dropped, and the combo box is
            // left as it was.
            try
            {
                RoleUacBLL roleBll = new RoleUacBLL();
                ListRole = roleBll.GetUacRoleList();
                if (ListRole != null)
                {
                        this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new ThreadStart(() =>
                    {
                        Cmb_Store.Items.Clear();
                        //根据店铺编码分组，对应显示店铺列表
                        var query = from emp in ListRole
                                    group emp by new { emp.StoreCode, emp.StoreName } into g
                                    select new { g.Key };
                        // Grouping by StoreCode and StoreName gives one combo item per distinct
                        // pair. For example, roles in stores A, A and B produce two items.
                        foreach (var item in query)
                        {
                            UacRole uacRole = new UacRole();
                            uacRole.StoreCode = item.Key.StoreCode;
                            uacRole.StoreName = item.Key.StoreName;
                            Cmb_Store.Items.Add(uacRole);
                        }
                        if (Cmb_Store.Items.Count > 0)
                        {
                            Cmb_Store.SelectedIndex = 0;
                        }
                    }));

                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// 查询菜单
        /// </summary>
        public void BindingMenu()
        {
            MenuBLL menuBll = new MenuBLL();
            // "0" is the parent code of top-level menus, which is why the tree is built with
            // GetMenu(root, "0").
            ListMenu = menuBll.GetListMenu("0");
            GetMenu(root, "0");
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                    new ThreadStart(() =>
                    {
                        treeViewQQFP.ItemsSource = root.children;
                    }));
        }

        /// <summary>
        /// Recursively builds the subtree under parentCode. It takes the entries whose IsParentItem
        /// equals parentCode, adds each as a child, and then recurses with that child's MenuCode.
        /// For example, A with parent "0" and B with parent A give root→A→B.
        /// </summary>
        private void GetMenu(TreeItemQX treeItem, string parentCode)//递归算法
        {
            // Clearing first means a rebuild replaces the children instead of appending
            // duplicates.
            treeItem.children.Clear();
            var listMenu = ListMenu.Where(o => o.IsParentItem == parentCode).ToList();
            foreach (var menu in listMenu)
            {
                TreeItemQX itemMenu = new TreeItemQX();
                itemMenu.Id = menu.MenuCode;
                itemMenu.text = menu.MenuName;
                itemMenu.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                itemMenu.parent = treeItem;
                treeItem.children.Add(itemMenu); //child list add item
                // A child that is already checked also marks its parent checked.
                if (itemMenu.IsChecked == true)
                    treeItem.IsChecked = true; //root 
                GetMenu(itemMenu, menu.MenuCode);
            }
        }
        /// <summary>
        /// 选中角色事件
        /// </summary>
        private void check_Click(object sender, RoutedEventArgs e)
        {
            // Step one clears the checks on top-level menu nodes only. Lower nodes are not touched
            // here.
            ObservableCollection<TreeItemQX> souceItem = treeViewQQFP.ItemsSource as ObservableCollection<TreeItemQX>;//菜单
            if (souceItem != null) //一级
            {
                foreach (TreeItemQX item in souceItem)
                {
                    if (item.IsChecked == null || item.IsChecked == true)
                    {
                        item.IsChecked = false;
                    }
                }
            }

            ObservableCollection<TreeItemQX> souceItemJSXX = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (souceItemJSXX != null)
            {
                foreach (TreeItemQX item in souceItemJSXX)
                {
                    // Rights are loaded for the first checked role only. The loop breaks as soon
                    // as the load has started.
                    if (item.IsChecked != null && (bool)item.IsChecked)
                    {
                        List<RoleUacMenu> listRoleRights = null;
                        MainWindow.LoadingData((obj, args) =>
                        {
                            listRoleRights = new StoreManBLL.RoleUacMenuBLL().GetRoleUacMenu(item.Id);//查角色对应的权限
                            if (souceItem != null && listRoleRights != null)
                            {
                                // Every top-level node is first set true. Then, on each of three
                                // levels, any node whose Id matches no MenuCode in the rights is
                                // set false. For example, with rights {M1, M11} and the tree
                                // M1→{M11, M12}, M1 stays true and M12 is set false.
                                foreach (var rootItem in souceItem)
                                {
                                    rootItem.IsChecked = true;
                                }
                                foreach (TreeItemQX itemTreeSouce in souceItem)
                                {
                                    // A count of zero means that this menu code is not among the
                                    // role's rights.
                                    if (listRoleRights.Where(right => right.MenuCode == itemTreeSouce.Id).Count() <= 0)
                                        itemTreeSouce.IsChecked = false;

                                    foreach (TreeItemQX item_01 in itemTreeSouce.children)
                                    {
                                        if (listRoleRights.Where(right => right.MenuCode == item_01.Id).Count() <= 0)
                                            item_01.IsChecked = false;
                                        foreach (TreeItemQX item_02 in item_01.children)
                                        {
                                            if (listRoleRights.Where(right => right.MenuCode == item_02.Id).Count() <= 0)
                                                item_02.IsChecked = false;
                                        }
                                    }
                                }
                            }
                        }, "正在查询,请稍候...");
                        break;
                    }
                }
            }
        }
    }
}
