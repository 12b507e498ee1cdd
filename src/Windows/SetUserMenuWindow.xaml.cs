/*
 * Lets an operator pick which menus a user may use, as a checkbox tree. The constructor loads a
 * flat menu list of the given type and builds the tree from parent codes under an invisible root.
 * It then schedules a load of the user's saved menus that sets each top-level check. Saving stores
 * checked top-level nodes as ModUserMenu records through UserMenuBLL, and both steps run through
 * MainWindow.LoadingData.
 */
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace StoreMan.Windows
{
    /// <summary>
    /// SetUserMenuWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SetUserMenuWindow : Window
    {
        /// <summary>
        /// Flat list of every menu of the chosen type; GetMenu links items by IsParentItem, with
        /// "0" marking the top level.
        /// </summary>
        List<ModMenu> ListMenu = new List<ModMenu>();
        MenuBLL MB = new MenuBLL();
        User userMod = new User();
        string isTypes = "0";
        public StoreMan.Pages.UserRolePage userRolePage = null;
        
        private UserBLL userBll = new UserBLL();

        /// <summary>
        /// Invisible root whose children are the top-level menus bound to treeViewMine; only these
        /// children are read when loading and saving checks.
        /// </summary>
        StoreMan.Common.TreeItemQX root = new StoreMan.Common.TreeItemQX();
        WebServiceBLL wsbll = new WebServiceBLL();
        private RoleBLL RB = new RoleBLL();
        List<ModUserMenu> lst_UserMenu = new List<ModUserMenu>();
      
        UserMenuBLL usMuBll = new UserMenuBLL();
         public SetUserMenuWindow()
        {
            InitializeComponent();
        }
        public SetUserMenuWindow(User userMod1, string isType)
        {
            this.isTypes = isType;
            this.userMod = userMod1;
            InitializeComponent();
            this.MessageBoxTextBlock.Text = "分配用户（账号:" + userMod1.UserCode + " -姓名: " + userMod1.UserName + "）的模板权限";
            // Menus must be loaded before GetMenu, which reads ListMenu, and the tree must exist
            // before SetUserMenu's delegate walks root.children.
            this.ListMenu = MB.GetListMenu(isType);

            GetMenu(root, "0");
            SetUserMenu(this.userMod.UserCode);

            this.treeViewMine.ItemsSource = root.children;

        }
        #region   // 最小化 最大化 关闭按钮绑定事件
        //关闭按钮
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
       
        #endregion

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect workArea = SystemParameters.WorkArea;

            // Drags only when pressed over the title area and the window does not exactly fill the
            // work area; a window sized to the work area stays put.
            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver == true || TitleBorder.IsMouseOver == true))
            {
                if (!(this.Width == workArea.Width && this.Height == workArea.Height))
                    this.DragMove();
            }
        }
        #region 序列号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based with a leading space: index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion
        //	菜单
        private void GetMenu(StoreMan.Common.TreeItemQX treeItem, string parentCode)
        {
            // Recursively fills treeItem with menus whose IsParentItem equals parentCode. Clearing
            // first lets a node be rebuilt without duplicates.
            treeItem.children.Clear();
            List<ModMenu> childMenus = this.ListMenu.Where(o => o.IsParentItem == parentCode).ToList();

            foreach (var item in childMenus)
            {
                StoreMan.Common.TreeItemQX menuItem = new StoreMan.Common.TreeItemQX();
                menuItem.Id = item.MenuCode;
                menuItem.text = item.MenuName;
                menuItem.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                menuItem.parent = treeItem;

                if (lst_UserMenu.Count > 0)
                {
                    if (lst_UserMenu.Where(o => o.menuCode == item.MenuCode).Count() > 0)
                    {
                        menuItem.IsChecked = true;
                        
                    }                   
                }

                treeItem.children.Add(menuItem);

                // Setting the parent to true also pushes true to the siblings added so far and
                // makes the grandparent re-verify, because the IsChecked setter updates both
                // directions.
                if (menuItem.IsChecked == true)
                {
                    treeItem.IsChecked = true;
                }
                GetMenu(menuItem, item.MenuCode);               
            }      
        }
        private void SetUserMenu(string userCode)
        {
            try
            {
                // The delegate only compares top-level menu codes. Setting a top-level IsChecked
                // cascades the same value to its whole subtree, so saved code "A" checks A and
                // every menu under it.
                EventHandler<EventArgs> _delegate = delegate(object obj, EventArgs args)
                {
                    List<ModUserMenu> lst_uMenu = usMuBll.GetUserMenu(userCode);

                    if (lst_uMenu.Count > 0)
                    {
                        for (int i = 0; i < root.children.Count; i++)
                        {
                            if (lst_uMenu.Where(o => o.menuCode.Equals(root.children[i].Id.ToString())).Count() > 0)
                            {
                                root.children[i].IsChecked = true;
                                
                            }
                            else
                            {
                                root.children[i].IsChecked = false;
                                
                            }
                        }
                    }
                    else
                    {
                        // With no saved menus every top-level node, and through the cascade every
                        // descendant, is unchecked.
                        for (int i = 0; i < root.children.Count; i++)
                        {
                           
                                root.children[i].IsChecked = false;
                          
                        }
                    }

                };
                MainWindow.LoadingData(_delegate, "正在加载,请稍候...");
            }
            catch (Exception)
            { }
        }
        //保存
        private void SaveUserMenu()
        {
            try
            {
                // Built before the delegate, so the delegate never reads the tree. Only nodes
                // directly under root whose IsChecked is exactly true are saved.
                List<ModUserMenu> lst_saveData = new List<ModUserMenu>();

               

                foreach (StoreMan.Common.TreeItemQX item in root.children)
                {
                    if (item.IsChecked == true)
                    {
                        lst_saveData.Add(new ModUserMenu(){ userCode  = userMod .UserCode , menuCode = item.Id });
                    }
                }

                EventHandler<EventArgs> _delegate = delegate(object obj, EventArgs args)
                {
                    bool success = usMuBll.InsertUserMenu(lst_saveData);

                    // The result dialog is shown through the window's Dispatcher; on success the
                    // window closes, and on failure it stays open so the user can save again.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate()
                    {
                        if (success == true)
                        {
                            new MessageWindow("保存成功！", "提示", true).ShowDialog();
                            this.Close();
                        }
                        else
                        {
                            new MessageWindow("保存失败！", "提示").ShowDialog();
                        }
                    }));
                };
                MainWindow.LoadingData(_delegate, "正在加载,请稍候...");
            }
            catch (Exception ex)
            { }
        }

        private void btn_saveDate_Click(object sender, RoutedEventArgs e)
        {
            SaveUserMenu();
        }
    }
}
