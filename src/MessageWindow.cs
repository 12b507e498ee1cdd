/*
 * A dialog that shows a title and a message and is owned by the window that MainWindow.GetThis()
 * returns. The three-argument constructor shows the confirmation image in place of the error
 * image. Either button closes the dialog, and dragging the title area moves it unless it fills the
 * work area.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DataHelper;

namespace StoreMan
{
    public partial class MessageWindow : Window
    {


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Message">提示信息</param>
        /// <param name="MessageTitle">标题</param>
        public MessageWindow(string Message, string MessageTitle)
        {
            InitializeComponent();
            this.MessageBoxTextBlock.Text = MessageTitle;
            this.MessageText.Text = Message;
            this.ShowInTaskbar = false;
            // Setting Owner keeps the dialog on top of that window, and turning off ShowInTaskbar
            // gives the dialog no taskbar entry of its own.
            this.Owner = MainWindow.GetThis();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Message">提示信息</param>
        /// <param name="MessageTitle">标题</param>
        /// <param name="IsAcction">是否删除项目</param>
        public MessageWindow(string Message, string MessageTitle, bool IsAcction)
        {
            InitializeComponent();
            // The IsAcction value is never read, so choosing this overload alone is what switches
            // to the confirmation image.
            this.Image_Error.Visibility = System.Windows.Visibility.Hidden;
            this.Image_Sure.Visibility = System.Windows.Visibility.Visible;
            this.MessageBoxTextBlock.Text = MessageTitle;
            this.MessageText.Text = Message;
            this.ShowInTaskbar = false;
            this.Owner = MainWindow.GetThis();
        }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect rect = SystemParameters.WorkArea;
            // DragMove is only valid while the left button is down, hence the ButtonState check. A
            // window whose size matches the work area in both width and height is not dragged.
            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver || TitleBorder.IsMouseOver) && (this.Width != rect.Width || this.Height != rect.Height))
            {
                base.DragMove();
            }
        }
    }
}
