/*
 * Lists the roles of one role type as check items in a tree, marks the role the user already
 * holds, and saves the chosen role through RoleBLL. The constructor that takes a User stores the
 * user and the type string. It then calls GetRole to fill root.children, followed by SetUserRole,
 * which walks those same children to set IsChecked, so the order of the two calls matters. Saving
 * takes the first checked item as the user's role, refuses the admin account and role 1000, and
 * runs InsertUserRoleData inside MainWindow.LoadingData. The result is reported on the dispatcher.
 */
using DataHelper;
using StoreMan.Common;
using StoreMan.Pages;
using StoreMan.Windows;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Windows
{
    /// <summary>
    /// 设置用户管理的角色
    /// </summary>
    public partial class SetUserRoleWindow : Window
    {
        public UserRolePage userRolePage = null;
        private User userMod = new User();
        private List<ModCounter> lstCounter = new List<ModCounter>();
        /// <summary>
        /// Passed to InsertUserRoleData on save; it stays "0" unless the two-argument constructor
        /// sets it.
        /// </summary>
        private string isTypes = "0";
        private UserBLL userBll = new UserBLL();
        /// <summary>
        /// An unseen parent whose children list becomes the tree's ItemsSource; every role item
        /// points back to it.
        /// </summary>
        private TreeItemQX root = new TreeItemQX();
        private WebServiceBLL wsbll = new WebServiceBLL();
        private RoleBLL RB = new RoleBLL();
        
        /// <summary>
        /// 设置页面用户与角色关系
        /// </summary>
        public SetUserRoleWindow()
        {
            InitializeComponent();
        }
              
        /// <summary>
        /// 用户分配【角色】
        /// </summary>
        public SetUserRoleWindow(User userMod1, String isType)
        {
            // The fields are set before InitializeComponent, but GetRole and SetUserRole come
            // after it because they use treeViewMine and MessageBoxTextBlock.
            isTypes = isType;
            userMod = userMod1;
            InitializeComponent();
            MessageBoxTextBlock.Text = "分配用户（账号:" + userMod1.UserCode + " -姓名: " + userMod1.UserName + "）的角色";
           
            GetRole(isType);
            SetUserRole(userMod.UserCode,isType);
        }
        
        //关闭窗口
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //取消
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //移动窗口
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect workArea = System.Windows.SystemParameters.WorkArea;
            if ((e.ButtonState == MouseButtonState.Pressed) && (this.TitePanel.IsMouseOver || this.TitleBorder.IsMouseOver) && ((this.Width != workArea.Width) || (this.Height != workArea.Height)))
            {
                this.DragMove();
            }
        }
        //dataGrid表格中新的序号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        //获取角色列表
        private void GetRole(String isType)
        {
            try
            {
                // The children are cleared first so that loading again does not duplicate roles.
                root.children.Clear();
                List<Role> lstRole = new List<Role>();
                lstRole = RB.GetRoleTypeList(isType);
                if (lstRole.Count > 0)
                {
                    foreach (Role item in lstRole)
                    {
                        TreeItemQX roleItem = new TreeItemQX();
                        roleItem.text = item.RoleName;
                        roleItem.parent = root;
                        // Id keeps the role code as a string. SetUserRole compares it with the
                        // stored role, and SaveUserRole copies it into UserRole.
                        roleItem.Id = item.RoleCode.ToString();
                        roleItem.itemIcon = "/StoreMan;component/Images/Ico/库存导入查询.png";
                        root.children.Add(roleItem);
                    }
                }
                // The tree is bound even when no roles came back, leaving it empty.
                treeViewMine.ItemsSource = root.children;
            }
            catch (Exception) { }
        }
        //设置用户角色
        private void SetUserRole(string userCode,String isType)
        {
            try
            {
                List<ModUserRole> lstMur = RB.GetUserRoleCode(userCode, isType);
                // Only the first returned role is used, and codes are compared as strings. For
                // example, a stored code of 2001 checks only the item whose Id is "2001" and
                // clears all others.
                if (lstMur.Count > 0)
                {
                    for (int i = 0; i < root.children.Count; i++)
                    {
                        if (root.children[i].Id.ToString().Equals(lstMur[0].roleCode.ToString()))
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
                    for (int i = 0; i < root.children.Count; i++)
                    {
                        root.children[i].IsChecked = false;
                    }
                }
            }
            catch (Exception) { }
        }
        //设置保存角色
        private void SaveUserRole()
        {
            try
            {
                // The first checked item wins. If none is checked, UserRole keeps whatever value
                // userMod already held.
                foreach (TreeItemQX item in root.children)
                {
                    if (item.IsChecked == true)
                    {
                        userMod.UserRole = item.Id;
                        break;
                    }
                }
                // The admin account is refused whatever role was picked, and the role check
                // follows, so both run before any save is queued.
                if (userMod.UserCode.Equals("admin"))
                {
                    MessageWindow win = new MessageWindow("系统超级管理员，不可设置!", "提示");
                    win.ShowDialog();
                    return;
                }
                if (userMod.UserRole.Equals("1000"))
                {
                    MessageWindow win = new MessageWindow("系统超级管理员角色，不可设置！", "提示");
                    win.ShowDialog();
                    return;
                }
                  MainWindow.LoadingData((obj, args) =>
                           {

                    // The save uses the isTypes field captured by the constructor, the same type
                    // used to load the list.
                    bool isSuccess = RB.InsertUserRoleData(userMod, isTypes);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                       {
                           if (isSuccess)
                           {
                               MessageWindow win = new MessageWindow("保存成功！", "提示",true);
                               win.ShowDialog();
                               this.Close();
                           }
                           else
                           {
                               MessageWindow win = new MessageWindow("保存失败！", "提示");
                               win.ShowDialog();
                           }
                       }
                      ));

                }, "正在保存,请稍候...");
            }
            catch (Exception) { }
        }
        private void btn_saveDate_Click(object sender, RoutedEventArgs e)
        {
            SaveUserRole();
        }
    }
}
