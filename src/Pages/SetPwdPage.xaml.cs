/*
 * Lets the logged-in user set a new numeric password. btn_save_Click checks that the entry is
 * numeric, non-empty and matches the repeat box, hashes it with MD5 and stores it for
 * FirstLoadLst.LoginUser through UserBLL inside MainWindow.LoadingData. On success it writes an
 * info log entry; on failure it shows a message.
 */
using System;
using System.Windows.Controls;
using StoreMan.Controls;
using StoreModel;
using StoreManBLL;
using DataHelper;
using System.Windows;
using StoreMan.Windows;
using System.Threading;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// SetPwdPage.xaml 的交互逻辑
    /// </summary>
    public partial class SetPwdPage : Page
    {
        UserBLL UsB = new UserBLL();
        
        public SetPwdPage()
        {
            InitializeComponent();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            string PassWord = txt_passWord.Text.Trim();
            // The numeric check runs before the empty check, so a failed format test reports the
            // format error first.
            if (!CheckHelper.IsNumber(PassWord))
            {
                new MessageWindow("密码格式不正确，只容许输入数字格式！", "提示").ShowDialog();
                return;
            }
            if (PassWord != "")
            {
                if (PassWord.Equals(txt_passWord_R.Text.Trim()))
                {
                    // Set inside the LoadingData work and read in the dispatcher callback queued
                    // after it, so the callback sees the result.
                    bool success=false;
                    User user = new User();
                    // Only the MD5 hash of the password is stored, never the plain text.
                    string UserPWD = HelperMD5.md5Encry(PassWord);
                    user.UserCode = FirstLoadLst.LoginUser;
                    user.UserPWD = UserPWD;

                    MainWindow.LoadingData((o, args) =>
                    {
                        success=UsB.UpdateUserPWD(user);
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            if (success)
                            {
                                // Success shows no message; it only writes a log entry naming the
                                // user and the operator.
                                LogHelper.WriteInfoLog(typeof(SetPwdPage), "重置用户密码---用户名：" + user.UserCode + "-时间：" + DateTime.Now.ToString("yyyyMMdd-hh:ss:mm") + "操作人：" + FirstLoadLst.LoginUserName);
                            }
                            else
                            {
                                new MessageWindow("密码更新失败！", "提示").ShowDialog();
                            }
                        }
                        );
                    }, "正在加载,请稍候...");


                }
                else
                {
                    new MessageWindow("两次输入的密码不一致！", "提示").ShowDialog();
                    return;
                }
            }
            else
            {
                new MessageWindow("密码不能为空！", "提示").ShowDialog();
                return;
            }
        }

    }
}
