/*
 * Queries import batches one page at a time, filtered by supplier code, counter code and check
 * state. It lists them in dataGrid1 and lists the detail rows of one batch in dataGrid2, which can
 * be filtered by state in memory and exported to Excel. The search button sets hasSearched, resets
 * the pager to page 1 and calls getCsImp, which builds a WHERE fragment and calls the BLL inside
 * MainWindow.LoadingData; grid updates are queued back through Dispatcher.BeginInvoke.
 * getCsImpInfo refills lstCsImpInfo, the list shared by the selection handler, the state filter
 * and the export.
 */
using StoreManBLL;
using StoreModel;
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using StoreMan.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using StoreMan.Controls;
using System.Windows.Threading;
using System.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// ProExcelCSZYQueryPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProExcelCSZYQueryPage : Page
    {
        /// <summary>
        /// 当前页
        /// </summary>
        public int pageIndex { get; set; }

        /// <summary>
        /// 每页页数
        /// </summary>
        public int pageSize = FirstLoadLst.pageSize;

        /// <summary>
        /// 总页数
        /// </summary>
        public int MaxPage = 0;
        //换页委托
        PageUserControl.ProcessDelegate d = null;

        //声明自定义分页对象
        PageUserControl control = null;
        CsImpBLL csImpBll = new CsImpBLL();
        /// <summary>
        /// Batches of the current page; the BLL call inside getCsImp replaces it on each query.
        /// </summary>
        List<ModCSImp> lstCsImp = new List<ModCSImp>();
        /// <summary>
        /// Detail rows of the batch loaded last by getCsImpInfo; the state filter and export read
        /// this list instead of dataGrid2.
        /// </summary>
        List<ModCSImpInfo> lstCsImpInfo = new List<ModCSImpInfo>();
        /// <summary>
        /// Stays false until the search button is clicked, so page changes from the pager before
        /// that make getCsImp return without querying.
        /// </summary>
        bool hasSearched = false;
        ExcelHelper excelHelper = new ExcelHelper();
        public ProExcelCSZYQueryPage()
        {
            InitializeComponent();
            try
            {
                // The pager starts with pageIndex 0 and MaxPage 0 and calls ChengPage with the
                // page number the user picks.
                d = new PageUserControl.ProcessDelegate(ChengPage);
                control = new PageUserControl(pageIndex, MaxPage, d);
                this.PageGrid.Children.Add(control);

                // Codes are matched in btn_searchDate_state_Click and btn_expDate_Click; "-1"
                // means no state filter.
                List<ModState> lstState = new List<ModState>();
                lstState.Add(new ModState() { stateCode = "-1", stateName = "<--全部-->" });
                lstState.Add(new ModState() { stateCode = "MQ", stateName = "等待处理" });
                lstState.Add(new ModState() { stateCode = "Y", stateName = "创建成功" });
                lstState.Add(new ModState() { stateCode = "N", stateName = "创建失败" });

                this.cbo_state.ItemsSource = lstState;
                this.cbo_state.SelectedIndex = 0;
                // The selected code becomes the ISCHECKED condition and is passed to
                // GetCsImpInfoCheck; "-1" adds no condition.
                List<ModeExamine> lstExamines = new List<ModeExamine>();
                lstExamines.Add(new ModeExamine() { ExaminestateCode = "-1", ExaminestateName = "<--全部-->" });
                lstExamines.Add(new ModeExamine() { ExaminestateCode = "0", ExaminestateName = "<--待审核-->" });
                lstExamines.Add(new ModeExamine() { ExaminestateCode = "1", ExaminestateName = "<--审核通过-->" });
                lstExamines.Add(new ModeExamine() { ExaminestateCode = "2", ExaminestateName = "<--审核不通过-->" });

                this.cmbSH.ItemsSource = lstExamines;
                this.cmbSH.SelectedIndex = 0;
            }
            catch (Exception ex)
            {

            }

        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)//自定义行号
        {
            // Shows a 1-based row number, e.g. the row at index 0 gets " 1".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        private void btn_searchDate_Click(object sender, RoutedEventArgs e)
        {
            hasSearched = true;
            // Puts the pager back on page 1 so it matches the page requested by the new search.
            this.control.NowPage = 1;
            getCsImp(1);
        }

        /// <summary>
        /// 委托换页
        /// </summary>
        /// <param name="i"></param>
        public void ChengPage(int i)
        {
            this.pageIndex = i;
            getCsImp(i);
        }
        private void getCsImp(int pageIn)
        {
            try
            {
                if (!hasSearched) { return; }
                // The BLL call overwrites this through its ref parameter with the real page count.
                this.MaxPage = 1;
                string supplierCode = txt_supplierCode.Text.Trim();
                string counterCode = txt_counterCode.Text.Trim();
                StringBuilder where = new StringBuilder();
                // Each non-empty box adds one " and ..." condition, and an empty box adds none;
                // single quotes are doubled, so O'Neil becomes O''Neil.
                if (!supplierCode.Equals(""))
                {
                    where.AppendFormat(" and SUPPLIERCODE='{0}'", supplierCode.Replace("'", "''"));
                }
                if (!counterCode.Equals(""))
                {
                    where.AppendFormat("  and COUNTERCODE='{0}'", counterCode.Replace("'", "''"));
                }
                if (this.cmbSH.SelectedValue.ToString() != "-1")
                {
                    where.AppendFormat("  and ISCHECKED='{0}'", this.cmbSH.SelectedValue);
                }

                MainWindow.LoadingData((obj, args) =>
                {
                    this.lstCsImp.Clear();
                    this.lstCsImpInfo.Clear();
                    // The "主管版" login queries through ZhuGuanSelect with the role's counters and
                    // categories; any other login queries with the logged-in user.
                    if (FirstLoadLst.LoginSystem == "主管版")
                    {
                        this.lstCsImp = this.csImpBll.ZhuGuanSelect(where.ToString(), FirstLoadLst.roleUacCounters, FirstLoadLst.GetroleUacMagecategorysAll(), pageIn, this.pageSize, ref this.MaxPage);
                    }
                    else
                    {
                        this.lstCsImp = this.csImpBll.GetCsImp(where.ToString(),FirstLoadLst.LoginUser, pageIn, this.pageSize, ref this.MaxPage);
                    }
                    // Labels, binding and pager updates are queued to the page's dispatcher rather
                    // than done in the LoadingData callback.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                    new ThreadStart(delegate
                    {
                        foreach (ModCSImp curModCsImp in lstCsImp)
                        {
                            // "0" shows 待审核, "1" shows 审核通过, and any other value shows 审核不通过.
                            if (curModCsImp.ISCHECKED.Equals("0"))
                            {
                                curModCsImp.CheckName = "待审核";
                            }
                            else if (curModCsImp.ISCHECKED.Equals("1"))
                            {
                                curModCsImp.CheckName = "审核通过";
                            }
                            else
                            {
                                curModCsImp.CheckName = "审核不通过";
                            }
                        }

                        string status = this.cmbSH.SelectedValue.ToString();
                        // The pager gets the page count that the query just wrote into MaxPage.
                        this.control.MaxPage = this.MaxPage;
                        // Clearing ItemsSource first makes the grid rebind to the new list.
                        this.dataGrid1.ItemsSource = null;
                        this.dataGrid1.ItemsSource = lstCsImp;
                        this.dataGrid1.Items.Refresh();
                        // With no rows the detail list stays as cleared at the start of the query;
                        // otherwise it is filled for the first batch, so filter and export have
                        // data before any row is clicked.
                        if (lstCsImp.Count > 0)
                        {
                            getCsImpInfo(lstCsImp[0].ID, status);
                        }
                        this.dataGrid1.SelectedIndex = 0;
                    }));
                }, "正在查询,请稍候...");
            }
            catch (Exception ex)
            {

            }
        }

        private void getCsImpInfo(string csCode, string CheckState)
        {
            // Sorted by isState descending as strings, so for example "Y" rows come before "MQ"
            // rows, which come before "0" rows.
            lstCsImpInfo = this.csImpBll.GetCsImpInfoCheck(csCode, CheckState).OrderByDescending(o => o.isState).ToList();
            foreach (ModCSImpInfo curModCsImpInfo in lstCsImpInfo)
            {
                // isState "0" shows 创建成功, "MQ" or "Y" shows 等待处理, and anything else shows 创建失败;
                // the state filter codes follow this mapping.
                if (curModCsImpInfo.isState.Equals("0"))
                {
                    curModCsImpInfo.updateName = "创建成功";
                }
                else if (curModCsImpInfo.isState.Equals("MQ") || curModCsImpInfo.isState.Equals("Y"))
                {
                    curModCsImpInfo.updateName = "等待处理";
                }
                else
                {
                    curModCsImpInfo.updateName = "创建失败";
                }
            }
        }

        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when the selection is cleared, for example when ItemsSource
                // is set to null during a new query.
                if (this.dataGrid1.SelectedIndex == -1) return;                
                // The check state is read here, before LoadingData, so the work passed to it only
                // uses the captured string.
                string CheckState = this.cmbSH.SelectedValue.ToString();
                ModCSImp modCsImp = e.AddedItems[0] as ModCSImp;
                MainWindow.LoadingData((obj, args) =>
                {
                    // Replaces lstCsImpInfo first, then queues the rebinding of dataGrid2 to that
                    // list.
                    getCsImpInfo(modCsImp.ID, CheckState);
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(()=>{
                       this.dataGrid2.ItemsSource = null;
                       this.dataGrid2.ItemsSource = lstCsImpInfo;
                    }));
                },"正在查询,请稍候...");
            }
            catch (Exception ex)
            {
            }
        }

        private void page_Load(object sender, RoutedEventArgs e)
        {
           
        }

        /// <summary>
        /// Filters the already loaded detail list in memory and does not query again. "Y" keeps
        /// isState "0". "N" keeps everything except "0", "MQ" and "Y". "MQ" keeps "MQ" and "Y".
        /// </summary>
        private void btn_searchDate_state_Click(object sender, RoutedEventArgs e)
        {
            List<ModCSImpInfo> li = new List<ModCSImpInfo>();
            ModState selectMod = this.cbo_state.SelectedItem as ModState;
            switch (selectMod.stateCode)
            {
                case "Y":
                    li = this.lstCsImpInfo.Where(o => o.isState == "0").ToList();
                    break;
                case "N":
                    li = this.lstCsImpInfo.Where(o => (o.isState != "0" && o.isState != "MQ" && o.isState != "Y")).ToList();
                    break;
                case "MQ":
                    li = this.lstCsImpInfo.Where(o => o.isState == "MQ" || o.isState == "Y").ToList();
                    break;
                case "-1":
                    li = this.lstCsImpInfo;
                    break;
            }
            // Only the grid source changes; lstCsImpInfo keeps every row, so picking another state
            // filters from the full list again.
            this.dataGrid2.ItemsSource = li;
        }

        private void btn_expDate_Click(object sender, RoutedEventArgs e)
        {       
            // Applies the same state mapping as the filter button to lstCsImpInfo, independent of
            // what dataGrid2 currently shows.
            List<ModCSImpInfo> li = new List<ModCSImpInfo>();
            ModState selectMod = this.cbo_state.SelectedItem as ModState;
            switch (selectMod.stateCode)
            {
                case "-1":
                    li = this.lstCsImpInfo;
                    break;
                case "Y":
                    li = this.lstCsImpInfo.Where(o => o.isState == "0").ToList();
                    break;
                case "N":
                    li = this.lstCsImpInfo.Where(o => (o.isState != "0" && o.isState !="MQ" && o.isState != "Y")).ToList();
                    break;
                case "MQ":
                    li = this.lstCsImpInfo.Where(o => o.isState == "MQ" || o.isState == "Y").ToList();
                    break;
            }
            // With nothing matching, a message is shown and no save dialog opens.
            if (li.Count < 1)
            {
                new MessageWindow("此状态无可导出的数据!","提示").ShowDialog();
                return;
            }
            string filePath = "";
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            // FilterIndex is 1-based, so 2 preselects the *.xls entry.
            sfd.FilterIndex = 2;
            sfd.RestoreDirectory = true;
            // Default name ends in a 14-digit year-to-second timestamp.
            sfd.FileName = "超市单品数据导出_" + DateTime.Now.ToString("yyyyMMddHHmmss");           
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The batch selected in dataGrid1 is passed with the rows to the export.
                ModCSImp modCsImp = this.dataGrid1.SelectedItem as ModCSImp;
                filePath = sfd.FileName;
               // ExportEasyTo_List returns true on success, which picks the success message.
               if(excelHelper.ExportEasyTo_List(filePath,li,modCsImp))
               {
                   new MessageWindow("数据导出成功!","提示", true).ShowDialog();
               }else
               {
                   new MessageWindow("数据导出失败!请查看相关日志。", "提示").ShowDialog();
               }
            }    
        }

        private void dataGrid1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a selected batch shows its OPINION text in a modal CheckWindow.
            if (dataGrid1.SelectedItems.Count > 0)
            {
                ModCSImp modCsImp = dataGrid1.SelectedItem as ModCSImp;
                CheckWindow window = new CheckWindow(modCsImp.OPINION) { ShowInTaskbar = false};
                window.ShowDialog();               
            }            
        }
    }
}
