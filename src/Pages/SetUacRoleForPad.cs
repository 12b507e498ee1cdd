/*
 * Lets the user pick a store, then one of that store's PAD roles, and tick the menus that role may
 * use. The constructor loads the roles and the flat menu list through MainWindow.LoadingData, and
 * puts them on screen with Dispatcher.Invoke. Choosing a store rebuilds the role tree with only
 * its first role checked. check_Click then asks for that role's menu codes and unticks every menu
 * node not among them. Saving walks the menu tree up to three levels deep and stores the checked
 * codes for the first checked role. ListRole, ListMenu and root are shared by these steps.
 */
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace StoreMan.Pages
{
    /// <summary>
    /// SetUacRoleForPad.xaml 的交互逻辑
    /// </summary>
    public partial class SetUacRoleForPad : Page
    {
        /// <summary>
        /// Every PAD role of every store, set by BindingUacRole; the store handler picks out one
        /// store's roles by role_storeId.
        /// </summary>
        List<PadUacRole> ListRole;      

        /// <summary>
        /// Flat menu list; GetMenu turns it into a tree by matching IsParentItem against a parent's
        /// MenuCode.
        /// </summary>
        List<ModMenu> ListMenu = new List<ModMenu>();
        /// <summary>
        /// Hidden root of the menu tree; only its children are shown, as treeViewQQFP's
        /// ItemsSource.
        /// </summary>
        TreeItemQX root = new TreeItemQX();

        public SetUacRoleForPad()
        {
            InitializeComponent();           
           
            // Roles are bound first, and setting the first store raises SelectionChanged, which
            // fills the role tree. The menu tree is bound next, and check_Click runs last so that
            // it finds both trees filled.
            MainWindow.LoadingData(delegate
            {              
                BindingUacRole();
                BindingMenu();   
          this.Dispatcher.Invoke( System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    check_Click(null, null);

                }));              
            }, "正在查询,请稍候...");
        }

      
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {                  
            // Collects the MenuCode of each checked node, but goes into a node's children only
            // when that node is exactly true. If root A is true, child A1 is true and grandchild
            // A1a is false, the list is {A, A1}. If A is false or null, none of its children are
            // saved.
            List<ModMenu> list = new List<ModMenu>();
            ObservableCollection<TreeItemQX> menuItems = treeViewQQFP.ItemsSource as ObservableCollection<TreeItemQX>;
            if (menuItems != null)
            {
                foreach (TreeItemQX rootItm in menuItems)//菜单权限-父节点-子节点
                {
                   //添加一级菜单权限
                    if (rootItm.IsChecked == true)
                    {
                        list.Add(new ModMenu { MenuCode = rootItm.Id });
                        if (rootItm.children != null && rootItm.children.Count>0)
                        {
                           //添加二级菜单权限
                            foreach (TreeItemQX rootItm2 in rootItm.children)
                            {

                                if (rootItm2.IsChecked == true)
                                {
                                    list.Add(new ModMenu { MenuCode = rootItm2.Id });

                                    if (rootItm2.children != null && rootItm2.children.Count > 0)
                                    {
                                        //添加三级菜单权限
                                        foreach (TreeItemQX rootItm3 in rootItm2.children)
                                        {
                                            if (rootItm3.IsChecked == true)
                                            {
                                                list.Add(new ModMenu { MenuCode = rootItm3.Id }); 
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //权限菜单和菜单按钮绑定角色
            ObservableCollection<TreeItemQX> roleItems = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (roleItems != null)
            {
                foreach (TreeItemQX item in roleItems)
                {
                    if (item.IsChecked == true)
                    {                         
                        // Only the first checked role is saved, and break ends the loop after one
                        // try, whether it worked or not. If no role is checked, nothing is saved
                        // and no message is shown.
                        if (new RoleUacMenuBLL().InsRoleUacMenu(item.Id, list))//保存成功
                        {
                            new MessageWindow("保存成功", "提示", true).ShowDialog();
                        }
                        else//保存失败
                            new MessageWindow("保存失败", "提示", true).ShowDialog();
                        break;
                    }
                }
            }   
                   
        }

        private void Cmb_Store_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo items are PadUacRole objects made in BindingUacRole that carry only the
            // store id and store name.
            PadUacRole SelectStore = Cmb_Store.SelectedItem as PadUacRole;
            if (SelectStore == null)
                return;
            else 
            MainWindow.LoadingData(delegate
            {
                //获取所选仓库的PAD角色
              TreeItemQX rootRole=new TreeItemQX();
			
                // Makes sure only the first role of the store starts checked, so check_Click and
                // save each act on one role.
                bool roleChecked = false;
                if (ListRole.Count > 0)
                {
                    foreach (PadUacRole itemRole in ListRole)
                    {
                        if (itemRole.role_storeId != SelectStore.role_storeId)
                            continue;
                        
                        TreeItemQX storeItemTree = new TreeItemQX();
                        // The node caption is the role code, so roles of one store can be told apart.
                        storeItemTree.text = itemRole.role_code;
                        storeItemTree.parent = rootRole;
                        // The role code is the Id that GetRoleUacMenu and InsRoleUacMenu receive
                        // as the role key.
                        storeItemTree.Id = itemRole.role_code.ToString();
                        storeItemTree.storecode = itemRole.role_storeId.ToString();
                        if (!roleChecked)
                        {
                            storeItemTree.IsChecked = true;
                            roleChecked = true;
                        }
                        storeItemTree.itemIcon = @"/StoreMan;component/Images/Ico/角色权限设置.png";
                        rootRole.children.Add(storeItemTree);
                    }
                }
                // The new role tree goes on screen first, and check_Click then reloads the menu
                // checks for the role it now finds checked.
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    treeViewJSXX.ItemsSource = rootRole.children;
                    check_Click(null, null   );
                }));
            }, "正在查询,请稍候...");
       
        }
        /// <summary>
        /// 查询PAD菜单角色
        /// </summary>
        public void BindingUacRole()
        {
            try
            {
                // Fills ListRole; when the result is null, the combo box is left as it was.
                RoleUacBLL roleUacBll = new RoleUacBLL();
                ListRole = roleUacBll.GetPadUacRoleData();
                if (ListRole != null)
                {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                    {
                        Cmb_Store.Items.Clear();                      
                        //绑定仓库编号到combobox
                        var stores = from emp in ListRole
                                    group emp by new { emp.role_storeId, emp.role_storeName }
                                        into g
                                        select new
                                        {
                                            Key = g.Key
                                        };
                        PadUacRole item;
                        foreach (var store in stores)
                        {
                           
                            item = new PadUacRole();
                            item.role_storeId = store.Key.role_storeId;
                            item.role_storeName = store.Key.role_storeName;                            
                            Cmb_Store.Items.Add(item);
                        }
                        if (Cmb_Store.Items.Count > 0)
                        {
                            // Moving from no selection to index 0 raises SelectionChanged, and
                            // that builds the role tree for the first store.
                            Cmb_Store.SelectedIndex = 0;
                        }
                    }));
                }
            }
            catch (Exception)
            {
                
            }
       
        }

        /// <summary>
        /// 绑定菜单
        /// </summary>
        public void BindingMenu()
        {
            MenuBLL menuBll = new MenuBLL();
            // "0" is used as the parent code of top-level menus, both for this query and for the
            // GetMenu call after it.
            ListMenu = menuBll.GetListMenu("0");
            GetMenu(root, "0");

            // The tree is built before this call, and only the finished root.children is given to
            // the control.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
            {
                treeViewQQFP.ItemsSource = root.children;

            }));
        }

        /// <summary>
        /// 递归循环添加子节点添加到父节点  获取菜单数据
        /// </summary>
        /// <param name="treeItem">treeItem父节点</param>
        /// <param name="parentCode">父节点code</param>
        private void GetMenu(TreeItemQX treeItem, string parentCode)
        {
            // Clearing first means a second call rebuilds this node's children and does not add
            // them twice.
            treeItem.children.Clear();
            // Selects the direct children of parentCode; the recursive call at the end of the loop
            // then fills each child's own subtree, depth-first.
            List<ModMenu> nlist = ListMenu.Where(o => o.IsParentItem == parentCode).ToList();
            foreach (ModMenu m in nlist)
            {
                TreeItemQX tqx = new TreeItemQX();
                tqx.Id = m.MenuCode;
                tqx.text = m.MenuName;
                tqx.itemIcon = @"/StoreMan;component/Images/Ico/角色权限设置.png";
                tqx.parent = treeItem;
                treeItem.children.Add(tqx);
                //如果存在子项目，则父项目的状态为选中
                if (tqx.IsChecked == true)
                {
                    treeItem.IsChecked = true;
                }
                // The child is attached to its parent before its own children are added, so it is
                // already in place for the recursive call.
                GetMenu(tqx, m.MenuCode);
            }
        
        }
      
        private void check_Click(object sender, RoutedEventArgs e)
        {

            // The menu tree's top-level nodes that are true or indeterminate are reset to false
            // before any role's rights are applied.
            ObservableCollection<TreeItemQX> souceItem = treeViewQQFP.ItemsSource as ObservableCollection<TreeItemQX>;   //权限TreeView
            


            if (souceItem != null)
            {
                foreach (TreeItemQX rootItemSouce in souceItem)
                {
                    if (rootItemSouce.IsChecked == true || rootItemSouce.IsChecked == null)
                        rootItemSouce.IsChecked = false;
                }
            }
            ObservableCollection<TreeItemQX> roleItems = treeViewJSXX.ItemsSource as ObservableCollection<TreeItemQX>;
            if (roleItems != null)
            {
                foreach (TreeItemQX item in roleItems)
                {
                    if (item.IsChecked == true)
                    {
                        List<RoleUacMenu> listRoleRights = null;
                        // Applies only the first checked role, since the loop breaks after
                        // starting this call. If the query returns null, the tree stays as the
                        // reset above left it.
                        MainWindow.LoadingData(delegate
                        {
                            //根据角色ID查询角色权限菜单列表
                            listRoleRights = new RoleUacMenuBLL().GetRoleUacMenu(item.Id);
                            if (souceItem != null && listRoleRights != null)
                            {
                                foreach (TreeItemQX rootItemSouce in souceItem)
                                {
                                    // Every top-level node is set to true first. The loop after it
                                    // then sets to false each node, at any of three levels, whose
                                    // Id is missing from the role's MenuCode list. With rights {A}
                                    // and top nodes A and B, A stays true and B goes back to
                                    // false.
                                    rootItemSouce.IsChecked = true;
                                }
                                foreach (TreeItemQX itemTreeSouce in souceItem)
                                {
                                    // Count() == 0 means no rights entry has this menu code.
                                    if (listRoleRights.Where(s => s.MenuCode == itemTreeSouce.Id).Count() == 0)
                                    {
                                        itemTreeSouce.IsChecked = false;
                                    }

                                    foreach (TreeItemQX item_01 in itemTreeSouce.children)
                                    {

                                        if (listRoleRights.Where(s => s.MenuCode == item_01.Id).Count() == 0)
                                        {
                                            item_01.IsChecked = false;
                                        }

                                        foreach (TreeItemQX item_02 in item_01.children)
                                        {
                                            if (listRoleRights.Where(s => s.MenuCode == item_02.Id).Count() == 0)
                                            {
                                                item_02.IsChecked = false;
                                            }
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
        private void AddRole_Click(object sender, RoutedEventArgs e)
        {
        
    }}}
