/*
 * A counter lookup page. The constructor fills the type combo with an all-types entry and the
 * codes 01 and 02, then selects the first entry. The search sends the code, name, selected type
 * and the store code from FirstLoadLst to WebServiceBLL.GetModCounter at the configured URL,
 * inside the MainWindow.LoadingData callback. Each returned counter gets a display name from its
 * type code before the list is posted to the grid through the Dispatcher.
 */
using DataHelper;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace StoreMan.Pages
{
    public partial class CounterDictPage : Page
    {


        private WebServiceBLL wsbll = new WebServiceBLL();
        public CounterDictPage()
        {
            this.InitializeComponent();
            try
            {
                List<StoreModel.ModState> lstCounterType = new List<ModState>();
                // The all-types entry carries an empty code, and that empty code is what reaches
                // shoppeType when it is selected.
                lstCounterType.Add(new ModState { stateCode = "", stateName = "<--全部类型-->" });
                lstCounterType.Add(new ModState { stateCode = "01", stateName = "单品管理专柜" });
                lstCounterType.Add(new ModState { stateCode = "02", stateName = "非单品管理专柜" });
                this.txt_counterType.ItemsSource = lstCounterType;
                // Selecting the first entry gives the combo a selection before getCounter reads
                // SelectedValue.
                this.txt_counterType.SelectedIndex = 0;
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// DataGrid中行的自定义序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so row numbering starts at " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void btn_search_Click(object sender, RoutedEventArgs e)
        {
            this.getCounter();
        }

        private void getCounter()
        {

            string Url = ConfigurationManager.AppSettings["GetCounterURL"];
            ModCounter_Input counter_input = new ModCounter_Input();
            List<StoreModel.ModCounter> lstCounter = new List<ModCounter>();
            counter_input.code = this.txt_counterCode.Text.Trim();
            counter_input.storeCode = FirstLoadLst.StoreCode;
            counter_input.name = this.txt_counterName.Text.Trim();
            // ToString is called on SelectedValue directly, so this line relies on the combo
            // having a value selected.
            counter_input.shoppeType = this.txt_counterType.SelectedValue.ToString();

            MainWindow.LoadingData(delegate(object obj, EventArgs args)
            {
                 lstCounter = wsbll.GetModCounter(Url, counter_input);
                 foreach (ModCounter item in lstCounter)
                 {
                     // "01" maps to 单品管理专柜 and "02" to 非单品管理专柜. Any other code, such as "03" or an
                     // empty string, falls through to 部分单品管理专柜.
                     if (item.counterType.Equals("01"))
                         item.counterTypeName = "单品管理专柜";
                     else
                         if (item.counterType.Equals("02"))
                             item.counterTypeName = "非单品管理专柜";
                         else
                             item.counterTypeName = "部分单品管理专柜";
                 }
                Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                (ThreadStart)delegate()
                {
                    // The grid receives the list after every item's counterTypeName has been
                    // filled, so each row already shows its display name.
                    this.dataGrid1.ItemsSource = lstCounter;  
                
                });
            }
            , "正在查询,请稍候...");
        }   
    }
}
