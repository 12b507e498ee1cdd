/*
 * Lets a user choose which counters another user manages and saves that choice through UserBLL.
 * The constructor that takes a User loads the user's current assignments, fills the counter-type
 * filter and calls getCounter. getCounter queries a web service inside MainWindow.LoadingData,
 * labels each counter's type, pre-checks the assigned ones via setUserCounter, and binds the
 * result to dataGrid2 on the dispatcher. The check boxes edit isChecked on the shared lstCounter
 * objects. Saving rebuilds LstNewUserCounter from the checked rows and sends it with the user's
 * code to InsertUserCounterCode.
 */
using DataHelper;
using StoreMan.Pages;
using StoreMan.Windows;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Windows
{
    /// <summary>
    /// 设置用户管理的专柜
    /// </summary>
    public partial class SetUserCounterWindow : Window
    {
        public UserCounterPage1 usCtPage1 = null;
        /// <summary>
        /// The second constructor replaces this with the passed user, whose UserCode keys both
        /// loading the assignments and saving them.
        /// </summary>
        private User userMod = new User();
        /// <summary>
        /// The grid's rows are these objects, so isChecked changes made by the check boxes are
        /// exactly what the save reads.
        /// </summary>
        private List<ModCounter> lstCounter = new List<ModCounter>();
        private UserBLL userBll = new UserBLL();
        private WebServiceBLL wsbll = new WebServiceBLL();
        /// <summary>
        /// Holds the user's stored assignments after the second constructor, drives the
        /// pre-checking in setUserCounter, and is rebuilt from the checked rows on each save.
        /// </summary>
        private List<ModUserCounter> LstNewUserCounter = new List<ModUserCounter>();  //新的专柜用户表
      
        //初始化一个加载页面
        public SetUserCounterWindow()
        { 
            InitializeComponent();
               
            try
            {                   
                List<ModState> ltCounter = new List<ModState>();
                // The entry with an empty stateCode is the all-types choice. Selecting index 0
                // means the first getCounter call sends an empty shoppeType.
                ltCounter.Add(new ModState() { stateCode = "", stateName = "<--全部类型-->" });
                ltCounter.Add(new ModState() { stateCode = "01", stateName = "单品管理专柜" });
                ltCounter.Add(new ModState() { stateCode = "02", stateName = "非单品管理专柜" });
                txt_counterType1.ItemsSource = ltCounter;
                txt_counterType1.SelectedIndex = 0;
            }
            catch (Exception) { }
            // getCounter reads txt_counterType1.SelectedValue, so the combo box must be filled and
            // selected before this call.
            getCounter(); 
        }
        
        //初始化一个加载页面,用于用户分配专柜
        public SetUserCounterWindow(User userMod1)
        {
            InitializeComponent();
            userMod = userMod1;
            // Assignments are loaded before getCounter so setUserCounter can mark them. This call
            // sits outside the try block, so its exceptions leave the constructor.
            LstNewUserCounter = userBll.GetUserCounter(userMod.UserCode);
            try
            {
                List<ModState> ltCounter = new List<ModState>();
                ltCounter.Add(new ModState() { stateCode = "", stateName = "<--全部类型-->" });
                ltCounter.Add(new ModState() { stateCode = "01", stateName = "单品管理专柜" });
                ltCounter.Add(new ModState() { stateCode = "02", stateName = "非单品管理专柜" });
                txt_counterType1.ItemsSource = ltCounter;
                txt_counterType1.SelectedIndex = 0;
            }
            catch (Exception) { }
            MessageBoxTextBlock.Text = "分配用户（账号:" + userMod1.UserCode +" -姓名:"+userMod1.UserName+ "）的专柜";
            getCounter();
        }
     
        //关闭窗口
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        //取消
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
 
        //移动窗口
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect workArea = System.Windows.SystemParameters.WorkArea;
            if ((e.ButtonState == MouseButtonState.Pressed) && (this.TitePanel.IsMouseOver || this.TitleBorder.IsMouseOver) && ((this.Width != workArea.Width) || (this.Height != workArea.Height)))
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 【全选】多选框点击，
        /// </summary>
        private void btn_checked_Click(object sender, RoutedEventArgs e)
        {
            // Copies the header check box state onto every loaded row, then refreshes dataGrid2 so
            // the rows re-read the changed values.
            if (btn_checked.IsChecked == true)
            {
                foreach (ModCounter item in lstCounter)
                {
                    item.isChecked = true;
                }
            }
            else
            {
                foreach (ModCounter item in lstCounter)
                {
                    item.isChecked = false;
                }
            }
            dataGrid2.Items.Refresh();
        }

        /// <summary>
        /// 列表中【全选】多选框点击，
        /// </summary>
        private void btn_coluChecked_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A row element's DataContext is the ModCounter it displays. A sender without one
                // is ignored, and otherwise that row's flag is flipped.
                ModCounter counter = (sender as FrameworkElement).DataContext as ModCounter;
                
                
                
                if (counter != null)
                {
                    counter.isChecked = !counter.isChecked;
                    
                }
            }
            catch (Exception) { }
        }

        //保存
        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.LoadingData((obj, args) =>
            {
                // Starts at -1, so an exception anywhere in the try block leaves it non-positive
                // and the failure message is shown.
                int successIndex = -1;
                try
                {
                    // The list is rebuilt from scratch, so unchecked rows drop out. For example, 3
                    // rows with 2 checked yield 2 entries, each stamped with the user's code.
                    LstNewUserCounter.Clear();
                    foreach (ModCounter item in lstCounter)
                    {
                        if (item.isChecked)
                        {
                            LstNewUserCounter.Add(new ModUserCounter() { counterCode = item.code, counterName = item.name, counterType = item.counterType, userCode = userMod.UserCode });
                        }
                    }
                    // Only a return value greater than zero counts as success below.
                    successIndex = userBll.InsertUserCounterCode(userMod.UserCode, LstNewUserCounter);        
                }
                catch (Exception) { }
                finally
                {
                    // Placed in finally so a message always appears, even after an exception. The
                    // message is dispatched because it shows dialogs and may close this window.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                    {

                        if (successIndex > 0)
                        {
                            MessageWindow win = new MessageWindow("保存成功!", "提示",true);
                            win.ShowDialog();
                            this.Close();
                        }
                        else
                        {
                            MessageWindow win = new MessageWindow("保存失败!", "提示");
                            win.ShowDialog();
                        }
                    }
                    ));                    
                }
            }, "正在保存,请稍候...");
        }

        //dataGrid表格中新的序号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based with a leading space; index 0 becomes " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        //查询专柜列表
        private void select_counter_Click(object sender, RoutedEventArgs e)
        {
           
            getCounter();
        }

        //获取专柜列表
        private void getCounter()
        {
            try
            {
                //从配置的service网址，获取专柜信息
                string Url = ConfigurationManager.AppSettings["GetCounterURL"];
                // All filter values are read from the controls here, before LoadingData. The
                // callback then touches no control until it dispatches the ItemsSource assignment.
                ModCounter_Input counter_input = new ModCounter_Input();
                counter_input.code = txt_counterCode.Text.Trim();
                counter_input.storeCode = FirstLoadLst.StoreCode;
                counter_input.name = txt_counterName.Text.Trim();
                counter_input.shoppeType = txt_counterType1.SelectedValue.ToString();
                MainWindow.LoadingData((obj, args) =>
                {
                    lstCounter.Clear();
                    lstCounter = wsbll.GetModCounter(Url, counter_input);
                    // Codes "01" and "02" get their own labels, and any other code falls through
                    // to the partial-management label.
                    foreach (ModCounter item in lstCounter)
                    {
                        if (item.counterType.Equals("01"))
                        {
                            item.counterTypeName = "单品管理专柜";
                        }
                        else if (item.counterType.Equals("02"))
                        {
                            item.counterTypeName = "非单品管理专柜";
                        }
                        else
                        {
                            item.counterTypeName = "部分单品管理专柜";
                        }
                    }
                    // Runs after every query, so isChecked on the fresh objects is reset from
                    // LstNewUserCounter. Check box changes that have not been saved are dropped by
                    // a new search.
                    setUserCounter();
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        dataGrid2.ItemsSource = lstCounter;
                    }
                    ));                    
                }, "正在查询,请稍候...");
           }
            catch (Exception) { }
        }

        /// <summary>
        ///专柜档里选中 分配给该用户的专柜
        /// </summary>
        private void setUserCounter()
        {
            try
            {
                if (LstNewUserCounter != null && LstNewUserCounter.Count>0)
                {
                    foreach (ModCounter item in lstCounter)
                    {
                        // A row is checked when any assignment's counterCode equals its code. For
                        // example, assignments {A01, A03} against rows A01, A02, A03 check A01 and
                        // A03.
                        if (LstNewUserCounter.Where(o =>o.counterCode.Equals(item.code)).Count()>0)
                        {
                            item.isChecked = true;
                        }
                        else
                        {
                            item.isChecked = false;
                        }
                    }
                }
                else //全部未选中
                {
                    // With no assignments, or a null list, every row is unchecked.
                    foreach (ModCounter item in lstCounter)
                    {
                        item.isChecked = false;
                    }
                }
            }
            catch (Exception) { }
        }
       
    }
}
