/*
 * Dialog that adds a role by name through RoleBLL.InsertRoleData, passing isTypes along with the
 * name.
 */
using StoreManBLL;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Windows
{
    /// <summary>
    /// UserRoleAddWindow.xaml 的交互逻辑
    /// </summary>
    public partial class UserRoleAddWindow : Window
    {
        /// <summary>
        /// Sent to InsertRoleData with the name. It is "0" unless the string constructor supplies
        /// another value.
        /// </summary>
        String isTypes = "0";
        RoleBLL RlBll = new RoleBLL();
        public UserRoleAddWindow()
        {
            InitializeComponent();
        }
        public UserRoleAddWindow(string isType)
        {
            InitializeComponent();
            isTypes = isType;
        }
        #region 【窗体交互】
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            String roleName = txt_userRoleName.Text.Trim();
                // The name is trimmed but not checked for being empty. On success the window
                // closes; on failure a message shows and the window stays open for another try.
                if (RlBll.InsertRoleData(roleName, isTypes))
                {
                    this.Close();
                }
                else
                {
                    new MessageWindow("添加失败!", "提示").ShowDialog();
                }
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
    }
}
