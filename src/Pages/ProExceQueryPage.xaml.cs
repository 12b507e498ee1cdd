/*
 * Shows a paged list of import records and, under it, the detail rows of the selected record, with
 * filters for supplier, counter and review state. The search button or the pager (through the
 * ChengPage delegate) calls getBhlyImp, which builds an SQL condition fragment, fetches one page
 * from BhlyImpBLL and fills dataGrid1. Selecting a row loads its detail rows into lstBhlyImpInfo
 * and dataGrid2. The filter and export buttons only re-filter that in-memory list by cbo_state and
 * never query again. Work given to MainWindow.LoadingData reads and writes controls only inside
 * Dispatcher.BeginInvoke callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using StoreModel;
using StoreMan.Controls;
using DataHelper;
using StoreManBLL;
using StoreMan.Windows;
using System.Text;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
 

namespace StoreMan.Pages
{
    /// <summary>
    /// ProExceQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProExceQueryPage : Page
    {
        //当前页码
        public int pageIndex { get; set; }
        //显示的数量
        public int pageSize = FirstLoadLst.pageSize;
        //总共页数
        public int MaxPage = 0;
        /// <summary>
        /// Pager control built in the constructor; a search resets its NowPage to 1, and each page
        /// load sets its MaxPage from the query result.
        /// </summary>
        PageUserControl control;
        /// <summary>
        /// Callback the pager invokes with the requested page number, bound to ChengPage.
        /// </summary>
        PageUserControl.ProcessDelegate d = null;
        BhlyImpBLL bhlyImpBll = new BhlyImpBLL();
        /// <summary>
        /// Header rows of the current page; each query assigns a new list to this field instead of
        /// refilling the old one.
        /// </summary>
        List<ModBHLYImp> lstBhlyImp = new List<ModBHLYImp>();
        //单个文件Ln明细
        List<ModBHLYImpInfo> lstBhlyImpInfo = new List<ModBHLYImpInfo>();
        /// <summary>
        /// Stays false until the search button is pressed, so page changes from the pager before
        /// that do nothing.
        /// </summary>
        bool hasSearched = false;//判断是否查询
        ExcelHelper excelHelper = new ExcelHelper();

        public ProExceQueryPage()
        {
            InitializeComponent();
            // Status filter for detail rows; btn_searchDate_Click and btn_expDate_Click map these
            // codes onto isState values.
            List<ModState> lst = new List<ModState>();
            lst.Add(new ModState() { stateCode = "-1", stateName = "<--全部-->" });
            lst.Add(new ModState() { stateCode = "MQ", stateName = "等待处理" });
            lst.Add(new ModState() { stateCode = "Y", stateName = "创建成功" });
            lst.Add(new ModState() { stateCode = "N", stateName = "创建失败" });
            cbo_state.ItemsSource = lst;
            cbo_state.SelectedIndex = 0;

            // Review filter for header rows; any choice other than "-1" becomes an ISCHECKED
            // condition in getBhlyImp.
            List<ModeExamine> lstCheck = new List<ModeExamine>();
            lstCheck.Add(new ModeExamine() { ExaminestateCode = "-1", ExaminestateName = "<--全部-->" });
            lstCheck.Add(new ModeExamine() { ExaminestateCode = "0", ExaminestateName = "<--待审核-->" });
            lstCheck.Add(new ModeExamine() { ExaminestateCode = "1", ExaminestateName = "<--审核通过-->" });
            lstCheck.Add(new ModeExamine() { ExaminestateCode = "2", ExaminestateName = "<--审核不通过-->" });
            cmbSH.ItemsSource = lstCheck;
            cmbSH.SelectedIndex = 0;

            try
            {
                d = new PageUserControl.ProcessDelegate(ChengPage);
                // pageIndex and MaxPage are still 0 here, so the pager starts empty until the
                // first search supplies MaxPage.
                control = new PageUserControl(pageIndex, MaxPage, d);
                PageGrid.Children.Add(control);
            }
            catch (Exception ex)
            {
            }
        }


        #region 公用方法
        /// <summary>
        /// 行号
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row header is the 1-based position, so the first row shows " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1).ToString();
        }
        #endregion

        /// <summary>
        /// 查询方法
        /// </summary>
        private void ButtonBTn_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Resets the pager so a new search always starts from page 1, whatever page was shown
            // before.
            control.NowPage = 1;
            getBhlyImp(1);
        }

        /// <summary>
        /// 换页
        /// </summary>
        public void ChengPage(int i)
        {
            // Called by the pager; stores the page and reloads it with the current filter values.
            pageIndex = i;
            getBhlyImp(i);
        }

        /// <summary>
        /// 查询Imp
        /// </summary>
        /// <param name="pageInd"></param>
        private void getBhlyImp(int pageInd)
        {
            try
            {
                // Ignores pager calls made before any search.
                if (!hasSearched) return;//判断查询成功后再查询
                // Placeholder page count; the query's out parameter overwrites it.
                MaxPage = 1;
                string supplierCode = txt_supplierCode.Text.Trim();
                string counterCode = txt_counterCode.Text.Trim();
                StringBuilder where = new StringBuilder();
                // Each condition starts with " and ", so the fragment is added to a condition
                // built inside the BLL. Single quotes are doubled, so O'Neil becomes O''Neil
                // inside the literal.
                if (!supplierCode.Equals(""))
                {
                    where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
                }
                if (!counterCode.Equals(""))
                {
                    where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
                }

                // The "-1" entry means every review state, so it adds no condition.
                if (cmbSH.SelectedValue.ToString() != "-1")
                {
                    where.AppendFormat("  and ISCHECKED='{0}'", cmbSH.SelectedValue);
                }


                MainWindow.LoadingData((o, args) =>
                {
                    lstBhlyImp.Clear();
                    lstBhlyImpInfo.Clear();
                    // The supervisor login also filters by the user's counters and management
                    // categories. Other logins filter by the login user only.
                    if (FirstLoadLst.LoginSystem == "主管版")
                    {
                        lstBhlyImp = bhlyImpBll.ZhuGuanSelect(where.ToString(),FirstLoadLst.roleUacCounters , FirstLoadLst.GetroleUacMagecategorysAll(),
                        pageInd, pageSize, out MaxPage);
                    }
                    else
                    {
                        lstBhlyImp = bhlyImpBll.GetBhlyImp(where.ToString(), FirstLoadLst.LoginUser, pageInd, pageSize, out MaxPage);
                    }
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                    {
                        try
                        {
                            foreach (ModBHLYImp mbr in lstBhlyImp)
                            { 
                                // Maps the review code to a display name: "0" is pending, "1" is
                                // approved, and any other value is shown as rejected.
                                if (mbr.ISCHECKED.Equals("0"))
                                {
                                    mbr.CheckName = "待审核";
                                }
                                else if (mbr.ISCHECKED.Equals("1"))
                                {
                                    mbr.CheckName = "审核通过";
                                }
                                else
                                {
                                    mbr.CheckName = "审核不通过";
                                }
                            }
                            // Read on the UI thread inside this callback, because cmbSH is a
                            // control.
                            string StateCode = cmbSH.SelectedValue.ToString();

                            control.MaxPage = MaxPage;
                            dataGrid1.ItemsSource = lstBhlyImp;
                            if (lstBhlyImp.Count > 0)
                            {
                                // Loads the first record's detail rows into lstBhlyImpInfo.
                                // dataGrid2 is not bound here; setting SelectedIndex next normally
                                // raises dg_SelectionChanged, which rebinds it.
                                getBhlyImpInfo(lstBhlyImp[0].ID, StateCode);
                            }
                            dataGrid1.SelectedIndex = 0;
                        }
                        catch
                        {
                        }
                    });
                }, "正在查询,请稍候...");
            }
            catch
            {
            }
        }


        /// <summary>
        /// Variant without paging or the review-state condition. It always uses GetBhlyImp for the
        /// login user and binds dataGrid2 directly after loading the first record's details.
        /// </summary>
        private void getBhlyImp()
        {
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
            

            MainWindow.LoadingData((o, args) =>
            {
                lstBhlyImp.Clear();
                lstBhlyImpInfo.Clear();
                lstBhlyImp = bhlyImpBll.GetBhlyImp(where.ToString(), FirstLoadLst.LoginUser);
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                {
                    try
                    {
                        dataGrid1.ItemsSource = lstBhlyImp;
                        if (lstBhlyImp.Count > 0)
                        {
                            getBhlyImpInfo(lstBhlyImp[0].ID, cmbSH.SelectedValue.ToString());
                        }
                        dataGrid2.ItemsSource = lstBhlyImpInfo;
                        dataGrid1.SelectedIndex = 0;
                    }
                    catch
                    {
                    }
                });
            }, "正在查询,请稍候...");
        }

        /// <summary>
        /// 查询同一次创建的所有批次
        /// </summary>
        /// <param name="bhlyCode"></param>
        /// <param name="checkState"></param>
        private void getBhlyImpInfo(string bhlyCode, string checkState)
        {
            try
            {
                lstBhlyImpInfo.Clear();
                // Replaces the shared list with a new one sorted by isState, descending as
                // strings. Callers must rebind dataGrid2 to the new list.
                lstBhlyImpInfo = bhlyImpBll.CheckGetBhlyImpInfo(bhlyCode, checkState).OrderByDescending(o => o.isState).ToList();
                foreach (ModBHLYImpInfo mdh in lstBhlyImpInfo)
                {
                    // isState "0" counts as created, while "MQ" and "Y" both count as waiting.
                    // Every other value counts as failed. The two filter buttons use the same
                    // mapping.
                    if (mdh.isState.Equals("0"))
                    {
                        mdh.updateName = "创建成功";
                    }
                    else if (mdh.isState.Equals("MQ") || mdh.isState.Equals("Y"))
                    {
                        mdh.updateName = "等待处理";
                    }
                    else
                    {
                        mdh.updateName = "创建失败";
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when ItemsSource is replaced or cleared; those events are
                // skipped.
                if (dataGrid1.SelectedIndex != -1)
                {
                    // The item and review state are captured here on the UI thread, because the
                    // LoadingData work must not read controls.
                    ModBHLYImp modBhlyImp = e.AddedItems[0] as ModBHLYImp;
                    string CheckState = cmbSH.SelectedValue.ToString();
                    MainWindow.LoadingData((o, args) =>
                    {
                        getBhlyImpInfo(modBhlyImp.ID, CheckState);
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                        {
                            // Rebinds to the list that getBhlyImpInfo just created, which also
                            // drops any filter applied by btn_searchDate_Click.
                            dataGrid2.ItemsSource = lstBhlyImpInfo;
                            dataGrid2.Items.Refresh();
                        }
                        );
                    }, "正在查询,请稍候...");

                }
            }
            catch (Exception ex)
            {
                DataHelper.LogHelper.WriteLog(typeof(LoginWindow), "用户：" + FirstLoadLst.LoginUser + "  查询百货联营导入历史数据失败！");
            }
        }

        private void btn_expDate_Click(object sender, RoutedEventArgs e)
        {
            List<ModBHLYImpInfo> lstImpInfo = new List<ModBHLYImpInfo>();
            ModState mds = cbo_state.SelectedItem as ModState;
            // Filters the detail rows of the currently selected record, not what dataGrid2 shows.
            // The "Y" choice selects isState "0", and "MQ" selects "MQ" or "Y".
            switch (mds.stateCode)
            {
                case "Y":
                    lstImpInfo = lstBhlyImpInfo.Where(o => o.isState == "0").ToList();
                    break;
                case "N":
                    lstImpInfo = lstBhlyImpInfo.Where(o => o.isState != "0" && o.isState != "MQ" && o.isState != "Y").ToList();
                    break;
                case "MQ":
                    lstImpInfo = lstBhlyImpInfo.Where(o => o.isState == "MQ" || o.isState == "Y").ToList();
                    break;
                case "-1":
                    // The "-1" choice exports the shared list itself, without copying it.
                    lstImpInfo = lstBhlyImpInfo;
                    break;
                default:
                    break;
            }
            // An empty result shows a message and opens no save dialog.
            if (lstImpInfo.Count < 1)
            {
                new MessageWindow("此状态无可导出的数据!", "提示").ShowDialog();
                return;
            }
            string FilePath = "";
            System.Windows.Forms.SaveFileDialog filedialog = new System.Windows.Forms.SaveFileDialog();
            filedialog.Filter = "EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            // FilterIndex is 1-based, so the dialog opens with the second entry, *.xls, selected.
            filedialog.FilterIndex = 2;
            filedialog.RestoreDirectory = true;
            // The default name ends with a yyyyMMddHHmmss timestamp, so repeated exports get
            // different names.
            filedialog.FileName = "百货单品联营数据导出_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            if (filedialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FilePath = filedialog.FileName;
                //复制到Excel
                ModBHLYImp localImp=dataGrid1.SelectedItem as ModBHLYImp;
                if (excelHelper.ExportEasyTo_List(FilePath, lstImpInfo,localImp))
                {
                    new MessageWindow("数据导出成功!", "提示", true).ShowDialog();
                }
                else
                {
                    new MessageWindow("数据导出失败!", "提示").ShowDialog();
                }
            }
        }

        private void page_Load(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            List<ModBHLYImpInfo> lstImpInfo = new List<ModBHLYImpInfo>();
            ModState mds = cbo_state.SelectedItem as ModState;
            switch (mds.stateCode)
            {
                case "-1":
                    // Shows every detail row; lstBhlyImpInfo itself is never changed, so each
                    // filter starts again from the full set.
                    lstImpInfo = lstBhlyImpInfo;
                    break;
                case "Y":
                    lstImpInfo = lstBhlyImpInfo.Where(o => o.isState == "0").ToList();
                    break;
                case "N":
                    lstImpInfo = lstBhlyImpInfo.Where(o => o.isState != "0" && o.isState != "MQ" && o.isState != "Y").ToList();
                    break;
                case "MQ":
                    lstImpInfo = lstBhlyImpInfo.Where(o => o.isState == "MQ" || o.isState == "Y").ToList();
                    break;
                default:
                    break;
            }

            dataGrid2.ItemsSource = lstImpInfo;
            dataGrid2.Items.Refresh();
        }

        private void dataGrid1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (dataGrid1.SelectedItems.Count > 0)
            {
                ModBHLYImp modBhlyImp = dataGrid1.SelectedItem as ModBHLYImp;
                // Shows the selected record's OPINION text in a modal window kept out of the
                // taskbar.
                CheckWindow window = new CheckWindow(modBhlyImp.OPINION);
                window.ShowInTaskbar = false;
                window.ShowDialog();
            }
        }
    }
}
