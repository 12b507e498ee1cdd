/*
 * Hosts a user control whose code-behind only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace StoreMan.Controls
{
    /// <summary>
    /// PriceApprovalInfoControl.xaml 的交互逻辑
    /// </summary>
    public partial class PriceApprovalInfoControl : UserControl
    {
        public PriceApprovalInfoControl()
        {
            InitializeComponent();
        }
    }
}
