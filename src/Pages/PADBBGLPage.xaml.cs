/*
 * Lists pad version records and lets the user switch the selected record between enabled and
 * disabled. getDate loads the records in a LoadingData call and binds them to dataGrid1; the
 * reload button calls it again. The new-version window is given this page through padBBGLpage.
 * btn_Enable_Click flips the selected record's status and then calls setDateState(ModPad_Update).
 * That method marks every other record in the local list as disabled, stamps the operator and time
 * on the selected record, and sends only that record to the BLL.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using StoreManBLL;
using StoreModel;
using StoreMan.Windows;

namespace StoreMan.Pages
{
    public partial class PADBBGLPage : Page
    {
        /// <summary>
        /// Static, so each new instance of the page overwrites both styles with its own resource
        /// lookups.
        /// </summary>
        public static Style BtnStyle1;
        public static Style BtnStyle2;

        Pad_UpdateBLL pad_updBll = new Pad_UpdateBLL();
        List<ModPad_Update> lstModPad_Upd = new List<ModPad_Update>();
        public PADBBGLPage()
        {
            InitializeComponent();
            getDate();
            // FindResource throws if the key is missing, which would fail the constructor after
            // getDate has already started.
            BtnStyle1 = this.FindResource("IcoButtonStyle1") as Style;          
            BtnStyle2 = this.FindResource("IcoButtonStyle3") as Style;
        }
      
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }


        private void btn_XJPad_Click(object sender, RoutedEventArgs e)
        {
            AddPadVersonWindow editWindow = new AddPadVersonWindow();
            editWindow.ShowInTaskbar = false;
            editWindow.Owner = MainWindow.GetThis();
            editWindow.padBBGLpage = this;
            editWindow.ShowDialog();
        }

        public void getDate()
        {
            try
            {
                MainWindow.LoadingData((obj, args) =>
                {
                    // The list is replaced wholesale; setDateState later changes these same
                    // objects, which the grid shows.
                    lstModPad_Upd = pad_updBll.GetPad_Update();

                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                    {
                        dataGrid1.ItemsSource = lstModPad_Upd;
                        dataGrid1.Items.Refresh();
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception) { }
        }

        private void setDateState(int status)
        {
            ModPad_Update mod_upd = dataGrid1.SelectedItem as ModPad_Update; 
            MainWindow.LoadingData((obj, args) =>
            {
                // Every record is first set to status 0 with the disabled label; the selected
                // record is then reassessed below.
                foreach (ModPad_Update item in lstModPad_Upd)
                {
                    item.status = 0;
                    item.statusName = "停用";
                }
                
                if (mod_upd.status.Equals("0"))
                {
                    mod_upd.status = 0;
                }
                else
                {
                    mod_upd.status = 1;
                }
                
                mod_upd.opt_name = FirstLoadLst.LoginUser;
                mod_upd.opt_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mod_upd.statusName = "停用";
                if (status == 1)
                {
                    mod_upd.statusName = "启用";
                }
                bool isSuccess = pad_updBll.UpdatePad_Update_State(mod_upd);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    if (isSuccess)
                    {
                        dataGrid1.Items.Refresh();
                    }
                    else
                    {
                        new MessageWindow("保存失败！", "提示").ShowDialog();
                    }
                }));
            }, "正在保存,请稍候...");
        }

        private void setDateState(ModPad_Update mod_upd)
        {

            MainWindow.LoadingData((obj, args) =>
            {
                // The selected record comes from the grid bound to this list, so it is matched by
                // ID and keeps its new status, while every other record becomes 0 / disabled.
                // Example: rows A(1) and B(0), enabling B gives B 1 and A 0, so at most one record
                // stays enabled.
                foreach (ModPad_Update lst in lstModPad_Upd)
                {
                    if (lst.ID.Equals(mod_upd.ID))
                    {
                        lst.status = mod_upd.status;
                        lst.statusName = mod_upd.statusName;
                    }
                    else
                    {
                        lst.status = 0;
                        lst.statusName = "停用";
                    }
                }
                mod_upd.opt_name = FirstLoadLst.LoginUser;
                mod_upd.opt_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Only the selected record is sent; the other records were changed only in the
                // local list.
                bool isSuccess = pad_updBll.UpdatePad_Update_State(mod_upd);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    if (isSuccess)
                    {
                        // On failure the local status changes stay in lstModPad_Upd, and only the
                        // grid refresh is skipped.
                        dataGrid1.Items.Refresh();
                    }
                    else
                    {
                        new MessageWindow("保存失败！", "提示").ShowDialog();
                    }
                }));
            }, "正在保存,请稍候...");
        }

        private void btn_Enable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no row selected, mod_uopt is null and the exception is swallowed by the
                // empty catch.
                ModPad_Update mod_uopt = dataGrid1.SelectedItem as ModPad_Update;
                // Status 1 becomes 0 with the disabled label; any other value becomes 1 with the
                // enabled label.
                if (mod_uopt.status == 1)
                {
                    mod_uopt.status = 0;
                    mod_uopt.statusName = "停用";
                }
                else
                {
                    mod_uopt.status = 1;
                    mod_uopt.statusName = "启用";
                }
                setDateState(mod_uopt);
            }
            catch (Exception) { }

        }

        private void btn_reloadDate_Click(object sender, RoutedEventArgs e)
        {
            getDate();
        }

    }
}
