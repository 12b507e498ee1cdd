/*
 * Dialog for creating or editing a role tied to one store. The parameterless constructor starts
 * with empty fields, while the other fills them from an existing UacRole and locks its code.
 * ButtonSure_Click only validates and sets DialogResult. The caller then reads the result through
 * GetUacRole, which builds a new role or updates the one passed in.
 */
using StoreModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace StoreMan.Windows
{
    /// <summary>
    /// UacRoleMageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UacRoleMageWindow : Window
    {
        /// <summary>
        /// Null when creating a role. When editing, it holds the passed-in object, which GetUacRole
        /// changes in place.
        /// </summary>
        private UacRole uacrole;

        public UacRoleMageWindow()
        {
            InitializeComponent();
            BindStore("");
        }

        public UacRoleMageWindow(UacRole uacrole)
        {
            InitializeComponent();
            this.uacrole = uacrole;
            this.txt_RoleCode.Text = uacrole.RoleCode;
            this.txt_RoleName.Text = uacrole.RoleName;
            this.txt_Remarks.Text = uacrole.Remarks;
            this.txt_RoleCode.IsEnabled = false;
            BindStore(uacrole.StoreCode);
        }
        /// <summary>
        /// Puts a placeholder with code "-1" at index 0, ahead of the stores in
        /// FirstLoadLst.lstStore, so index 0 means no store is chosen. An empty StoreCode leaves
        /// the placeholder selected. Otherwise the matching store is selected (the last one if
        /// codes repeat), and an unknown code keeps the placeholder.
        /// </summary>
        private void BindStore(string StoreCode)
        {
            List<ModOrgStruct> items = new List<ModOrgStruct>();
            items.Add(new ModOrgStruct() { name = "请选择门店", code = "-1" });
            foreach (ModOrgStruct m in FirstLoadLst.lstStore)
            {
                items.Add(m);
            }
            cmb_Store.DisplayMemberPath = "name";
            cmb_Store.ItemsSource = items;
            if (cmb_Store.Items.Count > 0)
            {
                cmb_Store.SelectedIndex = 0;
            }
            if (StoreCode != "")
            {
                foreach (ModOrgStruct o in items)
                {
                    if (o.code == StoreCode)
                    {
                        cmb_Store.SelectedItem = o;
                    }
                }
            }
        }
        #region 【窗体交互】
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Rect workArea = System.Windows.SystemParameters.WorkArea;
            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver == true || TitleBorder.IsMouseOver == true) && !(this.Width == workArea.Width && this.Height == workArea.Height))
            {
                this.DragMove();
            }
        }
        #endregion

        private void ButtonCancle_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void ButtonSure_Click(object sender, RoutedEventArgs e)
        {
            ErrorMsg.Text = "";
            // Index 0 is the placeholder, so the user must pick a real store.
            if (cmb_Store.Items.Count > 0 && cmb_Store.SelectedIndex > 0)
            {
            }
            else
            {
                // ErrorMsg was cleared above and each check returns at once, so no more than one
                // message shows.
                ErrorMsg.Text += "请选择门店";
                return;
            }
            // These checks trim the text, but GetUacRole stores it untrimmed.
            if (txt_RoleCode.Text.Trim() == "")
            {
                ErrorMsg.Text += "角色编码不能为空";
                return;
            }
            if (txt_RoleName.Text.Trim() == "")
            {
                ErrorMsg.Text += "角色名称不能为空";
                return;
            }
            // Setting DialogResult closes the modal dialog and makes ShowDialog return true.
            this.DialogResult = true;
        }

        /// <summary>
        /// Meant to be called after DialogResult is true. In create mode a role is built only when
        /// a store item is selected, and otherwise null is returned. In edit mode RoleCode stays as
        /// it was because its box is disabled, and a missing store blanks StoreCode and StoreName.
        /// </summary>
        public UacRole GetUacRole()
        {
            var store = cmb_Store.SelectedItem as ModOrgStruct;
            if (uacrole == null)
            {
                if (store != null)
                {
                    uacrole = new UacRole()
                {
                    RoleCode = this.txt_RoleCode.Text,
                    RoleName = this.txt_RoleName.Text,
                    Remarks = this.txt_Remarks.Text,
                    StoreCode = store.code,
                    StoreName = store.name
                };
                }
                
            }
            else
            {
                if (store != null)
                {
                    uacrole.StoreCode = store.code;
                    uacrole.StoreName = store.name;
                }
                else
                {
                    uacrole.StoreCode = "";
                    uacrole.StoreName = "";
                }
                uacrole.RoleName = this.txt_RoleName.Text;
                uacrole.Remarks = this.txt_Remarks.Text;
            }
            return uacrole;
        }
    }
}
