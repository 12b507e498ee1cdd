/*
 * Code-behind that initializes the page and gives each data grid row a one-based number in its
 * header.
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
    /// 导入页面
    /// </summary>
    public partial class StoreWarehousePage : Page
    {
        public StoreWarehousePage()
        {

            InitializeComponent();

            
        }
        //设置dataGrid1行号?符
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
      
    }

}
