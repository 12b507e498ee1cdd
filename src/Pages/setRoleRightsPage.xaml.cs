/*
 * Lets a user pick a role and edit which menu entries it may reach, through two bound trees: one
 * of roles and one of menus. Loading the roles ticks the first one, stores it in selectRole and
 * fetches its rights into listRoleRights. GetMenu then rebuilds the menu tree from ListMenu and
 * ticks the entries found in those rights. Ticking a role, reloading or deleting repeats that
 * sequence, so a rights fetch has to come before each menu rebuild. Saving walks the ticked menu
 * items into lstMenu and sends them with the selected role's id.
 */
using DataHelper;
using StoreMan.Common;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreMan.Windows;

namespace StoreMan.Pages
{
    /// <summary>
    /// setRoleRightsPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetRoleRightsPage : Page
    {
        /// <summary>
        /// Root of the menu tree; only its children are bound to treeViewQQFP, so the root item
        /// itself is not one of the displayed items.
        /// </summary>
        TreeItemQX root = new TreeItemQX();
        MenuBLL MB = new MenuBLL();
        RoleRightBLL RRB = new RoleRightBLL();
        /// <summary>
        /// Role type given to the second constructor; it stays empty with the parameterless one and
        /// is passed on when roles are reloaded or added.
        /// </summary>
        string isTypes = "";
        public SetRoleRightsPage()
        {
            InitializeComponent();
            // ListMenu has to be loaded, and the role rights fetched inside GetRole, before
            // GetMenu runs, because GetMenu reads both.
            ListMenu = MB.GetListMenu("0");
            GetRole();
            GetMenu(root, "0");
            treeViewJSXX.ItemsSource = rootRole.children;
            treeViewQQFP.ItemsSource = root.children;
        }

        public SetRoleRightsPage(string isType)
        {
            isTypes = isType;
            InitializeComponent();
            // Same order as the parameterless constructor, but the role type filters both the menu
            // list and the role list.
            ListMenu = MB.GetListMenu(isType);
            GetRole(isType);
            GetMenu(root, "0");
            treeViewJSXX.ItemsSource = rootRole.children;
            treeViewQQFP.ItemsSource = root.children;
        }

        /// <summary>
        /// Field initializers run before either constructor body, so these fields are ready even
        /// though they are declared below the constructors.
        /// </summary>
        RoleBLL RB = new RoleBLL();
        TreeItemQX rootRole = new TreeItemQX();
        List<ModMenu> ListMenu = new List<ModMenu>();
        /// <summary>
        /// Rights of the selected role; replaced by GetRoleRight and read by GetMenu to decide
        /// which menu items start ticked.
        /// </summary>
        List<RoleRights> listRoleRights = new List<RoleRights>();
        /// <summary>
        /// Role whose rights are shown and saved; null until a role list with at least one role has
        /// been loaded.
        /// </summary>
        TreeItemQX selectRole = null;

        /// <summary>
        /// Rebuilds the role list from all roles and ticks only the first one, making it selectRole
        /// and loading its rights. With no roles the list ends up empty, while selectRole and
        /// listRoleRights keep their previous values.
        /// </summary>
        public void GetRole()
        {
            try
            {
                rootRole.children.Clear();
                List<Role> lstRole = RB.GetRoleList();
                bool roleChecked = false;
                if (lstRole.Count > 0)
                {
                    foreach (var item in lstRole)
                    {
                        TreeItemQX treeItem = new TreeItemQX();
                        treeItem.text = item.RoleName;
                        treeItem.parent = rootRole;
                        treeItem.Id = item.RoleCode.ToString();
                        if (!roleChecked)
                        {
                            treeItem.IsChecked = true;
                            roleChecked = true;
                            selectRole = treeItem;
                            GetRoleRight(item.RoleCode.ToString());
                        }
                        treeItem.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                        rootRole.children.Add(treeItem);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Works like GetRole() but lists only the roles of the given type.
        /// </summary>
        public void GetRole(string isType)
        {
            try
            {
                rootRole.children.Clear();
                List<Role> lstRole = RB.GetRoleTypeList(isType);
                bool roleChecked = false;
                if (lstRole.Count > 0)
                {
                    foreach (var item in lstRole)
                    {
                        TreeItemQX treeItem = new TreeItemQX();
                        treeItem.text = item.RoleName;
                        treeItem.parent = rootRole;
                        treeItem.Id = item.RoleCode.ToString();
                        if (!roleChecked)
                        {
                            treeItem.IsChecked = true;
                            roleChecked = true;
                            selectRole = treeItem;
                            GetRoleRight(item.RoleCode.ToString());
                        }
                        treeItem.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                        rootRole.children.Add(treeItem);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds the subtree under treeItem, depth first, from the ListMenu entries whose
        /// IsParentItem equals parentCode. Example: take menus A (parent "0") and A1 (parent A),
        /// with rights that hold only A1. A is added unticked. The recursive call then adds A1,
        /// ticks it from the rights and, through the check below, ticks A.
        /// </summary>
        private void GetMenu(TreeItemQX treeItem, string parentCode)
        {
            treeItem.children.Clear();
            // Children keep the order they have in ListMenu.
            List<ModMenu> listModMenu = ListMenu.Where(o => o.IsParentItem == parentCode).ToList();
            foreach (var item in listModMenu)
            {
                TreeItemQX treeItemChildren = new TreeItemQX();
                treeItemChildren.Id = item.MenuCode;
                treeItemChildren.text = item.MenuName;
                treeItemChildren.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png"; ;
                treeItemChildren.parent = treeItem;
                // The child is added before it is ticked, so VerifyCheckState weighs it with its
                // siblings and the parent is ticked without ticking the siblings the role lacks.
                treeItem.children.Add(treeItemChildren);
                // An item is ticked from the rights only when they contain its MenuCode; with no
                // rights loaded, this lookup is skipped.
                if (listRoleRights.Count > 0)
                {
                    if (listRoleRights.Where(o=>o.MenuCode==item.MenuCode).Count()>0)
                    {
                        treeItemChildren.IsChecked = true;
                    }
                }
                // A ticked child ticks the item it was added to, so the parent of a granted entry
                // shows as ticked even when its own code is not in the rights.
                if (treeItemChildren.IsChecked == true)
                {
                    treeItem.IsChecked = true;
                }
                // Recurses after adding; a ticked grandchild ticks its ancestors through
                // VerifyCheckState, so saving reaches it.
                GetMenu(treeItemChildren, item.MenuCode);
            }
        }

        /// <summary>
        /// Replaces listRoleRights with the rights fetched for a Role carrying only the numeric
        /// code; Convert.ToInt32 throws for an id that is not a whole number.
        /// </summary>
        private void GetRoleRight(string strRoleId)
        {
            listRoleRights.Clear();
            Role role = new Role();
            role.RoleCode = Convert.ToInt32(strRoleId);
            listRoleRights = RRB.GetRoleRights(role);
        }

        /// <summary>
        /// 添加角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_addRole_Click(object sender, RoutedEventArgs e)
        {
            // The new role is not added to the tree here; the reload button rebuilds the list.
            UserRoleAddWindow addWindow = new UserRoleAddWindow(isTypes);
            addWindow.ShowDialog();
        }

        /// <summary>
        /// 删除角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_detRole_Click(object sender, RoutedEventArgs e)
        {
            // Unlike check_Click, this loop has no break, so when several roles are ticked the
            // last one is the one deleted.
            TreeItemQX selectQX = null;
            foreach (TreeItemQX item in rootRole.children)
            {
                if (item.IsChecked == true)
                {
                    selectQX = item;
                }
            }
            // Nothing happens when no role is ticked.
            if (selectQX != null)
            {
                // Role id "1000" is refused here and in saveDate.
                if (selectQX.Id.Equals("1000") == false)
                {
                    // The confirmation uses the WinForms MessageBox, and only a Yes answer goes on
                    // to delete.
                    if (System.Windows.Forms.MessageBox.Show("确定要删除此角色吗?", "提示", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        if (RB.DelRoleData(selectQX.Id))
                        {
                            MessageWindow msg = new MessageWindow("删除成功!", "提示", true);
                            msg.ShowDialog();
                            // The page is reloaded only after a successful delete, so a failed
                            // delete keeps the current list; the menu tree then shows the newly
                            // selected role's rights.
                            GetRole(isTypes);
                            GetMenu(root, "0");
                        }
                        else
                        {
                            MessageWindow msg = new MessageWindow("删除失败!", "提示");
                            msg.ShowDialog();
                        }
                    }
                }
                else
                {
                    MessageWindow msg = new MessageWindow("系统角色，不允许删除!", "提示");
                    msg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// 重新载入角色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_reloadRole_Click(object sender, RoutedEventArgs e)
        {
            // Rebuilds the roles, reselecting the first one with its rights, and then the menu
            // tree; menu ticks that were not saved are lost.
            GetRole(isTypes);
            GetMenu(root, "0");
        }

        /// <summary>
        /// 当角色设置改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void check_Click(object sender, RoutedEventArgs e)
        {
            // The first ticked role wins; if none is ticked, selectRole keeps the previous role
            // and its rights are reloaded.
            foreach (TreeItemQX item in rootRole.children)
            {
                if (item.IsChecked == true)
                {
                    selectRole = item;
                    break;
                }
            }
            if (selectRole != null)
            {
                // Rebuilding the menu tree discards ticks that were not saved.
                GetRoleRight(selectRole.Id);
                GetMenu(root, "0");
            }
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            saveDate();
        }

        /// <summary>
        /// Filled by getChildren on each save and sent as the role's rights; cleared at the start
        /// of every save.
        /// </summary>
        List<ModMenu> lstMenu = new List<ModMenu>();
        private void saveDate()
        {
            try
            {
                lstMenu.Clear();
                if (selectRole != null)
                {
                    // Collection happens before the id checks below; a refused save returns
                    // without sending the list.
                    getChildren(root);
                    // Roles "1000" and "1004" cannot have their rights changed here; the save
                    // stops with a message.
                    if (selectRole.Id.Equals("1000"))
                    {
                        MessageWindow msg = new MessageWindow("系统管理员角色不可修改!", "提示");
                        msg.ShowDialog();
                        return;
                    }

                    if (selectRole.Id.Equals("1004"))
                    {
                        MessageWindow msg = new MessageWindow("录入主管角色不可修改!", "提示");
                        msg.ShowDialog();
                        return;
                    }
                    // The full ticked set is sent with the role id; entries left unticked are
                    // simply absent from the list.
                    if (RRB.InsRoleRights(selectRole.Id, lstMenu))
                    {
                        // Logs the save with the current time and the logged-in user name from
                        // FirstLoadLst.
                        LogHelper.WriteInfoLog(typeof(SetRoleRightsPage), "设置用户角色权限：时间-" + System.DateTime.Now.ToString("yyyyMMdd-hh:ss:mm") + "操作人：" + FirstLoadLst.LoginUserName);
                        MessageWindow msg = new MessageWindow("保存成功!", "提示", true);
                        msg.ShowDialog();
                    }
                    else
                    {
                        MessageWindow msg = new MessageWindow("保存失败，请重新尝试!", "提示");
                        msg.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Collects ticked items in pre-order and descends only into ticked items, each as a
        /// ModMenu carrying just MenuCode. Example: A ticked with A1 ticked, and B unticked with B1
        /// ticked, gives [A, A1]; B1 is skipped because B is not ticked.
        /// </summary>
        private void getChildren(TreeItemQX treeItem)
        {
            foreach (TreeItemQX item in treeItem.children)
            {
                if (item.IsChecked == true)
                {
                    lstMenu.Add(new ModMenu { MenuCode = item.Id });
                    getChildren(item);
                }
            }
        }
    }
}
