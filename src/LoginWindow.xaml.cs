/*
 * Runs the login screen: it checks that both fields are filled in, then signs the user in on a
 * background thread by one of two paths chosen by FirstLoadLst.LoginSystem. Each path fills the
 * static FirstLoadLst state with the user, role, rights, counters, store data and lookup
 * dictionaries from services. It then hands control back to the UI thread through the Dispatcher.
 * An empty FirstLoadLst.LoginUser at that point means failure and shows an error; otherwise this
 * window hides, runs MainWindow modally and then closes.
 */
using StoreModel;
using StoreModel.WebServiveUacModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using StoreManBLL;
using DataHelper;
using log4net;
using System.Linq;

namespace StoreMan
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// Login copies these from the controls on the UI thread before starting the worker thread,
        /// so the worker reads these fields rather than the controls, which only the UI thread may
        /// touch.
        /// </summary>
        private string UserName = "";
        private string UserPwd = "";

        GetWSDate wsd = new GetWSDate();
        UserBLL UB = new UserBLL();
        RoleRightBLL RRB = new RoleRightBLL();
        RoleBLL RleBll = new RoleBLL();
        RoleCounterBLL roleCounterBll = new RoleCounterBLL();
        WebServiceBLL wsbll = new WebServiceBLL();
        public LoginWindow()
        {
            // Loads the log4net settings from the application config before anything writes to the
            // log.
            log4net.Config.XmlConfigurator.Configure();
            InitializeComponent();
            // If the LoginType setting is missing, concatenating null leaves just the prefix text.
            LoginType.Text="版本号："+ConfigurationManager.AppSettings["LoginType"];
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                // Dragging starts only over the title areas, so presses on the fields and buttons
                // keep their normal behaviour; DragMove also needs the left button held down.
                if (TitePanel.IsMouseOver || TitleBorder.IsMouseOver)
                {
                    DragMove();
                }
            }
        }
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves both title-bar buttons and tells them apart by control Name; any
            // other name does nothing.
            Button thisBtn = sender as Button;
            if (thisBtn.Name == "CloseWindowBtn")
            {
                this.Close();
            }
            else if (thisBtn.Name == "MinWindowBtn")
            {

                this.WindowState = System.Windows.WindowState.Minimized;
            }
        }
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {           
                Login();           
        }
        private void CancleButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Login()
        {
            // Both checks trim, so input that is only whitespace counts as empty. The stored
            // values stay untrimmed until the worker trims them.
            if (UserText.Text.Trim() == "")
            {
                MessageWindow messageWindow = new MessageWindow("用户名不能为空!", "提示");
                messageWindow.ShowDialog();
                UserText.Focus();
            }
            else if (PwdText.Password.Trim() == "")
            {
                MessageWindow messageWindow = new MessageWindow("用户密码不能为空!", "提示");
                messageWindow.ShowDialog();
                PwdText.Focus();
            }
            else
            {

                UserName = UserText.Text.ToString();
                UserPwd = PwdText.Password.ToString();
                // Set early so that a worker exception is logged with the typed name even before
                // the account lookup runs.
                FirstLoadLst.LoginUser = UserName;               
                // The loading overlay stays up until the worker's dispatcher callback hides it on
                // failure or the window closes on success.
                LoadingBorder.Visibility = Visibility.Visible;
                // If LoginSystem matches neither "主管版" nor "导购版", no thread starts and the overlay
                // stays visible.
                if (FirstLoadLst.LoginSystem == "主管版")
                {
                    Thread thread = new Thread(StartLoginUAC);
                    // A background thread does not keep the process alive if the window closes
                    // while the login is still running.
                    thread.IsBackground = true;
                    thread.Start();
                }
                else if (FirstLoadLst.LoginSystem == "导购版")
                {
                    Thread thread = new Thread(StartLogin);
                    thread.IsBackground = true;
                    thread.Start();
                }    
            }
           
          
        }

        /// <summary>
        /// The user is checked by user code and an MD5 hash of the trimmed password; the outcome
        /// reaches the UI callback only through FirstLoadLst.LoginUser.
        /// </summary>
        private void StartLogin()
        {
            try
            {
                //计算机的主机名
                IPHostEntry iphe = Dns.GetHostEntry(Dns.GetHostName());
                //本地IP
                IPAddress localIPAd = iphe.AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                // Takes the first IPv4 address of the host; with none, FirstOrDefault gives null
                // and IpAddress becomes null.
                FirstLoadLst.IpAddress = localIPAd?.ToString();
                User user = new User();
                string MD5Pwd = HelperMD5.md5Encry(UserPwd.Trim());
                user.UserPWD = MD5Pwd;
                user.UserCode = UserName.Trim();
                // Runs before the credentials are checked, so it runs whether or not the login
                // succeeds.
                FirstLoadLst.getProCount();
                if (UB.ExistUser(user))
                {
                    // The user object is replaced by the record this returns, and the account
                    // fields below are read from it.
                    user = UB.GetUserCounterCode(user);
                    FirstLoadLst.LoginUser = user.UserCode;
                    FirstLoadLst.LoginUserName = user.UserName;
                    FirstLoadLst.StoreCode = user.StoreCode;
                    // Must run after StoreCode is set, because getStoreDate looks up the current
                    // store by that code.
                    getStoreDate();
                    List<Role> userRoles = RleBll.GetUserRoleCode(FirstLoadLst.LoginUser);
                    // "admin" gets role 1000; any other user takes the first listed role; a user
                    // with no roles keeps Role's default RoleCode.
                    Role role = new Role();
                    if (FirstLoadLst.LoginUser.Equals("admin"))
                    {
                        role.RoleCode = 1000;
                    }
                    else if (userRoles.Count > 0)
                    { role.RoleCode = userRoles[0].RoleCode; }
                    FirstLoadLst.ListUserRights = RRB.GetRoleRight(role);
                    FirstLoadLst.LstUserCounter = UB.GetUserCounter(FirstLoadLst.LoginUser);
                    //******从服务器获取基础数据********************
                       FirstLoadLst.listColor = wsd.getProductColor();
                       // Each dictionary keeps only its first data entry; an empty result leaves
                       // the earlier FirstLoadLst list in place.
                       ModUnit_Result xsdwdata = wsd.getModDict("xsdw");
                       if (xsdwdata.data.Count > 0)
                       {
                           FirstLoadLst.listXsdw = xsdwdata.data[0].xsdw;
                       }

                       ModUnit_Result jjdata = wsd.getModDict("jj");
                       if (jjdata.data.Count > 0)
                       {
                           FirstLoadLst.listJj = jjdata.data[0].jj;
                       }
                       ModUnit_Result syrqdata = wsd.getModDict("syrq");
                       if (syrqdata.data.Count > 0)
                       {
                           FirstLoadLst.listSyrq = syrqdata.data[0].syrq;
                       }
                       getProductCateGory();
                       getFinalClassiFication();
                }
                else
                {
                    // An empty LoginUser is the failure flag that the UI callback below tests.
                    FirstLoadLst.LoginUser = "";
                }
               
                // The result is applied on the UI thread because the controls and windows belong
                // to it.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (string.IsNullOrEmpty(FirstLoadLst.LoginUser))
                    {
                        UserErrorText.Text = "用户名或密码错误！";
                        LoadingBorder.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        try
                        {
                           
                            // ShowDialog blocks until MainWindow closes, so "登录成功" is logged only
                            // after the main window is gone. An exception from it is logged as a
                            // failure, and this window closes in both cases.
                            this.Hide();
                            MainWindow MainWindow = new MainWindow();
                            MainWindow.ShowDialog();
                            LogHelper.WriteLog(this.GetType(), "用户：" + FirstLoadLst.LoginUser + "  登录成功");
                        }
                        catch (Exception)
                        {
                            LogHelper.WriteLog(this.GetType(), "用户：" + FirstLoadLst.LoginUser + "  登录失败");
                        }
                        this.Close();
                    }
                }));

            }
            catch (Exception)
            {
                // On any exception the overlay is hidden but no error text is shown, so the user
                // sees the form again without a message.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {                    
                    LoadingBorder.Visibility = Visibility.Hidden;
                }));
                LogHelper.WriteLog(this.GetType(), "用户：" + FirstLoadLst.LoginUser + "  登录失败");
            }
            finally
            {
            }
        }

        /// <summary>
        /// This path sends the trimmed password as typed, without hashing, with the account as
        /// UserName. Success needs both the user check and a role lookup that returns at least one
        /// role.
        /// </summary>
        private void StartLoginUAC()
        {
            try
            {
                // Captured by the UI callback; it is set only when the role lookup returns no
                // roles, which gives a message other than the wrong-password one.
                string LoginMsg = "";
                //计算机的主机名
                IPHostEntry iphe = Dns.GetHostEntry(Dns.GetHostName());
                //本地IP
                IPAddress localIPAd = iphe.AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
                FirstLoadLst.IpAddress = localIPAd?.ToString();
                User user = new User();
                user.UserPWD = UserPwd.Trim();
                user.UserName = UserName.Trim();
                FirstLoadLst.getProCount();
               
                if(new WebServiveUacBLL().ExitUserinfo(user))
                {
                    WebServiveUac RUac = new WebServiveUacBLL().GetRolesByUserAndSys(user.UserName);
                    // Three outcomes: success is false, which clears LoginUser; success with no
                    // roles, which sets LoginMsg and clears the account fields; or at least one
                    // role, which loads the full session.
                    if (RUac.success == true)
                    {
                        if (RUac.result != null && RUac.result.Count() > 0)
                        {
                            // The role, its categories and its counters are all keyed by the cn of
                            // the first returned role only.
                            UacRole uac = new RoleUacBLL().GetUacRoleDataByCode(RUac.result[0].cn);
                            List<RoleUacMagecategorys> rolecateList = new RoleUacMagecategorysBLL().GetRoleUacMagecategorys(RUac.result[0].cn);
                            List<RoleUacCounter> roleuacCounter = new RoleUacCounterBLL().GetRoleUacCounter(RUac.result[0].cn);
                            FirstLoadLst.RoleCodeZG = uac.RoleCode;
                            FirstLoadLst.LoginUser = user.UserName;
                            // Both LoginUser and LoginUserName hold the account name here, unlike
                            // StartLogin, which takes the display name from the database record.
                            FirstLoadLst.LoginUserName = user.UserName;
                            FirstLoadLst.StoreCode = uac.StoreCode;
                            FirstLoadLst.roleUacMagecategorys = rolecateList;
                            FirstLoadLst.roleUacCounters = roleuacCounter;
                            getStoreDate();
                            Role role = new Role();
                            if (FirstLoadLst.LoginUser.Equals("admin"))
                            {
                                role.RoleCode = 1000;
                            }
                            // StartLoginUAC is started only for "主管版", so this branch runs on
                            // every call. Each menu code is added as a RoleRights entry to
                            // whatever ListUserRights already holds.
                            if (FirstLoadLst.LoginSystem == "主管版")
                            {
                                FirstLoadLst.ListUserMenuZG = new RoleUacMenuBLL().GetRoleUacMenu(FirstLoadLst.RoleCodeZG);
                                if (FirstLoadLst.ListUserMenuZG != null)
                                {
                                    foreach (RoleUacMenu item in FirstLoadLst.ListUserMenuZG)
                                    {
                                        FirstLoadLst.ListUserRights.Add(new RoleRights { MenuCode = item.MenuCode });
                                    }
                                }
                            }
                            FirstLoadLst.LstUserCounter = UB.GetUserCounter(FirstLoadLst.LoginUser);
                            //******从服务器获取基础数据********************
                            FirstLoadLst.listColor = wsd.getProductColor();
                            ModUnit_Result xsdwdata = wsd.getModDict("xsdw");
                            if (xsdwdata.data.Count > 0)
                            {
                                FirstLoadLst.listXsdw = xsdwdata.data[0].xsdw;
                            }

                            ModUnit_Result jjdata = wsd.getModDict("jj");
                            if (jjdata.data.Count > 0)
                            {
                                FirstLoadLst.listJj = jjdata.data[0].jj;
                            }
                            ModUnit_Result syrqdata = wsd.getModDict("syrq");
                            if (syrqdata.data.Count > 0)
                            {
                                FirstLoadLst.listSyrq = syrqdata.data[0].syrq;
                            }
                            getProductCateGory();
                            getFinalClassiFication();
                        }
                        else
                        {
                            LoginMsg = "未获取角色信息";
                            FirstLoadLst.RoleCodeZG = "";
                            FirstLoadLst.LoginUser = "";
                            FirstLoadLst.LoginUserName = "";
                            FirstLoadLst.StoreCode = "";
                        }
                    }
                    else
                    {
                        FirstLoadLst.LoginUser = "";
                    }

                }
                else
                {
                    FirstLoadLst.LoginUser = "";
                }
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    // LoginMsg takes priority, so a user with valid credentials but no roles sees
                    // "未获取角色信息" rather than the password error.
                    if (string.IsNullOrEmpty(FirstLoadLst.LoginUser))
                    {
                        if (LoginMsg != "")
                        {
                            UserErrorText.Text = LoginMsg;
                        }
                        else
                        {
                            UserErrorText.Text = "用户名或密码错误！";
                        }
                        LoadingBorder.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        try
                        {
                            this.Hide();
                            MainWindow MainWindow = new MainWindow();
                            MainWindow.ShowDialog();
                            LogHelper.WriteLog(this.GetType(), "用户：" + FirstLoadLst.LoginUser + "  登录成功");
                        }
                        catch (Exception)
                        {
                            LogHelper.WriteLog(this.GetType(), "用户：" + FirstLoadLst.LoginUser + "  登录失败");
                        }
                        this.Close();
                    }
                }));
            }
            catch (Exception)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    LoadingBorder.Visibility = Visibility.Hidden;
                }));

                LogHelper.WriteLog(this.GetType(), "用户：" + FirstLoadLst.LoginUser + "  登录失败");
            }
            finally
            {
            }
        }

        /// <summary>
        /// 绑定回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter takes the same path as the login button, including the empty-field checks.
            if (e.Key == Key.Return)
            {
                Login();
            }
        }

        /// <summary>
        /// Both lookups read their service URL from app settings and store the result in
        /// FirstLoadLst for later screens.
        /// </summary>
        private void getProductCateGory()
        {
            string url = ConfigurationManager.AppSettings["GetProductCategoryURL"];
            FirstLoadLst.ListModProCategory = wsbll.GetModProductCategory(url);

        }
        private void getFinalClassiFication()
        {
            string url = ConfigurationManager.AppSettings["GetFinalClassiFicationURL"];
            FirstLoadLst.ListModFinalClassiFication = wsbll.GetModFinalClassiFication(url);
        }
        //**********查询经销店信息*****************
        private void getStoreDate()
        {
            try
            {
                string url = ConfigurationManager.AppSettings["GetStoreURL"];
                ModOrgStruct_Input modOrgStruct_Input = new ModOrgStruct_Input();
                List<ModOrgStruct> listStore = new List<ModOrgStruct>();
                // Requests the organisation list with an empty code and type "3" and keeps the
                // whole list as lstStore.
                modOrgStruct_Input.code = "";
                modOrgStruct_Input.type = "3";
                listStore = wsbll.GetModOrgStruct(url, modOrgStruct_Input);
                // An empty list leaves lstStore, StoreType and StoreCodeName as they were.
                if (listStore.Count > 0)
                {
                    FirstLoadLst.lstStore = listStore;
                    // First throws when no store has the current StoreCode. The empty catch
                    // swallows that and any service error, so login goes on with these values
                    // unset.
                    FirstLoadLst.StoreType = listStore.Where(o => o.code == FirstLoadLst.StoreCode).First().storeType;
                    FirstLoadLst.StoreCodeName = listStore.Where(o => o.code == FirstLoadLst.StoreCode).First().name;
                }
            }
            catch (Exception)
            {

            }
        }
        private void page_Load(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Copies each key and value returned by GetAppKey into AppHelper.SetValue. An error part
        /// way through leaves the earlier keys set and logs the exception text.
        /// </summary>
        private void SetAppKey()
        {
            AppKeyBLL APB = new AppKeyBLL();
            try
            {
                List<ModAppKey> listAppKey = new List<ModAppKey>();
                listAppKey = APB.GetAppKey();
                foreach (var item in listAppKey)
                {
                    AppHelper.SetValue(item.KeyName, item.KeyValue);
                }
            }
            catch (Exception errMsg)
            {
                LogHelper.WriteLog(this.GetType(), "配置文件设置失败!" + errMsg);
            }

        }
    }
}
