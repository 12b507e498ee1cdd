/*
 * Page code-behind that only loads its XAML layout through InitializeComponent, with no state,
 * handlers or logic.
 */
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using System.Windows;
using System.Windows.Controls;

namespace StoreMan.Pages.PriceInfo
{
    /// <summary>
    /// PriceApproval.xaml 的交互逻辑
    /// </summary>
    public partial class PriceApproval : Page
    {
        public PriceApproval()
        {
            InitializeComponent();
        }
    }
}
