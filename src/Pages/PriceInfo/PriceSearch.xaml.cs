/*
 * Searches price-change approval records for the current store and shows them grouped by change
 * order, with per-group result counts. Clicking search (or RefishPriceInfo) reads the date range
 * and text filters, calls PriceApprovalBll.GetPriceImp inside MainWindow.LoadingData, and caches
 * the rows in PriList. SearchPriceApprovalInfo then filters that cache by the approval-state check
 * boxes and rebuilds BingList, the list shown by ImageListItems. Toggling a check box re-filters
 * the cache without querying again. A hyperlink opens a detail window and re-queries after a
 * successful save. PictureUploadInfo is a separate two-property model whose PropertyChanged
 * subscriptions are updated with a compare-and-swap loop.
 */
using StoreModel;
using StoreModel.PriceModel;
using StoreManBLL.PriceBll;
using StoreMan.Windows.PriceInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace StoreMan.Pages.PriceInfo
{
    /// <summary>
    /// PriceSearch.xaml 的交互逻辑
    /// </summary>
    public partial class PriceSearch : Page
    {
        /// <summary>
        /// Raw rows from the last query; null until the first search finishes, which
        /// SearchPriceApprovalInfo treats as an empty list.
        /// </summary>
        private List<PriceApprovaModell> PriList;
        public PriceSearch()
        {
            InitializeComponent();
            datePickerStart.SelectedDate = DateTime.Now.AddDays(-15);
            datePickerEnd.SelectedDate = DateTime.Now;
            ImageListItems.ItemsSource = BingList;

            // For the "导购版" login the applicant box is locked to the logged-in user, and its text
            // is passed as applicationNumber, so every search is limited to that user.
            if (FirstLoadLst.LoginSystem == "导购版")
            {
                Text_ApplicationNumber.Text = FirstLoadLst.LoginUser;
                Text_ApplicationNumber.IsEnabled = false;
                Text_ApplicationNumber.IsReadOnly = true;
            }
        }
        /// <summary>
        /// Public entry that reruns the full query; null arguments are fine because the click
        /// handler never reads sender or e.
        /// </summary>
        public void RefishPriceInfo()
        {
            Btn_SearchAppricoveInfo_Click(null, null);
        }
        /// <summary>
        /// ImageListItems is bound to this same instance in the constructor, so it is cleared and
        /// refilled in place, never replaced.
        /// </summary>
        List<PriceApprovaModellKeys> BingList = new List<PriceApprovaModellKeys>();
        private void SearchPriceApprovalInfo()
        {
            try
            {
                BingList.Clear();
                DateTime time = new DateTime();
                List<PriceApprovaModell> priListTemp = new List<PriceApprovaModell>();
                // The else-if chain adds an item at most once. The last branch catches any state
                // other than the three named ones. With no box checked, the list stays empty.
                foreach (var item in PriList ?? new List<PriceApprovaModell>())
                {
                    if (CheckPress.IsChecked == true && item.Approval_State == "通过")
                    {
                        priListTemp.Add(item);
                    }
                    else if (CheckNoPress.IsChecked == true && item.Approval_State == "未通过")
                    {
                        priListTemp.Add(item);
                    }
                    else if (CheckAppriovalError.IsChecked == true && item.Approval_State == "作废")
                    {
                        priListTemp.Add(item);
                    }
                    else if (CheckNoApprioval.IsChecked == true && item.Approval_State != "通过" && item.Approval_State != "未通过" && item.Approval_State != "作废")
                    {
                        priListTemp.Add(item);
                    }
                }

                // Rows become one group only when all nine key fields match. Two rows of the same
                // changecode with different Approval_Time therefore show as separate entries.
                var groups = from u in priListTemp
                          group u by new
                          {
                              u.changecode,
                              u.action_persion,
                              u.action_date,
                              u.storecode,
                              u.bdate,
                              u.edate,
                              u.Approval_State,
                              u.Approval_Comment,
                              u.Approval_Time,
                          } into temp
                          select temp;
                foreach (var u in groups)
                {

                    // The counts come from isState. For a group with states Y, Y, N, MQ, X:
                    // allCount 5, successCount 2, falseCount 2 (N and X), handlingCount 1,
                    // validateFalseCount 1 (X only). falseCount always equals allCount minus
                    // successCount minus handlingCount.
                    PriceApprovaModellKeys priceModel = new PriceApprovaModellKeys()
                    {
                        changecode = u.Key.changecode,
                        action_persion = u.Key.action_persion,
                        action_date = DateTime.TryParseExact(u.Key.action_date.ToString(), "yyyyMMdd.HHmmss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out time) ? time.ToString("yyyy-MM-dd HH:mm:ss") : "",
                        storecode = u.Key.storecode,
                        bdate = u.Key.bdate,
                        edate = u.Key.edate,
                        Approval_State = u.Key.Approval_State,
                        Approval_Comment = u.Key.Approval_Comment,
                        Approval_Time = u.Key.Approval_Time,
                        storename = " [" + FirstLoadLst.StoreCodeName + "]",
                        allCount = u.Count(),
                        successCount = u.Where(x => x.isState == "Y").Count(),
                        falseCount = u.Where(x => x.isState != "Y" && x.isState != "MQ").Count(),
                        handlingCount = u.Where(x => x.isState == "MQ").Count(),
                        validateFalseCount = u.Where(x => x.isState != "Y" && x.isState != "N" && x.isState != "MQ").Count(),
                    };
                    BingList.Add(priceModel);

                    // The group's original rows are kept on the summary so the detail window can
                    // show them.
                    foreach (var item in u)
                    {
                        priceModel.PriceInfo.Add(item);
                    }
                }
                // A plain List raises no change notifications, so the control must be told to
                // re-read it after the rebuild.
                ImageListItems.Items.Refresh();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 审批状态筛选的CheckClick事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Check_AppriovalChenge_Click(object sender, RoutedEventArgs e)
        {
            // Only a CheckBox sender triggers the re-filter; it works on the cached PriList and
            // does not query again.
            CheckBox box = sender as CheckBox;
            if (box != null)
            {
                SearchPriceApprovalInfo();
            }
        }
        /// <summary>
        /// 点击搜索审批信息按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_SearchAppricoveInfo_Click(object sender, RoutedEventArgs e)
        {
            // Both pickers need a selection here, because .Value is read directly.
            DateTime d1 = datePickerStart.SelectedDate.Value;
            DateTime d2 = datePickerEnd.SelectedDate.Value;
            string minTime = d1.ToString("yyyyMMdd.HHmmss");
            // A picked date with no time part formats as ".000000"; replacing it with ".235959"
            // makes the range include the whole end day. If the value has any other time, it is
            // left as it is.
            string maxTime = d2.ToString("yyyyMMdd.HHmmss").Replace(".000000", ".235959");
            string storeCode = FirstLoadLst.StoreCode;
            string applicationNumber = Text_ApplicationNumber.Text;
            string chageCode = Text_ChangeCodeNo.Text;
            // All control values are read above, so the query delegate touches no UI. The filter
            // step, which reads check boxes and refreshes the list, is posted back through the
            // Dispatcher.
            MainWindow.LoadingData((obj, args) =>
            {
                PriceApprovalBll priceapprovalBll = new PriceApprovalBll();
                // The last argument to GetPriceImp is true only for the "主管版" login and false for
                // every other system.
                if (FirstLoadLst.LoginSystem == "主管版")
                {
                    PriList = priceapprovalBll.GetPriceImp(minTime, maxTime, storeCode, applicationNumber, chageCode, true);
                }
                else
                {
                    PriList = priceapprovalBll.GetPriceImp(minTime, maxTime, storeCode, applicationNumber, chageCode, false);
                }
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
                {
                    SearchPriceApprovalInfo();
                }));
            }, "正在查询,请稍候...");

        }
        /// <summary>
        /// 单击单号超链接事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Documents.Hyperlink hyperlink = sender as System.Windows.Documents.Hyperlink;
            if (hyperlink != null)
            {

                // If the link's DataContext is not a PriceApprovaModellKeys, null is passed to the
                // window.
                PriceApprovaModellKeys priceApprovaModel = hyperlink.DataContext as PriceApprovaModellKeys;
                PriceApprovalInfoWindow infoWindow = new PriceApprovalInfoWindow(priceApprovaModel, this);
                infoWindow.ShowDialog();
                // Re-querying is done only when the dialog reports a successful save; closing it
                // otherwise leaves the list as it is.
                if (infoWindow.SaveSucess == true)
                {
                    #region  Do待办任务操作，所有的待办任务信息都是来自数据库，所以此处重新刷新数据库上数据
                    Btn_SearchAppricoveInfo_Click(null, null);
                    #endregion
                }
            }
        }
        private void ApprovalBtn_Click(object sender, RoutedEventArgs e)
        {

        }
    }
    /// <summary>
    /// Both setters raise PropertyChanged on every assignment, even when the value is unchanged.
    /// </summary>
    public class PictureUploadInfo : INotifyPropertyChanged
    {
        private string _APPROVAL_STATE;
        public string APPROVAL_STATE
        {
            get
            {
                return this._APPROVAL_STATE;
            }
            set
            {
                _APPROVAL_STATE = value;
                if (_MyEventHandler != null)
                {
                    this._MyEventHandler(this, new PropertyChangedEventArgs("APPROVAL_STATE"));
                }
            }
        }
        private string _CHANGECODE;
        public string CHANGECODE
        {
            get
            {
                return this._CHANGECODE;
            }
            set
            {
                _CHANGECODE = value;
                if (_MyEventHandler != null)
                {
                    this._MyEventHandler(this, new PropertyChangedEventArgs("CHANGECODE"));
                }
            }
        }

        //声明事件
        private PropertyChangedEventHandler _MyEventHandler;

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged
        {

            // Reads the current delegate, builds a combined one, and swaps it in only if the field
            // still holds what was read. If another thread changed the field in between, the loop
            // retries, so no concurrent subscription is lost.
            add
            {
                PropertyChangedEventHandler eventHandler = _MyEventHandler;
                PropertyChangedEventHandler original;
                PropertyChangedEventHandler newHandler;
                do
                {
                    original = eventHandler;
                    newHandler = (PropertyChangedEventHandler)Delegate.Combine(original, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref _MyEventHandler, newHandler, original);
                }
                while (eventHandler != original);
            }

            // Mirror of add: Delegate.Remove is applied to a snapshot and retried until the
            // compare-exchange sees an unchanged field.
            remove
            {
                PropertyChangedEventHandler eventHandler = _MyEventHandler;
                PropertyChangedEventHandler original;
                PropertyChangedEventHandler newHandler;
                do
                {
                    original = eventHandler;
                    newHandler = (PropertyChangedEventHandler)Delegate.Remove(original, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange(ref this._MyEventHandler, newHandler, original);
                }
                while (eventHandler != original);
            }

        }


        #endregion
    }
}
