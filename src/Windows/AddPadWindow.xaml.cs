/*
 * Provides a dialog for creating or editing a PAD registration record, bound to a set of text
 * boxes. One constructor starts a blank record and the other loads an existing record into the
 * boxes with the user code locked. On save, btn_save_Click runs checkDate, then saveDate. saveDate
 * inserts when the record has no ID and updates otherwise. After a successful write it refreshes
 * the owning PADSelectedPage and closes.
 */
namespace StoreMan.Windows
{
    using StoreManBLL;
    using StoreMan.Pages;
    using StoreModel;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class AddPadWindow : Window
    {
        /// <summary>
        /// The page that opened this dialog. Callers must set it before a save can succeed, because
        /// saveDate calls getDate("1") on it after every successful insert or update.
        /// </summary>
        public PADSelectedPage padSelectPage = null;

        /// <summary>
        /// The record being edited and the single state shared by all methods here. A null or empty
        /// ID marks it as new and routes saveDate to an insert; any other ID routes to an update.
        /// </summary>
        private ModPad_Registration modPad_Reg_Save = new ModPad_Registration();
        /// <summary>
        /// Business-layer object that runs the duplicate-device check and the insert or update.
        /// </summary>
        private Pad_RegistrationBLL pad_reg = new Pad_RegistrationBLL();

        /// <summary>
        /// Create mode: the record keeps its initial values, and the user code box stays editable.
        /// </summary>
        public AddPadWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Edit mode: the user code box is disabled because saveDate writes userCode only on
        /// insert, so an edit keeps the stored code.
        /// </summary>
        public AddPadWindow(ModPad_Registration modPad_Reg)
        {
            this.InitializeComponent();
            this.txt_userCode.IsEnabled = false;
            this.modPad_Reg_Save = modPad_Reg;
            this.setDate();
        }

        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Fills the text boxes from the record. There are no boxes for brandCode and supplierCode,
        /// so saveDate later sets them from the name boxes.
        /// </summary>
        private void setDate()
        {
            this.txt_brandName.Text = this.modPad_Reg_Save.brandName;
            this.txt_padEquipment.Text = this.modPad_Reg_Save.padEquipment;
            this.txt_padIpAddress.Text = this.modPad_Reg_Save.padIpAddress;
            this.txt_padMacAddress.Text = this.modPad_Reg_Save.padMacAddress;
            this.txt_padNumber.Text = this.modPad_Reg_Save.padNumber;
            this.txt_remark.Text = this.modPad_Reg_Save.remark;
            this.txt_supplierName.Text = this.modPad_Reg_Save.supplierName;
            this.txt_userCode.Text = this.modPad_Reg_Save.userCode;
            this.txt_userName.Text = this.modPad_Reg_Save.userName;
        }

        /// <summary>
        /// Dragging starts only from the title area, and only while the window is not exactly the
        /// size of the work area.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect workArea = SystemParameters.WorkArea;
            if ((e.ButtonState == MouseButtonState.Pressed) && ((this.TitePanel.IsMouseOver || this.TitleBorder.IsMouseOver) && ((this.Width != workArea.Width) || (this.Height != workArea.Height))))
            {
                base.DragMove();
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from validation or saving is reported as a failed save. The dialog
            // stays open.
            try
            {
                if (this.checkDate())
                {
                    this.saveDate();
                }
            }
            catch (Exception)
            {
                new MessageWindow("保存失败！", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// Checks run in a fixed order, all on trimmed text. The first failure shows its message,
        /// focuses the offending box and returns false. The PAD equipment box is not required to be
        /// non-empty. The database check runs last, so it is reached only after every format check
        /// has passed.
        /// </summary>
        private bool checkDate()
        {
            if (this.txt_userCode.Text.Trim().Equals(""))
            {
                new MessageWindow("登录名不能为空！", "提示").ShowDialog();
                this.txt_userCode.Focus();
                return false;
            }
            if (this.txt_userName.Text.Trim().Equals(""))
            {
                new MessageWindow("姓名不能为空！", "提示").ShowDialog();
                this.txt_userName.Focus();
                return false;
            }
            if (this.txt_padNumber.Text.Trim().Equals(""))
            {
                new MessageWindow("PAD编号不能为空！", "提示").ShowDialog();
                this.txt_padNumber.Focus();
                return false;
            }
            if (this.txt_padIpAddress.Text.Trim().Equals(""))
            {
                new MessageWindow("IP地址不能为空！", "提示").ShowDialog();
                this.txt_padIpAddress.Focus();
                return false;
            }
            if (!CheckHelper.IsIPAddress(this.txt_padIpAddress.Text.Trim()))
            {
                new MessageWindow("IP地址输入格式错误，请重新输入！", "提示").ShowDialog();
                this.txt_padIpAddress.Focus();
                return false;
            }
            if (this.txt_padMacAddress.Text.Trim().Equals(""))
            {
                new MessageWindow("MAC地址不能为空！", "提示").ShowDialog();
                this.txt_padMacAddress.Focus();
                return false;
            }
            if (!CheckHelper.IsMacAddress(this.txt_padMacAddress.Text.Trim()))
            {
                new MessageWindow("MAC地址输入格式错误，请重新输入！", "提示").ShowDialog();
                this.txt_padMacAddress.Focus();
                return false;
            }
            // A count above zero means the store/device pair is taken by another record.
            int padCount = this.pad_reg.VaildPadNum(this.txt_userCode.Text.Trim(), this.txt_padEquipment.Text.Trim(), this.modPad_Reg_Save.ID);
            if (padCount > 0)
            {
                new MessageWindow("一个门店只能对应一个PAD设备号，请重新输入！", "提示").ShowDialog();
                this.txt_padEquipment.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies every box into the record as trimmed text. brandCode and supplierCode receive the
        /// same text as brandName and supplierName.
        /// </summary>
        private bool saveDate()
        {
            this.modPad_Reg_Save.brandName = this.txt_brandName.Text.Trim();
            this.modPad_Reg_Save.brandCode = this.txt_brandName.Text.Trim();
            // opt_time and createDate both use the "yyyy-MM-dd HH:mm:ss" string format and are
            // stamped on every save, including updates.
            this.modPad_Reg_Save.opt_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Records the logged-in user as the operator of this save.
            this.modPad_Reg_Save.opt_user = FirstLoadLst.LoginUser;
            this.modPad_Reg_Save.padEquipment = this.txt_padEquipment.Text.Trim();
            this.modPad_Reg_Save.padIpAddress = this.txt_padIpAddress.Text.Trim();
            this.modPad_Reg_Save.padMacAddress = this.txt_padMacAddress.Text.Trim();
            this.modPad_Reg_Save.padNumber = this.txt_padNumber.Text.Trim();
            this.modPad_Reg_Save.remark = this.txt_remark.Text.Trim();
            this.modPad_Reg_Save.supplierName = this.txt_supplierName.Text.Trim();
            this.modPad_Reg_Save.supplierCode = this.txt_supplierName.Text.Trim();
            this.modPad_Reg_Save.userName = this.txt_userName.Text.Trim();
            this.modPad_Reg_Save.createDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // A null or empty ID means the record has never been stored, so a fresh GUID is
            // assigned and the record is inserted.
            if ((this.modPad_Reg_Save.ID == null) || (this.modPad_Reg_Save.ID == ""))
            {
                this.modPad_Reg_Save.ID = Guid.NewGuid().ToString();
                this.modPad_Reg_Save.userCode = this.txt_userCode.Text.Trim();
                this.modPad_Reg_Save.userName = this.txt_userName.Text.Trim();
                // Because isState is set to "1" just above, only the first branch runs here; the
                // "0" and "2" branches map the other state codes to their display names.
                this.modPad_Reg_Save.isState = "1";
                if (this.modPad_Reg_Save.isState.Equals("1"))
                {
                    this.modPad_Reg_Save.stateName = "正常";
                }
                else if (this.modPad_Reg_Save.isState.Equals("0"))
                {
                    this.modPad_Reg_Save.stateName = "删除";
                }
                else if (this.modPad_Reg_Save.isState.Equals("2"))
                {
                    this.modPad_Reg_Save.stateName = "注销";
                }
                // On success, the owning page is refreshed before the window closes, and true is
                // returned.
                if (this.pad_reg.InsertPad_Registration(this.modPad_Reg_Save))
                {
                    this.padSelectPage.getDate("1");
                    base.Close();
                    return true;
                }
                // A failed insert drops its new ID, so saving again inserts rather than updates.
                this.modPad_Reg_Save.ID = null;
            }
            else if (this.pad_reg.UpdatePad_Registration(this.modPad_Reg_Save))
            {
                this.padSelectPage.getDate("1");
                base.Close();
                return true;
            }
            // The insert or update reported failure: the user is told and the window stays open.
            new MessageWindow("保存失败！", "提示").ShowDialog();
            return false;
        }
    }
}
