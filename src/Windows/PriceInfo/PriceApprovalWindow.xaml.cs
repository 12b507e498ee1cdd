/*
 * Reviews a price change request in a dialog opened from the price search page. The chosen state,
 * the remarks and the logged-in user are written onto the request, which is then saved through
 * PriceApprovalBll, and the search page is refreshed. Only for the "通过" state does postDate first
 * push the request's price lines to a web service in batches, and the approval is saved only if
 * every batch succeeds. The request object passed in is changed in place, so the caller's copy
 * holds the new state even when saving fails.
 */
using StoreManBLL;
using StoreManBLL.PriceBll;
using StoreModel;
using StoreModel.PriceModel;
using StoreMan.Pages.PriceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace StoreMan.Windows.PriceInfo
{
    /// <summary>
    /// 价格审核弹出框
    /// </summary>
    public partial class PriceApprovalWindow : Window
    {
        /// <summary>
        /// Request under review: ButtonSure_Click writes the outcome into it, and postDate reads
        /// its PriceInfo lines.
        /// </summary>
        PriceApprovaModellKeys priceRequest;
        PriceSearch prichSearchPage;
        /// <summary>
        /// approvalSate only picks the first selection: true selects "通过" (index 1) and false
        /// selects "未通过" (index 0).
        /// </summary>
        public PriceApprovalWindow(PriceApprovaModellKeys priceRequest, Boolean approvalSate, PriceSearch prichSearchPage)
        {
            InitializeComponent();
            this.prichSearchPage = prichSearchPage;
            this.priceRequest = priceRequest;
            txt_ChangeCode.Text = priceRequest.changecode;
            // The order of these items matters, because the constructor selects by index rather
            // than by text.
            cmb_ApprovalState.Items.Add("未通过");
            cmb_ApprovalState.Items.Add("通过");
            cmb_ApprovalState.Items.Add("作废");

            if (approvalSate)
            {
                cmb_ApprovalState.SelectedIndex = 1;
            }
            else
            {
                cmb_ApprovalState.SelectedIndex = 0;
            }
        }

        #region 【窗体交互】
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// The borderless window can be dragged only by its title panel or border, and not while
        /// its size equals the desktop work area.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Rect workArea = System.Windows.SystemParameters.WorkArea;
            if (e.ButtonState == MouseButtonState.Pressed && (TitePanel.IsMouseOver == true || TitleBorder.IsMouseOver == true) && !(this.Width == workArea.Width && this.Height == workArea.Height))
            {
                this.DragMove();
            }
        }
        #endregion
        private void ButtonSure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ErrorMsg.Text = "";
                // Remarks are required for every state, not only for a rejection. An empty box
                // stops here and leaves the window open.
                if (txt_Remarks.Text.Trim() == "")
                {
                    ErrorMsg.Text = "请填写审核失败意见";
                    return;
                }

                if (cmb_ApprovalState.SelectedItem.ToString() == "通过")
                {
                    priceRequest.Approval_State = "通过";
                }
                else if (cmb_ApprovalState.SelectedItem.ToString() == "未通过")
                {
                    priceRequest.Approval_State = "未通过";
                }
                else if (cmb_ApprovalState.SelectedItem.ToString() == "作废")
                {
                    priceRequest.Approval_State = "作废";
                }

                // A dot is taken to mean the date is already in yyyyMMdd.HHmmss form (eight
                // digits, a dot, six digits). Any other text is parsed and reformatted, and text
                // that cannot be parsed throws into the catch below.
                if (!priceRequest.action_date.Contains("."))
                {
                    priceRequest.action_date = DateTime.Parse(priceRequest.action_date).ToString("yyyyMMdd.HHmmss");
                }
                priceRequest.Approval_Person = FirstLoadLst.LoginUser;
                priceRequest.Approval_Comment = txt_Remarks.Text.Trim();
                // Only an approved change is pushed out first; the approval is saved only when
                // postDate returns true, i.e. every batch was accepted.
                if (priceRequest.Approval_State == "通过")
                {
                    if (postDate())
                    {
                        PriceApprovalBll approvalBll = new PriceApprovalBll();
                        approvalBll.SavePriceApprovalInfo(priceRequest);
                        prichSearchPage.RefishPriceInfo();
                        new MessageWindow("提交成功！", "提交审核", true).ShowDialog();
                        this.DialogResult = true;
                    }
                    else
                    {
                        new MessageWindow("提交失败！", "提交审核", false).ShowDialog();
                    }
                }
                else
                {
                    // A rejected or voided request is saved directly, with nothing pushed.
                    PriceApprovalBll approvalBll = new PriceApprovalBll();
                    approvalBll.SavePriceApprovalInfo(priceRequest);
                    prichSearchPage.RefishPriceInfo();
                    new MessageWindow("提交成功！", "提交审核", true).ShowDialog();
                    this.DialogResult = true;
                }

            }
            catch (Exception ex)
            {
                // Any exception from parsing, pushing or saving is reported here. DialogResult
                // stays unset, and the window still closes below.
                new MessageWindow("提交异常！\n" + ex.Message, "提交审核", true).ShowDialog();
            }
            // Reached on every path except the empty-remarks return, including a failed push, so
            // the user must reopen the dialog to retry.
            this.Close();
        }

        //提交MDM
        private Boolean postDate()
        {
            // Returns true only if every batch was submitted and accepted. Lines in accepted
            // batches are marked through PushPriceImpBLL even when another batch fails.
            Boolean postFlag = false;
            List<pushPriceList> pushpriceList = new List<pushPriceList>();
            try
            {
                List<pushPriceImp> lstpushpriceList = new List<pushPriceImp>();

                // Each PriceApprovaModell line is added as a pushPriceImp, the type that the copy
                // loop below reads.
                foreach (PriceApprovaModell item in priceRequest.PriceInfo)
                {
                    lstpushpriceList.Add(item);
                }
                // With no lines there is nothing to push, so true is returned and the approval
                // gets saved.
                if (lstpushpriceList.Count < 1)
                {
                    return true;
                }
                foreach (pushPriceImp item in lstpushpriceList)
                {
                    pushPriceList pus = new pushPriceList();
                    pus.action_code = item.action_code;
                    // Each line's own action_date gets a fixed "+0800" suffix. The request-level
                    // date reformatted earlier is not used here.
                    pus.action_date = item.action_date + "+0800";
                    pus.action_persion = item.action_persion;
                    pus.bdate = item.bdate;
                    pus.changecode = item.changecode;
                    pus.edate = item.edate;
                    pus.guid = item.guid;
                    pus.matnr = item.matnr;
                    pus.salepricereason = item.salepricereason;
                    pus.sitecode = item.sitecode;
                    pus.storecode = item.storecode;
                    pus.supplierprodcode = item.supplierprodcode;
                    pus.waers = item.waers;
                    pus.zsprice = item.zsprice;
                    pushpriceList.Add(pus);
                }

                // One header is built once and shared by every batch, and only its count changes
                // per batch. The callback and destination hosts come from the MQCallBackService
                // and PostChangePrice app settings and are joined to fixed paths.
                SHeader header = new SHeader();
                header.bizType = "13";
                string mqCallBackServeUrl = System.Configuration.ConfigurationManager.AppSettings["MQCallBackService"];
                header.callbackUrl = "http://" + mqCallBackServeUrl + "/store/changeprice/price/returnPriceInfoDt.htm";
                header.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                header.destCallType = 0;
                string destUrl = System.Configuration.ConfigurationManager.AppSettings["PostChangePrice"];
                header.destUrl = "http://" + destUrl + "/changeprice/pis/importProPriceInfo.htm";
                header.priority = "2";
                header.routeKey = "PIS";
                header.serviceID = "P012_08";
                header.sourceSysID = "P112";
                header.token = "";
                header.version = FirstLoadLst.version;

                // Each batch holds proCount lines and the last holds the remainder. With 250 lines
                // and proCount 100, 2.5 rounds up to 3 batches of 100, 100 and 50.
                double pageCount = (lstpushpriceList.Count * 1.0) / FirstLoadLst.proCount;
                int batchCount = (int)Math.Ceiling(pageCount);
                // Set to true only here, so an exception before this point makes the outer catch
                // return false.
                postFlag = true;
                for (int j = 0; j < batchCount; j++)
                {
                    try
                    {
                        // pushpriceList keeps the order of lstpushpriceList, so batch j covers
                        // lines proCount*j through proCount*(j+1)-1.
                        List<pushPriceList> batch = pushpriceList.Skip(FirstLoadLst.proCount * j).Take(FirstLoadLst.proCount).ToList<pushPriceList>();
                        header.count = batch.Count.ToString();
                        pushPriceToMDERP ppDto = new pushPriceToMDERP();
                        ppDto.data = batch;
                        header.count = ppDto.data.Count.ToString();
                        ppDto.header = header;
                        WebServiceBLL webService = new WebServiceBLL();
                        // Lines are marked sent only for batches the service accepted; a rejected
                        // or throwing batch makes the whole push fail, so the approval is not saved.
                        if (webService.SubmitPrice(ppDto))
                        {
                            PushPriceImpBLL pushPriceBll = new PushPriceImpBLL();
                            pushPriceBll.UpdatePriceImp(batch);
                        }
                        else
                        {
                            // The loop goes on after a failure, so later batches are still sent
                            // and can still be marked.
                            postFlag = false;
                        }
                    }
                    catch (Exception)
                    { postFlag = false; }
                }
            }
            catch (Exception ex)
            {
                return postFlag;
            }
            return postFlag;
        }
    }
}
