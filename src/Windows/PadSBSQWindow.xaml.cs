/*
 * Collects a pad equipment application: a store from a combo box plus counter, quantity, applicant
 * and other text fields. The constructor loads stores from the web service and falls back to the
 * cached FirstLoadLst.lstStore list when that call throws. Saving first validates the three
 * required fields with checkDate. It then builds a ModPad_EquipmentApply with a fresh GUID and
 * runs the insert through MainWindow.LoadingData. The result is handled on this window's
 * dispatcher, where success refreshes the owning PadSLCXPage and closes the window. The opener
 * must assign padSlcxPate before a save can succeed, because the success path calls into it.
 */
using StoreManBLL;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace StoreMan.Windows
{
    /// <summary>
    /// PadSBSQWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PadSBSQWindow : Window
    {
        private GetWSDate getWsDate = new GetWSDate();
        /// <summary>
        /// The page to refresh after a successful save; it stays null unless the opener sets it.
        /// </summary>
        public StoreMan.Pages.PadSLCXPage padSlcxPate = null;

        private Pad_EquipmentApplyBLL pad_eqpApplyBll = new Pad_EquipmentApplyBLL();

        public PadSBSQWindow()
        {
            InitializeComponent();
            try
            {
                // Any exception from the service call, not only an empty result, switches the
                // combo box to the cached list.
                cbo_store.ItemsSource = getWsDate.getStoreDate();
                cbo_store.SelectedIndex = 0;
            }
            catch (Exception)
            {
                cbo_store.ItemsSource = FirstLoadLst.lstStore;
                cbo_store.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 关闭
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
        /// <summary>
        /// 鼠标按下拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Rect rect = SystemParameters.WorkArea;

            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver || TitleBorder.IsMouseOver) && (this.Width != rect.Width || this.Height != rect.Height))
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 检查申请页面数据是否符合规范
        /// </summary>
        private bool checkDate()
        {
            // Fields are checked in the order counter, quantity, applicant. The first empty one
            // gets a modal prompt and focus, and later fields are not checked. Whitespace-only
            // input counts as empty.
            if (txt_counter.Text.Trim().Equals(""))
            {
                new MessageWindow("专柜不能为空！", "提示").ShowDialog();
                txt_counter.Focus();
                return false;
            }
            else if (txt_isNumber.Text.Trim().Equals(""))
            {
                new MessageWindow("数量不能为空！", "提示").ShowDialog();
                txt_isNumber.Focus();
                return false;
            }
            else if (txt_createUser.Text.Trim().Equals(""))
            {
                new MessageWindow("申请人不能为空！", "提示").ShowDialog();
                txt_createUser.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存申请单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_saveDate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!checkDate())
                    return;
                StoreModel.ModPad_EquipmentApply modPad_EqpApply = new StoreModel.ModPad_EquipmentApply();
                modPad_EqpApply.ID = Guid.NewGuid().ToString();
                // If no store is selected, SelectedValue is null and ToString throws; the catch
                // below then reports a save failure.
                modPad_EqpApply.storeCode = cbo_store.SelectedValue.ToString();
                modPad_EqpApply.storeName = cbo_store.Text;
                modPad_EqpApply.counterCode = txt_counter.Text.Trim();
                modPad_EqpApply.counterName = txt_counter.Text.Trim();
                // The date is stored as the text the date control displays, without reformatting.
                modPad_EqpApply.createDate = tim_createDate.Text;
                modPad_EqpApply.createUser = txt_createUser.Text.Trim();
                modPad_EqpApply.department = txt_department.Text.Trim();
                modPad_EqpApply.floor = txt_floor.Text;
                // A quantity that fails to parse is saved as 0, because TryParse leaves quantity at 0;
                // the LostFocus check only warns and does not block saving.
                Decimal quantity = 0;
                Decimal.TryParse(txt_isNumber.Text.Trim(), out quantity);
                modPad_EqpApply.isNumber = quantity;
                // The operation time is local time in 24-hour format with seconds.
                modPad_EqpApply.opt_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                modPad_EqpApply.opt_user = FirstLoadLst.LoginUser;
                modPad_EqpApply.reason = txt_reason.Text.Trim();
                modPad_EqpApply.remark = txt_reason.Text.Trim();

                // The insert runs inside the LoadingData callback while a waiting message is
                // shown. Everything that touches controls or opens dialogs is queued to this
                // window's Dispatcher rather than run directly in the callback.
                MainWindow.LoadingData(delegate(object obj, EventArgs args)
                {
                    bool isSuccess = pad_eqpApplyBll.InsertPad_EquipmentApply(modPad_EqpApply);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new System.Threading.ThreadStart(() =>
                        {
                            if (isSuccess)
                            {
                                // The list page is refreshed before closing so the new application
                                // appears there.
                                padSlcxPate.getDate();
                                this.Close();
                            }
                            else
                            {
                                // The window stays open with the entered data, so the user can
                                // retry without retyping.
                                new MessageWindow("保存失败，请稍后重新保存！", "提示").ShowDialog();
                            }
                        }));
                }, "正在查询,请稍候...");

            }
            catch (Exception)
            {
                new MessageWindow("保存失败，请稍后重新保存！", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// 数量值判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_isNumberCheck_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed quantity text is checked with CheckHelper.IsNumber. A bad value only
            // triggers a warning; the field is not cleared.
            if (!CheckHelper.IsNumber(txt_isNumber.Text.Trim()))
            {
                new MessageWindow("输入数量格式错误，请重新输入！", "提示").ShowDialog();
                // Focus is queued at Render priority instead of being set directly, so it is
                // applied after the current handler returns and the message window's closing has
                // been processed.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() =>
                {
                    txt_isNumber.Focus();
                }));
            }
        }
    }
}
