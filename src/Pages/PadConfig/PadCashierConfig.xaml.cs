/*
 * Searches pad cashier configuration records by pad number, equipment, MAC address and user code,
 * one page at a time, and opens an edit dialog for a record. The pager, created at page 1 of 1,
 * calls ChengPage; the search button calls it with 1, and a confirmed edit reloads the pager's
 * current page. The query runs inside MainWindow.LoadingData, and the page count and rows are
 * applied through the Dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreMan.Controls;
using StoreModel;
using StoreManBLL;
using StoreMan.Windows.PadConfig;

namespace StoreMan.Pages.PadConfig
{
    /// <summary>
    /// PadCashierConfig.xaml 的交互逻辑
    /// </summary>
    public partial class PadCashierConfig : Page
    {
        PageUserControl control;

        PadCashierConfigBLL cashierConfigBll = new PadCashierConfigBLL();
        public PadCashierConfig()
        {
            InitializeComponent();
            control = new PageUserControl(1, 1, ChengPage);
            this.PageGrid.Children.Add(control);
        }
        #region//DataGrid列序号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion
        public void ChengPage(int pageIndex)
        {
            try
            {
                // The filter is built from the raw text box values, untrimmed, before the delegate
                // runs, so it holds what was entered when the call was made.
                PadCashierConfigInput searchInput = new PadCashierConfigInput()
                {
                    PadNumber = txt_padNumber.Text,
                    PageIndex = pageIndex,
                    PageSize = FirstLoadLst.pageSize,
                    PadEquipment = txt_padEquipment.Text,
                    PadMacaddress = txt_padMacAdress.Text,
                    UserCode = txt_userCode.Text
                };
  
                MainWindow.LoadingData(delegate
                {
                    // maxPage is local, so the page count reaches the pager only through the
                    // dispatcher delegate below.
                    int maxPage = 0;
                    List<ModPadCashierConfig> lstCashierConfig = cashierConfigBll.GetPadCashierConfig(searchInput, out maxPage);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (System.Threading.ThreadStart)delegate()
                        {
                            control.MaxPage = maxPage;
                            dataGrid1.ItemsSource = lstCashierConfig;
                            this.dataGrid1.Items.Refresh();
                            dataGrid1.SelectedIndex = 0;
                        });
                }, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        private void SearchBtn_Click(object sender, RoutedEventArgs e)
        {
            ChengPage(1);
        }

        private void CashierConfigBtn_Click(object sender, RoutedEventArgs e)
        {
            Button submitBtn = sender as Button;
            // The record to edit comes from the clicked button's DataContext.
            ModPadCashierConfig cashierConfig = submitBtn.DataContext as ModPadCashierConfig;
           bool? isOk = new PadCashierConfigWindow(cashierConfig){Owner=MainWindow.GetThis()}.ShowDialog();
           // Only a dialog result of true reloads and confirms; false or null leaves the grid as
           // it is.
           if (isOk == true)
               {
                   ChengPage(control.NowPage);
                   new MessageWindow("跟新成功！", "修改收银损益配置", true).ShowDialog();
                   return;
               }
        }
    }
}
