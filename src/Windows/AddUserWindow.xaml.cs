/*
 * Collects a new user's account, name and password, validates them, then checks whether the
 * account already exists and inserts the user through the shared UserBLL. Validation runs first,
 * and a User is built only when every field passes. The existence check runs inside a
 * MainWindow.LoadingData callback, and its result comes back through the Dispatcher. A false
 * result leads to InsertUser, which queues a second LoadingData job for the insert and closes the
 * window on success. Both close buttons simply close the window, and the title area lets the user
 * drag it.
 */
using DataHelper;
using StoreMan.Pages;
using StoreMan.Windows;
using StoreModel;
using StoreManBLL;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Windows
{
    /// <summary>
    /// 增加新用户
    /// </summary>
    public partial class AddUserWindow : Window
    {
        /// <summary>
        /// A single instance serves both CheckUser and InsertUser for the lifetime of the window.
        /// </summary>
        private UserBLL userBll = new UserBLL();
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public AddUserWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public AddUserWindow(User userMod)
        {
            InitializeComponent();
        }
        //关闭窗口
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //移动窗口
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect workArea = System.Windows.SystemParameters.WorkArea;
            // Dragging starts only while the left button is held over the title panel or title
            // border. It is skipped only when the window's width and height both equal the work
            // area, so a window differing in either dimension can still be moved.
            if ((e.ButtonState == MouseButtonState.Pressed) && (this.TitePanel.IsMouseOver || this.TitleBorder.IsMouseOver) && ((this.Width != workArea.Width) || (this.Height != workArea.Height)))
            {
                this.DragMove();
            }
        }
        private void btn_addUser_Click(object sender, RoutedEventArgs e)
        {
                // The checks run in order and stop at the first failure, so each click shows at
                // most one message. Every field is trimmed first, so whitespace-only input counts
                // as empty.
                if (this.txt_userCode.Text.Trim().Equals(""))
                {
                    MessageWindow win = new MessageWindow("用户账号不能为空!", "提示");
                    win.ShowDialog();
                }
                else if (txt_userNameR.Text.Trim().Equals(""))
                {
                    MessageWindow win = new MessageWindow("用户名称不能为空!", "提示");
                    win.ShowDialog();
                }
                else if (txt_userPwd.Text.Trim().Equals(""))
                {
                    MessageWindow win = new MessageWindow("用户密码不能为空!", "提示");
                    win.ShowDialog();
                }
                else if (!txt_userPwd.Text.Trim().Equals(txt_userPwdR.Text.Trim()))
                {
                    MessageWindow win = new MessageWindow("两次输入的密码不一致!", "提示");
                    win.ShowDialog();
                }
                else
                {
                    User user = new User();
                    user.UserCode = txt_userCode.Text.Trim();
                    user.UserName = txt_userNameR.Text.Trim();
                    // The trimmed password goes through HelperMD5.md5Encry, and only that result
                    // is stored in UserPWD; the plain text is not kept on the User.
                    String pwdMd5 = HelperMD5.md5Encry(txt_userPwd.Text.Trim());
                    user.UserPWD = pwdMd5;
                    // The store code comes from the shared FirstLoadLst, so the new user belongs
                    // to the currently loaded store.
                    user.StoreCode = FirstLoadLst.StoreCode;
              
                    //判断用户是否存在
                    MainWindow.LoadingData((obj, args) =>
                        {
                            // The result is captured in a local and read inside the dispatched
                            // block, because showing dialogs and moving focus touch WPF controls
                            // and must run on the window's dispatcher.
                            bool resChk = CheckUser(user);
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                            {
                                // CheckUser also returns false when the lookup throws, so an error
                                // during the check still leads on to InsertUser.
                                if (!resChk)
                                {
                                    InsertUser(user);
                                }
                                else
                                {
                                    MessageWindow win = new MessageWindow("此用户已存在!", "提示");
                                    win.ShowDialog();
                                    txt_userCode.Focus();
                                }
                            }
                        ));
                        }, "正在保存,请稍候...");
            }
           
        }

        /// <summary>
        /// 判断本系统是否有此用户
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool CheckUser(User user)
        {
            try
            {
                return userBll.CheckUser(user);
            }
            catch (Exception ex)
            {
                // The log entry uses SetAddUerPage as its source type and names the logged-in
                // user; returning false then sends the caller down the insert path.
                LogHelper.WriteLog(typeof(SetAddUerPage), "用户：" + FirstLoadLst.LoginUser + "  检查用户失败！原因：" + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// 添加新用户
        /// </summary>
        /// <param name="user"></param>
        private void InsertUser(User user)
        {

            // This flag is written inside the LoadingData callback and read in the dispatched
            // block that follows it.
            bool resSuccess = false;
            try
            {
                //添加本系统
                MainWindow.LoadingData((obj, args) =>
                     {
                         resSuccess = userBll.InsertUser(user);
                         this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                         {

                             // A failed insert keeps the window open and points to the log. A
                             // successful one closes the window without any message.
                             if (!resSuccess)
                             {
                                 MessageWindow win = new MessageWindow("保存失败!失败原因请查看日志。", "提示");
                                 win.ShowDialog();
                             }
                             else
                             {
                                 this.Close();
                             }
                         }
                         ));
                     }, "正在保存,请稍候...");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(SetAddUerPage), "用户：" + FirstLoadLst.LoginUser + "  添加用户失败！原因：" + ex.Message.ToString());
            }
        }
    }
}
