/*
 * Shows a remark text passed by the caller in a dialog that its close button simply closes.
 */
using System.Windows;
using System.Windows.Controls;

namespace StoreMan.Windows
{
    /// <summary>
    /// CheckWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CheckWindow : Window
    {
        public CheckWindow(string remark)
        {
            InitializeComponent();
            // The remark is set after InitializeComponent, since txt_remark exists only once the
            // XAML has loaded.
            this.txt_remark.Text = remark;
        }
        #region   // 最小化 最大化 关闭按钮绑定事件
        //关闭按钮
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion
    }
}
