/*
 * Searches import header records by supplier code, counter code and review status, shows them one
 * page at a time, and lists the detail lines of the selected header in a second grid. A search
 * builds a condition string, passes the query to MainWindow.LoadingData with a wait message, and
 * then posts the grid updates through the Dispatcher. The detail list lstBhzyImpInfo is shared
 * state: header selection reloads it, while the state filter and export buttons only filter the
 * rows already loaded. The pager control calls ChengPage to rerun the paged query for another
 * page.
 */
using NPOI.SS.UserModel;
using StoreMan.Controls;
using StoreMan.Windows;
using StoreModel;
using StoreManBLL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Pages
{
    /// <summary>
    /// ProExcelBHZYQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProExcelBHZYQueryPage : Page
    {
        /// <summary>
        /// Starts at 0 and is changed only by ChengPage; its starting value is handed to the pager
        /// in the constructor.
        /// </summary>
        public int pageIndex { get; set; }
        /// <summary>
        /// Copied from FirstLoadLst.pageSize when the page is created, so later changes to that int
        /// do not reach this page.
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;//页显示条数
        /// <summary>
        /// Filled through ref by the BLL query and then copied to the pager control.
        /// </summary>
        public int MaxPage = 0;//总页数

        PageUserControl.ProcessDelegate d = null;
        private PageUserControl control;
        ExcelHelper excelHelper = new ExcelHelper();
        BhzyImpBLL bhzyImpBll = new BhzyImpBLL();
        /// <summary>
        /// Both lists are cleared and then replaced by the lists the BLL returns, not filled in
        /// place.
        /// </summary>
        List<ModBHZYImp> lstBhzyImp = new List<ModBHZYImp>();
        List<ModBHZYImpInfo> lstBhzyImpInfo = new List<ModBHZYImpInfo>();
        private bool hasSearched = false;
        public ProExcelBHZYQueryPage()
        {
            InitializeComponent();
            try
            {
                this.d = new PageUserControl.ProcessDelegate(this.ChengPage);
                // The pager starts with page 0 and MaxPage 0, and its MaxPage is updated after
                // each paged query.
                this.control = new PageUserControl(this.pageIndex, this.MaxPage, this.d);
                this.PageGrid.Children.Add(this.control);
                List<ModState> lstState = new List<ModState>();
                lstState.Add(new ModState { stateCode = "-1", stateName = "<--全部-->" });
                lstState.Add(new ModState { stateCode = "MQ", stateName = "等待处理" });
                // The state codes are matched by the switch in btn_searchDate_state_Click and
                // btn_expDate_Click, where "Y" selects detail rows whose isState is "0" and "MQ"
                // selects rows with "MQ" or "Y", matching the labels set in getBhzyImpInfo.
                lstState.Add(new ModState { stateCode = "Y", stateName = "创建成功" });
                lstState.Add(new ModState { stateCode = "N", stateName = "创建失败" });
                cbo_state.ItemsSource = lstState;
                cbo_state.SelectedIndex = 0;

                List<ModeExamine> lstExamines = new List<ModeExamine>();
                // "-1" adds no review condition in getBhzyImp; the other codes are compared with
                // ISCHECKED.
                lstExamines.Add(new ModeExamine { ExaminestateCode = "-1", ExaminestateName = "<--全部-->" });
                lstExamines.Add(new ModeExamine { ExaminestateCode = "0", ExaminestateName = "<--待审核-->" });
                lstExamines.Add(new ModeExamine { ExaminestateCode = "1", ExaminestateName = "<--审核通过-->" });
                lstExamines.Add(new ModeExamine { ExaminestateCode = "2", ExaminestateName = "<--审核不通过-->" });
                this.cmbSH.ItemsSource = lstExamines;
                this.cmbSH.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 给DataGrid添加序号
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The header is one-based and counts rows within the grid, so it restarts at " 1" on
            // every page: GetIndex 0 gives " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1).ToString();
        }

        /// <summary>
        /// pageIn is the page to load; the search button always passes 1.
        /// </summary>
        private void getBhzyImp(int pageIn)
        {
            try
            {
                string supplierCode = txt_supplierCode.Text.Trim();
                string counterCode = txt_counterCode.Text.Trim();
                StringBuilder where = new StringBuilder();
                // Paging calls this method through ChengPage before any search; hasSearched stays false
                // until the search button is pressed, so page clicks do nothing until then.
                if (hasSearched == false)
                {
                    return;
                }
                // Each clause begins with " and", so blank fields leave the condition empty;
                // single quotes are doubled, so O'Neil becomes O''Neil inside the literal.
                if (!supplierCode.Equals(""))
                {
                    where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
                }
                if (!counterCode.Equals(""))
                {
                    where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
                }
                // The review value is inserted as is, without quote doubling, and comes from the
                // fixed list built in the constructor.
                if (cmbSH.SelectedValue.ToString() != "-1")
                {
                    where.AppendFormat("  and ISCHECKED='{0}'", cmbSH.SelectedValue);
                }
                // Read before the LoadingData callback, so the detail query uses the status
                // selected when the search started.
                string CheckState = cmbSH.SelectedValue.ToString();
                MainWindow.LoadingData((obj, args) =>
                {
                    lstBhzyImp.Clear();
                    lstBhzyImpInfo.Clear();
                    // The supervisor edition limits the query by the role's counters and
                    // categories; otherwise it is limited by the login user. Both calls set
                    // MaxPage through ref.
                    if (FirstLoadLst.LoginSystem == "主管版")
                    {
                        lstBhzyImp = bhzyImpBll.ZhuGuanSelect(where.ToString(), FirstLoadLst.roleUacCounters, FirstLoadLst.GetroleUacMagecategorysAll(), pageIn, pageSize, ref MaxPage);
                    }
                    else
                    {
                        lstBhzyImp = bhzyImpBll.GetBhzyImp(where.ToString(),FirstLoadLst.LoginUser,pageIn,pageSize,ref MaxPage);
                    }
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        foreach (ModBHZYImp item in lstBhzyImp)
                        {
                            // "0" is pending and "1" is passed; every other value, including an
                            // empty one, is labelled as not passed.
                            if (item.ISCHECKED.Equals("0"))
                            {
                                item.CheckName = "待审核";
                            }
                            else if (item.ISCHECKED.Equals("1"))
                            {
                                item.CheckName = "审核通过";
                            }
                            else
                            {
                                item.CheckName = "审核不通过";
                            }
                        }
                        // Passes the page count from this query to the pager so its page buttons
                        // match the result.
                        this.control.MaxPage = this.MaxPage;
                        dataGrid1.ItemsSource = lstBhzyImp;
                        dataGrid1.Items.Refresh();
                        if (lstBhzyImp.Count > 0)
                        {
                            // This only refills lstBhzyImpInfo and does not bind dataGrid2; that
                            // grid is bound in dg_SelectionChanged when the selection changes.
                            getBhzyImpInfo(lstBhzyImp[0].ID,CheckState);
                        }
                        dataGrid1.SelectedIndex = 0;
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Unpaged variant: no hasSearched check, no review-status condition and no page count; the
        /// detail grid is bound directly to the result.
        /// </summary>
        private void getBhzyImp()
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
            MainWindow.LoadingData((obj, args) =>
            {
                lstBhzyImp.Clear();
                lstBhzyImpInfo.Clear();
                // The unpaged BLL overload takes only the condition, with no user or role scope.
                lstBhzyImp = bhzyImpBll.GetBhzyImp(where.ToString());
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    dataGrid1.ItemsSource = lstBhzyImp;
                    string CheckState = cmbSH.SelectedValue.ToString();
                    if (lstBhzyImp.Count > 0)
                    {
                        getBhzyImpInfo(lstBhzyImp[0].ID, CheckState);
                    }
                    // If the query returns nothing, the cleared list is bound and dataGrid2 shows
                    // no rows.
                    dataGrid2.ItemsSource = lstBhzyImpInfo;
                    dataGrid1.SelectedIndex = 0;
                }));
            }, "正在查询,请稍候...");
        }
        /// <summary>
        /// Loads the detail rows for one header ID and review status, sorts them by isState in
        /// descending string order (for example "Y", "MQ", "0"), and sets each row's label. It
        /// replaces lstBhzyImpInfo and touches no grid, so callers bind dataGrid2 themselves.
        /// </summary>
        private void getBhzyImpInfo(string bhzyCode,string CheckState)
        {
            lstBhzyImpInfo = bhzyImpBll.CheckGetBhzyImpInfo(bhzyCode,CheckState).OrderByDescending(o => o.isState).ToList();
            foreach (ModBHZYImpInfo item in lstBhzyImpInfo)
            {
                // "0" is labelled created, "MQ" or "Y" waiting, and any other value failed.
                if (item.isState.Equals("0"))
                {
                    item.updateName = "创建成功";
                }
                else
                    if (item.isState.Equals("MQ") || item.isState.Equals("Y"))
                    {
                        item.updateName = "等待处理";
                    }
                    else
                    {
                        item.updateName = "创建失败";
                    }
            }

        }

        #region 事件方法

        /// <summary>
        /// hasSearched must be set before the call, because getBhzyImp(int) returns early while it
        /// is false; the pager is reset to page 1 so it matches the page being loaded.
        /// </summary>
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            this.control.NowPage = 1;
            this.getBhzyImp(1);
        }


        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (dataGrid1.SelectedIndex != -1)
                {
                    // Read here, before the callback, like the status captured in getBhzyImp.
                    string CheckState = cmbSH.SelectedValue.ToString();
                    // AddedItems[0] is the header that just became selected; its ID is used to
                    // reload the details.
                    ModBHZYImp modBhzyImp = e.AddedItems[0] as ModBHZYImp;
                    MainWindow.LoadingData((obj, args) =>
                    {
                        getBhzyImpInfo(modBhzyImp.ID, CheckState);
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            this.dataGrid2.ItemsSource = lstBhzyImpInfo;
                        }));
                    }, "正在查询,请稍候...");
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void btn_searchDate_state_Click(object sender, RoutedEventArgs e)
        {
            // Filters only the detail rows already loaded, with no new query. "-1" binds the same
            // list instance, and a code with no case leaves the empty list.
            List<ModBHZYImpInfo> lstnew = new List<ModBHZYImpInfo>();
            ModState mod = cbo_state.SelectedItem as ModState;
            switch (mod.stateCode)
            {
                case "-1":
                    lstnew = lstBhzyImpInfo;
                    break;
                case "Y":
                    lstnew = lstBhzyImpInfo.Where(o => o.isState == "0").ToList();
                    break;
                case "N":
                    // "N" takes every isState other than "0", "MQ" and "Y", which the labels call
                    // waiting; any new isState value also falls into this bucket.
                    lstnew = lstBhzyImpInfo.Where(o => o.isState != "0" && o.isState != "MQ" && o.isState != "Y").ToList();
                    break;
                case "MQ":
                    lstnew = lstBhzyImpInfo.Where(o => o.isState == "MQ" || o.isState == "Y").ToList();
                    break;
            }
            dataGrid2.ItemsSource = lstnew;
        }

        private void btn_expDate_Click(object sender, RoutedEventArgs e)
        {
            // Uses the state selected in the combo box now, not the filter last applied to
            // dataGrid2, so the exported rows can differ from the rows on screen.
            List<ModBHZYImpInfo> lstnew = new List<ModBHZYImpInfo>();
            ModState mod = cbo_state.SelectedItem as ModState;
            switch (mod.stateCode)
            {
                case "-1":
                    lstnew = lstBhzyImpInfo;
                    break;
                case "Y":
                    lstnew = lstBhzyImpInfo.Where(o => o.isState == "0").ToList();
                    break;
                case "N":
                    lstnew = lstBhzyImpInfo.Where(o => o.isState != "0" && o.isState != "MQ" && o.isState != "Y").ToList();
                    break;
                case "MQ":
                    lstnew = lstBhzyImpInfo.Where(o => o.isState == "MQ" || o.isState == "Y").ToList();
                    break;
            }
            // An empty result shows a message and opens no save dialog.
            if (lstnew.Count < 1)
            {
                new MessageWindow("此状态无可导出的数据!", "提示").ShowDialog();
            }
            else
            {
                string filePath = "";
                System.Windows.Forms.SaveFileDialog sfdExcel = new System.Windows.Forms.SaveFileDialog();
                //设置文件类型
                sfdExcel.Filter = "EXCEL文件|*.xlsx|EXCEL文件|*.xls"; ;
                //设置默认文件类型显示顺序
                sfdExcel.FilterIndex = 2;
                //保持对话框是否记忆上次打开的目录
                sfdExcel.RestoreDirectory = true;
                if (sfdExcel.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filePath = sfdExcel.FileName;
                    // The selected header is passed with the rows; the `as` cast gives null when
                    // no header row is selected.
                    ModBHZYImp head = this.dataGrid1.SelectedItem as ModBHZYImp;
                    // ExportEasyTo_List reports success as a bool, which picks the message shown.
                    if (excelHelper.ExportEasyTo_List(filePath, lstnew, head))
                    {
                        new MessageWindow("数据导出成功!", "提示",true).ShowDialog();
                    }
                    else
                    {
                        new MessageWindow("数据导出失败!", "提示").ShowDialog();
                    }
                }
            }

            }



        /// <summary>
        /// 双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the selected header's OPINION text in a modal CheckWindow that does not show
            // in the taskbar.
            if (dataGrid1.SelectedItems.Count > 0)
            {
                ModBHZYImp model = this.dataGrid1.SelectedItem as ModBHZYImp;
                CheckWindow window = new CheckWindow(model.OPINION);
                window.ShowInTaskbar = false;
                window.ShowDialog();

            }

        }
        #endregion

        /// <summary>
        /// Pager callback: it stores the page and reloads, which does nothing until a search has
        /// set hasSearched.
        /// </summary>
        public void ChengPage(int i)
        {
            // The page is stored before the reload so pageIndex always holds the last page the
            // pager asked for.
            this.pageIndex = i;
            this.getBhzyImp(i);
        }
    }
}
