/*
 * Lets an operator grant a user access to a set of counters. The constructor loads the store's
 * counters from a web service into the lower grid. A search fills the upper grid with users, and
 * selecting a user ticks the counters stored for that user. Ticks can be toggled one row at a time
 * or all at once, and these ticks live on the shared lstCounter objects. Saving sends the ticked
 * counters of the selected user to the business layer; when every counter is ticked it first
 * stores IsAllCheck as "0". Loads run inside MainWindow.LoadingData callbacks, and grid updates
 * are posted back through the Dispatcher.
 */
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// UserCounterPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserCounterPage : Page
    {
        /// <summary>
        /// UB and userBll are two UserBLL instances. UB serves user searches and saving, and
        /// userBll reads a user's stored counter codes.
        /// </summary>
        UserBLL UB = new UserBLL();
        List<User> listUser = new List<User>();
        WebServiceBLL wsbll = new WebServiceBLL();
        /// <summary>
        /// The counter list bound to the lower grid. Its isChecked flags are the tick state that
        /// getUserCounter, the tick handlers and SaveCounter read and write.
        /// </summary>
        List<ModCounter> lstCounter = new List<ModCounter>();
        UserBLL userBll = new UserBLL();

        #region DataGrid实现行号显示
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The header shows a 1-based row number, so index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1).ToString();
        }
        #endregion

        public UserCounterPage()
        {
            InitializeComponent();
            // The empty list is bound first so the grid has a source before any search is made.
            dataGrid1.ItemsSource = listUser;
            // The counter load starts from the constructor, so the counters can arrive after the
            // page is already showing.
            getCounter();
        }

        private void select_user_Click(object sender, RoutedEventArgs e)
        {
            GetUser();
        }

        /// <summary>
        /// 查询出用户
        /// </summary>
        private void GetUser()
        {
            // The filters are read on the UI thread before the callback runs.
            string userCode = txt_userCode.Text.Trim();
            string userName = txt_userName.Text.Trim();
            MainWindow.LoadingData(
                (object obj, EventArgs args) =>
                {
                    // Users are filtered by code, by name and by the current store code from
                    // FirstLoadLst.
                    listUser = UB.SelectlistUser(userCode, userName, FirstLoadLst.StoreCode);
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        this.dataGrid1.ItemsSource = listUser;
                        this.dataGrid1.Items.Refresh();
                    }));
                }, "正在加载,请稍候...");
        }

        /// <summary>
        /// 获取专柜数据
        /// </summary>
        private void getCounter()
        {
            // The address comes from the GetCounterURL app setting, and the request carries only
            // the store code.
            string Url = ConfigurationManager.AppSettings["GetCounterURL"];
            ModCounter_Input counter_input = new ModCounter_Input();
            counter_input.storeCode = FirstLoadLst.StoreCode;
            MainWindow.LoadingData(
                (object obj, EventArgs args) =>
                {
                    lstCounter.Clear();
                    lstCounter = wsbll.GetModCounter(Url, counter_input);
                    // counterType "01" and "02" each get their own name, and any other value,
                    // including an empty one, gets the third. A null counterType throws, because
                    // Equals is called on it.
                    foreach (ModCounter modc in lstCounter)
                    {
                        if (modc.counterType.Equals("01"))
                        {
                            modc.counterTypeName = "单品管理专柜";
                        }
                        else if (modc.counterType.Equals("02"))
                        {
                            modc.counterTypeName = "非单品管理专柜";
                        }
                        else {
                            modc.counterTypeName = "部分单品管理专柜";
                        }
                    }
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        this.dataGrid2.ItemsSource = lstCounter;
                    }));
                }, "正在查询,请稍候...");
        }

        /// <summary>
        /// 获取数据库用户专柜
        /// </summary>
        /// <param name="userCode"></param>
        private void getUserCounter(string userCode)
        {
            // The stored value is a comma-separated list of codes: "A1,B2" ticks the counters
            // whose code is A1 or B2 and unticks every other counter.
            string counterCodes = userBll.GetUserCounterCode(userCode);
            // A null result makes Split throw, and dg_SelectionChanged catches and logs the error.
            List<string> lstCounters = counterCodes.Split(',').ToList<string>();
            if (lstCounters != null && lstCounters.Count > 0)
            {
                foreach (var modc in lstCounter)
                {
                    // The match is exact and case-sensitive with no trimming, so a stored "A1, B2"
                    // does not match the code "B2".
                    if (lstCounters.Contains(modc.code))
                    {
                        modc.isChecked = true;
                    }
                    else
                    {
                        modc.isChecked = false;
                    }
                }
            }
            else
            {
                foreach (var modc in lstCounter)
                {
                    modc.isChecked = false;
                }
            }
            // Redraws the rows so the new tick states show.
            this.dataGrid2.Items.Refresh();
        }

        /// <summary>
        /// 保存授权
        /// </summary>
        private void SaveCounter()
        {
            // The user being saved is the one selected in the upper grid.
            User userMod = this.dataGrid1.SelectedItem as User;
            if (userMod == null)
            {
                new MessageWindow("请选择用户!", "提示").ShowDialog();
                return;
            }

            #region 获取所有被选中的专柜
            List<ModUserCounter> lstSaveUserCounter = new List<ModUserCounter>();
            List<string> saveUserCoun = new List<string>();
            // Ticked counters are collected both as ModUserCounter rows to save and as plain codes
            // for the count check below.
            foreach (var modc in lstCounter)
            {
                if (modc.isChecked)
                {
                    lstSaveUserCounter.Add(new ModUserCounter { counterCode = modc.code, counterName = modc.name, counterType = modc.counterType });                
                    saveUserCoun.Add(modc.code);
                }
            }
            #endregion
            
            #region 现改变保存逻辑，如果当前保存的为所有专柜，保存IsAllCheck为0，如果不是，则不改变IsAllCheck
            // At least one counter must be ticked; otherwise the save is refused before any call
            // is made.
            if (lstSaveUserCounter.Count < 1)
            {
                new MessageWindow("暂无要保存的信息!", "提示").ShowDialog();
                return;
            }
            MainWindow.LoadingData(
                (object obj, EventArgs args) =>
                {
                    // Starts at -1 and stays there on any exception or failed update, and the
                    // finally block reports that as a failure.
                    int successIndex = -1;
                    try
                    {
                        if (lstCounter.Count > 0 && lstSaveUserCounter.Count > 0)
                        {
                            // "1" is written onto the user object first and is replaced only when
                            // every counter is ticked.
                            userMod.IsAllCheck = "1";
                            // Equal counts, such as 5 of 5, mean every counter is ticked.
                            // IsAllCheck then becomes "0" and is saved first, and a failed update
                            // returns before any counter rows are inserted.
                            if (saveUserCoun.Count == lstCounter.Count)//勾选的专柜等于本地专柜
                            {
                                userMod.IsAllCheck = "0";//改变全部专柜的数据
                                //保存专柜权限
                                if (!UB.UpdateUserIsAllCheck(userMod))
                                {
                                    successIndex = -1;
                                    return;
                                }
                            }
                            //执行保存操作
                            successIndex = UB.InsertUserCounterCode(userMod.UserCode, lstSaveUserCounter);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        
                        // The finally block also runs after the early return, so a message is
                        // shown on the UI thread in every case.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                        {
                            // Only a result above 0 counts as success, and a success is logged
                            // with the time and the operator's name.
                            if (successIndex > 0)
                            {
                                DataHelper.LogHelper.WriteInfoLog(typeof(UserCounterPage), "设置用户专柜权限-时间："+DateTime.Now.ToString("yyyyMMdd-HH:mm:ss")+"操作人："+FirstLoadLst.LoginUserName);
                                new MessageWindow("保存成功!", "提示", true).ShowDialog();
                            }
                            else
                            {
                                new MessageWindow("保存失败!", "提示").ShowDialog();
                            }
                        }
                        ));
                    }
                   
                }, "正在保存,请稍候...");
            #endregion
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void page_Load(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 全选单选框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_checked_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool: only true ticks all the counters, and false or null
            // unticks them all.
            if (this.btn_checked.IsChecked == true)
            {
                foreach (var modc in lstCounter)
                {
                    modc.isChecked = true;
                }
            }
            else
            {
                foreach (var modc in lstCounter)
                {
                    modc.isChecked = false;
                }
            }
            this.dataGrid2.Items.Refresh();
        }

        /// <summary>
        /// 用户切换改变数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // -1 means no user is selected, so the ticks are left unchanged.
                if (dataGrid1.SelectedIndex == -1)
                {
                    return;
                }
                // The newly selected user is taken from AddedItems.
                User userMod = (e.AddedItems[0] as User);
                getUserCounter(userMod.UserCode);
            }
            catch (Exception)
            {
                // An error while reading the user's counters is logged and not shown, and the log
                // entry is filed under the LoginWindow type.
                DataHelper.LogHelper.WriteLog(typeof(LoginWindow), "用户：" + FirstLoadLst.LoginUser + "  查询用户专柜失败！");
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            SaveCounter();
        }

        /// <summary>
        /// 专柜权限切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_coluChecked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The counter is the clicked check box's own row, whichever row is selected.
                ModCounter modCounter = (sender as FrameworkElement).DataContext as ModCounter;
                // Flips the flag that SaveCounter reads. An element whose data context is not a
                // ModCounter throws, and the catch ignores it.
                modCounter.isChecked = !modCounter.isChecked;
            }
            catch (Exception)
            {
            }    
        }
    }
}
