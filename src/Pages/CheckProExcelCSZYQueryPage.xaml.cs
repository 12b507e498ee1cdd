/*
 * Lets a reviewer search imported product instruction records by supplier and counter code, page
 * through them, inspect each record's item rows, and approve or reject a record with a review
 * comment. Queries and submissions run inside MainWindow.LoadingData off the UI thread, and their
 * results reach the grids through the Dispatcher. lstCsImp and lstCsImpInfo are shared by the
 * search, selection, approve and reject paths, and selecting a record replaces lstCsImpInfo with
 * that record's rows. Approval sends the rows marked "Y" to a web service in batches, and each
 * accepted batch is written to the database and removed from the lists. Rejection updates the
 * whole selected record in one call.
 */
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using StoreMan.Controls;
using System.Threading;
using System.Windows.Threading;
using StoreMan.Pages;

namespace StoreMan.Pages
{
    /// <summary>
    /// CheckProExcelCSZYQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class CheckProExcelCSZYQueryPage : Page
    {
        /// <summary>
        /// Current page number, set by the pager callback ChengPage.
        /// </summary>
        public int pageIndex { get; set; }      //分页页数
        public int pageSize = FirstLoadLst.pageSize;      //分页换行行数
        /// <summary>
        /// Total page count, written by the paged query through a ref argument and then copied to
        /// the pager.
        /// </summary>
        public int MaxPage = 0;                 //首次查询页数变量
        /// <summary>
        /// Callback the pager invokes with the page number the user picks, bound to ChengPage.
        /// </summary>
        PageUserControl.ProcessDelegate d = null;
        PageUserControl control;

        CsImpBLL csImpBll = new CsImpBLL();
        List<ModCSImp> lstCsImp = new List<ModCSImp>();
        List<ModCSImpInfo> lstCsImpInfo = new List<ModCSImpInfo>();

        /// <summary>
        /// Stays false until the search button is first pressed, so pager callbacks that arrive
        /// earlier do not query.
        /// </summary>
        bool hasSearched = false;
        /// <summary>
        /// Processing-type dictionary of name/code pairs, reloaded on each approval and used to
        /// turn processingType names into codes.
        /// </summary>
        List<ModUnit> lstUnitl_JGLX = new List<ModUnit>();

        /// <summary>
        /// 获取WebService数据
        /// </summary>
        GetWSDate getWsDt = new GetWSDate();
        WebServiceBLL wsBll = new WebServiceBLL();
        CsImpBLL csImpBLL = new CsImpBLL();

        public CheckProExcelCSZYQueryPage()
        {
            InitializeComponent();
            try
            {
                // The pager starts with page 0 and a page count of 0 because no search has run
                // yet; any exception while building it is swallowed, leaving the page without a
                // pager.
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
            // Row headers number rows from 1 within the current page, so the third row shows " 3".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }

        /// <summary>
        /// 查询按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Resets the pager to page 1 so a new search does not keep the page from the previous
            // one.
            control.NowPage = 1;
            getCsImp(1);
        }
        /// <summary>
        /// 分页页面
        /// </summary>
        /// <param name="i"></param>
        public void ChengPage(int i)
        {
            // Called by the pager; the page number is stored and the same filtered query is
            // repeated for that page.
            pageIndex = i;
            getCsImp(i);
        }

        /// <summary>
        /// 查询物料信息导入指示单信息
        /// </summary>
        /// <param name="pageIn">页码</param>
        private void getCsImp(int pageIn)
        {
            try
            {
                // Pager navigation before the first search does nothing.
                if (!hasSearched)
                {
                    return;
                }
                // Starts from 1 before the BLL writes the real page count through ref.
                MaxPage = 1;
                string supplierCode = txt_supplierCode.Text.Trim();  //供应商
                string counterCode = txt_counterCode.Text.Trim();  //专柜

                // Builds a WHERE fragment whose clauses each begin with "and", so it is either
                // empty or a run of and-conditions.
                StringBuilder where = new StringBuilder();

                // Single quotes are doubled so the text stays inside the SQL string literal, e.g.
                // A'B becomes 'A''B'.
                if (!supplierCode.Equals(""))
                {
                    where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
                }
                if (!counterCode.Equals(""))
                {
                    where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
                }

                // The query runs in the LoadingData callback, which shows the loading message; the
                // grid is updated afterwards on the UI thread.
                MainWindow.LoadingData((obj, args) =>
                {
                    //数据库查询
                    lstCsImp.Clear();
                    lstCsImpInfo.Clear();

                    // Passes the filter, the user's counter and category permissions, the page
                    // number and page size; MaxPage is filled in through ref.
                    lstCsImp = csImpBll.ZhuGuanCheckGetCsImp(where.ToString(), FirstLoadLst.roleUacCounters, FirstLoadLst.GetroleUacMagecategorysAll(), pageIn, pageSize, ref MaxPage);
                    //非UI线程更新UI线程
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // Pager, master grid and first record's item rows are all set on the UI
                        // thread because they touch controls.
                        control.MaxPage = MaxPage;
                        dataGrid1.ItemsSource = lstCsImp;
                        dataGrid1.Items.Refresh();
                        if (lstCsImp.Count > 0)
                        {
                            // Loads item rows only for the first record, matching the selection
                            // set to index 0 just below.
                            getCsImpInfo(lstCsImp[0]);
                        }

                        dataGrid1.SelectedIndex = 0;
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception)
            {
                // Exceptions while setting up the query are ignored and no message is shown.
                ;
            }
        }

        /// <summary>
        /// 查询物料信息导入指示单信息(择要经营) 数据
        /// </summary>
        private void getCsImp()
        {

            // Unpaged variant: the same supplier and counter filter, but the query is scoped by
            // the logged-in user instead of role permissions and page numbers.
            string supplierCode = txt_supplierCode.Text.Trim();  //供应商
            string counterCode = txt_counterCode.Text.Trim();  //专柜

            StringBuilder where = new StringBuilder();

            if (!supplierCode.Equals(""))
            {
                where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
            }
            if (!counterCode.Equals(""))
            {
                where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
            }

            MainWindow.LoadingData((obj, args) =>
            {
                //数据库查询
                lstCsImp.Clear();
                lstCsImpInfo.Clear();

                // Returns every matching record at once; no page count is read and the pager is
                // not updated.
                lstCsImp = csImpBll.GetCsImp(where.ToString(), FirstLoadLst.LoginUser);

                //非UI线程更新UI线程
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    dataGrid1.ItemsSource = lstCsImp;
                    if (lstCsImp.Count > 0)
                    {
                        getCsImpInfo(lstCsImp[0]);
                    }
                    // Item rows are bound here after getCsImpInfo has replaced lstCsImpInfo.
                    dataGrid2.ItemsSource = lstCsImpInfo;
                    dataGrid1.SelectedIndex = 0;
                }));
            }, "正在查询,请稍候...");



        }

        /// <summary>
        /// 查询物料信息导入指示单信息
        /// </summary>
        /// <param name="csInfo">指示单</param>
        private void getCsImpInfo(ModCSImp csInfo)
        {
            /// 查询待处理物料信息
            lstCsImpInfo = csImpBll.GetCsImpInfoCheck(csInfo.ID, "0").OrderByDescending(o => o.isState).ToList();

            // Fills the fields the product submission needs on each row, copying them from the
            // parent record.
            foreach (var item in lstCsImpInfo)
            {
                // Maps the record's operation mode text to a code from "0" to "4"; any other text
                // leaves operateMode as it was.
                switch (csInfo.ModeOperation)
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
                    default:
                        break;
                }
                item.supplierCode = csInfo.SupplierCode;
                item.counterCode = csInfo.CounterCode;
                // The logged-in user's name is stored as the review creator.
                item.CHECKCREATER = FirstLoadLst.LoginUserName;
                item.procurementPersonnelNumber = csInfo.ProcurementPersonnelNumber;
                item.entryNumber = csInfo.EntryNumber;
                item.type = "1";
                // The row ID doubles as the line number.
                item.lineNumber = item.ID;
                // The season code is looked up by season name. The result is null when no name
                // matches.
                item.seasonCode = FirstLoadLst.listJj.Where(t => t.name == item.season).Select(t => t.code).FirstOrDefault();
                item.manageCateGory = csInfo.ManageCateGory;
                item.offerNumber = csInfo.OfferNumber;
                item.countryOfOrigin = item.placeOfOrigin;
                // season is overwritten only after the seasonCode lookup above, so the lookup uses
                // the row's previous season value; swapping these lines would change the lookup.
                item.season = item.seasonName;
            }
        }

        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Reacts only when a row is selected; clearing the selection gives index -1 and
                // loads nothing.
                if (dataGrid1.SelectedIndex != -1)
                {
                    // The record is captured on the UI thread before the background work starts,
                    // so the background callback never reads the grid.
                    var modCsImp = e.AddedItems[0] as ModCSImp;
                    MainWindow.LoadingData((obj, args) =>
                    {
                        // getCsImpInfo runs on the background thread and replaces lstCsImpInfo;
                        // only binding the grid needs the UI thread.
                        getCsImpInfo(modCsImp);
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                        {
                            dataGrid2.ItemsSource = lstCsImpInfo;
                        }));
                    }, "正在查询,请稍候...");
                }
            }
            catch (Exception)
            {
                ;
            }
        }




        /// <summary>
        /// 提交备货履历商品到主数据
        /// </summary>
        private void PostDate()
        {
            try
            {
                // Only rows whose isState is "Y" are submitted; they are cast to MainProData, so
                // the submitted objects are the rows held in lstCsImpInfo.
                List<MainProData> mainProDate = lstCsImpInfo.Where(o => o.isState == "Y").Cast<MainProData>().ToList();
                // The record is captured now so every batch is recorded against the record
                // selected when approval started.
                var selectedImp = dataGrid1.SelectedItem as ModCSImp;
                if (mainProDate.Count < 1 || selectedImp == null)
                {
                    new MessageWindow("没有可提交的数据!", "提示").ShowDialog();
                    return;
                }
                string url = ConfigurationManager.AppSettings["PostProducts"];

                MainWindow.LoadingData((obj, args) =>
                {
                    try
                    {
                        // If the dictionary call fails, the previous lstUnitl_JGLX is kept and
                        // names without a match stay unconverted.
                        lstUnitl_JGLX = getWsDt.getModDict("jglx").data[0].jglx;
                    }
                    catch (Exception)
                    {
                    }

                    // One header object is reused for every batch; only count changes between
                    // batches.
                    SHeader requestHeader = new SHeader()
                    {
                        bizType = "13",
                        callbackUrl = "http://" + ConfigurationManager.AppSettings["MQCallBackService"] + "/store/importproduct/product/productInfocs.htm",
                        createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                        destCallType = 0,
                        destUrl = "http://" + ConfigurationManager.AppSettings["PostProducts"] + "/validProduct/pullProductFromCalsazoPIS.htm",
                        priority = "2",
                        routeKey = "PIS",
                        serviceID = "P012_08",
                        sourceSysID = "P112",
                        token = "",
                        version = FirstLoadLst.version,

                    };
                    //页面上分次循环提交数据

                    try
                    {
                        //循环次数
                        double batchCount = Math.Ceiling((mainProDate.Count * 1.0) / FirstLoadLst.proCount);
                        // Example: 250 rows with proCount 100 gives Math.Ceiling(2.5) = 3 batches
                        // of 100, 100 and 50 rows.
                        for (int i = 0; i < batchCount; i++)
                        {
                            // Each batch has its own try, so a failed batch does not stop the
                            // later ones.
                            try
                            {
                                //每次获取的集合
                                List<MainProData> batch = mainProDate.Skip(FirstLoadLst.proCount * i).Take(FirstLoadLst.proCount).ToList();

                                foreach (var item in batch)
                                {
                                    // Replaces a processing-type name with its code when the
                                    // dictionary has that name; the row object itself is changed.
                                    if (lstUnitl_JGLX != null && lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType)).Count() > 0)
                                    {
                                        item.processingType = lstUnitl_JGLX.Where(o => o.name.Equals(item.processingType)).First().code;
                                    }
                                }

                                requestHeader.count = batch.Count.ToString();
                                MainProDataToMQ postItem = new MainProDataToMQ();
                                postItem.data = batch;
                                requestHeader.count = postItem.data.Count.ToString();
                                postItem.header = requestHeader;

                                // Only batches the web service accepts are written to the database
                                // and removed from the page.
                                if (wsBll.SubmitProduct(postItem))
                                {
                                    UpdateSupInfo(batch, selectedImp);
                                }
                            }
                            catch (Exception)
                            {
                                ;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // UpdateSupInfo posts its work to the Dispatcher at the same Normal priority
                    // before this point, so those updates run before this check.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // Success is judged afterwards from the page's own list. An item drops out
                        // of lstCsImpInfo only when UpdateSupInfo has removed it as part of an
                        // accepted batch, so any "Y" item still present means at least one batch
                        // failed.
                        if (lstCsImpInfo.Where(o => o.isState == "Y").ToList().Count < 1)
                        {
                            dataGrid2.Items.Refresh();
                        }
                        else
                        {
                            new MessageWindow("数据发送失败!", "提示").ShowDialog();
                        }
                    }));
                }, "正在发送数据,请稍候...");
            }
            catch (Exception)
            {
                // Reached when something fails before the background work starts, such as
                // filtering or casting the rows.
                new MessageWindow("数据发送失败!", "提示").ShowDialog();
            }
        }

        /// <summary>
        /// 更新表信息
        /// </summary>
        /// <param name="item"></param>
        private void UpdateSupInfo(List<MainProData> item, ModCSImp modCsImp)
        {
            // This runs on the background thread of PostDate, so reading the comment box and
            // touching the grids must be marshalled to the UI thread.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() =>
            {
                // The update targets the record PostDate captured before the first batch, the
                // record the items came from.
                if (csImpBLL.UpdateCsImpInfo(item, modCsImp.ID,Yijian.Text.Trim()) > 0)
                {
                    // After a successful update, the record and the items of this batch are
                    // removed from the page lists instead of re-querying. Removing the items here
                    // is what the success check in PostDate depends on.
                    this.lstCsImp.RemoveAll(t => t.ID == modCsImp.ID);
                    // Removes the rows sent in this batch; later batches for the same record find
                    // nothing more to remove from lstCsImp.
                    this.lstCsImpInfo.RemoveAll(t => item.Contains(t));

                    // Rebinding and refreshing show the lists after rows were removed in place.
                    this.dataGrid1.ItemsSource = this.lstCsImp;
                    this.dataGrid1.Items.Refresh();


                    this.dataGrid2.ItemsSource = this.lstCsImpInfo;
                    this.dataGrid2.Items.Refresh();


                }
            }));
        }

        private void btnCheckSuccess_Click(object sender, RoutedEventArgs e)
        {
            // A review comment is required; only spaces count as empty.
            if (Yijian.Text.Trim() == string.Empty)
            {
                new MessageWindow("请填写审核意见!", "提示").ShowDialog();
                return;
            }
            else if (Yijian.Text.Trim().Length > 100)
            {
                new MessageWindow("审核意见不得大于100字!", "提示").ShowDialog();
                return;
            }


            // Approval is sent only after the comment is valid, because UpdateSupInfo stores it
            // with each accepted batch.
            PostDate();
        }
        private void btnCheckFails_Click(object sender, RoutedEventArgs e)
        {

            // Rejection applies the same comment rules as approval.
            if (Yijian.Text.Trim() == string.Empty)
            {
                new MessageWindow("请填写审核意见!", "提示").ShowDialog();
                return;
            }
            else if (Yijian.Text.Trim().Length > 100)
            {
                new MessageWindow("审核意见不得大于100字!", "提示").ShowDialog();
                return;
            }


            if (dataGrid1.SelectedItems.Count > 0)
            {
                var modCsImp = dataGrid1.SelectedItem as ModCSImp;
                // Rejects the selected record on the UI thread, storing the user's name and the
                // comment; a count above 0 means at least one row was updated.
                var updatedCount = csImpBLL.CheckUpdateCsImpInfo(FirstLoadLst.LoginUserName, modCsImp.ID,Yijian.Text.Trim());
                if (updatedCount > 0)
                {
                    //删除以驳回条数
                    this.lstCsImp.RemoveAll(t => t.ID == modCsImp.ID);
                    // Removes every item row belonging to the rejected record, matched by CsImpID.
                    this.lstCsImpInfo.RemoveAll(t => t.CsImpID == modCsImp.ID);

                    this.dataGrid1.ItemsSource = this.lstCsImp;
                    this.dataGrid1.Items.Refresh();


                    this.dataGrid2.ItemsSource = this.lstCsImpInfo;
                    this.dataGrid2.Items.Refresh();
                }
                else
                {
                    // Nothing was updated, so both grids are left as they were.
                    new MessageWindow("操作失败!", "提示").ShowDialog();
                }
            }
            else
            {
                new MessageWindow("没有可提交的数据!", "提示").ShowDialog();
            }
        }
    }
}
