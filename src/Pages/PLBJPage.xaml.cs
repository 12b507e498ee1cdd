/*
 * Imports a batch price-change sheet from an Excel file, checks its header fields, stores its rows
 * and sends them on. Choosing a file fills the path boxes and runs ExcelImp_Price. That method
 * reads the sheet and validates store code, dates, discount type and value in a fixed order. It
 * then expands the data rows into LstpusPriceImp through GetListSupplierInfo, inserts them, and
 * only on success shows the send button. Sending runs postDate, which skips rows already marked
 * "MQ" and posts the rest in chunks of FirstLoadLst.proCount; UpdateSupInfo marks each accepted
 * chunk. LstpusPriceImp is the one list shared by the grid, the import and the send.
 */
using DataHelper;
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Threading;

namespace StoreMan.Pages
{
    /// <summary>
    /// PLBJPage.xaml 的交互逻辑
    /// </summary>
    public partial class PLBJPage : Page
    {
        /// <summary>
        /// Single working list for the page: page_Load binds it to the grid, GetListSupplierInfo
        /// appends to it, postDate reads it and UpdateSupInfo changes row states in place, so it
        /// must stay the same object.
        /// </summary>
        List<pushBatchPriceImp> LstpusPriceImp = new List<pushBatchPriceImp>();
        private PushBatchPriceImpBLL pushBatchPriceBll = new PushBatchPriceImpBLL();
        ExcelHelper excelHelper = new ExcelHelper();
        private WebServiceBLL websBll = new WebServiceBLL();
        public PLBJPage()
        {
            InitializeComponent();
            // The send button stays hidden until an imported file passes every check and its rows
            // are stored, so a send can only work on stored rows.
            btn_checkOrImp.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 加载行号
        /// </summary>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row shows " 1", the tenth " 10".
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }
        /// <summary>
        /// 选择文件
        /// </summary>
        private void btn_selectFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            // Three filter entries; the dialog starts on the first, so any file type can be
            // picked, and a non-Excel file only fails later when the sheet is read.
            dialog.Filter = "所有文件|*.*|EXCEL文件|*.xlsx|EXCEL文件|*.xls";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                txt_upFile.Text = dialog.FileName;
                txt_upFileName.Text = dialog.SafeFileName;
                // The import starts at once on selection and reads the path from the text boxes
                // just filled.
                ExcelImp_Price();
            }
        }
        /// <summary>
        /// 校验或导入
        /// </summary>
        private void btn_checkOrImp_Click(object sender, RoutedEventArgs e)
        {
            // Set inside the LoadingData delegate and read in the Dispatcher callback, which runs
            // after postDate has returned.
            bool result = false;
            MainWindow.LoadingData(delegate
            {
                result = postDate();
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    if (result)
                    {
                        // Hidden only on full success; after a failure the button stays so rows
                        // not yet marked "MQ" can be sent again.
                        this.btn_checkOrImp.Visibility = Visibility.Hidden;
                       new MessageWindow("数据发送成功!", "提示", true).ShowDialog();
                    }
                    else
                    {
                       new MessageWindow("数据提交失败，请稍后重新提交!", "提示").ShowDialog();
                    }
                }));
            }, "正在提交,请稍候...");
        }
        /// <summary>
        /// 调价导入
        /// </summary>
        private void ExcelImp_Price()
        {
            pushBatchPriceImp priceImp = null;
            List<NpoiDataType> lstColumnDtType = null;
            // The list is cleared before each import because the grid is bound to this same list
            // object; the refresh and the hidden send button keep rows from an earlier file off
            // the screen and out of a send when this file fails its checks.
            LstpusPriceImp.Clear();
            dataGrid1.Items.Refresh();
            btn_checkOrImp.Visibility = Visibility.Hidden;
            // Passed by ref to ReadBatchPriceExcel, which fills its header fields or sets it to
            // null when the sheet cannot be read.
            priceImp = new pushBatchPriceImp();
            //锁定Excel列类型与指定栏位顺序一致(对应表英文名)
            lstColumnDtType = new List<NpoiDataType>();
            // i runs 0 to 8, so nine columns are all read as strings.
            for (int i = 0; i <= 8; i++)
            {
                lstColumnDtType.Add(NpoiDataType.String);
            }
            // Both values are read here, before the LoadingData delegate, so the delegate works
            // from plain strings and not from the text boxes.
            string upFile = txt_upFile.Text;//此处已经在最外层获取值
            string upFileName = txt_upFileName.Text;

            MainWindow.LoadingData(delegate
            {
                //读取出的EXCEL值
                DataTable dt = new DataTable();
                // Header values come back through priceImp; the returned table holds the detail
                // rows that GetListSupplierInfo later reads.
                dt = excelHelper.ReadBatchPriceExcel(upFile, 8, upFileName, lstColumnDtType, ref priceImp);
                //导入的数据有误时
                if (priceImp == null)
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        new MessageWindow("数据导入失败，请检查是否关闭EXCEL模板!", "提示").ShowDialog();
                        priceImp = new pushBatchPriceImp();
                    }));
                }
                else if (priceImp.storecode == null || priceImp.storecode.Trim().Equals(""))
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                       new MessageWindow("数据导入失败!\r\n门店编码不能为空!", "提示").ShowDialog();
                    }));
                }
                else if (!priceImp.storecode.Trim().Equals(FirstLoadLst.StoreCode.Trim()))
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        new MessageWindow("数据导入失败!\r\n不能导入其他门店数据!", "提示").ShowDialog();
                    }));
                }
                else if (priceImp.bdate == null || priceImp.bdate.Trim().Equals(""))
                {
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        new MessageWindow("数据导入失败!\r\n调价生效起始日期不能为空!", "提示").ShowDialog();
                    }));
                }
                else
                {
                    // The start date is checked on its own first, with the flag true, before the
                    // end date is known to be present; the second call, with false, runs only once
                    // the end date is non-empty.
                    string dateError = CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, true);
                    if (!string.IsNullOrEmpty(dateError))
                    {
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            new MessageWindow("数据导入失败!\r\n" + dateError + "!", "提示").ShowDialog();
                        }));
                    }
                    else
                    {
                        if (priceImp.edate == null || priceImp.edate.Trim().Equals(""))
                        {
                            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                            {
                                new MessageWindow("数据导入失败!\r\n调价生效结束日期不能为空!", "提示").ShowDialog();
                            }));
                        }
                        else
                        {
                            dateError = CheckValue.VerificationStartTime(priceImp.bdate, priceImp.edate, false);
                            if (!string.IsNullOrEmpty(dateError))
                            {
                                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                                {
                                    new MessageWindow("数据导入失败!\r\n" + dateError + "!", "提示").ShowDialog();
                                }));
                            }
                            else
                            {
                                if (priceImp.salepricetype == null || priceImp.salepricetype.Trim().Equals(""))
                                {
                                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                                    {
                                        new MessageWindow("数据导入失败!\r\n调价商品降价方式不能为空!", "提示").ShowDialog();
                                    }));

                                }
                                else if (!priceImp.salepricetype.Trim().Equals("金额减") && !priceImp.salepricetype.Trim().Equals("百分比减"))
                                {
                                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                                    {
                                        new MessageWindow("数据导入失败!\r\n调价商品降价方式不正确!\r\n填入金额减或百分比减", "提示").ShowDialog();
                                    }));
                                }
                                else if (priceImp.salepricevalue == null || priceImp.salepricevalue.Trim().Equals(""))
                                {
                                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                                    {
                                        new MessageWindow("数据导入失败!\r\n调价商品降价力度不能为空!", "提示").ShowDialog();
                                    }));
                                }
                                else if (!CheckHelper.IsValidByte(priceImp.salepricevalue.Trim()) || priceImp.salepricevalue.Trim().Equals("0"))
                                {
                                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                                    {
                                        new MessageWindow("数据导入失败!\r\n调价商品降价力度格式不正确!\r\n填入1-100内的整数", "提示").ShowDialog();
                                    }));

                                }
                                else
                                {
                                    // Only reached when every header check passed, so storecode,
                                    // bdate, edate and salepricetype are non-empty here.
                                    GetListSupplierInfo(dt, priceImp);
                                    // Rows are stored before the user can send; if nothing is
                                    // inserted, the header boxes, grid and send button are left as
                                    // the import start set them.
                                    int successCount = pushBatchPriceBll.InsertBatchPriceImp(LstpusPriceImp);
                                    //上传成功后
                                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(delegate
                                    {
                                        if (successCount > 0)
                                        {
                                            // The header boxes are filled from priceImp, not from
                                            // the stored rows, so they show the sheet values
                                            // before trimming.
                                            txt_changecode.Text = priceImp.changecode;
                                            txt_applicationNumber.Text = priceImp.applicationNumber;
                                            txt_procurementPersonnelNumber.Text = priceImp.procurementPersonnelNumber;
                                            txt_storecode.Text = priceImp.storecode;
                                            txt_bdate.Text = priceImp.bdate;
                                            txt_edate.Text = priceImp.edate;
                                            txt_salepricereason.Text = priceImp.salepricereason;
                                            txt_salepricetype.Text = priceImp.salepricetype;
                                            txt_salepricevalue.Text = priceImp.salepricevalue;

                                            // The grid is bound to the list itself, so Refresh is
                                            // what makes the newly appended rows appear.
                                            dataGrid1.Items.Refresh();
                                           
                                            btn_checkOrImp.Content = "发送";
                                            btn_checkOrImp.Visibility = Visibility.Visible;
                                        }
                                    }));
                                }
                            }
                        }
                    }
                }
            }, "正在导入,请稍候...");

        } 
        /// <summary>
        /// 获取供应商信息
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="priceImp"></param>
        private void GetListSupplierInfo(DataTable dt, pushBatchPriceImp priceImp)
        {
            // Turns each table row into one record that joins the sheet header values with the
            // row's c1, c2 and c3 codes; for 5 rows with one fully blank, 4 records are appended.
            // It appends without clearing, relying on ExcelImp_Price to have cleared the list
            // first.
            if (priceImp == null) return;
            foreach (DataRow item in dt.Rows)
            {
                pushBatchPriceImp temp = new pushBatchPriceImp();
                // Each row gets its own guid, which UpdateSupInfo later uses to find the row after
                // its chunk is accepted.
                temp.guid = Guid.NewGuid().ToString();
                // Minute precision, so rows of one import normally share the same stamp.
                temp.ACTION_DATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                // changecode, applicationNumber and procurementPersonnelNumber are not checked
                // above; a header row missing from the sheet leaves them null, kept here as blank
                // like empty cells.
                temp.changecode = (priceImp.changecode ?? "").Trim();
                temp.applicationNumber = (priceImp.applicationNumber ?? "").Trim();
                temp.procurementPersonnelNumber = (priceImp.procurementPersonnelNumber ?? "").Trim();
                // Trimmed without a null guard because the import checks already rejected a null
                // or blank store code, start date and end date.
                temp.storecode = priceImp.storecode.Trim();
                temp.bdate = priceImp.bdate.Trim();
                temp.edate = priceImp.edate.Trim();
                temp.salepricereason = priceImp.salepricereason;
                temp.salepricetypeName = priceImp.salepricetype;
                // The sheet gives the discount type as text; the import checks above accept only
                // these two labels, which map to codes 1 and 2.
                if (priceImp.salepricetype.Trim().Equals("金额减"))
                {
                    temp.salepricetype = "1";
                }
                else if (priceImp.salepricetype.Trim().Equals("百分比减"))
                {
                    temp.salepricetype = "2";
                }
                temp.salepricevalue = priceImp.salepricevalue;
                // ACTION_PERSION is copied from whatever ReadBatchPriceExcel put in priceImp;
                // nothing on this page sets it.
                temp.ACTION_PERSION = priceImp.ACTION_PERSION;
                // A DBNull cell converts to an empty string here, so empty cells become blank
                // codes rather than failing.
                temp.categorycode = item["c1"].ToString().Trim();
                temp.suppliercode = item["c2"].ToString().Trim();
                temp.shoppecode = item["c3"].ToString().Trim();
                // A row with all three codes blank is treated as filler and dropped, not stored or
                // sent.
                if (temp.categorycode.Trim() == "" && temp.suppliercode.Trim() == "" && temp.shoppecode.Trim() == "")
                {
                    continue;
                }
                LstpusPriceImp.Add(temp);
            }

        }

        private void page_Load(object sender, RoutedEventArgs e)
        {
            // The binding is made once on load; later imports reuse the same list, so they clear
            // and refresh it and do not rebind.
            dataGrid1.ItemsSource = LstpusPriceImp;
        }
        /// <summary>
        /// 发送更新
        /// </summary>
        /// <returns></returns>
        private bool postDate()
        {
            // Returns true only if every chunk was accepted; any exception while building the
            // payload or header returns false before anything is sent.
            try
            {
                // Copies only the fields the remote side takes; the page-only fields such as
                // isState and stateName are not copied.
                List<pushBatchPriceList> LstpushBatchPriceInfo = new List<pushBatchPriceList>();
                foreach (pushBatchPriceImp item in LstpusPriceImp)
                {
                    // Rows an earlier send already delivered are not sent again.
                    if (item.isState == "MQ") continue;
                    pushBatchPriceList pitem = new pushBatchPriceList();
                    pitem.ACTION_CODE = item.ACTION_CODE;
                    pitem.ACTION_DATE = item.ACTION_DATE;
                    pitem.ACTION_PERSION = item.ACTION_PERSION;
                    pitem.bdate = item.bdate;
                    pitem.categorycode = item.categorycode;
                    pitem.changecode = item.changecode;
                    pitem.edate = item.edate;
                    pitem.guid = item.guid;
                    pitem.salepricereason = item.salepricereason;
                    pitem.salepricetype = item.salepricetype;
                    pitem.salepricevalue = item.salepricevalue;
                    pitem.shoppecode = item.shoppecode;
                    pitem.storecode = item.storecode;
                    pitem.suppliercode = item.suppliercode;
                    LstpushBatchPriceInfo.Add(pitem);
                }
                //组装Header
                SHeader header = new SHeader();
                header.bizType = "13";
                // Host values come from the app settings and are joined into the callback and
                // destination URLs; a missing key gives a URL with no host.
                string erpWebsIp = System.Configuration.ConfigurationManager.AppSettings["MQCallBackService"];
                header.callbackUrl = "http://" + erpWebsIp + "/store/changeprice/price/priceInfoBatch.htm";
                // One header object and one createTime serve every chunk; only count is rewritten
                // per chunk.
                header.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                header.destCallType = 0;
                string erpIp = System.Configuration.ConfigurationManager.AppSettings["PostBatchPrice"];
                header.destUrl = "http://" + erpIp + "/changeprice/pis/batchimportproprice.htm";
                header.priority = "2";
                header.routeKey = "PIS";
                header.serviceID = "P012_09";
                header.sourceSysID = "P112";
                header.token = "";
                header.version = FirstLoadLst.version;

                // Example: 250 unsent rows with proCount 100 gives Ceiling(2.5) = 3 chunks of 100,
                // 100 and 50. With no unsent rows the count is 0, the loop does not run and the
                // method returns true.
                double count = Math.Ceiling((LstpushBatchPriceInfo.Count * 1.0 / FirstLoadLst.proCount));
                bool allSent = true;
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        // Chunk i covers rows i*proCount up to (i+1)*proCount-1, so the last chunk
                        // may be shorter.
                        List<pushBatchPriceList> priList = LstpushBatchPriceInfo.Skip(i * FirstLoadLst.proCount).Take(FirstLoadLst.proCount).ToList();
                        header.count = priList.Count.ToString();
                        //组装json
                        pushBatchPriceToMDERP pt = new pushBatchPriceToMDERP();
                        pt.data = priList;
                        // Set again from pt.data, which is the same chunk, so the value matches
                        // the one set above.
                        header.count = pt.data.Count.ToString();
                        pt.header = header;

                        // Only rows whose chunk SubmitPrice accepted are marked as submitted; a
                        // failed or throwing chunk leaves its rows unmarked for a later send, and
                        // the loop goes on with the next chunk.
                        if (websBll.SubmitPrice(pt))
                        {
                            UpdateSupInfo(priList);
                        }
                        else
                        {
                            allSent = false;
                        }
                    }
                    catch (Exception)
                    { allSent = false; }
                }
                // True only when every chunk was accepted; otherwise the send button stays for a
                // resend of the rows not yet submitted.
                return allSent;
            }
            catch (Exception)
            {
                // Reached only on a failure outside the per-chunk try, before any chunk is posted.
                return false;
            }
        }
        #region 更新供应商数据
        /// <summary>
        /// 更新供应商数据
        /// </summary>
        /// <param name="listInfo"></param>
        private void UpdateSupInfo(List<pushBatchPriceList> listInfo)
        {
            // Rows are marked in memory only when the database update reports at least one changed
            // row; otherwise they stay unmarked and postDate sends them again next time.
            if (pushBatchPriceBll.UpdateBatchPriceImp(listInfo) > 0)
            {
                foreach (pushBatchPriceList item in listInfo)
                {
                    // The guids come from LstpusPriceImp itself, so First finds a match unless the
                    // list was cleared in between.
                    LstpusPriceImp.Where(o => o.guid == item.guid).First().isState = "MQ";
                    // The grid is not refreshed here; the new state text appears on its next
                    // refresh.
                    LstpusPriceImp.Where(o => o.guid == item.guid).First().stateName = "数据已提交";
                }
            }
        }
        #endregion
    }
}
