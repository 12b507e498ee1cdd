/*
 * Lists pad registrations in dataGrid1, filtered by state, user code and pad number, pages them
 * through a PageUserControl, and changes the state of a selected row. Searches and state changes
 * reset the pager to page 1 and call the two-argument getDate. The pager calls ChengPage for other
 * pages, and ChengPage reads the state combo each time. Every query runs in a delegate passed to
 * MainWindow.LoadingData with a wait message, shares lstModPad_Reg and MaxPage, and writes its
 * results back through Dispatcher.BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading;
using StoreMan.Controls;

using StoreMan.Windows;

using StoreManBLL;
using StoreModel;


namespace StoreMan.Pages
{
    public partial class PADSelectedPage : Page
    {
        private int pageIndexValue;
        public int pageIndex
        {
            get { return pageIndexValue; }
            set { pageIndexValue = value; }
        }
        /// <summary>
        /// Rows per page, read once from FirstLoadLst.pageSize when the page is created.
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;
        public int MaxPage = 0;
        PageUserControl control;
        PageUserControl.ProcessDelegate d = null;
        Pad_RegistrationBLL pad_RegBll = new Pad_RegistrationBLL();
        List<ModPad_Registration> lstModPad_Reg = new List<ModPad_Registration>();

        public PADSelectedPage()
        {
            InitializeComponent();
            try
            {
                List<ModState> lstState = new List<ModState>();
                // "-1" is the all-states entry; the other codes are the same ones the delete,
                // cancel and enable buttons pass to setDateState.
                lstState.Add(new ModState() { stateCode = "-1", stateName = "<--全部-->" });
                lstState.Add(new ModState() { stateCode = "1", stateName = "正常" });
                lstState.Add(new ModState() { stateCode = "2", stateName = "注销" });
                lstState.Add(new ModState() { stateCode = "0", stateName = "删除" });
                txt_padState.ItemsSource = lstState;
                txt_padState.SelectedIndex = 0;

                d = ChengPage;
                // The pager starts with pageIndex 0 and MaxPage 0 and calls ChengPage with the
                // page number the user picks.
                control = new PageUserControl(pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);
            }
            catch (Exception ex)
            { }

        }

        /// <summary>
        /// Pager callback: it stores the page number and reloads that page with the state currently
        /// selected. A filter changed without pressing search therefore takes effect on the next
        /// page turn.
        /// </summary>
        public void ChengPage(int i)
        {
            pageIndex = i;
            getDate(txt_padState.SelectedValue.ToString(),i);
        }

        #region//DataGrid列序号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion
        //add pad
        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                AddPadWindow apWindow = new AddPadWindow();
                apWindow.ShowInTaskbar = false;
                apWindow.Owner = MainWindow.GetThis();
                apWindow.padSelectPage = this;
                apWindow.ShowDialog();
 
            }
            catch (Exception ex)
            {
            }
        }
        //edit pad
        private void btn_edit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ModPad_Registration mod_reg = dataGrid1.SelectedItem as ModPad_Registration;
                // The selected row is passed to the dialog constructor; the add button uses the
                // parameterless one.
                AddPadWindow apWindow = new AddPadWindow(mod_reg);
                apWindow.ShowInTaskbar = false;
                apWindow.Owner = MainWindow.GetThis();
                apWindow.padSelectPage = this;
                apWindow.ShowDialog();
            }
            catch (Exception ex)
            {
            }
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            // Resetting the pager's shown page keeps it in step with the page-1 query that
            // follows.
            control.NowPage = 1;
            getDate(txt_padState.SelectedValue.ToString(),1);
        }


        /// <summary>
        /// Unfiltered, unpaged load; unlike the other overloads it leaves the selection and the
        /// pager untouched.
        /// </summary>
        public void getDate()
        {
            try
            {
                MainWindow.LoadingData(delegate
                {
                    lstModPad_Reg = pad_RegBll.GetPad_Registration();
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            dataGrid1.ItemsSource = lstModPad_Reg;
                            this.dataGrid1.Items.Refresh();
                        });
                }, "正在查询,请稍候...");

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Filters by state plus the trimmed user code and pad number, but loads every match
        /// without paging or updating MaxPage.
        /// </summary>
        public void getDate(string isState)
        {
            try
            {
                // The text boxes are read before the delegate, so the query uses the values
                // present when the call was made.
                string userName = txt_userCode.Text.Trim();
                string padNum = txt_padNumber.Text.Trim();

                MainWindow.LoadingData(delegate
                {
                    lstModPad_Reg = pad_RegBll.GetPad_Registration(isState, userName, padNum);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            this.dataGrid1.ItemsSource = lstModPad_Reg;
                            this.dataGrid1.Items.Refresh();
                            this.dataGrid1.SelectedIndex = 0;
                        });
                }, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Paged query: the BLL returns one page of pageSize rows and the page count through
        /// MaxPage. On the dispatcher the count goes to the pager before the grid is refilled and
        /// its first row selected.
        /// </summary>
        public void getDate(string isState, int page)
        {
            try
            {
                string userName = txt_userCode.Text.Trim();
                string padNum = txt_padNumber.Text.Trim();

                MainWindow.LoadingData(delegate
                {
                    lstModPad_Reg = pad_RegBll.GetPad_Registration(isState, userName, padNum, page, pageSize, out MaxPage);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                       {
                           control.MaxPage = MaxPage;
                           dataGrid1.ItemsSource = lstModPad_Reg;
                           this.dataGrid1.Items.Refresh();
                           dataGrid1.SelectedIndex = 0;
                       });
                }, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        //delete pad
        private void btn_det_Click(object sender, RoutedEventArgs e)
        {
            setDateState("0");
        }

        //stop pad
        private void btn_canCell_Click(object sender, RoutedEventArgs e)
        {
            setDateState("2");
        }
        //enable pad
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            setDateState("1");
        }


        /// <summary>
        /// Shared by delete ("0"), cancel ("2") and enable ("1"). It edits the selected row object
        /// in place, stamps it with the login user and the current time as yyyy-MM-dd HH:mm:ss, and
        /// saves it. It then reloads page 1, or shows a failure message.
        /// </summary>
        private void setDateState(string status)
        {
            ModPad_Registration mod_upd = dataGrid1.SelectedItem as ModPad_Registration;
            if (mod_upd != null)
            {
                MainWindow.LoadingData(delegate
                {
                    mod_upd.isState = status;
                    mod_upd.opt_user = FirstLoadLst.LoginUser;
                    mod_upd.opt_time = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The default label is the one used for "2", and any code other than "1" or
                    // "0" also keeps it: "2" gives 停用, while "1" gives 正常.
                    string stateName = "停用";
                    if (status.Equals("1"))
                    {
                        stateName = "正常";
                    }
                    else if (status.Equals("0"))
                    {
                        stateName = "删除";
                    }
                    else if (status.Equals("2"))
                    {
                        stateName = "停用";
                    }
                    mod_upd.stateName = stateName;
                    // The result is captured so the dispatcher delegate can choose between
                    // reloading and the failure dialog.
                    bool isSuccess = pad_RegBll.UpdatePad_Registration_State(mod_upd);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                     {
                         if (isSuccess)
                         {
                             // Jumps back to page 1 after a successful change, because the row may
                             // leave the filtered set; the pager is reset too so its shown page agrees.
                             control.NowPage = 1;
                             getDate(this.txt_padState.SelectedValue.ToString(), 1);
                             dataGrid1.Items.Refresh();
                         }
                         else
                         {
                             new MessageWindow("保存失败！", "提示").ShowDialog();
                         }
                     });

                }, "正在保存,请稍候...");
            }
            else
            {
                // With no row selected nothing is saved; only a prompt is shown.
                new MessageWindow("请选中要操作的行！", "提示").ShowDialog();

            }
        }
    }
}
