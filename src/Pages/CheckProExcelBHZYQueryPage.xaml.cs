/*
 * A review page that searches imported header records by supplier and counter code, pages through
 * them, shows the detail lines of the selected header, and then approves or rejects that header.
 * Searching and paging both go through getBhzyImp, which fills lstBhzyImp. Selecting a header
 * fills lstBhzyImpInfo through getBhzyImpInfo. Approval sends the detail lines marked "Y" to a
 * remote service in batches, and UpdateSupInfo writes each accepted batch back to the database.
 * Rejection updates the header directly. Lookups run inside MainWindow.LoadingData, and each grid
 * change is posted back through the page's Dispatcher.
 */
using DataHelper;
using log4net;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using StoreMan.Controls;
using StoreMan.Pages;
using System.Runtime.CompilerServices;
using StoreModel;
using StoreManBLL;
using System.Threading;
using System.Text;

namespace StoreMan.Pages
{
    /// <summary>
    /// CheckProExcelBHZYQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class CheckProExcelBHZYQueryPage : Page
    {

        #region 分页
        /// <summary>
        /// The pager is created in the constructor with pageIndex and MaxPage still 0. It calls
        /// ChengPage through the delegate d whenever the user picks a page.
        /// </summary>
        private PageUserControl control;
        public int pageIndex { get; set; }
        public int pageSize = FirstLoadLst.pageSize;
        /// <summary>
        /// This is filled by ref from the paged query in getBhzyImp and then copied to
        /// control.MaxPage.
        /// </summary>
        public int MaxPage = 0;
        private PageUserControl.ProcessDelegate d = null;//用来传递页数数据
        #endregion
        public CheckProExcelBHZYQueryPage()
        {
            InitializeComponent();
            //加载分页控件
            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                control = new PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
            }
            catch (Exception)
            {

            }

        }


        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The row header is the 1-based row position, so row index 0 shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        private List<ModBHZYImp> lstBhzyImp = new List<ModBHZYImp>();
         
        BhzyImpBLL bhzyImpBll = new BhzyImpBLL();
        /// <summary>
        /// Holds the detail lines of the header shown in dataGrid2. PostDate reads it, and it is
        /// trimmed after an approval or a rejection.
        /// </summary>
        List<ModBHZYImpInfo> lstBhzyImpInfo = new List<ModBHZYImpInfo>();
        /// <summary>
        /// Until the first search, pager callbacks reach getBhzyImp and return without querying.
        /// </summary>
        bool hasSearched = false;
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // A new search always restarts at page 1, whatever page the pager was on.
            control.NowPage = 1;
            getBhzyImp(1);
        }
        public void ChengPage(int i)
        {
            pageIndex = i;
            getBhzyImp(i);

        }
        /// <summary>
        /// Each non-empty field adds a fragment starting with " and", so two blank fields add
        /// nothing. Single quotes are doubled inside the quoted literal, so O'Neil becomes O''Neil.
        /// </summary>
        private void getBhzyImp(int pageIn)
        {
            try
            {
                if (!hasSearched) return;
                string supplierCode = txt_supplierCode.Text.Trim();
                string counterCode = txt_counterCode.Text.Trim();
                StringBuilder where = new StringBuilder();
                if (!supplierCode.Equals(""))
                {
                    where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
                }
                if (!counterCode.Equals(""))
                {
                    where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
                }

                // The query runs inside the LoadingData callback, which shows the given waiting
                // text. All control updates are posted to the Dispatcher.
                MainWindow.LoadingData((o, args) =>
                {
                    this.lstBhzyImp.Clear();
                    this.lstBhzyImpInfo.Clear();

                    this.lstBhzyImp = this.bhzyImpBll.ZhuGuanCheckGetBhzyImp(@where.ToString(), FirstLoadLst.roleUacCounters, FirstLoadLst.GetroleUacMagecategorysAll(), pageIn, pageSize, ref MaxPage);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                        (ThreadStart)(() =>
                        {
                            control.MaxPage = MaxPage;
                            dataGrid1.ItemsSource = lstBhzyImp;
                            dataGrid1.Items.Refresh();
                            // The first header's details are loaded here. Setting SelectedIndex to
                            // 0 lets dg_SelectionChanged bind dataGrid2. When the result is empty,
                            // there is no row 0 to select.
                            if (lstBhzyImp.Count > 0)
                            {
                                getBhzyImpInfo(lstBhzyImp[0]);
                            }
                            dataGrid1.SelectedIndex = 0;
                        }
                        )
                    );
                }, "正在查询,请稍候...");
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Replaces lstBhzyImpInfo with the header's lines, sorted by isState in descending order.
        /// It then copies the header fields and the current user onto each line, so every line
        /// carries what the submission needs.
        /// </summary>
        private void getBhzyImpInfo(ModBHZYImp bhzyInfo)
        {
            lstBhzyImpInfo = bhzyImpBll.CheckGetBhzyImpInfo(bhzyInfo.ID).OrderByDescending(o => o.isState).ToList();
            foreach (var item in lstBhzyImpInfo)
            {
                // The five operating-mode labels map to the codes "0" through "4". A label that
                // matches none of them leaves operateMode unchanged.
                switch (bhzyInfo.ModeOperation)
                {
                    case "经销":
                        item.operateMode = "0";
                        break;
                    case "代销":
                        item.operateMode = "1";
                        break;
                    case "联营":
                        item.operateMode = "2";
                        break;
                    case "平台服务":
                        item.operateMode = "3";
                        break;
                    case "租赁":
                        item.operateMode = "4";
                        break;

                }
                item.supplierCode = bhzyInfo.SupplierCode;
                item.counterCode = bhzyInfo.CounterCode; 
                item.CHECKCREATER = FirstLoadLst.LoginUserName;
                item.procurementPersonnelNumber = bhzyInfo.ProcurementPersonnelNumber;
                item.entryNumber = bhzyInfo.EntryNumber;
                item.type = "0";
                // The line number is the detail line's own ID.
                item.lineNumber = item.ID;
                // The season name is looked up in FirstLoadLst.listJj. If no name matches,
                // seasonCode is null.
                item.seasonCode = FirstLoadLst.listJj.Where(t => t.name == item.season).Select(t => t.code).FirstOrDefault();
                item.manageCateGory = bhzyInfo.ManageCateGory;
                item.offerNumber = bhzyInfo.OfferNumber;
            }
        }

        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A selection cleared to -1 does not reload the details.
                if (dataGrid1.SelectedIndex == -1) { return; }
                ModBHZYImp modBhzyImp = e.AddedItems[0] as ModBHZYImp;

                MainWindow.LoadingData((o, args) =>
                {
                    getBhzyImpInfo(modBhzyImp);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        dataGrid2.ItemsSource = lstBhzyImpInfo;
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception)
            {
            }
        }

        #region 同步到数据中心
        List<ModUnit> lstUnitl_JGLX = new List<ModUnit>();
        WebServiceBLL wsBll = new WebServiceBLL();

        private GetWSDate getWsDt = new GetWSDate();
        private void PostDate()
        {
            try
            {
                // The processing-type dictionary is fetched on every submit. If the fetch throws,
                // the list keeps its previous contents, which start out empty.
                lstUnitl_JGLX = getWsDt.getModDict("jglx").data[0].jglx; 
            }
            catch (Exception) { }
            try
            {
                // Only lines whose isState is "Y" are sent. Cast keeps the same objects, which
                // UpdateSupInfo later matches with Contains to remove them from lstBhzyImpInfo.
                List<MainProData> mainProDate = lstBhzyImpInfo.Where(o => o.isState == "Y").Cast<MainProData>().ToList();
                ModBHZYImp selectedImp = dataGrid1.SelectedItem as ModBHZYImp;
                if (mainProDate.Count < 1 || selectedImp == null)
                {
                    new MessageWindow("没有可提交的数据!", "提示").ShowDialog();
                    return;
                }

                #region 提交新品数据
                string ip = System.Configuration.ConfigurationManager.AppSettings["PostProducts"];//接口地址


                MainWindow.LoadingData((obj, args) =>
                {
                    // One header object is reused for every batch. Only count changes from batch
                    // to batch.
                    SHeader header = new SHeader();
                    header.bizType = "13";
                    string CallbackIP = System.Configuration.ConfigurationManager.AppSettings["MQCallBackService"];
                    // The callback URL is built from the MQCallBackService setting, and destUrl
                    // from the PostProducts setting.
                    header.callbackUrl = "http://" + @CallbackIP + "/store/importproduct/product/productInfobhzy.htm";
                    header.createTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"); ;
                    header.destCallType = 0;
                    string PostProducts = System.Configuration.ConfigurationManager.AppSettings["PostProducts"];
                    header.destUrl = "http://" + PostProducts + "/validProduct/pullProductFromCalsazoPIS.htm";
                    header.priority = "2";
                    header.routeKey = "PIS";
                    header.serviceID = "P012_08";
                    header.sourceSysID = "P112";
                    header.token = "";
                    header.version = FirstLoadLst.version;
                    //发送MQ数据组织
                    double batchCount = Math.Ceiling(mainProDate.Count * 1.0 / FirstLoadLst.proCount);
                    for (int i = 0; i < batchCount; i++)
                    {
                        try
                        {
                            var itemList = mainProDate.Skip(FirstLoadLst.proCount * i).Take(FirstLoadLst.proCount).ToList();
                            foreach (var item in itemList)
                            {
                                // A processing-type name that matches a dictionary entry is
                                // replaced by that entry's code. Any other name is sent as it
                                // stands.
                                if (lstUnitl_JGLX != null && lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType.Trim())).Count() > 0)
                                {
                                    item.processingType = lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType.Trim())).First().code;
                                }
                            }
                            header.count = itemList.Count.ToString();
                            MainProDataToMQ mq = new MainProDataToMQ();
                            mq.data = itemList;
                            header.count = mq.data.Count.ToString();
                            mq.header = header;
                            // Only batches that SubmitProduct accepts are written back. An
                            // exception in one batch is swallowed, and the loop moves on to the
                            // next batch.
                            if (wsBll.SubmitProduct(mq))
                            {
                                UpdateSupInfo(itemList, selectedImp);
                            }
                        }
                        catch (Exception) { }

                    }
                    // This check is queued on the Dispatcher at the same priority as the earlier
                    // UpdateSupInfo posts, so those removals run first. Any "Y" line still present
                    // was not written back.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)(() =>
                    {
                        if (lstBhzyImpInfo.Where(o => o.isState == "Y").Count() > 0)
                        {
                            new MessageWindow("数据发送失败!", "提示").ShowDialog();
                        }
                    }));
                }, "正在发送数据,请稍候...");
                #endregion
            }
            catch (Exception ex)
            {
                // The log entry records the logged-in user and the exception message.
                LogHelper.WriteLog(typeof(ProExcelBHZYImportPage), "用户：" + FirstLoadLst.LoginUser + "  百货联营数据提交失败！原因：" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Runs on the Dispatcher because it reads Yijian and rebinds both grids. When the update
        /// reports at least one row, it removes the header from lstBhzyImp and removes the lines of
        /// this batch from lstBhzyImpInfo.
        /// </summary>
        private void UpdateSupInfo(List<MainProData> item, ModBHZYImp modBhzyImp)
        {
            this.Dispatcher.BeginInvoke(
            DispatcherPriority.Normal, (ThreadStart)(() =>
            {
                //处理数据库信息
                if (BhzyImpBLL.UpdateBhzyImpInfo(item, modBhzyImp.ID,Yijian.Text.Trim()) > 0)
                {
                    lstBhzyImp.RemoveAll(t => t.ID == modBhzyImp.ID);
                    lstBhzyImpInfo.RemoveAll(t => item.Contains(t));
                    dataGrid1.ItemsSource = lstBhzyImp;
                    dataGrid1.Items.Refresh();
                    dataGrid2.ItemsSource = lstBhzyImpInfo;
                    dataGrid2.Items.Refresh();
                }

            }));
        }
        #endregion

        private void btnCheckSuccess_Click(object sender, RoutedEventArgs e)
        {
            // The review opinion is required, and after trimming it may be at most 100 characters.
            // The reject path checks it the same way.
            if (Yijian.Text.Trim() == string.Empty)
            {
                new MessageWindow("请填写审核意见!", "提示").ShowDialog();
                return;
            }

            if (Yijian.Text.Trim().Length >100)
            {
                new MessageWindow("审核意见不得大于100字!", "提示").ShowDialog();
                return;
            }
            PostDate();
        }

        BhzyImpBLL BhzyImpBLL = new BhzyImpBLL();
        private void btnCheckFails_Click(object sender, RoutedEventArgs e)
        {
            if (Yijian.Text.Trim() == string.Empty)
            {
                new MessageWindow("请填写审核意见!", "提示").ShowDialog();
                return;
            }

            if (Yijian.Text.Trim().Length > 100)
            {
                new MessageWindow("审核意见不得大于100字!", "提示").ShowDialog();
                return;
            }

            // Without a selected header, modBhzyImp would be null on the next line.
            if (!(dataGrid1.SelectedItems.Count > 0))
            {
                new MessageWindow("没有可提交的数据!", "提示").ShowDialog();
                return;
            }
            ModBHZYImp modBhzyImp = dataGrid1.SelectedItem as ModBHZYImp;
            // Rejection records the user, the header ID and the opinion in one call and sends
            // nothing to the remote service.
            int updatedCount = BhzyImpBLL.CheckUpdateBhzyImpInfo(FirstLoadLst.LoginUserName, modBhzyImp.ID, Yijian.Text.Trim());
            if (updatedCount > 0)
            {
                lstBhzyImp.RemoveAll(t => t.ID == modBhzyImp.ID);
                // When the rejection succeeds, all detail lines of that header are dropped from
                // the list, matched by BHZYIMPID.
                lstBhzyImpInfo.RemoveAll(t => t.BHZYIMPID == modBhzyImp.ID);
                dataGrid1.ItemsSource = lstBhzyImp;
                dataGrid1.Items.Refresh();
                dataGrid2.ItemsSource = lstBhzyImpInfo;
                dataGrid2.Items.Refresh();
            }
            else
            {
                new MessageWindow("操作失败!", "提示").ShowDialog();
            }
        }
    }
}
