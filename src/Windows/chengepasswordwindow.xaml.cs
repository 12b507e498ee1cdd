/*
 * A WPF dialog that sets a new password for the user code given to its constructor. The save
 * handler checks that the trimmed password is not empty and matches the confirmation box, then
 * hashes it with HelperMD5. It calls UsB.UpdateUserPWD through MainWindow.LoadingData, showing a
 * loading message. The result goes back through the window's Dispatcher, where success logs and
 * closes the window and failure shows a message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using StoreManBLL;
using StoreModel;
namespace StoreMan.Windows
{
    /// <summary>
    /// ChengePassWordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ChengePassWordWindow : Window
    {
        /// <summary>
        /// Stays empty when the parameterless constructor is used, so a save would then send an
        /// empty user code.
        /// </summary>
        string userCodes = "";
        public ChengePassWordWindow()
        {
            InitializeComponent();
        }
        public ChengePassWordWindow(string userCode)
        {
            userCodes = userCode;
            InitializeComponent();
        }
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
            //获取当前屏幕
            Rect r = SystemParameters.WorkArea;
            // Dragging is allowed only while the button is held over the title panel or border and
            // the window is not sized to the full work area.
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed &&
            (TitePanel.IsMouseOver || TitleBorder.IsMouseOver) &&
            (this.Width != r.Width || this.Height != r.Height))
            {
                DragMove();
            }
        }
        UserBLL UsB = new UserBLL();
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            string password = txt_userPwd.Text.Trim();
            if (password != "")
            {
                // Both sides are trimmed, so padding spaces never cause a mismatch. The comparison
                // is ordinal and case-sensitive.
                if (password.Equals(txt_userPwdR.Text.Trim()))
                {
                    User user = new User();
                    bool success = false;
                    // Only the hash is placed on the User sent for update, never the plain text.
                    string pwdMd5 = HelperMD5.md5Encry(password);
                    user.UserCode = userCodes;
                    user.UserPWD = pwdMd5;
                    // The update runs inside the callback passed to LoadingData along with the
                    // loading text. The captured local success carries its result into the
                    // dispatched block.
                    MainWindow.LoadingData((obj, args) =>
                        {
                            success = UsB.UpdateUserPWD(user);
                            // Closing the window and showing dialogs are queued onto this window's
                            // Dispatcher.
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
                            {
                                if (success)
                                {
                                    DataHelper.LogHelper.WriteInfoLog(typeof(ChengePassWordWindow), "重置用户密码---用户名：" + user.UserCode + "-时间：" + DateTime.Now.ToString("yyyyMMdd-hh:ss:mm") + "操作人：" + FirstLoadLst.LoginUserName);
                                    this.Close();
                                }
                                else
                                {
                                    (new MessageWindow("密码更新失败！", "提示")).ShowDialog();
                                }
                            });
                        }, "正在加载,请稍候...");
                }
                else
                {
                    (new MessageWindow("两次输入的密码不一致！", "提示")).ShowDialog();
                }
            }
            else
            {
                (new MessageWindow("密码不能为空！", "提示")).ShowDialog();
            }

        }
    }
}
