/*
 * Code-behind for the supplier matching page: it initializes the XAML and gives each data grid row
 * a one-based number in its row header.
 */
using System.Windows;
using System.Windows.Controls;
using StoreManBLL;
using StoreModel;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using StoreMan.Common;


namespace StoreMan.Pages
{
    /// <summary>
    /// 供应商实配
    /// </summary>
    public partial class TJCSSPPage : Page
    {
        public TJCSSPPage()
        {

            InitializeComponent();

            
        }
        //选择供应商
        private void cbo_storChenge_Click(object sender, SelectionChangedEventArgs e)
        {
        }

        //选择品牌
        private void cbo_storeBrandChenge_Click(object sender, SelectionChangedEventArgs e)
        {
            
        }


        private void page_Load(object sender, RoutedEventArgs e)
        {
        }

        //设置dataGrid2行号?符
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Adding one to the zero-based GetIndex makes the first row read " 1". The leading
            // space is part of the header text.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
    }
}
