/*
 * Edits a pad's cashier rounding settings. The constructor fills the two combo boxes with fixed
 * option strings, preselects the stored values, and shows the pad's user code, number/equipment
 * and MAC address from the passed model. The confirm handler copies both selections back into that
 * same model instance and passes it to PadCashierConfigBLL.UpdatePadCashierConfig. On success it
 * sets DialogResult to true. The model is changed before the update is attempted, so after a
 * failed update the caller's object still holds the new choices.
 */
using StoreManBLL;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Windows.PadConfig
{
    /// <summary>
    /// PadCashierConfigWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PadCashierConfigWindow : Window
    {
        /// <summary>
        /// The caller's model object; ButtonSure_Click modifies it in place and does not copy it.
        /// </summary>
        private StoreModel.ModPadCashierConfig modPadCashierConfig;

        public PadCashierConfigWindow(StoreModel.ModPadCashierConfig modPadCashierConfig)
        {
            InitializeComponent();
            this.modPadCashierConfig = modPadCashierConfig;
            cmb_Cashier_Loss_Type.Items.Add("整单");
            cmb_Cashier_Loss_Type.Items.Add("单行");
            cmb_Cashier_Loss_Location.Items.Add("四舍五入到角");
            cmb_Cashier_Loss_Location.Items.Add("截断到角");
            cmb_Cashier_Loss_Location.Items.Add("精确到分");
            if (modPadCashierConfig.Cashier_Loss_Type != null && modPadCashierConfig.Cashier_Loss_Type.Trim() != "")
            {
                // SelectedItem is matched by string equality against the items added above. A
                // stored value that is not exactly one of those strings leaves SelectedIndex at
                // -1, and the user must pick again before saving.
                cmb_Cashier_Loss_Type.SelectedItem = modPadCashierConfig.Cashier_Loss_Type.ToString();
            }
            if (modPadCashierConfig.Cashier_Loss_Location != null && modPadCashierConfig.Cashier_Loss_Location.Trim() != "")
            {
                cmb_Cashier_Loss_Location.SelectedItem = modPadCashierConfig.Cashier_Loss_Location.ToString();
            }

            if (modPadCashierConfig != null)
            {
                txt_UserCode.Text = modPadCashierConfig.userCode;
                // Shown as number/equipment joined by a slash; this text is never parsed back into
                // the model.
                txt_EquipmentAndNumber.Text = modPadCashierConfig.padNumber + "/" + modPadCashierConfig.padEquipment;
                txt_PadMacaddress.Text = modPadCashierConfig.padMacAddress;
            }
        }

        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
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

            // Dragging works only from the title area and only when the window is not sized
            // exactly to the work area. For example, with a 1920×1040 work area a 1920×1040 window
            // stays put, while a 1919×1040 window can be dragged.
            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver || TitleBorder.IsMouseOver) && (this.Width != rect.Width || this.Height != rect.Height))
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// 录收银损益信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonSure_Click(object sender, RoutedEventArgs e)
        {
            // Both selections are required, so SelectedItem.ToString() below is reached only when
            // each index is 0 or more.
            if (cmb_Cashier_Loss_Type.SelectedIndex >= 0 && cmb_Cashier_Loss_Location.SelectedIndex >= 0)
            {
                this.modPadCashierConfig.Cashier_Loss_Type = cmb_Cashier_Loss_Type.SelectedItem.ToString();
                this.modPadCashierConfig.Cashier_Loss_Location = cmb_Cashier_Loss_Location.SelectedItem.ToString();


                PadCashierConfigBLL padCashierConfigBLL = new PadCashierConfigBLL();
                try
                {
                    if (padCashierConfigBLL.UpdatePadCashierConfig(modPadCashierConfig))
                    {
                        // Setting DialogResult closes a window opened with ShowDialog and makes
                        // that call return true.
                        DialogResult = true;
                    }
                    else
                    {
                        ErrorMsg.Text = "更新失败！";
                    }
                }
                catch (Exception ex)
                {
                    ErrorMsg.Text = "更新失败！" + ex.Message;
                }
            }
            else
            {
                // When both are missing, the second message overwrites the first, so only the
                // location prompt is shown.
                if (cmb_Cashier_Loss_Type.SelectedIndex < 0)
                    ErrorMsg.Text = "请选择 收银损益方式";
                if (cmb_Cashier_Loss_Location.SelectedIndex < 0)
                    ErrorMsg.Text = "请选择 收银损益截断位";

            }
        }
    }
}
