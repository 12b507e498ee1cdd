/*
 * Shows the details of one price-change request and lets an approver pass it on to the approval
 * dialog. The constructor turns each line's isState code into display text. It then shows or hides
 * the two approval buttons and the first grid column according to Approval_State and the login
 * system. Finally it binds the whole request as DataContext. Either approval button opens
 * PriceApprovalWindow with the same request and search page, and this window closes only when that
 * dialog returns true.
 */
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using StoreModel.PriceModel;

namespace StoreMan.Windows.PriceInfo
{
    /// <summary>
    /// PriceApprovalInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PriceApprovalInfoWindow : Window
    {
        private PriceApprovaModellKeys priceRequest;

        private StoreMan.Pages.PriceInfo.PriceSearch prichSearchPage;

        public bool SaveSucess = false;

        public PriceApprovalInfoWindow(PriceApprovaModellKeys priceRequest,StoreMan.Pages.PriceInfo.PriceSearch prichSearchPage)
        {
            InitializeComponent();
            this.prichSearchPage = prichSearchPage;
            this.priceRequest = priceRequest;
            // Codes map as "Y" to success, "MQ" to waiting, and any other code to failure. isState
            // must not be null, since Equals is called on it. This mapping runs before DataContext
            // is set, so the bindings see the filled updateName.
            foreach (var item in priceRequest.PriceInfo)
            {
                if (item.isState.Equals("Y"))
                {
                    item.updateName = "变价成功";
                }
                else if (item.isState.Equals("MQ"))
                {
                    item.updateName = "等待处理";
                }
                else
                {
                    item.updateName = "变价失败";
                }
            }

            // Passed or rejected requests lose both buttons but keep column 0. Voided requests
            // lose the buttons and column 0. Any other state keeps the buttons and hides column 0.
            if (priceRequest.Approval_State== "通过" || priceRequest.Approval_State== "未通过")
            {
                this.BtnApprovalSuccess.Visibility = Visibility.Hidden;
                this.BtnApprovalFalse.Visibility = Visibility.Hidden;
            }
            else if (priceRequest.Approval_State== "作废")
            {
                this.BtnApprovalSuccess.Visibility = Visibility.Hidden;
                this.BtnApprovalFalse.Visibility = Visibility.Hidden;
                this.dataGrid1.Columns[0].Visibility = Visibility.Hidden;
            }
            else
            {
                this.dataGrid1.Columns[0].Visibility = Visibility.Hidden;
            }
            // In the shopping-guide login system the buttons are hidden whatever the approval
            // state.
            if (FirstLoadLst.LoginSystem == "导购版")
            {
                this.BtnApprovalSuccess.Visibility = Visibility.Hidden;
                this.BtnApprovalFalse.Visibility = Visibility.Hidden;
            }

            this.DataContext = priceRequest;
        }

        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 鼠标按下拖动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Rect rect = SystemParameters.WorkArea;

            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver || TitleBorder.IsMouseOver) && (this.Width != rect.Width || this.Height != rect.Height))
            {
                this.DragMove();
            }
        }

        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers are 1-based: the row at index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        private void Btn_SearchAppricoveInfo_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 变价审批
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonApproval_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            PriceApprovalWindow priceApproval = new PriceApprovalWindow(priceRequest, false, prichSearchPage);
            // Only BtnApprovalSuccess opens the dialog in approve mode (true). Any other sender
            // keeps the reject-mode window built just above.
            if (btn != null && btn.Name == "BtnApprovalSuccess")
            {
                priceApproval = new PriceApprovalWindow(priceRequest, true,prichSearchPage);
            }
            // A null dialog result counts as false, so closing the dialog without a result leaves
            // this window open.
            if (priceApproval.ShowDialog().GetValueOrDefault())
            {
                this.Close();
            }
        }

    }
}
