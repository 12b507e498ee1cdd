/*
 * Collects a version string, a remark and an enabled flag, and saves them as a new PAD update
 * record through Pad_UpdateBLL. On success it closes and calls getDate on padBBGLpage, so the
 * caller must set that field before a save can succeed. On failure the window stays open, and the
 * same mod_Upd_save object is filled again on the next try.
 */
using StoreMan.Pages;
using StoreManBLL;
using StoreModel;
using System;
using System.Windows;
using System.Windows.Input;

namespace StoreMan.Windows
{
    /// <summary>
    /// AddPadVersonWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddPadVersonWindow : Window
    {
        public AddPadVersonWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The page to refresh after a save; the caller sets it, and the success path calls it.
        /// </summary>
        public PADBBGLPage padBBGLpage = null;
        ModPad_Update mod_Upd_save = new ModPad_Update();
        Pad_UpdateBLL pad_updBll = new Pad_UpdateBLL();
        /// <summary>
        ///关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Dragging starts only from the title area, and not when the window fills the whole
            // work area.
            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver || TitleBorder.IsMouseOver))
            {
                Rect WindowRect = SystemParameters.WorkArea;
                if (this.Width != WindowRect.Width || this.Height != WindowRect.Height)
                {
                    this.DragMove();
                }
            }
        }

        private void btn_save_Click(object sender, RoutedEventArgs e)
        {
            saveDate();
        }

        private void saveDate()
        {
            mod_Upd_save.create_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            mod_Upd_save.opt_name = FirstLoadLst.LoginUser;
            mod_Upd_save.opt_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            mod_Upd_save.remark = txt_remark.Text.Trim();
            mod_Upd_save.status = 0;
            // A ticked box gives status 1 and any other state gives 0. statusName is then set from
            // that number, so the two always match.
            if ((bool)chb_status.IsChecked)
            {
                mod_Upd_save.status = 1;
            }
            mod_Upd_save.statusName = "停用";
            if (mod_Upd_save.status == 1)
            {
                mod_Upd_save.statusName = "启用";
            }
            mod_Upd_save.version = txt_verson.Text.Trim();
            MainWindow.LoadingData(delegate
            {
                bool isSuccess = pad_updBll.InsertPad_Update(mod_Upd_save);
                // The result is handled on the UI thread. The window closes before the page
                // reloads its list, and it stays open on failure so the user can try again.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Threading.ThreadStart(delegate
                {
                    if (isSuccess)
                    {                        
                        this.Close();
                        padBBGLpage.getDate();
                    }
                    else
                    {
                        new MessageWindow("保存失败！", "提示").ShowDialog();
                    }
                }));
            }, "正在保存,请稍候...");
        }

        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
