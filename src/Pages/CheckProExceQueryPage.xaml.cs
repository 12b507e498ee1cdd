/*
 * Backs a WPF page where a reviewer searches import orders by supplier and counter code, views
 * their detail rows, and approves or rejects them. A search builds a filter string, loads one page
 * of orders through BhlyImpBLL inside MainWindow.LoadingData, then on the dispatcher binds
 * dataGrid1 and fills dataGrid2 with the first order's details. Selecting another order reloads
 * dataGrid2 the same way. The paging control calls back into ChengPage, and the shared MaxPage
 * field carries the page count from each query back to that control. Rejecting marks the selected
 * order failed and drops it from both lists. Approving sends the detail rows flagged isState "Y"
 * to a web service in batches and removes each batch that is accepted and recorded.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DataHelper;
using StoreModel;
using StoreMan.Controls;
using StoreManBLL;

namespace StoreMan.Pages {
    /// <summary>
    /// CheckProExceQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class CheckProExceQueryPage : Page {

        /// <summary>
        /// Paging control placed in PageGrid; its NowPage and MaxPage are set from the query code,
        /// and it reports page changes through the delegate in d.
        /// </summary>
        private PageUserControl control;
        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        public int MaxPage = 0;
        PageUserControl.ProcessDelegate d = null;

        private BhlyImpBLL bhlyImpBll = new BhlyImpBLL();
        /// <summary>
        /// Backing lists for dataGrid1 (orders) and dataGrid2 (details of one order); the query
        /// methods replace them with new lists rather than filling them, so every assignment must
        /// be followed by resetting ItemsSource.
        /// </summary>
        List<ModBHLYImp> lstBhlyImp = new List<ModBHLYImp>();
        List<ModBHLYImpInfo> lstBhlyImpInfo = new List<ModBHLYImpInfo>();
        /// <summary>
        /// Stays false until the query button is pressed, so paging callbacks that arrive earlier
        /// load nothing.
        /// </summary>
        bool hasSearched = false;

        GetWSDate getWsDt = new GetWSDate();
        /// <summary>
        /// Processing-type dictionary used by PostDate to turn processingType names into codes; it
        /// stays empty, or keeps its last value, when the dictionary call fails.
        /// </summary>
        List<ModUnit> lstUnitl_JGLX = new List<ModUnit>();
        // 发送webservice。
        WebServiceBLL wsBll = new WebServiceBLL();
        private BhlyImpBLL bhlyImpbll = new BhlyImpBLL();

        public CheckProExceQueryPage() {
            InitializeComponent();
            try {
                // The control starts with pageIndex 0 and MaxPage 0 and calls ChengPage whenever
                // the user moves to another page.
                d = new PageUserControl.ProcessDelegate(ChengPage);
                control = new PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
            }
            catch (Exception) {
            }
        }

        // DataGrid添加行号
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e) {
            // GetIndex is zero-based, so the first row shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        //查询
        private void ButtonBTn_Click(object sender, RoutedEventArgs e) {
            hasSearched = true;
            // A new search always restarts at page 1 so the previous page number is not applied to
            // a different filter.
            control.NowPage = 1;
            getBhlyImp(1);
        }
        public void ChengPage(int i) {
            pageIndex = i;
            getBhlyImp(i);
        }

        // 获取主营导入单数据
        private void getBhlyImp(int pageInd) {
            try {
                if (!hasSearched) {
                    return;
                }
                // MaxPage is reset and then passed by ref to the query, which writes the real page
                // count that is later copied to the paging control.
                MaxPage = 1;
                var supplierCode = txt_supplierCode.Text.Trim();
                var counterCode = txt_counterCode.Text.Trim();
                var where = new System.Text.StringBuilder();
                // Each non-empty field adds a fragment starting with " and", so the fragments
                // chain; with both fields empty the filter string is empty. Single quotes are
                // doubled so the value stays inside the literal, e.g. A'B becomes 'A''B'.
                if (!supplierCode.Equals(""))
                {
                    where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
                }
                if (!counterCode.Equals(""))
                {
                    where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
                }
                MainWindow.LoadingData((obj, args) => {
                    lstBhlyImp.Clear();
                    lstBhlyImpInfo.Clear();
                    // Loads one page of orders limited to the user's counters and management
                    // categories, using pageInd and the pageSize read at construction.
                    lstBhlyImp = bhlyImpBll.ZhuGuanGetBhlyImpCheck(where.ToString(), FirstLoadLst.roleUacCounters,FirstLoadLst.GetroleUacMagecategorysAll(), pageInd, pageSize, ref MaxPage);
                    // Grid and control updates are queued on the page's dispatcher rather than
                    // done inside the loading callback.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                        control.MaxPage = MaxPage;
                        dataGrid1.ItemsSource = this.lstBhlyImp;
                        if (lstBhlyImp.Count > 0) {
                            // The first order's details are loaded so dataGrid2 is filled without
                            // the user clicking a row; lstBhlyImpInfo is only bound after this
                            // call replaces it.
                            getBhlyImpInfo(lstBhlyImp[0].ID, lstBhlyImp[0]);
                        }
                        dataGrid2.ItemsSource = lstBhlyImpInfo;
                        dataGrid1.SelectedIndex = 0;
                        dataGrid1.Items.Refresh();
                        dataGrid2.Items.Refresh();
                    }));
                }, "正在查询,请稍候...");

            }
            catch (Exception) {

            }
        }

        /// <summary>
        /// Same filter building as the paged query, but loads orders with GetBhlyImp for the
        /// logged-in user, with no paging and without touching the paging control or binding
        /// dataGrid2.
        /// </summary>
        private void getBhlyImp() {
            var supplierCode = txt_supplierCode.Text.Trim();
            var counterCode = txt_counterCode.Text.Trim();
            var where = new System.Text.StringBuilder();
            if (!supplierCode.Equals(""))
            {
                where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
            }
            if (!counterCode.Equals(""))
            {
                where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
            }
            MainWindow.LoadingData((obj, args) => {
                lstBhlyImp.Clear();
                lstBhlyImpInfo.Clear();
                lstBhlyImp = bhlyImpBll.GetBhlyImp(where.ToString(), FirstLoadLst.LoginUser);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                    dataGrid1.ItemsSource = this.lstBhlyImp;
                    if (lstBhlyImp.Count > 0) {
                        getBhlyImpInfo(lstBhlyImp[0].ID, lstBhlyImp[0]);
                    }
                    dataGrid1.SelectedIndex = 0;
                }));
            }, "正在查询,请稍候...");
        }

        // 获取中的数据通过主表导入单号查询
        private void getBhlyImpInfo(string bhlyCode, ModBHLYImp bhlyInfo) {
            try {
                lstBhlyImpInfo.Clear();
                // Details come back filtered by the user's management categories and sorted by
                // ISCHECKED descending, so "1" rows come before "0" rows. The approval handler
                // relies on this filtered count.
                lstBhlyImpInfo = bhlyImpBll.ZhuGuanGetBhlyImpInfoCheck(bhlyCode, FirstLoadLst.GetroleUacMagecategorysAll()).OrderByDescending(o => o.ISCHECKED).ToList();
                foreach (var item in lstBhlyImpInfo) {
                    //状态转换成XXX审核
                    if (item.ISCHECKED.Equals("0")) {
                        item.updateName = "待审核";
                    } else if (item.ISCHECKED.Equals("1")) {
                        item.updateName = "审核通过";
                    } else {
                        item.updateName = "审核失败";
                    }

                    // 添加供应商信息
                    switch (bhlyInfo.ModeOperation) {
                        case "经销": item.operateMode = "0"; break;
                        case "代销": item.operateMode = "1"; break;
                        case "联营": item.operateMode = "2"; break;
                        case "平台服务": item.operateMode = "3"; break;
                        case "租赁": item.operateMode = "4"; break;
                        default: break;
                    }
                    item.supplierCode = bhlyInfo.SupplierCode;
                    item.counterCode = bhlyInfo.CounterCode;
                    item.CHECKCREATER = FirstLoadLst.LoginUserName;
                    item.procurementPersonnelNumber = bhlyInfo.ProcurementPersonnelNumber;
                    item.entryNumber = bhlyInfo.EntryNumber;
                    item.type = "0";
                    item.lineNumber = item.ID;
                    // Season code is looked up by season name in FirstLoadLst.listJj; when no
                    // entry matches it becomes null.
                    item.seasonCode = FirstLoadLst.listJj.Where(t => t.name == item.season).Select(t => t.code).FirstOrDefault();
                }
            }
            catch (Exception) {

            }
        }

        // 选择导入单，主表查看明细数据
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            try {
                // SelectedIndex is -1 when the selection is cleared, for example after ItemsSource
                // is replaced, and then there is no added item to read.
                if (dataGrid1.SelectedIndex == -1) {
                    return;
                }
                ModBHLYImp modBHLYImp = e.AddedItems[0] as ModBHLYImp;
                MainWindow.LoadingData((obj, args) => {
                    getBhlyImpInfo(modBHLYImp.ID, modBHLYImp);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                        dataGrid2.ItemsSource = this.lstBhlyImpInfo;
                        dataGrid2.Items.Refresh();
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception) {
                LogHelper.WriteLog(typeof(LoginWindow), "用户：" + FirstLoadLst.LoginUser + "  查询百货联营导入历史数据失败！");
            }
        }
        private void page_Load(object sender, RoutedEventArgs e) {
            try {
            }
            catch (Exception) {
            }
        }

        // 审核通过
        private void btnCheckSuccess_Click(object sender, RoutedEventArgs e) {
            // The review comment is required and limited to 100 characters after trimming.
            if (Yijian.Text.Trim() == string.Empty) {
                new MessageWindow("请填写审核意见!", "提示").ShowDialog();
            } else if (Yijian.Text.Trim().Length > 100) {
                new MessageWindow("审核意见不得大于100字!", "提示").ShowDialog();
            } else {
                if (dataGrid1.SelectedItems.Count > 0) {
                    ModBHLYImp modBHLYImp = dataGrid1.SelectedItem as ModBHLYImp;
                    // dataGrid2 holds only the detail rows in the user's management categories; if
                    // the order has more rows in total than are shown, the user may not approve
                    // it.
                    int count = bhlyImpbll.GetAllCount(modBHLYImp.ID);
                    if (count != dataGrid2.Items.Count) {
                        new MessageWindow("管理分类权限不足", "提示").ShowDialog();
                        return;
                    }
                }
                PostDate();// 审核通过并发送webservice消息
            }
        }

        // 审核失败
        private void btnCheckFails_Click(object sender, RoutedEventArgs e) {
            if (dataGrid1.SelectedItems.Count > 0) {
                ModBHLYImp modBHLYImp = dataGrid1.SelectedItem as ModBHLYImp;
                // Marks the order's details failed with the user name and comment; on success the
                // order and every detail row with that BHLYIMPID are removed locally, so the grids
                // update without a new query.
                int updatedCount = bhlyImpbll.FailUpdateBhlyImpInfo(modBHLYImp.ID, FirstLoadLst.LoginUserName, Yijian.Text.Trim());
                if (updatedCount > 0) {
                    lstBhlyImp.RemoveAll(t => t.ID == modBHLYImp.ID);
                    lstBhlyImpInfo.RemoveAll(t => t.BHLYIMPID == modBHLYImp.ID);
                    dataGrid1.ItemsSource = this.lstBhlyImp;
                    dataGrid1.Items.Refresh();
                    dataGrid2.ItemsSource = this.lstBhlyImpInfo;
                    dataGrid2.Items.Refresh();
                }
                else {
                    new MessageWindow("操作失败!", "提示").ShowDialog();
                }
            }
            else {
                new MessageWindow("没有可提交的数据!", "提示").ShowDialog();
            }
        }

        // 导入成功修改日志
        private void UpdateSupInfo(List<MainProData> listInfo, ModBHLYImp modBHLYImp) {
            // Queued on the dispatcher because PostDate calls this from the loading callback and
            // the method reads Yijian and rebinds the grids. Sent rows leave lstBhlyImpInfo only
            // when the database update reports at least one changed row.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                if (bhlyImpbll.UpdateBhlyImpInfo(listInfo, modBHLYImp.ID, Yijian.Text.Trim()) > 0) {
                    lstBhlyImp.RemoveAll(t => t.ID == modBHLYImp.ID);
                    lstBhlyImpInfo.RemoveAll(t => listInfo.Contains(t));
                    dataGrid1.ItemsSource = this.lstBhlyImp;
                    dataGrid1.Items.Refresh();
                    dataGrid2.ItemsSource = this.lstBhlyImpInfo;
                    dataGrid2.Items.Refresh();
                }
            }));
        }

        // 发送webservice消息
        private void PostDate() {
            try {
                // Only detail rows with isState "Y" are sent; they are cast to MainProData, the
                // element type the web service message carries.
                List<MainProData> mainProDate = lstBhlyImpInfo.Where(o => o.isState == "Y").Cast<MainProData>().ToList();
                if (mainProDate.Count < 1 || dataGrid1.SelectedItem == null) {
                    new MessageWindow("没有可提交的数据!", "提示").ShowDialog();
                    return;
                }
                String url = ConfigurationManager.AppSettings["PostProducts"];
                // The selected order is read before LoadingData so the callback uses the order
                // selected at click time.
                ModBHLYImp selectedImp = dataGrid1.SelectedItem as ModBHLYImp;
                MainWindow.LoadingData((obj, args) => {
                    try {
                        lstUnitl_JGLX = this.getWsDt.getModDict("jglx").data[0].jglx;
                    }
                    catch (Exception) {
                    }
                    SHeader header = new SHeader();
                    header.bizType = "13";
                    // The callback and destination URLs are built from host names in appSettings;
                    // one header object is reused for every batch.
                    String callbackHost = ConfigurationManager.AppSettings["MQCallBackService"];
                    header.callbackUrl = "http://" + callbackHost + "/store/importproduct/product/productInfobhly.htm";
                    header.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                    header.destCallType = 0;
                    header.destUrl = "http://" + url + "/validProduct/pullProductFromCalsazoPIS.htm";
                    header.priority = "2";
                    header.routeKey = "PIS";
                    header.serviceID = "P012_09";
                    header.sourceSysID = "P112";
                    header.token = "";
                    header.version = FirstLoadLst.version;

                    try {
                        // Splits the rows into batches of FirstLoadLst.proCount; e.g. 250 rows
                        // with proCount 100 gives Ceiling(2.5) = 3 batches of 100, 100 and 50.
                        int batchCount = (int)Math.Ceiling((mainProDate.Count) * 1.0 / FirstLoadLst.proCount);
                        for (int i = 0; i < batchCount; i++) {
                            try {
                                List<MainProData> pInfo = mainProDate.Skip(FirstLoadLst.proCount * i).Take(FirstLoadLst.proCount).ToList();
                                foreach (var item in pInfo) {
                                    // Replaces a processing-type name with its dictionary code;
                                    // names with no match are sent unchanged.
                                    if (lstUnitl_JGLX != null && lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType)).Count() > 0) {
                                        item.processingType = lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType)).First().code;
                                    }
                                }
                                header.count = pInfo.Count.ToString();
                                MainProDataToMQ sendInfo = new MainProDataToMQ();
                                sendInfo.data = pInfo;
                                // header.count is set to the size of this batch.
                                header.count = sendInfo.data.Count.ToString();
                                sendInfo.header = header;
                                if (wsBll.SubmitProduct(sendInfo)) {
                                    // Only batches the service accepts are recorded and removed. A
                                    // failed batch is logged and the loop moves on to the next
                                    // batch.
                                    UpdateSupInfo(pInfo, selectedImp);
                                }
                            }
                            catch (Exception ex) {
                                LogHelper.WriteLog(typeof(ProExcelImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货联营数据发送失败！原因：" + ex.Message.ToString());
                            }
                        }
                    }
                    catch (Exception) {
                    }
                    // This check is queued after the UpdateSupInfo calls at the same priority, so
                    // it runs after they have removed the sent rows. Any remaining "Y" row means
                    // some batch was not sent or not recorded.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                        if (lstBhlyImpInfo.Where(o => o.isState == "Y").Count() > 0) {
                            new MessageWindow("数据发送失败!", "提示").ShowDialog();
                        }
                    }));
                }, "正在发送数据,请稍候...");
            }
            catch (Exception) {
            }
        }
    }
}
