/*
 * Lets a user queue and submit stock moves for one product: between stock types within the
 * product's own channel (first grid), or into a stock type of a channel picked in cbo_channel
 * (second grid). The constructor that takes modInv and the channel list stores them and calls
 * setData. setData fetches the stock-type dictionary inside MainWindow.LoadingData and posts its
 * combo setup through the Dispatcher. Picking a source type calls setOrgDt, which shows that
 * type's quantity and the allowed targets. addData checks a move and appends it to lst_Kw_Fz1 or
 * lst_Kw_Fz2, and saveData sends one of those lists and on success refreshes kwglPage.
 */
using StoreMan.Common;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataHelper;
using System.Threading;
using StoreManBLL;
namespace StoreMan.Windows
{
    /// <summary>
    /// 库存修改
    /// </summary>
    public partial class KCXXWindow : Window
    {

        #region 年月日变量
        /// <summary>
        /// Stock snapshot of the product: quantities per stock type held as strings (saleStock,
        /// edefectiveStock, returnStock, lockedStock), plus its channel and product code; the data
        /// constructor replaces this default instance.
        /// </summary>
        ModGetInventory_Date modInv = new ModGetInventory_Date();
        /// <summary>
        /// Channels offered in cbo_channel; setData drops entries whose code is an empty string.
        /// </summary>
        List<ModChannel> lst_Channel = new List<ModChannel>();
        GetWSDate getWs = new GetWSDate();
        /// <summary>
        /// Full stock-type dictionary; getOrgDt and setOrgDt pick entries from it by code with
        /// First, so a code absent here throws InvalidOperationException.
        /// </summary>
        List<ModUnit> lst_OrgDt_All = new List<ModUnit>();
        /// <summary>
        /// Source types that have a nonzero quantity; filled once by getOrgDt, bound directly to
        /// cbo_orgDt_1 and filtered for cbo_orgDt_2.
        /// </summary>
        List<ModUnit> lst_OrgDt = new List<ModUnit>();

        /// <summary>
        /// Pending moves of the first grid, all within modInv's channel; bound to dataGrid1 and
        /// read by addData for the running total per source.
        /// </summary>
        List<ModInv_KW_Update_FZ> lst_Kw_Fz1 = new List<ModInv_KW_Update_FZ>();
        /// <summary>
        /// Pending moves of the second grid, each carrying the channel chosen in cbo_channel; bound
        /// to dataGrid2.
        /// </summary>
        List<ModInv_KW_Update_FZ> lst_Kw_Fz2 = new List<ModInv_KW_Update_FZ>();
        /// <summary>
        /// Submits the pending moves; saveData reads its success flag and the result object it
        /// fills.
        /// </summary>
        WebServiceBLL wsBll = new WebServiceBLL();
        /// <summary>
        /// Records the moves together with modInv and the login user; saveData calls it before the
        /// submission.
        /// </summary>
        StockTypeUpdateBLL stockTpUBll = new StockTypeUpdateBLL();
        #endregion
        /// <summary>
        /// saveData calls searchData on this page after a successful save, so it needs to be set
        /// before a save can succeed.
        /// </summary>
        public Pages.KWGLPage kwglPage = null;

        /// <summary>
        /// Only builds the controls; it neither stores a snapshot nor calls setData, so the combos
        /// stay empty.
        /// </summary>
        public KCXXWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 移动窗口
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A window exactly the size of the work area is treated as maximized and cannot be
            // dragged.
            System.Windows.Rect workingArea = System.Windows.SystemParameters.WorkArea;
            // Dragging starts only while the button is pressed over the title area.
            if (e.ButtonState == MouseButtonState.Pressed &&
                (TitePanel.IsMouseOver || TitleBorder.IsMouseOver) &&
                !(this.Width == workingArea.Width && this.Height == workingArea.Height))
            {
                DragMove();
            }
        }

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving; rows still in either pending list are discarded.
            this.Close();
        }
        /// <summary>
        /// 关闭按钮
        /// </summary>
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            // Same as the other close handler: pending rows are discarded.
            this.Close();
        }
        /// <summary>
        /// 自动编号的方法
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets the header " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #region 窗口界面加载
        /// <summary>
        /// 窗口方法
        /// </summary>
        public KCXXWindow(ModGetInventory_Date modInv_inp, List<ModChannel> lstChannel)
        {
            InitializeComponent();
            // The fields must be assigned before setData runs, because setData reads lst_Channel
            // and modInv.
            modInv = modInv_inp;
            lst_Channel = lstChannel;
            this.setData();
        }
        /// <summary>
        /// 窗口数值
        /// </summary>
        private void setData()
        {
            try
            {
                ModUnit_Result mod_Dict = new ModUnit_Result();
                // Channels with an empty code are left out, so index 0 is the first channel that
                // has a code.
                this.cbo_channel.ItemsSource = this.lst_Channel.Where(o => o.code != "").ToList();

                // The callback fetches the dictionary; all control updates inside it are posted
                // through the Dispatcher rather than made directly.
                MainWindow.LoadingData((obj, args) =>
                {
                    mod_Dict = getWs.getModDict("kclx");

                    // Only the kclx list of the first data entry is used as the dictionary.
                    this.lst_OrgDt_All = mod_Dict.data[0].kclx;

                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // getOrgDt must fill lst_OrgDt before the combos are bound to it below.
                        this.getOrgDt();
                        this.cbo_channel.SelectedIndex = 0;
                        this.cbo_channel.Items.Refresh();
                        // The list is bound as-is, so its order (1003, 1001, 1002 as getOrgDt adds
                        // them) decides what index 0 selects.
                        this.cbo_orgDt_1.ItemsSource = this.lst_OrgDt;                        
                        this.cbo_orgDt_1.SelectedIndex = 0;

                        // The second grid may move only from code 1001; if saleStock is "0", 1001
                        // is not in lst_OrgDt and this combo has no items.
                        this.cbo_orgDt_2.ItemsSource = this.lst_OrgDt.Where(o => o.code == "1001").ToList();
                        this.cbo_orgDt_2.SelectedIndex = 0;
                    }));
                }, "正在查询数据,请稍候...");

                // These text boxes come straight from the snapshot, so they are filled without
                // waiting for the dictionary request.
                this.txt_channel_1.Text = modInv.channelName;
                this.txt_channel_2.Text = modInv.channelName;

                this.txt_productCode_1.Text = modInv.productCode;
                this.txt_productCode_2.Text = modInv.productCode;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 查询数据库可修改的库存类型
        /// </summary>
        private void getOrgDt()
        {
            try
            {                
                // The test is a string comparison against "0", so "0" is skipped but values such
                // as "00" or "" still add the type; lockedStock (1004) is never added here.
                if (!modInv.returnStock.Equals("0"))
                {
                    //退货区                    
                    lst_OrgDt.Add(this.lst_OrgDt_All.Where(o => o.code == "1003").First());
                }

                if (!modInv.saleStock.Equals("0"))
                {
                    //合格区
                    lst_OrgDt.Add(this.lst_OrgDt_All.Where(o => o.code == "1001").First());                    
                }

                if (!modInv.edefectiveStock.Equals("0"))
                {
                    //不合格区
                    lst_OrgDt.Add(this.lst_OrgDt_All.Where(o => o.code == "1002").First());
                }                
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 对源库位数量的可用性检测
        /// </summary>
        private void cbo_orgDt_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With nothing selected, modUnit is null, and the resulting exception is
                // swallowed, leaving the quantity and targets unchanged.
                ModUnit modUnit = this.cbo_orgDt_1.SelectedItem as ModUnit;
                setOrgDt(modUnit.code, true);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 对源库位数量的可用性检测
        /// </summary>
        private void cbo_orgDt1_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same as the first-grid handler, but fills the second grid's quantity and target
                // combo.
                ModUnit modUnit = this.cbo_orgDt_2.SelectedItem as ModUnit;
                setOrgDt(modUnit.code, false);
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 对源库位数量的可用性检测
        /// <param name="orgCode">源库位</param>
        /// <param name="isFirstGrid">是否第一个界面操作</param>
        /// </summary>
        private void setOrgDt(string orgCode,bool isFirstGrid)
        {
            // A fresh list on each call, so targets from the previous source never linger in the
            // combo.
            List<ModUnit> lsit_Unit = new List<ModUnit>();
            // Source 1001 shows saleStock; in the first grid its only target is 1002, while in the
            // second grid it is 1001 itself, moved to another channel.
            if (orgCode.Equals("1001"))
            {
                if (isFirstGrid)
                {
                    this.txt_invNumber_1.Text = modInv.saleStock;
                    lsit_Unit.Add(this.lst_OrgDt_All.Where(o => o.code == "1002").First());
                }
                else
                {
                    this.txt_invNumber_2.Text = modInv.saleStock;
                    lsit_Unit.Add(this.lst_OrgDt_All.Where(o => o.code == "1001").First());
                }                
            }
            else if (orgCode.Equals("1002"))
            {
                // Source 1002 shows edefectiveStock; the first grid may move it to 1001, and the
                // second grid gets no target.
                if (isFirstGrid)
                {
                    this.txt_invNumber_1.Text = modInv.edefectiveStock;
                    lsit_Unit.Add(this.lst_OrgDt_All.Where(o => o.code == "1001").First());
                }
                else
                    this.txt_invNumber_2.Text = modInv.edefectiveStock;
                
            }
            else if (orgCode.Equals("1003"))
            {
                // Source 1003 shows returnStock and, in the first grid, may go to 1001 or 1002; in
                // the second grid it gets no target.
                if (isFirstGrid)
                {
                    this.txt_invNumber_1.Text = modInv.returnStock;
                    lsit_Unit.AddRange(this.lst_OrgDt_All.Where(o => o.code == "1001" || o.code =="1002").ToList());
                }
                else
                    this.txt_invNumber_2.Text = modInv.returnStock;
                
            }
            else if (orgCode.Equals("1004"))
            {
                // Source 1004 shows lockedStock but is given no target in either grid.
                if (isFirstGrid)
                    this.txt_invNumber_1.Text = modInv.lockedStock;
                else
                    this.txt_invNumber_2.Text = modInv.lockedStock;
                
            }

            // Index 0 preselects the first target; with an empty list nothing is selected, and a
            // later addData call then fails on the null target and adds nothing.
            if (isFirstGrid)
            {
                this.cbo_library_1.ItemsSource = lsit_Unit;
                this.cbo_library_1.SelectedIndex = 0;
                this.cbo_library_1.Items.Refresh();
            }
            else
            {
                this.cbo_library_2.ItemsSource = lsit_Unit;
                this.cbo_library_2.SelectedIndex = 0;
                this.cbo_library_2.Items.Refresh();
            }            
        }
        #endregion

        #region 数据添加
        /// <summary>
        /// 添加按钮转入第一个Grid
        /// </summary>
        private void btn_addInv_1_Click(object sender, RoutedEventArgs e)
        {
            // Queues a same-channel move.
            addData(true);
        }

        /// <summary>
        /// 删除按钮转入第一个Grid
        /// </summary>
        private void btn_detInv_1_Click(object sender, RoutedEventArgs e)
        {
            // Removes the checked rows from the first grid.
            detData(true);
        }

        /// <summary>
        /// 添加按钮转入第二个Grid
        /// </summary>
        private void btn_addInv_2_Click(object sender, RoutedEventArgs e)
        {
            // Queues a move into the channel chosen in cbo_channel.
            addData(false);
        }

        /// <summary>
        /// 删除按钮转入第二个Grid
        /// </summary>
        private void btn_detInv_2_Click(object sender, RoutedEventArgs e)
        {
            // Removes the checked rows from the second grid.
            detData(false);
        }
        /// <summary>
        /// 添加数据
        /// <param name="isFirstGrid">判断选择哪个列表进行操作:true为按钮转入第一个Grid,false按钮转入第二个Grid</param>                
        /// </summary>
        private void addData(bool isFirstGrid)
        {
            try
            {
                ModUnit modUnit = new ModUnit();
                int sourceStock = 0;
                if (isFirstGrid)
                {
                    // The source's SelectedValue is compared with the target's code, so the two
                    // must hold the same kind of value for the check to work.
                    string old_orgDt1 = this.cbo_orgDt_1.SelectedValue.ToString();
                    modUnit = this.cbo_library_1.SelectedItem as ModUnit;
                    string new_orgDt1 = modUnit.code;
                    // A same-channel move needs two different types; the code does not ask for a
                    // quantity above zero here.
                    if (old_orgDt1.Equals(new_orgDt1))
                    {
                        new MessageWindow("同库位不能转移库存!", "提示").ShowDialog(); return;
                    }

                    // TryParse leaves 0 when the text is not a number, so an unreadable source
                    // quantity allows no move larger than 0.
                    int.TryParse(this.txt_invNumber_1.Text.Trim(), out sourceStock);
                    int moveNumber = 0; int.TryParse(this.txt_newNumber_1.Text.Trim(), out moveNumber);

                    // Moves already queued from the same source count against its quantity: with
                    // source 10 and 6 queued, adding 5 (total 11) is refused, while adding 4
                    // (total 10) is accepted.
                    if (sourceStock >= (lst_Kw_Fz1.Where(o => o.stockTypeSid == old_orgDt1).Sum(o => o.proSum) + moveNumber))
                    {
                        // The row takes modInv's channel, so every first-grid move stays in the
                        // product's own channel.
                        lst_Kw_Fz1.Add(new ModInv_KW_Update_FZ
                        {
                            stockTypeSid = old_orgDt1,
                            stockTypeName = this.cbo_orgDt_1.Text,
                            proSum = moveNumber,
                            newStockType = this.cbo_library_1.SelectedValue.ToString(),
                            newStockTypeName = this.cbo_library_1.Text,
                            channelSid = modInv.channelSid,
                            channelName = modInv.channelName,
                            shoppeProSid = modInv.productCode
                        });

                    }
                    else
                    {
                        new MessageWindow("输入数量大于实际数量!", "提示").ShowDialog();
                    }
                }
                else
                {
                    string old_orgDt2 = this.cbo_orgDt_2.SelectedValue.ToString();
                    modUnit = this.cbo_library_2.SelectedItem as ModUnit;
                    string new_orgDt1 = modUnit.code; string new_channel = this.cbo_channel.SelectedValue.ToString();
                    // Refused only when both type and channel match, so 1001 to 1001 is allowed
                    // once another channel is chosen.
                    if (old_orgDt2.Equals(new_orgDt1) && modInv.channelSid.Equals(new_channel))
                    {
                        new MessageWindow("同渠道同库位不能转移库存!", "提示").ShowDialog(); return;
                    }
                    
                    int.TryParse(this.txt_invNumber_2.Text.Trim(), out sourceStock);
                    int moveNumber = 0; int.TryParse(this.txt_newNumber_2.Text.Trim(), out moveNumber);

                    // Non-numeric input parses to 0 and is refused here, as is any negative
                    // number.
                    if (moveNumber < 1)
                    {
                        new MessageWindow("输入数量应大于0!", "提示").ShowDialog();
                        return;
                    }
                    else
                    {
                        // Same running-total rule as the first grid, applied to lst_Kw_Fz2 for
                        // this source.
                        if (sourceStock >= (lst_Kw_Fz2.Where(o => o.stockTypeSid == old_orgDt2).Sum(o => o.proSum) + moveNumber))
                        {
                            // Channel id and name come from cbo_channel, not from modInv.
                            lst_Kw_Fz2.Add(new ModInv_KW_Update_FZ { stockTypeSid = old_orgDt2, stockTypeName = this.cbo_orgDt_2.Text, proSum = moveNumber, newStockType = new_orgDt1, newStockTypeName = this.cbo_library_2.Text, channelSid = this.cbo_channel.SelectedValue.ToString(), channelName = this.cbo_channel.Text, shoppeProSid = modInv.productCode });
                        }
                        else
                        {
                            new MessageWindow("输入数量大于实际数量!", "提示").ShowDialog();
                        }
                    }
                }

            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs even after an early return or a swallowed exception, so both grids always
                // show the current lists.
                this.dataGrid1.ItemsSource = lst_Kw_Fz1; this.dataGrid1.SelectedIndex = 0; this.dataGrid1.Items.Refresh();
                this.dataGrid2.ItemsSource = lst_Kw_Fz2; this.dataGrid2.SelectedIndex = 0; this.dataGrid2.Items.Refresh();
            }
        }

        /// <summary>
        /// 删除数据
        /// <param name="isFirstGrid">判断选择哪个列表进行操作:true为按钮转入第一个Grid,false按钮转入第二个Grid</param>                
        /// </summary>
        private void detData(bool isFirstGrid)
        {
            try
            {
                if (isFirstGrid)
                {
                    // The loop runs over a ToList copy because removing from the list being
                    // enumerated would throw.
                    foreach (ModInv_KW_Update_FZ item in lst_Kw_Fz1.ToList())
                    {
                        if (item.isChecked)
                        {
                            lst_Kw_Fz1.Remove(item);
                        }
                    }
                }
                else
                {
                    foreach (ModInv_KW_Update_FZ item in lst_Kw_Fz2.ToList())
                    {
                        if (item.isChecked)
                        {
                            lst_Kw_Fz2.Remove(item);
                        }
                    }
                }

                this.dataGrid1.ItemsSource = lst_Kw_Fz1; this.dataGrid1.SelectedIndex = 0; this.dataGrid1.Items.Refresh();
                this.dataGrid2.ItemsSource = lst_Kw_Fz2; this.dataGrid2.SelectedIndex = 0; this.dataGrid2.Items.Refresh();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 多选框单选
        /// <param name="isFirstGrid">判断选择哪个列表进行操作:true为按钮转入第一个Grid,false按钮转入第二个Grid</param>                
        /// </summary>
        private void checkData(bool isFirstGrid)
        {
            try
            {
                // A null IsChecked (third state) is treated like unchecked, so every row is
                // cleared.
                bool ischecked = false;
                if (isFirstGrid)
                {
                    if (this.chk_allCheck1.IsChecked == true)
                    {
                        ischecked = true;
                    }

                    // Sets every row of the first list to the state of the select-all box.
                    foreach (ModInv_KW_Update_FZ item in lst_Kw_Fz1)
                    {
                        item.isChecked = ischecked;
                    }
                }
                else
                {
                    if (this.chk_allCheck2.IsChecked == true)
                    {
                        ischecked = true;
                    }

                    foreach (ModInv_KW_Update_FZ item in lst_Kw_Fz2)
                    {
                        item.isChecked = ischecked;
                    }
                }
                // Both grids are rebound and refreshed so the new isChecked values show, and the
                // selection moves back to the first row.
                this.dataGrid1.ItemsSource = lst_Kw_Fz1; this.dataGrid1.SelectedIndex = 0;
                this.dataGrid1.Items.Refresh();


                this.dataGrid2.ItemsSource = lst_Kw_Fz2; this.dataGrid2.SelectedIndex =0;
                this.dataGrid2.Items.Refresh();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 多选框对象选择
        /// <param name="isFirstGrid">判断选择哪个列表进行操作:true为按钮转入第一个Grid,false按钮转入第二个Grid</param>                
        /// </summary>
        private void redioCheckData(bool isFirstGrid)
        {
            try
            {
                ModInv_KW_Update_FZ mod_inv_fz;
                if (isFirstGrid)
                {
                    // Flips the current row; with no row selected the cast gives null and the
                    // exception is swallowed.
                    mod_inv_fz = this.dataGrid1.SelectedItem as ModInv_KW_Update_FZ;
                    mod_inv_fz.isChecked = !mod_inv_fz.isChecked;
                }
                else
                {
                    mod_inv_fz = this.dataGrid2.SelectedItem as ModInv_KW_Update_FZ;
                    mod_inv_fz.isChecked = !mod_inv_fz.isChecked;
                }

                // Rebinding resets SelectedIndex to 0, so the selection moves back to the first
                // row after each toggle.
                this.dataGrid1.ItemsSource = lst_Kw_Fz1; this.dataGrid1.SelectedIndex = 0;
                this.dataGrid1.Items.Refresh();

                this.dataGrid2.ItemsSource = lst_Kw_Fz2; this.dataGrid2.SelectedIndex = 0;
                this.dataGrid2.Items.Refresh();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 判断输入的数值框
        /// </summary>
        private void btn_isNum1_KeyDown(object sender, KeyEventArgs e)
        {
            TextBox textbox = sender as TextBox;

            // Numeric-keypad digits and Tab pass through to the box.
            if ((e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) || e.Key.ToString() == "Tab")
            {

                e.Handled = false;//截断

            }

            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) && !(e.KeyboardDevice.Modifiers == ModifierKeys.Shift))
            {

                e.Handled = false;

            }
            else
            {

                // Every other key is marked handled and never reaches the text box.
                e.Handled = true; //截断

            }
        }
        #endregion

        #region 点击保存提交
        /// <summary>
        /// 多选框选中
        /// </summary>
        private void btn_coluChecked1_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the current first-grid row.
            redioCheckData(true);
        }
        /// <summary>
        /// 多选框选中
        /// </summary>
        private void btn_coluChecked2_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the current second-grid row.
            redioCheckData(false);
        }
        /// <summary>
        /// 多选框二选一
        /// </summary>
        private void btn_checked1_Click(object sender, RoutedEventArgs e)
        {
            // Applies chk_allCheck1 to every first-grid row.
            checkData(true);
        }
        /// <summary>
        /// 多选框二选一
        /// </summary>
        private void btn_checked2_Click(object sender, RoutedEventArgs e)
        {
            // Applies chk_allCheck2 to every second-grid row.
            checkData(false);
        }


        /// <summary>
        /// 保存按钮操作
        /// </summary>
        private void btn_save1_Click(object sender, RoutedEventArgs e)
        {
            // Submits only the first grid's moves.
            saveData(true);
        }
        /// <summary>
        /// 保存按钮操作
        /// </summary>
        private void btn_save2_Click(object sender, RoutedEventArgs e)
        {
            // Submits only the second grid's moves.
            saveData(false);
        }
        /// <summary>
        /// 保存按钮操作
        /// <param name="isFirstGrid">判断选择哪个按钮进行操作:true为btn_save1按钮,false按钮btn_save2按钮</param>                
        /// </summary>
        private void saveData(bool isFirstGrid)
        {            
            try
            {
                // Filled inside the callback from the chosen pending list; the other list is not
                // sent.
                List<ModInv_KW_Update> lst_upDate = new List<ModInv_KW_Update>();
                ModInv_KW_Update_Result mod_result = new ModInv_KW_Update_Result();
                MainWindow.LoadingData((obj, args) =>
                {
                    try
                    {
                        if (isFirstGrid)
                        {
                            if (lst_Kw_Fz1.Count > 0)
                            {
                                foreach (ModInv_KW_Update_FZ item in lst_Kw_Fz1)
                                {
                                    // Each pending row becomes one request item with a fixed
                                    // fromSystem literal and the quantity converted to a string.
                                    lst_upDate.Add(new ModInv_KW_Update
                                    {
                                        fromSystem = "PIS",
                                        stockTypeSid = item.stockTypeSid,
                                        shoppeProSid = item.shoppeProSid,
                                        channelSid = item.channelSid,
                                        newStockType = item.newStockType,
                                        proSum = item.proSum.ToString()
                                    });
                                }
                            }
                        }
                        else
                        {
                            if (lst_Kw_Fz2.Count > 0)
                            {
                                foreach (ModInv_KW_Update_FZ item in lst_Kw_Fz2)
                                {
                                    lst_upDate.Add(new ModInv_KW_Update
                                    {
                                        fromSystem = "PIS",
                                        stockTypeSid = item.stockTypeSid,
                                        shoppeProSid = item.shoppeProSid,
                                        channelSid = item.channelSid,
                                        newStockType = item.newStockType,
                                        proSum = item.proSum.ToString()
                                    });
                                }
                            }
                        }

                        // With no rows, a message is posted through the Dispatcher and nothing is
                        // recorded or submitted.
                        if (lst_upDate.Count < 1)
                        {
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() => new MessageWindow("没有可提交的数据!", "提示").ShowDialog())); return;
                        }


                        // The record call runs before the submission, so it takes place whatever
                        // the submission's outcome.
                        if (isFirstGrid)
                        {
                            stockTpUBll.InsStockTypeUpdate(this.modInv, lst_Kw_Fz1, FirstLoadLst.LoginUser);
                        }
                        else
                        {
                            stockTpUBll.InsStockTypeUpdate(this.modInv, lst_Kw_Fz2, FirstLoadLst.LoginUser);
                        }
                        
                        // mod_result is passed by ref so the failure message below can read the
                        // returned errorMsg.
                        bool success = wsBll.SubmitProductStock_KW(lst_upDate, ref mod_result);
                       
                        // The outcome is shown through the Dispatcher; an exception thrown inside
                        // this later callback is not caught by the catch below.
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            if (success)
                            {
                                new MessageWindow("保存成功!", "提示",true).ShowDialog();
                                
                                // The page is refreshed before the window closes, so it shows the
                                // stock after the move.
                                kwglPage.searchData();

                                this.Close();
                            }
                            else
                            {
                                // On failure the window stays open and both pending lists are kept
                                // for another attempt.
                                new MessageWindow("保存失败!" + mod_result.data.errorMsg , "提示").ShowDialog();
                            }

                        }));
                    }
                    catch (Exception ex)
                    {
                        // A failure while building, recording or submitting is only logged with
                        // the login user; the user sees no message.
                        LogHelper.WriteLog(typeof(KCXXWindow), "用户：" + FirstLoadLst.LoginUser + "  库位添加失败！原因：" + ex.Message.ToString());
                    }
                }, "正在保存,请稍候...");
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void btn_Center_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving; pending rows are discarded.
            this.Close();
        }
        #endregion
    }
}
