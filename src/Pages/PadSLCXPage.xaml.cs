/*
 * Queries pad equipment applications by store and counter code, shows them in dataGrid1, and opens
 * PadSBSQWindow to add one. The store list comes from GetWSDate when the page is built, with
 * FirstLoadLst.lstStore as the fallback. A search reads the store and counter before the query
 * runs in MainWindow.LoadingData, and the rows are applied through the Dispatcher with the first
 * row selected.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreManBLL;
using StoreModel;
using StoreMan.Windows;
using StoreMan.Controls;
using System.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// PadSLCXPage.xaml 的交互逻辑
    /// </summary>
    public partial class PadSLCXPage : Page
    {
        GetWSDate getWsDate = new GetWSDate();
        Pad_EquipmentApplyBLL pad_eqpApplyBll = new Pad_EquipmentApplyBLL();
        List<ModPad_EquipmentApply> lst_ModPad_EqpApply = new List<ModPad_EquipmentApply>();

        public PadSLCXPage()
        {
            InitializeComponent();
            try
            {
                // Any exception from the store request switches the combo to
                // FirstLoadLst.lstStore, so the combo still gets a list with its first entry
                // selected.
                cbo_store.ItemsSource = getWsDate.getStoreDate();
                cbo_store.SelectedIndex = 0;
            }
            catch (Exception)
            {
                cbo_store.ItemsSource = FirstLoadLst.lstStore;
                cbo_store.SelectedIndex = 0;
            }

        }
        #region//DataGrid列序号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Numbering restarts at " 1" each time the grid is refilled.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        #endregion

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            getDate();
        }
        //add equipment
        private void btn_addEquipment_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PadSBSQWindow psWindow = new PadSBSQWindow();
                psWindow.ShowInTaskbar = false;
                psWindow.Owner = MainWindow.GetThis();
                // The dialog receives this page, whose getDate is public.
                psWindow.padSlcxPate = this;
                psWindow.ShowDialog();

            }
            catch (Exception ex)
            {
            }
        }

        public void getDate()
        {
            try
            {
                // SelectedValue.ToString() runs inside the try, so a combo with no selected value
                // ends the search before any query starts.
                string storeCode = cbo_store.SelectedValue.ToString();
                // The counter code is trimmed and captured before the delegate, so the query uses
                // the text present at click time.
                string counterCode = txt_counterCode.Text.Trim();
                MainWindow.LoadingData(delegate
                {
                    lst_ModPad_EqpApply = pad_eqpApplyBll.GetPad_EquipmentApply(storeCode, counterCode);
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            dataGrid1.ItemsSource = lst_ModPad_EqpApply;
                            this.dataGrid1.Items.Refresh();
                            dataGrid1.SelectedIndex = 0;
                        });
                }, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }
    }
}
