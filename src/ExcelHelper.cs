/*
 * Moves data between NPOI workbooks and ADO.NET tables or model lists. The Read methods open a
 * file and take a header block from the top rows, either into a model object or into a small
 * table. They copy each data row into a DataTable whose columns are named c0, c1 and so on, all
 * through the private helpers GetCellData, GetDataTableType and GetCellDataType. The template
 * exports write their header values at the same cells the matching Read method reads back, then
 * save the workbook to the given path. Model-based imports log failures and null their ref model,
 * the DataSet readers throw, and the bool exports return false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Windows.Forms;
using System.Text;

namespace StoreMan
{
    /// <summary>
    /// npoi操作excel
    /// </summary>
    public class ExcelHelper
    {
        #region 读取Excel
        /// <summary>
        /// 读取Excel到DataTable
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="startRow"></param>
        /// <param name="ColumnDataType">列的类型，如不给则为String型</param>
        /// <returns></returns>
        public DataTable ReadBHLYExcel(string FileName, int startRow, string ExcelName, List<NpoiDataType> ColumnDataType, ref StoreModel.ModBHLYImp spl)
        {
            // ErrorCount and sberrRow collect failures row by row and are only checked after the
            // loop. One pass therefore reports every bad row, instead of stopping at the first
            // one.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            // The table is returned on both success and failure, and after a failure it may still
            // hold the rows read before the error. The caller has to look at spl, which is nulled
            // on failure, to tell whether the data can be used.
            DataTable dt = new DataTable();
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            try
            {
                // WorkbookFactory.Create works out the workbook format from the stream, so .xls
                // and .xlsx files both load. The using block closes the file before the method
                // returns, including when an exception leaves it for the outer catch.
                using (FileStream fs
                    = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    // Only the first sheet is read, whatever its name. The other template imports
                    // look their sheet up by name instead.
                    ISheet sheet = workbook.GetSheetAt(0);//获取第一个工作薄

                    // With an empty type list, the column types are inferred from the first data
                    // row. startRow is 1-based, so startRow 3 samples index 2. Every cell up to
                    // the last one in that row must exist: a null cell makes GetCellDataType
                    // throw, and that exception reaches the outer catch and fails the import.
                    if (ColumnDataType.Count <= 0)
                    {
                        IRow firstrow = sheet.GetRow(startRow - 1);
                        
                        // Assigning a new list only rebinds the parameter. The caller's list stays
                        // empty, so the inference runs again on every call.
                        ColumnDataType = new List<NpoiDataType>();
                        // LastCellNum is one past the last cell index. A row whose last cell is at
                        // index 19 reports 20, so positions 0 to 19 are sampled, including any
                        // gaps between them.
                        for (int j = 0; j < firstrow.LastCellNum; j++)
                        {
                            ICell hs = firstrow.GetCell(j);
                            ColumnDataType.Add(GetCellDataType(hs));
                        }
                    }
                    // Adds one DataTable column per entry, named c0, c1 and so on, in the same
                    // order the row loop fills them. GetDataTableType turns Numeric into Double,
                    // Datetime into DateTime, Bool into bool and every other type into string. A
                    // column's type then decides which values its rows accept.
                    for (int c = 0; c < ColumnDataType.Count; c++)
                    {
                        Type type = GetDataTableType(ColumnDataType[c]);
                        dt.Columns.Add("c" + c, type);
                    }


                    #region 列表头
                    // Row 0 holds the header block as label/value pairs. The ModBHLYImp overload
                    // of ExportEasyTo_List writes its values at cells 2, 4, 7, 9, 11 and 14, which
                    // are exactly the cells read here.
                    IRow firstRow = sheet.GetRow(0);
                    if (firstRow != null)
                    {
                        // The model is only created when row 0 exists. Otherwise spl keeps
                        // whatever the caller passed in, and no header value is read.
                        spl = new StoreModel.ModBHLYImp();
                        // Each import gets a new GUID string as its document ID. Importing the
                        // same file twice therefore yields two separate documents.
                        spl.ID = Guid.NewGuid().ToString();//主单据号
                        spl.CreateData = DateTime.Now.ToString("yyyy-MM-dd HH:mm");//创建日期


                        Type typestr = GetDataTableType(NpoiDataType.String);

                        // GetCellData returns an empty string rather than null for a missing cell,
                        // so ToString() here does not meet a null. A numeric cell comes back as a
                        // boxed double: a code typed as the number 1001 arrives as "1001", and
                        // 1001.5 as "1001.5".
                        spl.SupplierCode = GetCellData(NpoiDataType.String, firstRow, 2).ToString().Trim();//供应商编码
                        // The supplier name is the only value taken from the sheet here that is
                        // not trimmed. Spaces around it are kept as typed.
                        spl.SupplierName = GetCellData(NpoiDataType.String, firstRow, 4).ToString();//供应商名称
                        spl.CounterCode = GetCellData(NpoiDataType.String, firstRow, 7).ToString().Trim();//专柜编号
                        spl.ModeOperation = GetCellData(NpoiDataType.String, firstRow, 9).ToString().Trim();//经营方式
                        spl.EntryNumber = GetCellData(NpoiDataType.String, firstRow, 14).ToString().Trim();//录入人员编号
                        spl.ProcurementPersonnelNumber = GetCellData(NpoiDataType.String, firstRow, 11).ToString().Trim();//采购人员编号
                        spl.ExcelName = ExcelName;
                        // CreateUser comes from the static FirstLoadLst.LoginUser. It records the
                        // account logged in when the import runs, not anything stored in the file.
                        spl.CreateUser = StoreMan.FirstLoadLst.LoginUser;
                    } 
                    #endregion

                    // blankCount counts every blank row met so far. Nothing resets it when a
                    // filled row follows, so the limit applies to the whole sheet, not to
                    // consecutive blank rows.
                    int blankCount = 0;
                    // The loop runs to LastRowNum, the index of the last row, so missing rows in
                    // between yield null and are skipped without losing the rows after them.
                    for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                    {

                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        // j is declared outside the try so that the catch can log the column index
                        // that was being filled when the row failed.
                        int j = 0;
                        try
                        {
                            // Each row is filled column by column in a fresh DataRow and only
                            // added to the table once every column has been set. A failing cell
                            // therefore leaves no half-filled row behind.
                            dr = dt.NewRow();
                            for (j = 0; j < ColumnDataType.Count; j++)
                            {
                                // The cell index equals the column index, so column cN always
                                // holds sheet column N of this row. A value that does not fit the
                                // column's type, such as text in a Double column, makes the
                                // assignment throw and sends the row to the catch below.
                                dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                            }
                            //空行判断
                            if (dr["c1"].ToString().Equals("") && dr["c2"].ToString().Equals("")
                                && dr["c7"].ToString().Equals("") && dr["c12"].ToString().Equals("")
                                && dr["c19"].ToString().Equals(""))
                            {
                                // A row counts as blank when c1, c2, c7, c12 and c19 are all
                                // empty. The type list therefore needs at least 20 entries, or the
                                // lookup of c19 throws for every row. Blank rows are still added
                                // to the table: the first ten are kept, and the eleventh stops the
                                // loop before it is added.
                                blankCount++;
                                if (blankCount > 10)
                                {
                                    //中断读取    
                                    DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入空行超过10行");
                                    // break only leaves the row loop. Control then goes on to the
                                    // ErrorCount check, so rows read before the stop are kept.
                                    break;
                                }
                            }

                            dt.Rows.Add(dr);
                            RowCount++;
                        }
                        catch (Exception err)
                        {
                            // The failure is logged with its column and also kept for the
                            // exception text. Sheet index i is reported as row i + 1, so index 4
                            // shows as 第5行.
                            ErrorCount++;
                            DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入" + string.Format("第{0}行{2}列出错：{1}\r\n", i + 1, err.Message, j));
                            sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                        }

                    }
                    // A row that could not be stored fails the whole import: the catch below logs
                    // the rows and clears the header object, which the caller reports.
                    if (ErrorCount > 0) throw new Exception(sberrRow.ToString());
                }
            }
            catch (Exception ex)
            {
                // Every failure ends up here: a missing file, an unreadable workbook, a bad header
                // cell, or the collected row errors rethrown above. It is written to the error log
                // with the client IP address and the list of failed rows, then also to the text
                // log.
                StoreManBLL.ErrorLogBLL.setErrorLog("111", "百货联营数据模板导入失败！", "111", "百货联营数据模板导入失败", "111", StoreMan.FirstLoadLst.IpAddress + "  -------" + sberrRow.ToString(), ex.Message.ToString(), "2", "0");
                DataHelper.LogHelper.WriteLog(typeof(string), "数据导入失败，原因：" + ex.Message.ToString());
                // Nulling the ref parameter is how the caller learns of the failure. The method
                // itself never throws, and it returns the table built so far.
                spl = null;
            }
            return dt;
        }

        /// <summary>
        /// Imports the department-store self-operated template and fills ModBHZYImp from its header
        /// row. Apart from the sheet being found by name, the header cell positions and the
        /// blank-row limit, it follows the same flow as ReadBHLYExcel.
        /// </summary>
        public DataTable ReadBHZYExcel(string FileName, int startRow, string ExcelName, List<NpoiDataType> ColumnDataType, ref StoreModel.ModBHZYImp spl)
        {
            // Shared with the loop's catch and with the outer catch, which copies the collected
            // row messages into the error log.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            DataTable dt = new DataTable();
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            try
            {
                using (FileStream fs
                    = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    // GetSheet returns null when no sheet has this exact name, which is the name
                    // the ModBHZYImp export gives its sheet. Every path below uses sheet, so a
                    // workbook without it fails in the outer catch with spl set to null.
                    ISheet sheet = workbook.GetSheet("百货单品自营");

                    // Types are inferred only when the caller passes an empty list. A list that is
                    // supplied is used as it is, and its length fixes the number of columns read
                    // per row.
                    if (ColumnDataType.Count <= 0)
                    {
                        IRow firstrow = sheet.GetRow(startRow - 1);

                        ColumnDataType = new List<NpoiDataType>();
                        for (int j = 0; j < firstrow.LastCellNum; j++)
                        {
                            ICell hs = firstrow.GetCell(j);
                            ColumnDataType.Add(GetCellDataType(hs));
                        }
                    }
                    for (int c = 0; c < ColumnDataType.Count; c++)
                    {
                        Type type = GetDataTableType(ColumnDataType[c]);
                        dt.Columns.Add("c" + c, type);
                    }


                    #region 列表头
                    // Header values come from row 0, at the cells the ModBHZYImp export writes
                    // them: 1, 3, 6, 8, 10, 12, 14 and 21.
                    IRow firstRow = sheet.GetRow(0);
                    if (firstRow != null)
                    {
                        spl = new StoreModel.ModBHZYImp();
                        spl.ID = Guid.NewGuid().ToString();//主单据号
                        spl.CreateData = DateTime.Now.ToString("yyyy-MM-dd HH:mm");//创建日期


                        Type typestr = GetDataTableType(NpoiDataType.String);

                        spl.SupplierCode = GetCellData(NpoiDataType.String, firstRow, 1).ToString().Trim();//供应商编码
                        spl.SupplierName = GetCellData(NpoiDataType.String, firstRow, 3).ToString();//供应商名称
                        // SupplierName and OfferNumber keep any surrounding spaces, while the
                        // other header codes are trimmed.
                        spl.OfferNumber = GetCellData(NpoiDataType.String, firstRow, 6).ToString();//要约号
                        spl.CounterCode = GetCellData(NpoiDataType.String, firstRow, 8).ToString().Trim();//专柜编号
                        spl.ModeOperation = GetCellData(NpoiDataType.String, firstRow, 10).ToString().Trim();//经营方式
                        spl.ManageCateGory = GetCellData(NpoiDataType.String, firstRow, 12).ToString().Trim();//品牌专柜
                        // EntryNumber is read from cell 21, beyond ProcurementPersonnelNumber at
                        // cell 14. This matches the export, which merges cells 15 to 19 and leaves
                        // them empty.
                        spl.EntryNumber = GetCellData(NpoiDataType.String, firstRow, 21).ToString().Trim();//录入人员编号
                        spl.ProcurementPersonnelNumber = GetCellData(NpoiDataType.String, firstRow, 14).ToString().Trim();//采购人员编号
                        spl.ExcelName = ExcelName;
                        spl.CreateUser = StoreMan.FirstLoadLst.LoginUser;
                    }
                    #endregion

                    // Here the limit is 3: the first three blank rows are kept in the table and
                    // the fourth ends the loop.
                    int blankCount = 0;
                    // startRow is 1-based. The ModBHZYImp export puts its first item at index 3,
                    // so a file it produced is read from its first item with startRow 4.
                    for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                    {

                        // NPOI returns null for rows that were never written in the file. They are
                        // skipped without counting as blank rows.
                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        int j = 0;
                        try
                        {
                            dr = dt.NewRow();
                            for (j = 0; j < ColumnDataType.Count; j++)
                            {
                                // Each value is read with its column's inferred or given type. A
                                // missing cell comes back as an empty string.
                                dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                            }
                            //空行判断
                            if (dr["c1"].ToString().Equals("") && dr["c2"].ToString().Equals("")
                                && dr["c7"].ToString().Equals("") && dr["c12"].ToString().Equals("")
                                && dr["c19"].ToString().Equals(""))
                            {
                                // Uses the same five columns as ReadBHLYExcel to spot a blank row,
                                // so this sheet also needs at least 20 typed columns.
                                blankCount++;
                                if (blankCount > 3)
                                {
                                    //中断读取    
                                    DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入空行超过10行");
                                    break;
                                }
                            }

                            dt.Rows.Add(dr);
                            RowCount++;
                        }
                        catch (Exception err)
                        {
                            // Failed rows are logged one by one and gathered into sberrRow. The
                            // throw after the loop turns any of them into a failed import.
                            ErrorCount++;
                            DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入" + string.Format("第{0}行{2}列出错：{1}\r\n", i + 1, err.Message, j));
                            sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                        }

                    }
                    // A row that could not be stored fails the whole import: the catch below logs
                    // the rows and clears the header object, which the caller reports.
                    if (ErrorCount > 0) throw new Exception(sberrRow.ToString());
                }
            }
            catch (Exception ex)
            {
                // Logs the failure under the self-operated template texts and clears spl. The
                // partly filled table is still returned to the caller.
                StoreManBLL.ErrorLogBLL.setErrorLog("111", "百货自营数据模板导入失败！", "111", "百货自营数据模板导入失败", "111", StoreMan.FirstLoadLst.IpAddress + "  -------" + sberrRow.ToString(), ex.Message.ToString(), "2", "0");
                DataHelper.LogHelper.WriteLog(typeof(string), "数据导入失败，原因：" + ex.Message.ToString());
                spl = null;
            }
            return dt;
        }
        /// <summary>
        /// Imports the supermarket template sheet into a DataTable and fills ModCSImp from row 0.
        /// Only the sheet name, the header cells and the model type differ from ReadBHZYExcel.
        /// </summary>
        public DataTable ReadCSExcel(string FileName, int startRow, string ExcelName, List<NpoiDataType> ColumnDataType, ref StoreModel.ModCSImp spl)
        {
            // Counts rows that fail, for the check after the loop. A single failed row makes the
            // whole import fail.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            DataTable dt = new DataTable();
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            try
            {
                using (FileStream fs
                    = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    // The sheet name must exactly match the one the ModCSImp export creates.
                    // Otherwise sheet is null and the import fails in the outer catch.
                    ISheet sheet = workbook.GetSheet("超市单品联营自营");

                    // Without a given type list, every column type is inferred from the cells of
                    // row startRow - 1. A sample text cell that DateTime.TryParse accepts makes
                    // its column DateTime, and later rows that hold plain text in that column then
                    // fail.
                    if (ColumnDataType.Count <= 0)
                    {
                        IRow firstrow = sheet.GetRow(startRow - 1);

                        ColumnDataType = new List<NpoiDataType>();
                        for (int j = 0; j < firstrow.LastCellNum; j++)
                        {
                            ICell hs = firstrow.GetCell(j);
                            ColumnDataType.Add(GetCellDataType(hs));
                        }
                    }
                    for (int c = 0; c < ColumnDataType.Count; c++)
                    {
                        Type type = GetDataTableType(ColumnDataType[c]);
                        dt.Columns.Add("c" + c, type);
                    }


                    #region 列表头
                    // Header positions 1, 3, 5, 7, 9, 11, 13 and 15 match the ModCSImp export,
                    // which writes each value in the cell right after its label.
                    IRow firstRow = sheet.GetRow(0);
                    if (firstRow != null)
                    {
                        spl = new StoreModel.ModCSImp();
                        spl.ID = Guid.NewGuid().ToString();//主单据号
                        spl.CreateData = DateTime.Now.ToString("yyyy-MM-dd HH:mm");//创建日期


                        Type typestr = GetDataTableType(NpoiDataType.String);

                        spl.SupplierCode = GetCellData(NpoiDataType.String, firstRow, 1).ToString().Trim();//供应商编码
                        spl.SupplierName = GetCellData(NpoiDataType.String, firstRow, 3).ToString();//供应商名称
                        spl.OfferNumber = GetCellData(NpoiDataType.String, firstRow, 5).ToString();//要约号
                        spl.CounterCode = GetCellData(NpoiDataType.String, firstRow, 7).ToString().Trim();//专柜编号
                        spl.ModeOperation = GetCellData(NpoiDataType.String, firstRow, 9).ToString().Trim();//经营方式
                        spl.ManageCateGory = GetCellData(NpoiDataType.String, firstRow, 11).ToString().Trim();//品牌专柜
                        // EntryNumber at 15 and ProcurementPersonnelNumber at 13 are read in a
                        // different order from the sheet, but the cell positions follow the
                        // export.
                        spl.EntryNumber = GetCellData(NpoiDataType.String, firstRow, 15).ToString().Trim();//录入人员编号
                        spl.ProcurementPersonnelNumber = GetCellData(NpoiDataType.String, firstRow, 13).ToString().Trim();//采购人员编号
                        spl.ExcelName = ExcelName;
                        spl.CreateUser = StoreMan.FirstLoadLst.LoginUser;
                    }
                    #endregion

                    // One counter for the whole sheet. With a limit of 3, the fourth blank row
                    // found anywhere after startRow stops the reading.
                    int blankCount = 0;
                    for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                    {

                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        int j = 0;
                        try
                        {
                            dr = dt.NewRow();
                            for (j = 0; j < ColumnDataType.Count; j++)
                            {
                                // A cell missing from the row does not throw here, because
                                // GetCellData turns it into an empty string, which a string column
                                // accepts.
                                dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                            }
                            //空行判断
                            if (dr["c1"].ToString().Equals("") && dr["c2"].ToString().Equals("")
                                && dr["c7"].ToString().Equals("") && dr["c12"].ToString().Equals("")
                                && dr["c19"].ToString().Equals(""))
                            {
                                blankCount++;
                                if (blankCount > 3)
                                {
                                    //中断读取    
                                    DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入空行超过10行");
                                    break;
                                }
                            }

                            dt.Rows.Add(dr);
                            RowCount++;
                        }
                        catch (Exception err)
                        {
                            // The catch lets the loop go on, so every broken row is listed before
                            // the method gives up.
                            ErrorCount++;
                            DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入" + string.Format("第{0}行{2}列出错：{1}\r\n", i + 1, err.Message, j));
                            sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                        }

                    }
                    // A row that could not be stored fails the whole import: the catch below logs
                    // the rows and clears the header object, which the caller reports.
                    if (ErrorCount > 0) throw new Exception(sberrRow.ToString());
                }
            }
            catch (Exception ex)
            {
                // Writes one error-log entry per failed import, carrying the client IP and the
                // collected row messages. When the failure came from the row check, ex.Message
                // holds the same list.
                StoreManBLL.ErrorLogBLL.setErrorLog("111", "超市数据模板导入失败！", "111", "超市数据模板导入失败", "111", StoreMan.FirstLoadLst.IpAddress + "  -------" + sberrRow.ToString(), ex.Message.ToString(), "2", "0");
                DataHelper.LogHelper.WriteLog(typeof(string), "数据导入失败，原因：" + ex.Message.ToString());
                spl = null;
            }
            return dt;
        }
        /// <summary>
        /// 单条变价
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="startRow"></param>
        /// <param name="ExcelName"></param>
        /// <param name="ColumnDataType"></param>
        /// <param name="spl"></param>
        /// <returns></returns>
        public DataTable ReadPriceExcel(string FileName, int startRow, string ExcelName, List<NpoiDataType> ColumnDataType, ref StoreModel.pushPriceImp spl)
        {
            // Reads the single price-change sheet. A three-row header on rows 1 to 3 goes into
            // pushPriceImp, and the item rows go into a DataTable, with the same error handling as
            // the other model imports.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            DataTable dt = new DataTable();
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            try
            {
                using (FileStream fs
                    = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    // The sheet is looked up by exact name, and a workbook without it fails in the
                    // outer catch.
                    ISheet sheet = workbook.GetSheet("商品批量变价");

                    // Types are inferred from the first data row only when the caller passes an
                    // empty list.
                    if (ColumnDataType.Count <= 0)
                    {
                        IRow firstrow = sheet.GetRow(startRow - 1);

                        ColumnDataType = new List<NpoiDataType>();
                        for (int j = 0; j < firstrow.LastCellNum; j++)
                        {
                            ICell hs = firstrow.GetCell(j);
                            ColumnDataType.Add(GetCellDataType(hs));
                        }
                    }
                    for (int c = 0; c < ColumnDataType.Count; c++)
                    {
                        Type type = GetDataTableType(ColumnDataType[c]);
                        dt.Columns.Add("c" + c, type);
                    }


                    #region 列表头
                    // Unlike the product imports, the header starts at row 1 and leaves row 0
                    // alone. Its values sit at cells 2, 6 and 8.
                    IRow firstRow = sheet.GetRow(1);
                    if (firstRow != null)
                    {
                        // spl is only created here, and the writes from rows 2 and 3 below go into
                        // it. If row 1 is missing and the caller passed null, those writes throw,
                        // and the outer catch reports the import as failed.
                        spl = new StoreModel.pushPriceImp();
                        // action_date records the time of the import. It is not a value read from
                        // the sheet.
                        spl.action_date = DateTime.Now.ToString("yyyy-MM-dd HH:mm");//创建日期


                        Type typestr = GetDataTableType(NpoiDataType.String);

                        spl.changecode = GetCellData(NpoiDataType.String, firstRow, 2).ToString().Trim();//变价单号码
                        spl.applicationNumber = GetCellData(NpoiDataType.String, firstRow, 6).ToString().Trim();//申报单号
                        spl.procurementPersonnelNumber = GetCellData(NpoiDataType.String, firstRow, 8).ToString();//采购人员编号
                        
                    }

                    // Row 2 carries the store and the validity range. bdate and edate are
                    // requested as text, so a cell formatted as a date comes back through the
                    // numeric fallback as the text of its serial number.
                    NPOI.SS.UserModel.IRow firstRow1 = sheet.GetRow(2);

                    if (firstRow1 != null)
                    {
                        spl.storecode = GetCellData(NpoiDataType.String, firstRow1, 2).ToString();//门店
                        spl.bdate = GetCellData(NpoiDataType.String, firstRow1, 6).ToString().Trim();//生效始日
                        spl.edate = GetCellData(NpoiDataType.String, firstRow1, 8).ToString().Trim();//生效止日
                    }
                    // The same variable is reused for row 3, which holds the reason for the price
                    // change.
                    firstRow1 = sheet.GetRow(3);

                    if (firstRow1 != null)
                    {
                        spl.salepricereason = GetCellData(NpoiDataType.String, firstRow1, 2).ToString().Trim();//变价原因
                        // action_persion is only filled when row 3 exists. It comes from the
                        // login, not from the sheet.
                        spl.action_persion = FirstLoadLst.LoginUser;//登录帐号
                    }
                    #endregion

                    int blankCount = 0;
                    for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                    {

                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        int j = 0;
                        try
                        {
                            dr = dt.NewRow();
                            for (j = 0; j < ColumnDataType.Count; j++)
                            {
                                dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                            }
                            //空行判断
                            if (dr["c1"].ToString().Equals("") && dr["c2"].ToString().Equals("")
                                && dr["c7"].ToString().Equals(""))
                            {
                                // Here a row is blank when c1, c2 and c7 are all empty, so at
                                // least 8 typed columns are needed for the check. The fourth such
                                // row ends the read.
                                blankCount++;
                                if (blankCount > 3)
                                {
                                    //中断读取    
                                    DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入空行超过10行");
                                    break;
                                }
                            }

                            dt.Rows.Add(dr);
                            RowCount++;
                        }
                        catch (Exception err)
                        {
                            // Logged with its 1-based row number and the column index that failed,
                            // then added to the message of the exception thrown after the loop.
                            ErrorCount++;
                            DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入" + string.Format("第{0}行{2}列出错：{1}\r\n", i + 1, err.Message, j));
                            sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                        }

                    }
                    // A row that could not be stored fails the whole import: the catch below logs
                    // the rows and clears the header object, which the caller reports.
                    if (ErrorCount > 0) throw new Exception(sberrRow.ToString());
                }
            }
            catch (Exception ex)
            {
                // On failure, the row list and client IP go to the error log under the single
                // price-change texts, and spl is set to null for the caller to check.
                StoreManBLL.ErrorLogBLL.setErrorLog("111", "单条变价数据模板导入失败！", "111", "单条变价数据模板导入失败", "111", StoreMan.FirstLoadLst.IpAddress + "  -------" + sberrRow.ToString(), ex.Message.ToString(), "2", "0");
                DataHelper.LogHelper.WriteLog(typeof(string), "数据导入失败，原因：" + ex.Message.ToString());
                spl = null;
            }
            return dt;
        }
        /// <summary>
        /// 批量变价
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="startRow"></param>
        /// <param name="ExcelName"></param>
        /// <param name="ColumnDataType"></param>
        /// <param name="spl"></param>
        /// <returns></returns>
        public DataTable ReadBatchPriceExcel(string FileName, int startRow, string ExcelName, List<NpoiDataType> ColumnDataType, ref StoreModel.pushBatchPriceImp spl)
        {
            // Batch price-change import. It works like ReadPriceExcel, but its header spans rows 1
            // to 4 and also carries the change type and value.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            DataTable dt = new DataTable();
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            try
            {
                using (FileStream fs
                    = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    // The sheet is looked up by exact name. If it is missing, sheet is null and
                    // the import fails in the outer catch.
                    ISheet sheet = workbook.GetSheet("批量变价");

                    if (ColumnDataType.Count <= 0)
                    {
                        IRow firstrow = sheet.GetRow(startRow - 1);

                        ColumnDataType = new List<NpoiDataType>();
                        for (int j = 0; j < firstrow.LastCellNum; j++)
                        {
                            ICell hs = firstrow.GetCell(j);
                            ColumnDataType.Add(GetCellDataType(hs));
                        }
                    }
                    for (int c = 0; c < ColumnDataType.Count; c++)
                    {
                        Type type = GetDataTableType(ColumnDataType[c]);
                        dt.Columns.Add("c" + c, type);
                    }


                    #region 列表头
                    // Row 1 holds the change number, the application number and the purchaser at
                    // cells 2, 4 and 6. spl is created here and reused by the header rows below.
                    IRow firstRow = sheet.GetRow(1);
                    if (firstRow != null)
                    {
                        spl = new StoreModel.pushBatchPriceImp();
                        spl.ACTION_DATE = DateTime.Now.ToString("yyyy-MM-dd HH:mm");//创建日期


                        Type typestr = GetDataTableType(NpoiDataType.String);

                        spl.changecode = GetCellData(NpoiDataType.String, firstRow, 2).ToString().Trim();//变价单号码
                        spl.applicationNumber = GetCellData(NpoiDataType.String, firstRow, 4).ToString().Trim();//申报单号
                        spl.procurementPersonnelNumber = GetCellData(NpoiDataType.String, firstRow, 6).ToString();//采购人员编号

                    }

                    // Row 2 carries the store at cell 2 and the validity range at cells 4 and 6,
                    // one cell closer together than in the single-change sheet.
                    NPOI.SS.UserModel.IRow firstRow1 = sheet.GetRow(2);

                    if (firstRow1 != null)
                    {
                        spl.storecode = GetCellData(NpoiDataType.String, firstRow1, 2).ToString();//门店
                        spl.bdate = GetCellData(NpoiDataType.String, firstRow1, 4).ToString().Trim();//生效始日
                        spl.edate = GetCellData(NpoiDataType.String, firstRow1, 6).ToString().Trim();//生效止日
                    }
                    // Row 3 carries the price change type and its value at cells 2 and 4. Both are
                    // kept as trimmed text.
                    firstRow1 = sheet.GetRow(3);
                    if (firstRow1 != null)
                    {
                        spl.salepricetype = GetCellData(NpoiDataType.String, firstRow1, 2).ToString().Trim();//变价类型
                        spl.salepricevalue = GetCellData(NpoiDataType.String, firstRow1, 4).ToString().Trim();//价格百分比

                    }
                    // Row 4 holds the reason. The operator is taken from the login only when this
                    // row exists.
                    firstRow1 = sheet.GetRow(4);
                    if (firstRow1 != null)
                    {
                        spl.salepricereason = GetCellData(NpoiDataType.String, firstRow1, 2).ToString().Trim();//变价原因
                        spl.ACTION_PERSION = FirstLoadLst.LoginUser;//登录帐号
                    }
                    #endregion

                    int blankCount = 0;
                    for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                    {

                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        int j = 0;
                        try
                        {
                            dr = dt.NewRow();
                            for (j = 0; j < ColumnDataType.Count; j++)
                            {
                                dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                            }
                            //空行判断
                            if (dr["c1"].ToString().Equals("") && dr["c2"].ToString().Equals("")
                                && dr["c3"].ToString().Equals("")) 
                            {
                                // Blank rows are those with c1, c2 and c3 all empty, so this sheet
                                // needs only four typed columns for the check.
                                blankCount++;
                                if (blankCount > 3)
                                {
                                    //中断读取    
                                    DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入空行超过10行");
                                    break;
                                }
                            }

                            dt.Rows.Add(dr);
                            RowCount++;
                        }
                        catch (Exception err)
                        {
                            // ErrorCount only grows here. The per-row text in sberrRow becomes the
                            // message of the exception thrown after the loop.
                            ErrorCount++;
                            DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入" + string.Format("第{0}行{2}列出错：{1}\r\n", i + 1, err.Message, j));
                            sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                        }

                    }
                    // A row that could not be stored fails the whole import: the catch below logs
                    // the rows and clears the header object, which the caller reports.
                    if (ErrorCount > 0) throw new Exception(sberrRow.ToString());
                }
            }
            catch (Exception ex)
            {
                // The failure path for the batch template. The returned table may still hold rows
                // read before the error, and spl is null.
                StoreManBLL.ErrorLogBLL.setErrorLog("111", "批量变价数据模板导入失败！", "111", "批量变价数据模板导入失败", "111", StoreMan.FirstLoadLst.IpAddress + "  -------" + sberrRow.ToString(), ex.Message.ToString(), "2", "0");
                DataHelper.LogHelper.WriteLog(typeof(string), "数据导入失败，原因：" + ex.Message.ToString());
                spl = null;
            }
            return dt;
        }
        /// <summary>
        /// Stock import. It reads the sheet named 库存导入, the layout written by both
        /// ExportEasyToSTOCK overloads, into a ModInventory header and a DataTable of stock lines,
        /// nulling modInve on any failure.
        /// </summary>
        public DataTable ReadExcelStock(string FileName, int startRow, string ExcelName, List<NpoiDataType> ColumnDataType, ref StoreModel.ModInventory modInve)
        {
            // Counts failed rows. Any count above zero throws after the loop and turns the import
            // into a failure.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;

            DataTable dt = new DataTable("dt");

            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            try
            {
                using (FileStream fs
                    = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    // Found by name. Both ExportEasyToSTOCK overloads give their sheet this name.
                    ISheet sheet = workbook.GetSheet("库存导入");


                    #region 添加数据结构
                    // There is no type inference here, so the caller's list fixes the columns. An
                    // empty list gives a table with no columns, and every row then fails at the
                    // blank check.
                    for (int c = 0; c < ColumnDataType.Count; c++)
                    {
                        Type type = GetDataTableType(ColumnDataType[c]);
                        dt.Columns.Add("c" + c, type);
                    }
                    // The header values sit at the odd cells 1 to 9, right after the labels that
                    // the stock export writes at the even cells.
                    IRow firstRow = sheet.GetRow(0);
                    #endregion
                    if (firstRow != null)
                    {
                        // InventoryCode is a new GUID for each import, not a value from the sheet.
                        modInve = new StoreModel.ModInventory();
                        modInve.InventoryCode = Guid.NewGuid().ToString();//主单据号
                        modInve.supplierCode = GetCellData(NpoiDataType.String, firstRow, 1).ToString();//供应商编码
                        modInve.supplierName = GetCellData(NpoiDataType.String, firstRow, 3).ToString();//供应商名称
                        modInve.StoreCode = GetCellData(NpoiDataType.String, firstRow, 5).ToString();//店仓编码
                        modInve.counterCode = GetCellData(NpoiDataType.String, firstRow, 7).ToString();//专柜编码
                        // IsAmount keeps the raw text of cell 9 without trimming.
                        modInve.IsAmount = GetCellData(NpoiDataType.String, firstRow, 9).ToString();//是否全量
                        modInve.CreateUser = StoreMan.FirstLoadLst.LoginUser;
                        modInve.CreateDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                    }

                    int blankCount = 0;
                    for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                    {

                        IRow row = sheet.GetRow(i);
                        if (row == null)
                        {
                            continue;
                        }
                        try
                        {
                            dr = dt.NewRow();
                            // Only the first Count - 1 columns are read from the sheet. The last
                            // column stays DBNull in every row.
                            for (int j = 0; j < ColumnDataType.Count - 1; j++)
                            {
                                dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                            }
                            //空行判断
                            if ( dr["c1"].ToString().Equals("") && dr["c2"].ToString().Equals("")
                                && dr["c3"].ToString().Equals("") && dr["c4"].ToString().Equals(""))
                            {
                                // A row is blank when c1 to c4 are all empty. The fourth blank row
                                // counted over the sheet stops the read, and the three before it
                                // stay in the table.
                                blankCount++;
                                if (blankCount > 3)
                                {
                                    //中断读取    
                                    DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入空行超过10行");
                                    break;
                                }
                            }
                            
                            dt.Rows.Add(dr);
                            RowCount++;
                        }
                        catch (Exception err)
                        {
                            // This catch only collects the message. Unlike the other model
                            // imports, it writes no log line per row.
                            ErrorCount++;
                            sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                        }

                    }
                    // A row that could not be stored fails the whole import: the catch below logs
                    // the rows and clears the header object, which the caller reports.
                    if (ErrorCount > 0) throw new Exception(sberrRow.ToString());
                }
            }
            catch (Exception ex)
            {
                // All failures are logged once with the collected rows, and modInve is set to
                // null. The table built so far is still returned.
                StoreManBLL.ErrorLogBLL.setErrorLog("111", "库存数据模板导入失败！", "111", "库存数据模板导入失败", "111", StoreMan.FirstLoadLst.IpAddress + "  -------" + sberrRow.ToString(), ex.Message.ToString(), "2", "0");
                DataHelper.LogHelper.WriteLog(typeof(string), "数据导入失败，原因：" + ex.Message.ToString());
                modInve = null;
            }
            return dt;
        }
        /// <summary>
        /// 百货联营数据模板导出
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="lstImpInfo"></param>
        /// <param name="modBhlyImp"></param>
        /// <returns></returns>
        public bool ExportEasyTo_List(string strFileName, List<StoreModel.ModBHLYImpInfo> lstImpInfo, StoreModel.ModBHLYImp modBhlyImp)
        {
            // Builds the department-store joint-operation template: header values in row 0, column
            // captions in row 1 and one item per row from row 2. It then writes the workbook to
            // strFileName.
            try
            {
                IWorkbook workbook = null;

                // The format follows the file name. Any name containing .xlsx gets an XSSF
                // workbook and every other name an HSSF one, and because this is Contains, a name
                // such as a.xlsx.bak also gets XSSF.
                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }

                // ReadBHLYExcel reads the first sheet, so this name is not looked up when the file
                // is imported again.
                ISheet sheet = workbook.CreateSheet("百货单品联营");
                IRow dataRow = sheet.CreateRow(0);
                // One style object belonging to this workbook is shared by every styled cell
                // written below.
                ICellStyle DateColumn = workbook.CreateCellStyle();

                DateColumn.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;

                DateColumn.BottomBorderColor = 8;

                DateColumn.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;


                // Merges cells 0 and 1 of row 0 (A1:B1), so the label spans two cells and the
                // supplier code lands in cell 2, where ReadBHLYExcel reads it.
                SetCellRangeAddress(sheet, 0, 0, 0, 1);
                dataRow.CreateCell(0).SetCellValue("供应商代码");
                dataRow.CreateCell(2).SetCellValue(modBhlyImp.SupplierCode);
                dataRow.CreateCell(3).SetCellValue("供应商名称：");
                // Cells 4 and 5 are merged for the supplier name. The value is written into the
                // first cell of the merged range, cell 4.
                SetCellRangeAddress(sheet, 0, 0, 4, 5);
                dataRow.CreateCell(4).SetCellValue(modBhlyImp.SupplierName);
                dataRow.CreateCell(6).SetCellValue("专柜号：");
                dataRow.CreateCell(7).SetCellValue(modBhlyImp.CounterCode);
                dataRow.CreateCell(8).SetCellValue("经营方式：");
                dataRow.CreateCell(9).SetCellValue(modBhlyImp.ModeOperation);                
                dataRow.CreateCell(10).SetCellValue("采购人员编号：");
                dataRow.CreateCell(11).SetCellValue(modBhlyImp.ProcurementPersonnelNumber);
                // The entry-person label spans cells 12 and 13, which leaves its value at cell 14
                // as the import expects.
                SetCellRangeAddress(sheet, 0, 0, 12, 13);
                dataRow.CreateCell(12).SetCellValue("录入人员编号：");
                dataRow.CreateCell(14).SetCellValue(modBhlyImp.EntryNumber);
                // Styles only the cells that were created in row 0. Positions that were never
                // created, such as cell 1 or cell 5, get no style.
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = DateColumn;

                }

                //操作手册，第二行
                dataRow = sheet.CreateRow(1);
                
                // Row 1 carries the captions. Cell 0 heads the status column, which is filled from
                // stateName in each item row.
                dataRow.CreateCell(0).SetCellValue("说明列："); 
                dataRow.CreateCell(1).SetCellValue("专柜商品编码");
                dataRow.CreateCell(2).SetCellValue("扣率码");
                dataRow.CreateCell(3).SetCellValue("品牌编码");
                dataRow.CreateCell(4).SetCellValue("品牌名称");
                dataRow.CreateCell(5).SetCellValue("自编商品条码/国标条码");
                dataRow.CreateCell(6).SetCellValue("款号");
                dataRow.CreateCell(7).SetCellValue("货号");
                dataRow.CreateCell(8).SetCellValue("商品名称");
                dataRow.CreateCell(9).SetCellValue("商品简称");
                dataRow.CreateCell(10).SetCellValue("单位");
                dataRow.CreateCell(11).SetCellValue("色系");
                dataRow.CreateCell(12).SetCellValue("色码");
                dataRow.CreateCell(13).SetCellValue("颜色描述");
                dataRow.CreateCell(14).SetCellValue("折扣底限（0-1，两位小数，1表示不打折）");
                dataRow.CreateCell(15).SetCellValue("产地");
                dataRow.CreateCell(16).SetCellValue("一级工业分类");
                dataRow.CreateCell(17).SetCellValue("二级工业分类");
                dataRow.CreateCell(18).SetCellValue("三级工业分类");
                dataRow.CreateCell(19).SetCellValue("末级工业分类");
                dataRow.CreateCell(20).SetCellValue("末级工业分类代码");
                dataRow.CreateCell(21).SetCellValue("末级统计分类代码");
                dataRow.CreateCell(22).SetCellValue("尺码/规格");
                dataRow.CreateCell(23).SetCellValue("年份");
                dataRow.CreateCell(24).SetCellValue("季节");
                dataRow.CreateCell(25).SetCellValue("适用人群");
                dataRow.CreateCell(26).SetCellValue("吊牌价");
                dataRow.CreateCell(27).SetCellValue("库存");
                dataRow.CreateCell(28).SetCellValue("备注");
                dataRow.CreateCell(29).SetCellValue("要约号");
                dataRow.CreateCell(30).SetCellValue("品牌专柜(管理分类编码)");


                // Row 1 gets the same bordered style as the header.
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = DateColumn;

                }
                // i starts at 1, so lstImpInfo[i - 1] is item i and its sheet row is i + 1. The
                // first item therefore lands at index 2, directly below the captions, and an empty
                // list writes only the two header rows.
                for (int i = 1; i <= lstImpInfo.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 1);


                    StoreModel.ModBHLYImpInfo ModBHLYImpInfo = lstImpInfo[i - 1];

                   
                    // Cell 0 carries the item's status text, and the 30 item fields follow in
                    // cells 1 to 30 in caption order.
                    dataRow.CreateCell(0).SetCellValue(ModBHLYImpInfo.stateName);
                    dataRow.CreateCell(1).SetCellValue(ModBHLYImpInfo.productCodes);//专柜商品编码                   
                    dataRow.CreateCell(2).SetCellValue(ModBHLYImpInfo.erpProductCode);//扣率码
                    dataRow.CreateCell(3).SetCellValue(ModBHLYImpInfo.brandCode);//品牌编码                   
                    dataRow.CreateCell(4).SetCellValue(ModBHLYImpInfo.brandName);//品牌名称
                    dataRow.CreateCell(5).SetCellValue(ModBHLYImpInfo.SUPPLIERBARCODE);//自编商品条码/国标条码
                    dataRow.CreateCell(6).SetCellValue(ModBHLYImpInfo.productNum);//款号
                    dataRow.CreateCell(7).SetCellValue(ModBHLYImpInfo.modelNum);//货号
                    dataRow.CreateCell(8).SetCellValue(ModBHLYImpInfo.productName);//商品名称
                    dataRow.CreateCell(9).SetCellValue(ModBHLYImpInfo.productAbbr);//商品简称
                    dataRow.CreateCell(10).SetCellValue(ModBHLYImpInfo.unitCode);//单位 
                    dataRow.CreateCell(11).SetCellValue(ModBHLYImpInfo.proColor);//色系                    
                    dataRow.CreateCell(12).SetCellValue(ModBHLYImpInfo.colorCode);//色码    
                    dataRow.CreateCell(13).SetCellValue(ModBHLYImpInfo.colorName);//颜色描述                    
                    // SetCellValue picks its overload from each field's declared type, so numeric
                    // fields become numeric cells and strings become text cells.
                    dataRow.CreateCell(14).SetCellValue(ModBHLYImpInfo.discountLimit);//折扣底限（0-1，两位小数，1表示不打折）                  
                    dataRow.CreateCell(15).SetCellValue(ModBHLYImpInfo.placeOfOrigin);//产地
                    dataRow.CreateCell(16).SetCellValue(ModBHLYImpInfo.OneClass);//一级工业分类                                    
                    dataRow.CreateCell(17).SetCellValue(ModBHLYImpInfo.TwoClass);//二级工业分类
                    dataRow.CreateCell(18).SetCellValue(ModBHLYImpInfo.ThreeClass);//三级工业分类
                    dataRow.CreateCell(19).SetCellValue(ModBHLYImpInfo.prodCategoryName);//末级工业分类名称                   
                    dataRow.CreateCell(20).SetCellValue(ModBHLYImpInfo.prodCategoryCode);//末级工业分类代码
                    dataRow.CreateCell(21).SetCellValue(ModBHLYImpInfo.finalClassiFicationCode);//末级统计分类代码
                    dataRow.CreateCell(22).SetCellValue(ModBHLYImpInfo.sizeCode);//尺码/规格
                    dataRow.CreateCell(23).SetCellValue(ModBHLYImpInfo.yearToMarket);//年份
                    dataRow.CreateCell(24).SetCellValue(ModBHLYImpInfo.seasonName);//季节
                    dataRow.CreateCell(25).SetCellValue(ModBHLYImpInfo.crowdUser);//适用人群
                    dataRow.CreateCell(26).SetCellValue(ModBHLYImpInfo.marketPrice);//吊牌价
                    dataRow.CreateCell(27).SetCellValue(ModBHLYImpInfo.inventory);//库存
                    dataRow.CreateCell(28).SetCellValue(ModBHLYImpInfo.remarks); //备注
                    dataRow.CreateCell(29).SetCellValue(ModBHLYImpInfo.offerNumber);//要约号
                    dataRow.CreateCell(30).SetCellValue(ModBHLYImpInfo.manageCateGory);//品牌专柜(管理分类编码)
                    for (int j = 0; j < dataRow.Cells.Count; j++)
                    {

                        dataRow.Cells[j].CellStyle = DateColumn;

                    }
                }
                // The workbook is written to a FileStream opened with FileMode.Create, which
                // creates the file or truncates an existing one.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (Exception e)
            {
                // Any exception, from a null model or list to a file that cannot be opened, is
                // logged with the client IP and becomes a false return.
                StoreManBLL.ErrorLogBLL.setErrorLog("110", "百货联营数据模板导出失败！", "110", "百货联营数据模板导出失败", "110", StoreMan.FirstLoadLst.IpAddress + "  -------" + e.Message.ToString(), e.Message.ToString(), "2", "0");
                return false;
            }
        }

        /// <summary>
        /// Writes the department-store self-operated template for ModBHZYImp data, laid out so that
        /// ReadBHZYExcel can read the header and items back.
        /// </summary>
        public bool ExportEasyTo_List(string strFileName, List<StoreModel.ModBHZYImpInfo> lstImpInfo, StoreModel.ModBHZYImp modBhzyImp)
        {
            // Layout: label/value pairs in row 0, 32 captions after the status cell in row 1, an
            // empty row 2 and the items from row 3.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }

                // ReadBHZYExcel looks this sheet up by this exact name with GetSheet, so the two
                // names have to stay the same.
                ISheet sheet = workbook.CreateSheet("百货单品自营");
                IRow dataRow = sheet.CreateRow(0);
                ICellStyle DateColumn = workbook.CreateCellStyle();

                DateColumn.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;

                DateColumn.BottomBorderColor = 8;

                DateColumn.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;



                // Each label sits just left of its value. The value positions 1, 3, 6, 8, 10, 12,
                // 14 and 21 are exactly the cells the import reads.
                dataRow.CreateCell(0).SetCellValue("供应商代码");
                dataRow.CreateCell(1).SetCellValue(modBhzyImp.SupplierCode);
                dataRow.CreateCell(2).SetCellValue("供应商名称：");
                // The supplier name spans cells 3 and 4, so the offer-number label starts at cell
                // 5.
                SetCellRangeAddress(sheet, 0, 0, 3, 4);
                dataRow.CreateCell(3).SetCellValue(modBhzyImp.SupplierName);
                dataRow.CreateCell(5).SetCellValue("要约号：");
                dataRow.CreateCell(6).SetCellValue(modBhzyImp.OfferNumber);
                dataRow.CreateCell(7).SetCellValue("专柜号：");
                dataRow.CreateCell(8).SetCellValue(modBhzyImp.CounterCode);
                dataRow.CreateCell(9).SetCellValue("经营方式：");
                dataRow.CreateCell(10).SetCellValue(modBhzyImp.ModeOperation);
                dataRow.CreateCell(11).SetCellValue("品牌专柜：");
                dataRow.CreateCell(12).SetCellValue(modBhzyImp.ManageCateGory);
                dataRow.CreateCell(13).SetCellValue("采购人员编号：");
                dataRow.CreateCell(14).SetCellValue(modBhzyImp.ProcurementPersonnelNumber);
                // Cells 15 to 19 are merged and left empty, which pushes the entry-person label
                // and value to cells 20 and 21.
                SetCellRangeAddress(sheet, 0, 0, 15, 19);
                dataRow.CreateCell(20).SetCellValue("录入人员编号：");
                dataRow.CreateCell(21).SetCellValue(modBhzyImp.EntryNumber);
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = DateColumn;

                }

                //操作手册，第二行
                dataRow = sheet.CreateRow(1);
                //第二行
                dataRow.CreateCell(0).SetCellValue("需要列：");
                // Captions in cells 1 to 32 line up with the fields written for each item below.
                // Cell 0 is the status column.
                dataRow.CreateCell(1).SetCellValue("品牌编码");
                dataRow.CreateCell(2).SetCellValue("品牌名称");
                dataRow.CreateCell(3).SetCellValue("自编商品条码/国标条码");
                dataRow.CreateCell(4).SetCellValue("款号");
                dataRow.CreateCell(5).SetCellValue("货号");
                dataRow.CreateCell(6).SetCellValue("商品名称");
                dataRow.CreateCell(7).SetCellValue("商品简称");
                dataRow.CreateCell(8).SetCellValue("单位");
                dataRow.CreateCell(9).SetCellValue("色系");
                dataRow.CreateCell(10).SetCellValue("色码");
                dataRow.CreateCell(11).SetCellValue("颜色描述");
                dataRow.CreateCell(12).SetCellValue("进项税");
                dataRow.CreateCell(13).SetCellValue("销项税");
                dataRow.CreateCell(14).SetCellValue("消费税");
                dataRow.CreateCell(15).SetCellValue("扣率/进价");
                dataRow.CreateCell(16).SetCellValue("扣率/含税进价");
                dataRow.CreateCell(17).SetCellValue("折扣底限（0-1，两位小数，1表示不打折）");
                dataRow.CreateCell(18).SetCellValue("产地");
                dataRow.CreateCell(19).SetCellValue("加工类型");
                dataRow.CreateCell(20).SetCellValue("一级工业分类");
                dataRow.CreateCell(21).SetCellValue("二级工业分类");
                dataRow.CreateCell(22).SetCellValue("三级工业分类");
                dataRow.CreateCell(23).SetCellValue("末级工业分类");
                dataRow.CreateCell(24).SetCellValue("末级工业分类代码");
                dataRow.CreateCell(25).SetCellValue("末级统计分类代码");
                dataRow.CreateCell(26).SetCellValue("尺码/规格");
                dataRow.CreateCell(27).SetCellValue("年份");
                dataRow.CreateCell(28).SetCellValue("季节");
                dataRow.CreateCell(29).SetCellValue("适用人群");
                dataRow.CreateCell(30).SetCellValue("吊牌价");
                dataRow.CreateCell(31).SetCellValue("ＥＲＰ商品编码");
                dataRow.CreateCell(32).SetCellValue("备注");

                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = DateColumn;

                }
                // Item i goes to sheet row i + 2, so the first item is at index 3 and row index 2
                // stays empty between the captions and the data.
                for (int i = 1; i <= lstImpInfo.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 2);
                    StoreModel.ModBHZYImpInfo ModBHZYImp = lstImpInfo[i - 1];

                    // stateName fills cell 0, the column headed 需要列： in row 1.
                    dataRow.CreateCell(0).SetCellValue(ModBHZYImp.stateName);
                    dataRow.CreateCell(1).SetCellValue(ModBHZYImp.brandCode);//品牌编码
                    dataRow.CreateCell(2).SetCellValue(ModBHZYImp.brandName);//品牌名称
                    dataRow.CreateCell(3).SetCellValue(ModBHZYImp.SUPPLIERBARCODE);//自编商品条码/国标条码
                    dataRow.CreateCell(4).SetCellValue(ModBHZYImp.productNum);//款号
                    dataRow.CreateCell(5).SetCellValue(ModBHZYImp.modelNum);//货号
                    dataRow.CreateCell(6).SetCellValue(ModBHZYImp.productName);//商品名称
                    dataRow.CreateCell(7).SetCellValue(ModBHZYImp.productAbbr);//商品简称
                    dataRow.CreateCell(8).SetCellValue(ModBHZYImp.unitCode);//单位 
                    dataRow.CreateCell(9).SetCellValue(ModBHZYImp.proColor);//色系                    
                    dataRow.CreateCell(10).SetCellValue(ModBHZYImp.colorCode);//色码   
                    dataRow.CreateCell(11).SetCellValue(ModBHZYImp.colorName);//颜色描述                   
                    dataRow.CreateCell(12).SetCellValue(ModBHZYImp.inputTax);//进项税
                    dataRow.CreateCell(13).SetCellValue(ModBHZYImp.outputTax);//销项税
                    dataRow.CreateCell(14).SetCellValue(ModBHZYImp.consumptionTax);//消费税                    
                    dataRow.CreateCell(15).SetCellValue(ModBHZYImp.rate_price);//扣率/进价
                    dataRow.CreateCell(16).SetCellValue(ModBHZYImp.purchasePrice_taxRebate);//扣率/含税进价
                    dataRow.CreateCell(17).SetCellValue(ModBHZYImp.discountLimit);//折扣底限（0-1，两位小数，1表示不打折）                    
                    dataRow.CreateCell(18).SetCellValue(ModBHZYImp.placeOfOrigin);//产地
                    dataRow.CreateCell(19).SetCellValue(ModBHZYImp.processingType);//加工类型
                    dataRow.CreateCell(20).SetCellValue(ModBHZYImp.OneClass);//一级工业分类
                    dataRow.CreateCell(21).SetCellValue(ModBHZYImp.TwoClass);//二级工业分类
                    dataRow.CreateCell(22).SetCellValue(ModBHZYImp.ThreeClass);//三级工业分类
                    dataRow.CreateCell(23).SetCellValue(ModBHZYImp.prodCategoryName);//末级工业分类名称                   
                    dataRow.CreateCell(24).SetCellValue(ModBHZYImp.prodCategoryCode);//末级工业分类代码
                    dataRow.CreateCell(25).SetCellValue(ModBHZYImp.finalClassiFicationCode);//末级统计分类代码
                    dataRow.CreateCell(26).SetCellValue(ModBHZYImp.sizeCode);//尺码/规格
                    dataRow.CreateCell(27).SetCellValue(ModBHZYImp.yearToMarket);//年份
                    dataRow.CreateCell(28).SetCellValue(ModBHZYImp.season); //季节
                    dataRow.CreateCell(29).SetCellValue(ModBHZYImp.crowdUser);//适用人群
                    dataRow.CreateCell(30).SetCellValue(ModBHZYImp.marketPrice);//吊牌价
                    // The ERP product code goes into cell 31, just before the remarks.
                    dataRow.CreateCell(31).SetCellValue(ModBHZYImp.productCode);//ＥＲＰ商品编码
                    dataRow.CreateCell(32).SetCellValue(ModBHZYImp.remarks); //备注

                    for (int j = 0; j < dataRow.Cells.Count; j++)
                    {

                        dataRow.Cells[j].CellStyle = DateColumn;

                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (Exception e)
            {

                // Logged under the self-operated export texts with the client IP. The caller only
                // sees false.
                StoreManBLL.ErrorLogBLL.setErrorLog("110", "百货自营数据模板导出失败！", "110", "百货自营数据模板导出失败", "110", StoreMan.FirstLoadLst.IpAddress + "  -------" + e.Message.ToString(), e.Message.ToString(), "2", "0");
                return false;
            }
        }
        /// <summary>
        /// Writes the supermarket template for ModCSImp data in the layout ReadCSExcel reads.
        /// </summary>
        public bool ExportEasyTo_List(string strFileName, List<StoreModel.ModCSImpInfo> lstImpInfo, StoreModel.ModCSImp modCsImp)
        {
            // Header row of alternating labels and values in cells 0 to 15 with no merged cells,
            // captions in row 1, an empty row 2 and the items from row 3.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }

                // Must be the same name that ReadCSExcel passes to GetSheet.
                ISheet sheet = workbook.CreateSheet("超市单品联营自营");
                IRow dataRow = sheet.CreateRow(0);
                ICellStyle DateColumn = workbook.CreateCellStyle();

                DateColumn.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;

                DateColumn.BottomBorderColor = 8;

                DateColumn.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;

                DateColumn.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;


                // With no merges, the labels take the even cells and the values the odd cells 1 to
                // 15, which are the cells ReadCSExcel reads.
                dataRow.CreateCell(0).SetCellValue("供应商代码");
                dataRow.CreateCell(1).SetCellValue(modCsImp.SupplierCode);
                dataRow.CreateCell(2).SetCellValue("供应商名称：");
                dataRow.CreateCell(3).SetCellValue(modCsImp.SupplierName);
                dataRow.CreateCell(4).SetCellValue("要约号：");
                dataRow.CreateCell(5).SetCellValue(modCsImp.OfferNumber);
                dataRow.CreateCell(6).SetCellValue("专柜号：");
                dataRow.CreateCell(7).SetCellValue(modCsImp.CounterCode);
                dataRow.CreateCell(8).SetCellValue("经营方式：");
                dataRow.CreateCell(9).SetCellValue(modCsImp.ModeOperation);
                dataRow.CreateCell(10).SetCellValue("品牌专柜：");
                dataRow.CreateCell(11).SetCellValue(modCsImp.ManageCateGory);
                dataRow.CreateCell(12).SetCellValue("采购人员编号：");
                dataRow.CreateCell(13).SetCellValue(modCsImp.ProcurementPersonnelNumber);
                dataRow.CreateCell(14).SetCellValue("录入人员编号：");
                dataRow.CreateCell(15).SetCellValue(modCsImp.EntryNumber);
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = DateColumn;

                }

                //操作手册，第二行
                dataRow = sheet.CreateRow(1);
                //第二行
                dataRow.CreateCell(0).SetCellValue("需要列：");
                // The captions differ from the department-store templates: main attribute,
                // registered trade name, features and country of origin appear instead of style
                // and item numbers.
                dataRow.CreateCell(1).SetCellValue("品牌编码");
                dataRow.CreateCell(2).SetCellValue("品牌名称");
                dataRow.CreateCell(3).SetCellValue("自编商品条码/国标条码");
                dataRow.CreateCell(4).SetCellValue("主属性");
                dataRow.CreateCell(5).SetCellValue("商品注册商标名");
                dataRow.CreateCell(6).SetCellValue("商品简称");
                dataRow.CreateCell(7).SetCellValue("单位");
                dataRow.CreateCell(8).SetCellValue("色系");
                dataRow.CreateCell(9).SetCellValue("颜色");
                dataRow.CreateCell(10).SetCellValue("特性");
                dataRow.CreateCell(11).SetCellValue("尺码/规格");
                dataRow.CreateCell(12).SetCellValue("进项税");
                dataRow.CreateCell(13).SetCellValue("销项税");
                dataRow.CreateCell(14).SetCellValue("消费税");
                dataRow.CreateCell(15).SetCellValue("扣率/进价");
                dataRow.CreateCell(16).SetCellValue("扣率/含税进价");
                dataRow.CreateCell(17).SetCellValue("折扣底限（0-1，两位小数，1表示不打折）");
                dataRow.CreateCell(18).SetCellValue("产地");
                dataRow.CreateCell(19).SetCellValue("加工类型");
                dataRow.CreateCell(20).SetCellValue("一级工业分类");
                dataRow.CreateCell(21).SetCellValue("二级工业分类");
                dataRow.CreateCell(22).SetCellValue("三级工业分类");
                dataRow.CreateCell(23).SetCellValue("末级工业分类");
                dataRow.CreateCell(24).SetCellValue("末级工业分类代码");
                dataRow.CreateCell(25).SetCellValue("末级统计分类代码");
                dataRow.CreateCell(26).SetCellValue("年份");
                dataRow.CreateCell(27).SetCellValue("季节");
                dataRow.CreateCell(28).SetCellValue("原产地");
                dataRow.CreateCell(29).SetCellValue("适用人群");
                dataRow.CreateCell(30).SetCellValue("吊牌价");
                dataRow.CreateCell(31).SetCellValue("ＥＲＰ商品编码");
                dataRow.CreateCell(32).SetCellValue("备注");

                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = DateColumn;

                }
                // As in the self-operated export, the first item is at row index 3 and row 2 stays
                // empty.
                for (int i = 1; i <= lstImpInfo.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 2);


                    StoreModel.ModCSImpInfo ModCSImp = lstImpInfo[i - 1];

                    dataRow.CreateCell(0).SetCellValue(ModCSImp.stateName);
                    dataRow.CreateCell(1).SetCellValue(ModCSImp.brandCode);//品牌编码
                    dataRow.CreateCell(2).SetCellValue(ModCSImp.brandName);//品牌名称
                    dataRow.CreateCell(3).SetCellValue(ModCSImp.SUPPLIERBARCODE);//自编商品条码/国标条码
                    dataRow.CreateCell(4).SetCellValue(ModCSImp.mainAttribute);//主属性
                    dataRow.CreateCell(5).SetCellValue(ModCSImp.registeredTradeName);//商品注册商标名
                    dataRow.CreateCell(6).SetCellValue(ModCSImp.productAbbr);//商品简称
                    dataRow.CreateCell(7).SetCellValue(ModCSImp.unitCode);//单位 
                    dataRow.CreateCell(8).SetCellValue(ModCSImp.proColor);//色系                    
                    dataRow.CreateCell(9).SetCellValue(ModCSImp.colorCode);//颜色   
                    dataRow.CreateCell(10).SetCellValue(ModCSImp.features);//特性                       
                    dataRow.CreateCell(11).SetCellValue(ModCSImp.sizeCode);//尺码/规格
                    dataRow.CreateCell(12).SetCellValue(ModCSImp.inputTax);//进项税
                    dataRow.CreateCell(13).SetCellValue(ModCSImp.outputTax);//销项税
                    dataRow.CreateCell(14).SetCellValue(ModCSImp.consumptionTax);//消费税           
                    dataRow.CreateCell(15).SetCellValue(ModCSImp.rate_price);//扣率/进价
                    dataRow.CreateCell(16).SetCellValue(ModCSImp.purchasePrice_taxRebate);//扣率/含税进价
                    dataRow.CreateCell(17).SetCellValue(ModCSImp.discountLimit);//折扣底限（0-1，两位小数，1表示不打折）                    
                    dataRow.CreateCell(18).SetCellValue(ModCSImp.placeOfOrigin);//产地
                    dataRow.CreateCell(19).SetCellValue(ModCSImp.processingType);//加工类型
                    dataRow.CreateCell(20).SetCellValue(ModCSImp.OneClass);//一级工业分类
                    dataRow.CreateCell(21).SetCellValue(ModCSImp.TwoClass);//二级工业分类
                    dataRow.CreateCell(22).SetCellValue(ModCSImp.ThreeClass);//三级工业分类
                    dataRow.CreateCell(23).SetCellValue(ModCSImp.prodCategoryName);//末级工业分类名称                   
                    dataRow.CreateCell(24).SetCellValue(ModCSImp.prodCategoryCode);//末级工业分类代码
                    dataRow.CreateCell(25).SetCellValue(ModCSImp.finalClassiFicationCode);//末级统计分类代码
                    dataRow.CreateCell(26).SetCellValue(ModCSImp.yearToMarket);//年份
                    dataRow.CreateCell(27).SetCellValue(ModCSImp.season); //季节
                    dataRow.CreateCell(28).SetCellValue(ModCSImp.countryOfOrigin);//原产地
                    dataRow.CreateCell(29).SetCellValue(ModCSImp.crowdUser);//适用人群
                    dataRow.CreateCell(30).SetCellValue(ModCSImp.marketPrice);//吊牌价
                    dataRow.CreateCell(31).SetCellValue(ModCSImp.productCode);//ＥＲＰ商品编码
                    dataRow.CreateCell(32).SetCellValue(ModCSImp.remarks); //备注
                    for (int j = 0; j < dataRow.Cells.Count; j++)
                    {

                        dataRow.Cells[j].CellStyle = DateColumn;

                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (Exception e)
            {
                // The failure is logged with the client IP and the message, and reported to the
                // caller as false.
                StoreManBLL.ErrorLogBLL.setErrorLog("110", "超市数据模板导出失败！", "110", "超市数据模板导出失败", "110", StoreMan.FirstLoadLst.IpAddress + "  -------" + e.Message.ToString(), e.Message.ToString(), "2", "0");
                return false;
            }
        }
        /// <summary>
        /// 读取Excel到DataSet(竖排)
        /// 
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="startRow">起始行号</param>
        /// <param name="ColumnDataType">列的类型,如不给则为String型</param>
        /// <returns></returns>
        public DataSet ReadExcelVerticalStock(string FileName, int startRow, string ExcelName, params NpoiDataType[] ColumnDataType)
        {
            // Reads the first sheet into a DataSet of two tables: dt for the data rows and dt1 for
            // one row of header values. There is no outer catch, so file, sheet and header errors
            // reach the caller as exceptions.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            DataSet ds = new DataSet("ds");

            DataTable dt = new DataTable("dt");
            DataTable dt1 = new DataTable("dt1");

            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            using (FileStream fs
                = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                IWorkbook workbook = WorkbookFactory.Create(fs);
                ISheet sheet = workbook.GetSheetAt(0);

                // The params array is empty when the caller passes no types. They are then
                // inferred from row startRow - 1, and the array is replaced with one entry per
                // cell position in that row.
                if (ColumnDataType.Length <= 0)
                {
                    IRow firstrow = sheet.GetRow(startRow - 1);

                    ColumnDataType = new NpoiDataType[firstrow.LastCellNum];
                    for (int j = 0; j < firstrow.LastCellNum; j++)
                    {
                        ICell hs = firstrow.GetCell(j);
                        ColumnDataType[j] = GetCellDataType(hs);
                    }
                }

                #region 添加数据结构
                for (int c = 0; c < ColumnDataType.Length; c++)
                {
                    Type type = GetDataTableType(ColumnDataType[c]);
                    dt.Columns.Add("c" + c, type);
                }
                // dt1's five string columns are only added when row 0 exists. Without row 0, dt1
                // has neither columns nor rows.
                IRow firstRow = sheet.GetRow(0);
                if (firstRow != null)
                {
                    Type typestr = GetDataTableType(NpoiDataType.String);
                    dt1.Columns.Add("1", typestr);
                    dt1.Columns.Add("2", typestr);
                    dt1.Columns.Add("3", typestr);
                    dt1.Columns.Add("4", typestr);
                    dt1.Columns.Add("5", typestr);
                }
                #endregion
                if (firstRow != null)
                {
                    dr = dt1.NewRow();

                    // Header values come from the odd cells 1, 3, 5, 7 and 9 of row 0, each right
                    // after its label.
                    dr["1"] = GetCellData(NpoiDataType.String, firstRow, 1);//类型
                    dr["2"] = GetCellData(NpoiDataType.String, firstRow, 3);//供应商编码
                    dr["3"] = GetCellData(NpoiDataType.String, firstRow, 5);//供应商名称
                    dr["4"] = GetCellData(NpoiDataType.String, firstRow, 7);//核销截至日期 
                    dr["5"] = GetCellData(NpoiDataType.String, firstRow, 9);//登账截至日期
                    dt1.Rows.Add(dr);

                }

                // There is no blank-row handling here: every non-null row from startRow - 1 to
                // LastRowNum is added.
                for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                {

                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    try
                    {
                        dr = dt.NewRow();
                        // All but the last column are filled, and the last one stays DBNull.
                        for (int j = 0; j < ColumnDataType.Length - 1; j++)
                        {
                            dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                        }
                        dt.Rows.Add(dr);
                        RowCount++;
                    }
                    catch (Exception err)
                    {
                        ErrorCount++;
                        sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                    }

                }
                // dt is added first, so it is Tables[0] in the returned set and dt1 is Tables[1].
                ds.Tables.Add(dt);
                ds.Tables.Add(dt1);
            }
            // Row errors raise an exception only when no data row was read at all. If at least one
            // row was added, the failed rows are dropped and their messages discarded.
            if (ds.Tables[0].Rows.Count == 0 && sberrRow.ToString() != "")
            {
                throw new Exception(sberrRow.ToString());
            }
            return ds;
        }

        /// <summary>
        /// 读取Excel到DataSet(横排)
        /// 
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="startRow">起始行号</param>
        /// <returns></returns>
        public DataSet ReadExcelHorizontalStock(string FileName, int startRow, string ExcelName)
        {
            // Reads the first sheet of a horizontal stock layout into three tables: dt for item
            // rows, dt1 for one header row, and dt2 for rows copied only from column 7 onward.
            // Like the vertical reader it has no outer catch.
            int ErrorCount = 0;//出错行数初始化
            int RowCount = 0;
            DataSet ds = new DataSet("ds");

            DataTable dt = new DataTable("dt");
            DataTable dt1 = new DataTable("dt1");
            DataTable dt2 = new DataTable("dt2");
            

            DataRow dr, dr1;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            using (FileStream fs
                = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                IWorkbook workbook = WorkbookFactory.Create(fs);
                ISheet sheet = workbook.GetSheetAt(0);//获取第一个工作簿

                // The row at startRow - 1 decides the column count, and every column is typed as
                // string whatever its cells hold. If that row is missing, this line throws to the
                // caller.
                IRow firstrow = sheet.GetRow(startRow - 1);

                NpoiDataType[] ColumnDataType = new NpoiDataType[firstrow.LastCellNum];
                for (int j = 0; j < firstrow.LastCellNum; j++)
                {
                    ColumnDataType[j] = NpoiDataType.String;
                }

                #region 添加数据结构
                // dt gets every column from c0 to cN, while dt2 only gets c7 onward. A dt2 column
                // therefore has the same name as the matching dt column.
                for (int c = 0; c < ColumnDataType.Length; c++)
                {
                    Type type = GetDataTableType(ColumnDataType[c]);
                    dt.Columns.Add("c" + c, type);
                    if (c > 6)
                    {
                        dt2.Columns.Add("c" + c, type);
                    }
                }
                IRow firstRow = sheet.GetRow(0);
                if (firstRow != null)
                {
                    // The header row is created before dt1's columns are added. Its five values
                    // come from cells 2, 4, 6, 9 and 13 of row 0.
                    dr = dt1.NewRow();
                    Type typestr = GetDataTableType(NpoiDataType.String);
                    dt1.Columns.Add("1", typestr);
                    dt1.Columns.Add("2", typestr);
                    dt1.Columns.Add("3", typestr);
                    dt1.Columns.Add("4", typestr);
                    dt1.Columns.Add("5", typestr);

                    dr["1"] = GetCellData(NpoiDataType.String, firstRow, 2);
                    dr["2"] = GetCellData(NpoiDataType.String, firstRow, 4);
                    dr["3"] = GetCellData(NpoiDataType.String, firstRow, 6);
                    dr["4"] = GetCellData(NpoiDataType.String, firstRow, 9);
                    dr["5"] = GetCellData(NpoiDataType.String, firstRow, 13);
                    dt1.Rows.Add(dr);
                    
                }
                #endregion

                for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                {

                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    try
                    {
                        dr = dt.NewRow();
                        dr1 = dt2.NewRow();
                        // && binds tighter than ||. A row goes to dt2 when it has fewer cells than
                        // the column count minus one and an empty first cell, or when its index is
                        // 1 or 2 whatever it holds. For example, with startRow 2 the loop starts
                        // at index 1: indexes 1 and 2 go to dt2, and a full row at index 3 goes to
                        // dt.
                        if (row.Cells.Count < ColumnDataType.Count() - 1 && row.Cells[0].ToString() == "" || i == 1 || i == 2)
                        {
                            // Columns 7 to Length - 2 are copied as text, so the last column stays
                            // DBNull in dt2.
                            for (int j = 7; j < ColumnDataType.Length - 1; j++)
                            {
                                dr1["c" + j] = GetCellData(NpoiDataType.String, row, j);
                            }
                            dt2.Rows.Add(dr1);
                        }
                        else
                        {
                            #region 获取数据
                            // Column c0 gets a new GUID instead of the cell value, which gives
                            // each item row its own key. The other columns come straight from the
                            // sheet.
                            for (int j = 0; j < ColumnDataType.Length; j++)
                            {
                                if (j == 0)
                                {
                                    dr["c" + j] = Guid.NewGuid().ToString();
                                }
                                else
                                {
                                    dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                                }
                            }
                            dt.Rows.Add(dr);
                            #endregion
                        }
                        // RowCount counts the rows sent to either table.
                        RowCount++;
                    }
                    catch (Exception err)
                    {
                        ErrorCount++;
                        sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                    }

                }
                ds.Tables.Add(dt);
                ds.Tables.Add(dt1);
                ds.Tables.Add(dt2);
            }
            // Tables[0] is dt, so the exception is raised only when no item row was read and some
            // row failed.
            if (ds.Tables[0].Rows.Count == 0 && sberrRow.ToString() != "")
            {
                throw new Exception(sberrRow.ToString());
            }
            return ds;

        }


        #endregion


        /// <summary>
        /// 读取Excel
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="ColumnDataType">列的类型,如不给则为String型</param>
        /// <returns></returns>
        public DataTable ReadZenmeDexStockExcel(string FileName, List<NpoiDataType> ColumnDataType)
        {
            // Reads the first sheet into a DataTable with one column per given type. There is no
            // header handling: failed rows are logged and left out, and nothing is thrown for
            // them.
            DataTable dt = new DataTable("dt");
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            using (FileStream fs
                = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                IWorkbook workbook = WorkbookFactory.Create(fs);
                ISheet sheet = workbook.GetSheetAt(0);

                #region 添加数据结构
                for (int c = 0; c < ColumnDataType.Count; c++)
                {
                    Type type = GetDataTableType(ColumnDataType[c]);
                    dt.Columns.Add("c" + c, type);
                }
                IRow firstRow = sheet.GetRow(0);
                #endregion
                // startRow is fixed here, so the top rows, including any caption row, are read as
                // data like the rest.
                int startRow = 0;
                for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                {

                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    // j lives outside the try so that the log line can name the column that
                    // failed.
                    int j = 0;
                    try
                    {
                        dr = dt.NewRow();
                        for (j = 0; j < ColumnDataType.Count; j++)
                        {
                            dr["c" + j] = GetCellData(ColumnDataType[j], row, j);
                        }
                        dt.Rows.Add(dr);
                    }
                    catch (Exception err)
                    {
                        // The row is only logged. It is dropped and the loop goes on.
                        DataHelper.LogHelper.WriteLog(typeof(string), "主数据导入" + string.Format("第{0}行{2}列出错：{1}\r\n", i + 1, err.Message, j));
                    }
                }

            }
            return dt;
        }

        /// <summary>
        /// Writes any DataTable to an .xls workbook at strFileName, with the column names in row 0
        /// and each row's values as text below. Returns false on any exception and writes no log.
        /// </summary>
        public static bool ExportEasy(DataTable dtSource, string strFileName)
        {
            try
            {
                // Always an HSSF workbook, whatever extension strFileName has.
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet();
                IRow dataRow = sheet.CreateRow(0);
                HSSFCellStyle DateColumn = (HSSFCellStyle)workbook.CreateCellStyle();

                DateColumn.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thick;
                DateColumn.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thick;
                DateColumn.BorderRight = NPOI.SS.UserModel.BorderStyle.Thick;
                DateColumn.BorderTop = NPOI.SS.UserModel.BorderStyle.Thick;

                foreach (DataColumn column in dtSource.Columns)
                {
                    dataRow.CreateCell(column.Ordinal).CellStyle = DateColumn;

                    dataRow.CreateCell(column.Ordinal).SetCellValue(column.ColumnName);
                }

                for (int i = 0; i < (dtSource.Rows.Count); i++)
                {
                    dataRow = sheet.CreateRow(i + 1);

                    for (int j = 0; j < dtSource.Columns.Count; j++)
                    {
                        dataRow.CreateCell(j).CellStyle = DateColumn;

                        // Values are written with ToString(), so numbers and dates become text
                        // cells and DBNull becomes an empty string.
                        dataRow.CreateCell(j).SetCellValue(dtSource.Rows[i][j].ToString());
                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// 库存导出
        /// </summary>
        /// <param name="dtSource"></param>
        /// <param name="strFileName"></param>
        /// <param name="modInv"></param>
        /// <returns></returns>
        public bool ExportEasySTOCK(DataTable dtSource, string strFileName, StoreModel.ModInventory modInv)
        {
            // Builds a 25-column stock template from a DataTable: labels and header values in row
            // 0, captions in row 1, fill-in notes in row 2 and one item per table row from row 3.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }
                ISheet sheet = workbook.CreateSheet();
                IRow dataRow = sheet.CreateRow(0);
                ICell cell = null;
                ICellStyle style = workbook.CreateCellStyle();
                style.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;
                style.BottomBorderColor = 8;
                style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                // Row 0 has three merged ranges: cells 0-1 and 3-5 hold the supplier labels and
                // 20-21 the business-mode label. The matching values land at 2, 6 and 22, right
                // after each range, while the counter label and value at 8 and 9 are not merged.
                SetCellRangeAddress(sheet, 0, 0, 0, 1);
                dataRow.CreateCell(0).SetCellValue("供应商代码：");
                SetCellRangeAddress(sheet, 0, 0, 3, 5);
                dataRow.CreateCell(3).SetCellValue("供应商名称：");
                SetCellRangeAddress(sheet, 0, 0, 20, 21);

                dataRow.CreateCell(8).SetCellValue("专柜编码：");
                dataRow.CreateCell(20).SetCellValue("经营方式：");

                dataRow.CreateCell(2).SetCellValue(modInv.supplierCode);
                dataRow.CreateCell(6).SetCellValue(modInv.supplierName);
                dataRow.CreateCell(9).SetCellValue(modInv.counterCode);
                // The business mode is written as fixed text, not taken from modInv.
                dataRow.CreateCell(22).SetCellValue("联营");

                dataRow = sheet.CreateRow(1);
                dataRow.CreateCell(0).SetCellValue("需要列：");
                dataRow.CreateCell(1).SetCellValue("商品大码");
                dataRow.CreateCell(2).SetCellValue("品牌代码");
                dataRow.CreateCell(3).SetCellValue("品牌名称");
                dataRow.CreateCell(4).SetCellValue("供应商商品编码");
                dataRow.CreateCell(5).SetCellValue("商品条码");
                dataRow.CreateCell(6).SetCellValue("国标条码");
                dataRow.CreateCell(7).SetCellValue("款号");
                dataRow.CreateCell(8).SetCellValue("货号");
                dataRow.CreateCell(9).SetCellValue("商品名称");
                dataRow.CreateCell(10).SetCellValue("商品简称");
                dataRow.CreateCell(11).SetCellValue("单位");
                dataRow.CreateCell(12).SetCellValue("色码");
                dataRow.CreateCell(13).SetCellValue("颜色");
                dataRow.CreateCell(14).SetCellValue("一级工业分类");
                dataRow.CreateCell(15).SetCellValue("二级工业分类");
                dataRow.CreateCell(16).SetCellValue("三级工业分类");
                dataRow.CreateCell(17).SetCellValue("末级分类代码");
                dataRow.CreateCell(18).SetCellValue("末级工业分类");
                dataRow.CreateCell(19).SetCellValue("尺码/规格");
                dataRow.CreateCell(20).SetCellValue("年份");
                dataRow.CreateCell(21).SetCellValue("季节");
                dataRow.CreateCell(22).SetCellValue("吊牌价");
                dataRow.CreateCell(23).SetCellValue("是否管库存");
                dataRow.CreateCell(24).SetCellValue("库存数");
                // Row 1 has exactly 25 cells, 0 to 24, so indexing Cells by j reaches each of
                // them. Row 0 is left unstyled.
                for (int j = 0; j < 25; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }
                //操作手册，第三行
                dataRow = sheet.CreateRow(2);
                dataRow.CreateCell(0).SetCellValue("说明：");
                dataRow.CreateCell(1).SetCellValue("示例ERP系统商品编码，必填");
                dataRow.CreateCell(2).SetCellValue("示例商场系统编号，必填");
                dataRow.CreateCell(3).SetCellValue("按商标注册证上内容填写品牌名称");
                dataRow.CreateCell(4).SetCellValue("供应商系统内部商品编码");
                dataRow.CreateCell(5).SetCellValue("如果有企业内部条码则提供，否则空");
                dataRow.CreateCell(6).SetCellValue("如果商品有国标条码则提供，否则为空");
                dataRow.CreateCell(7).SetCellValue("吊牌或者外包装上的款号，必填");
                dataRow.CreateCell(8).SetCellValue("吊牌或者外包装的货号，一般情况下货号是到款色规的编码，或者货号=款号");
                dataRow.CreateCell(9).SetCellValue("品牌+商品主数据，必填");
                dataRow.CreateCell(10).SetCellValue("有则填，否则空");
                dataRow.CreateCell(11).SetCellValue("库存单位");
                dataRow.CreateCell(12).SetCellValue("吊牌或者外包装上的色码，没有则填无，必填");
                dataRow.CreateCell(13).SetCellValue("（自动生成）");
                dataRow.CreateCell(14).SetCellValue("人工填表： 人工选择；供应商系统导出：无需此列");
                dataRow.CreateCell(15).SetCellValue("人工填表： 人工选择；供应商系统导出：无需此列");
                dataRow.CreateCell(16).SetCellValue("人工填表： 人工选择；供应商系统导出：无需此列");
                dataRow.CreateCell(17).SetCellValue("人工填表： 无 供应商系统导出：批量填写");
                dataRow.CreateCell(18).SetCellValue("人工填表： 无 供应商系统导出：批量填写");
                dataRow.CreateCell(19).SetCellValue("吊牌或者外包装上的尺码/规格，如果没有则填无，必填");
                dataRow.CreateCell(20).SetCellValue("上市年份，必填");
                dataRow.CreateCell(21).SetCellValue("春、夏、秋、冬、春夏、春秋、秋冬、四季，必填");
                dataRow.CreateCell(22).SetCellValue("必填");
                dataRow.CreateCell(23).SetCellValue("是、否，必填");
                dataRow.CreateCell(24).SetCellValue("按实际来货数填写，如果没有则空");
                for (int j = 0; j < 25; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                // Item i uses table row i - 1 and sheet row i + 2, so the first item sits at index
                // 3, below the notes.
                for (int i = 1; i <= dtSource.Rows.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 2);
                    cell = dataRow.CreateCell(0);
                    cell.CellStyle = style;
                    dataRow.Cells[0] = cell;

                    int forIndex = 1;
                    // The body runs once for each source column after the first. The first pass
                    // creates 25 empty styled cells, and every pass writes the same named fields
                    // into them. The table therefore needs at least two columns for any field to
                    // be written.
                    for (int j = 1; j < dtSource.Columns.Count; j++)
                    {
                        if (forIndex == 1)
                        {
                            for (int k = 0; k < 25; k++)
                            {
                                dataRow.CreateCell(k);
                                cell = dataRow.CreateCell(k);
                                cell.CellStyle = style;
                                cell.SetCellValue("");
                                dataRow.Cells[k] = cell;
                            }
                        }
                        forIndex++;
                        cell = dataRow.CreateCell(2);
                        cell.CellStyle = style;
                        // Fields are read by column name. A table without brandCode, brandName,
                        // supplierIntProdCode, productNum, colorCode, colorName, sizeName,
                        // marketPrice or Inventory throws, and the method returns false.
                        cell.SetCellValue(dtSource.Rows[i - 1]["brandCode"].ToString());
                        dataRow.Cells[2] = cell;

                        cell = dataRow.CreateCell(3);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["brandName"].ToString());
                        dataRow.Cells[3] = cell;

                        cell = dataRow.CreateCell(4);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["supplierIntProdCode"].ToString());
                        dataRow.Cells[4] = cell;

                        cell = dataRow.CreateCell(7);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["productNum"].ToString());
                        dataRow.Cells[7] = cell;

                        cell = dataRow.CreateCell(12);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["colorCode"].ToString());
                        dataRow.Cells[12] = cell;

                        cell = dataRow.CreateCell(13);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["colorName"].ToString());
                        dataRow.Cells[13] = cell;

                        cell = dataRow.CreateCell(19);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["sizeName"].ToString());
                        dataRow.Cells[19] = cell;

                        cell = dataRow.CreateCell(22);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["marketPrice"].ToString());
                        dataRow.Cells[22] = cell;

                        cell = dataRow.CreateCell(24);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["Inventory"].ToString());
                        dataRow.Cells[24] = cell;

                    }

                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }


        /// <summary>
        /// 库存导出2
        /// </summary>
        /// <param name="dtSource"></param>
        /// <param name="strFileName"></param>
        /// <param name="modInv"></param>
        /// <returns></returns>
        public bool ExportEasyToSTOCK(DataTable dtSource, string strFileName, StoreModel.ModInventory modInv)
        {
            // Builds the nine-column stock template on a sheet named 库存导入: five label/value pairs
            // in row 0, captions in row 1, notes in row 2 and the items from row 3.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }
                // ReadExcelStock looks up this exact sheet name.
                ISheet sheet = workbook.CreateSheet("库存导入");
                IRow dataRow = sheet.CreateRow(0);
                ICell cell = null;
                ICellStyle style = workbook.CreateCellStyle();
                style.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;
                style.BottomBorderColor = 8;
                style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                // Labels go at even cells and values at odd cells 1 to 9, which are the positions
                // ReadExcelStock reads into ModInventory.
                dataRow.CreateCell(0).SetCellValue("供应商代码：必填");
                dataRow.CreateCell(2).SetCellValue("供应商名称：");
                dataRow.CreateCell(4).SetCellValue("门店：必填");
                dataRow.CreateCell(6).SetCellValue("专柜编码：必填");
                dataRow.CreateCell(8).SetCellValue("是否全量：必填");

                dataRow.CreateCell(1).SetCellValue(modInv.supplierCode);
                dataRow.CreateCell(3).SetCellValue(modInv.supplierName);
                dataRow.CreateCell(5).SetCellValue(modInv.StoreCode);
                dataRow.CreateCell(7).SetCellValue(modInv.counterCode);
                dataRow.CreateCell(9).SetCellValue(modInv.IsAmount);
                // Row 0 has exactly ten cells, 0 to 9, and all of them are styled.
                for (int j = 0; j < 10; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                //操作手册，第二行
                dataRow = sheet.CreateRow(1);
                //第二行
                dataRow.CreateCell(0).SetCellValue("需要列：");
                dataRow.CreateCell(1).SetCellValue("品牌代码");
                dataRow.CreateCell(2).SetCellValue("品牌名称");
                dataRow.CreateCell(3).SetCellValue("供应商内部商品编码");
                dataRow.CreateCell(4).SetCellValue("款号");
                dataRow.CreateCell(5).SetCellValue("色码");
                dataRow.CreateCell(6).SetCellValue("吊牌价");
                dataRow.CreateCell(7).SetCellValue("尺码/规格");
                dataRow.CreateCell(8).SetCellValue("库存数");
                for (int j = 0; j < 9; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                //操作手册，第3行
                dataRow = sheet.CreateRow(2);
                //第三行
                dataRow.CreateCell(0).SetCellValue("说明：");
                dataRow.CreateCell(1).SetCellValue("品牌编码，必填");
                dataRow.CreateCell(2).SetCellValue("示例商场品牌名称");
                dataRow.CreateCell(3).SetCellValue("供应商系统内部商品编码");
                dataRow.CreateCell(4).SetCellValue("吊牌或者外包装上的款号 必填");
                dataRow.CreateCell(5).SetCellValue("吊牌或者外包装上的颜色或者色码       必填 字典校验");
                dataRow.CreateCell(6).SetCellValue("吊牌上价格");
                dataRow.CreateCell(7).SetCellValue("吊牌或者外包装上的尺码/规格  必填 字典校验");
                dataRow.CreateCell(8).SetCellValue("必填");
                for (int j = 0; j < 9; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }
                // Same fill pattern as ExportEasySTOCK: nine empty styled cells are created first,
                // then the named fields are written into cells 1 to 8, once for each source column
                // after the first.
                for (int i = 1; i <= dtSource.Rows.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 2);
                    cell = dataRow.CreateCell(0);
                    cell.CellStyle = style;
                    dataRow.Cells[0] = cell;

                    int forIndex = 1;
                    for (int j = 1; j < dtSource.Columns.Count; j++)
                    {
                        if (forIndex == 1)
                        {
                            for (int k = 0; k < 9; k++)
                            {
                                dataRow.CreateCell(k);
                                cell = dataRow.CreateCell(k);
                                cell.CellStyle = style;
                                cell.SetCellValue("");
                                dataRow.Cells[k] = cell;
                            }
                        }
                        forIndex++;
                        cell = dataRow.CreateCell(1);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["brandCode"].ToString());
                        dataRow.Cells[1] = cell;

                        cell = dataRow.CreateCell(2);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["brandName"].ToString());
                        dataRow.Cells[2] = cell;

                        cell = dataRow.CreateCell(3);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["supplierIntProdCode"].ToString());
                        dataRow.Cells[3] = cell;

                        cell = dataRow.CreateCell(4);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["productNum"].ToString());
                        dataRow.Cells[4] = cell;

                        cell = dataRow.CreateCell(5);
                        cell.CellStyle = style;
                        // Column 5 is captioned 色码 but takes the table's colorName field.
                        cell.SetCellValue(dtSource.Rows[i - 1]["colorName"].ToString());
                        dataRow.Cells[5] = cell;

                        cell = dataRow.CreateCell(6);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["marketPrice"].ToString());
                        dataRow.Cells[6] = cell;

                        cell = dataRow.CreateCell(7);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["sizeName"].ToString());
                        dataRow.Cells[7] = cell;

                        cell = dataRow.CreateCell(8);
                        cell.CellStyle = style;
                        cell.SetCellValue(dtSource.Rows[i - 1]["Inventory"].ToString());
                        dataRow.Cells[8] = cell;

                    }

                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// 库存模板导出3
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="modInv"></param>
        /// <param name="lstModInvInfo"></param>
        /// <returns></returns>
        public bool ExportEasyToSTOCK(string strFileName, StoreModel.ModInventory modInv, List<StoreModel.ModInventoryInfo> lstModInvInfo)
        {
            // List-based stock template with ten columns, adding the counter product code in cell
            // 3. The header row and sheet name are the same as in the DataTable overload, so
            // ReadExcelStock reads it the same way.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }
                ISheet sheet = workbook.CreateSheet("库存导入");
                IRow dataRow = sheet.CreateRow(0);
                ICellStyle style = workbook.CreateCellStyle();
                style.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;
                style.BottomBorderColor = 8;
                style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataRow.CreateCell(0).SetCellValue("供应商代码：必填");
                dataRow.CreateCell(2).SetCellValue("供应商名称：");
                dataRow.CreateCell(4).SetCellValue("门店：必填");
                dataRow.CreateCell(6).SetCellValue("专柜编码：必填");
                dataRow.CreateCell(8).SetCellValue("是否全量：必填");

                dataRow.CreateCell(1).SetCellValue(modInv.supplierCode);
                dataRow.CreateCell(3).SetCellValue(modInv.supplierName);
                dataRow.CreateCell(5).SetCellValue(modInv.StoreCode);
                dataRow.CreateCell(7).SetCellValue(modInv.counterCode);
                dataRow.CreateCell(9).SetCellValue(modInv.IsAmount);
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                //操作手册，第二行
                dataRow = sheet.CreateRow(1);
                //第二行
                dataRow.CreateCell(0).SetCellValue("需要列：");
                dataRow.CreateCell(1).SetCellValue("品牌代码");
                dataRow.CreateCell(2).SetCellValue("品牌名称");
                dataRow.CreateCell(3).SetCellValue("专柜商品编码");
                dataRow.CreateCell(4).SetCellValue("供应商内部商品编码");
                dataRow.CreateCell(5).SetCellValue("款号");
                dataRow.CreateCell(6).SetCellValue("色码");
                dataRow.CreateCell(7).SetCellValue("吊牌价");
                dataRow.CreateCell(8).SetCellValue("尺码/规格");
                dataRow.CreateCell(9).SetCellValue("库存数");
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                //操作手册，第三行
                dataRow = sheet.CreateRow(2);
                dataRow.CreateCell(0).SetCellValue("说明：");
                dataRow.CreateCell(1).SetCellValue("品牌编码");
                dataRow.CreateCell(2).SetCellValue("品牌名称");
                dataRow.CreateCell(3).SetCellValue("专柜商品编码-必填");
                dataRow.CreateCell(4).SetCellValue("供应商系统内部商品编码");
                dataRow.CreateCell(5).SetCellValue("吊牌或者外包装上的款号");
                dataRow.CreateCell(6).SetCellValue("吊牌或者外包装上的颜色或者色码");
                dataRow.CreateCell(7).SetCellValue("吊牌价");
                dataRow.CreateCell(8).SetCellValue("尺码/规格 ");
                dataRow.CreateCell(9).SetCellValue("库存数-必填");
                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                // Each ModInventoryInfo becomes sheet row i + 2. Cell 0 gets empty text so that
                // every item row has ten styled cells.
                for (int i = 1; i <= lstModInvInfo.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 2);

                    StoreModel.ModInventoryInfo modInve = lstModInvInfo[i - 1];

                    dataRow.CreateCell(0).SetCellValue("");
                    dataRow.CreateCell(1).SetCellValue(modInve.brandCode);
                    dataRow.CreateCell(2).SetCellValue(modInve.brandName);
                    dataRow.CreateCell(3).SetCellValue(modInve.ERPproductCode);
                    dataRow.CreateCell(4).SetCellValue(modInve.supplierIntProdCode);
                    dataRow.CreateCell(5).SetCellValue(modInve.productNum);
                    dataRow.CreateCell(6).SetCellValue(modInve.colorCode);
                    // marketPrice and Inventory go through whichever SetCellValue overload fits
                    // their declared types.
                    dataRow.CreateCell(7).SetCellValue(modInve.marketPrice);
                    dataRow.CreateCell(8).SetCellValue(modInve.sizeCode);
                    dataRow.CreateCell(9).SetCellValue(modInve.Inventory);
                    for (int j = 0; j < dataRow.Cells.Count; j++)
                    {
                        dataRow.Cells[j].CellStyle = style;
                    }

                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// pad运行环境配置导出
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="lstPadSet"></param>
        /// <returns></returns>
        public bool ExportEasyToPAD_List(string strFileName, List<StoreModel.ModPad_Set> lstPadSet)
        {
            // Exports the PAD assignment list: eight captions in row 0 and one row per ModPad_Set
            // from row 1, with the state turned into text.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }
                ISheet sheet = workbook.CreateSheet();
                IRow dataRow = sheet.CreateRow(0);
                ICellStyle style = workbook.CreateCellStyle();
                style.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;
                style.BottomBorderColor = 8;
                style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataRow.CreateCell(0).SetCellValue("登录名称");
                dataRow.CreateCell(1).SetCellValue("姓名");
                dataRow.CreateCell(2).SetCellValue("PAD IP 地址");
                dataRow.CreateCell(3).SetCellValue("PAD MAC 地址");
                dataRow.CreateCell(4).SetCellValue("供应商名称");
                dataRow.CreateCell(5).SetCellValue("品牌名称");
                dataRow.CreateCell(6).SetCellValue("公司名称");
                dataRow.CreateCell(7).SetCellValue("PAD领用状态");

                for (int j = 0; j < dataRow.Cells.Count; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }
                for (int i = 1; i <= lstPadSet.Count; i++)
                {
                    // Item i goes to row i, directly below the captions.
                    dataRow = sheet.CreateRow(i);
                    StoreModel.ModPad_Set modPad = lstPadSet[i - 1];

                    dataRow.CreateCell(0).SetCellValue(modPad.userCode);
                    dataRow.CreateCell(1).SetCellValue(modPad.userName);
                    dataRow.CreateCell(2).SetCellValue(modPad.padIpAddress);
                    dataRow.CreateCell(3).SetCellValue(modPad.padMacAddress);
                    dataRow.CreateCell(4).SetCellValue(modPad.supplierName);
                    dataRow.CreateCell(5).SetCellValue(modPad.brandName);
                    dataRow.CreateCell(6).SetCellValue(modPad.companyName);
                    // isState "1" is written as 未领用 and any other value as 已领用. A null isState
                    // throws, and the method returns false.
                    if (modPad.isState.Equals("1"))
                    {
                        dataRow.CreateCell(7).SetCellValue("未领用");
                    }
                    else
                    {
                        dataRow.CreateCell(7).SetCellValue("已领用");
                    }


                    for (int j = 0; j < dataRow.Cells.Count; j++)
                    {

                        dataRow.Cells[j].CellStyle = style;

                    }
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }





        /// <summary>
        /// 商品主数据导出
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="listProduct"></param>
        /// <returns></returns>
        public bool ExportEasyZenmeDexDateExport(string strFileName, List<StoreModel.ModProduct> listProduct)
        {
            // Exports product master data: 15 captions in cells 0 to 14 of row 0 and one row per
            // ModProduct below.
            try
            {
                IWorkbook workbook = null;

                if (strFileName.Contains(".xlsx"))
                {
                    workbook = new NPOI.XSSF.UserModel.XSSFWorkbook();
                }
                else
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
                }
                ISheet sheet = workbook.CreateSheet();
                IRow dataRow = sheet.CreateRow(0);
                ICell cell = null;
                ICellStyle style = workbook.CreateCellStyle();
                style.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;
                style.BottomBorderColor = 8;
                style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
                dataRow.CreateCell(0).SetCellValue("SKU编码");
                dataRow.CreateCell(1).SetCellValue("品牌名称");
                dataRow.CreateCell(2).SetCellValue("供应商商品编码");
                dataRow.CreateCell(3).SetCellValue("款号");
                dataRow.CreateCell(4).SetCellValue("颜色码");
                dataRow.CreateCell(5).SetCellValue("尺码");
                dataRow.CreateCell(6).SetCellValue("商品名称");
                dataRow.CreateCell(7).SetCellValue("原价（市场价）");
                dataRow.CreateCell(8).SetCellValue("现价（售价）");
                dataRow.CreateCell(9).SetCellValue("颜色名称");
                dataRow.CreateCell(10).SetCellValue("供应商代码");
                dataRow.CreateCell(11).SetCellValue("供应商名称");
                dataRow.CreateCell(12).SetCellValue("总库存数");
                dataRow.CreateCell(13).SetCellValue("前台存数");
                dataRow.CreateCell(14).SetCellValue("ERP编码");



                // The loop stops before 14, so caption cell 14 keeps the default style.
                for (int j = 0; j < 14; j++)
                {

                    dataRow.Cells[j].CellStyle = style;

                }

                // Product i goes to row i. Cell 0 is created first and then replaced by the
                // empty-cell pass below.
                for (int i = 1; i <= listProduct.Count; i++)
                {
                    dataRow = sheet.CreateRow(i);
                    cell = dataRow.CreateCell(0);
                    cell.CellStyle = style;
                    dataRow.Cells[0] = cell;

                    int forIndex = 1;
                    // Runs 13 times per product. The first pass creates 15 empty styled cells, and
                    // every pass writes the same 15 fields over them.
                    for (int j = 1; j < 14; j++)
                    {
                        if (forIndex == 1)
                        {
                            for (int k = 0; k < 15; k++)
                            {
                                dataRow.CreateCell(k);
                                cell = dataRow.CreateCell(k);
                                cell.CellStyle = style;
                                cell.SetCellValue("");
                                dataRow.Cells[k] = cell;
                            }
                        }
                        forIndex++;
                        cell = dataRow.CreateCell(0);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].skuCode);
                        dataRow.Cells[0] = cell;

                        cell = dataRow.CreateCell(1);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].brandName);
                        dataRow.Cells[1] = cell;



                        cell = dataRow.CreateCell(2);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].productCode);
                        dataRow.Cells[2] = cell;

                        cell = dataRow.CreateCell(3);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].modelCode);
                        dataRow.Cells[3] = cell;

                        cell = dataRow.CreateCell(4);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].colorCode);
                        dataRow.Cells[4] = cell;

                        cell = dataRow.CreateCell(5);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].sizeCode);
                        dataRow.Cells[5] = cell;

                        cell = dataRow.CreateCell(6);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].productName);
                        dataRow.Cells[6] = cell;

                        cell = dataRow.CreateCell(7);
                        cell.CellStyle = style;
                        // Prices and stock counts use the SetCellValue overload that matches their
                        // declared field types.
                        cell.SetCellValue(listProduct[i - 1].marketPrice);
                        dataRow.Cells[7] = cell;

                        cell = dataRow.CreateCell(8);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].price);
                        dataRow.Cells[8] = cell;

                        cell = dataRow.CreateCell(9);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].colorName);
                        dataRow.Cells[9] = cell;

                        cell = dataRow.CreateCell(10);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].supplierCode);
                        dataRow.Cells[10] = cell;

                        cell = dataRow.CreateCell(11);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].supplierName);
                        dataRow.Cells[11] = cell;

                        cell = dataRow.CreateCell(12);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].Inventory);
                        dataRow.Cells[12] = cell;

                        cell = dataRow.CreateCell(13);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].YdInventory);
                        dataRow.Cells[13] = cell;

                        cell = dataRow.CreateCell(14);
                        cell.CellStyle = style;
                        cell.SetCellValue(listProduct[i - 1].erpProductCode);
                        dataRow.Cells[14] = cell;

                    }

                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }



        /// <summary>
        /// 颜色导出
        /// </summary>
        /// <param name="dtSource"></param>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public bool ExportEasyColor(DataTable dtSource, string strFileName)
        {
            // Writes a two-column colour list, code then name, from the colorCode and colorName
            // columns of dtSource into an HSSF workbook, whatever the file extension.
            try
            {
                HSSFWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet();
                IRow dataRow = sheet.CreateRow(0);
                ICell cell = null;
                ICellStyle style = workbook.CreateCellStyle();
                style.BorderDiagonalLineStyle = NPOI.SS.UserModel.BorderStyle.Thick;
                style.BottomBorderColor = 8;
                style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
                style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;


                //第一行
                dataRow = sheet.CreateRow(0);
                cell = dataRow.CreateCell(0);
                cell.CellStyle = style;
                cell.SetCellValue("颜色编码");
                dataRow.Cells[0] = cell;

                cell = dataRow.CreateCell(1);
                cell.CellStyle = style;
                cell.SetCellValue("颜色名称 ");
                dataRow.Cells[1] = cell;

                // Table row i goes to sheet row i + 1, under the captions. A table without those
                // two column names throws, and the method returns false.
                for (int i = 0; i < dtSource.Rows.Count; i++)
                {
                    dataRow = sheet.CreateRow(i + 1);
                    cell = dataRow.CreateCell(0);
                    cell.CellStyle = style;
                    cell.SetCellValue(dtSource.Rows[i]["colorCode"].ToString());
                    dataRow.Cells[0] = cell;

                    cell = dataRow.CreateCell(1);
                    cell.CellStyle = style;
                    cell.SetCellValue(dtSource.Rows[i]["colorName"].ToString());
                    dataRow.Cells[1] = cell;


                }
                using (MemoryStream ms = new MemoryStream())
                {
                    using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(fs);

                    }

                }
                return true;
            }
            catch (System.Exception e)
            {

                return false;
            }
        }


        /// <summary>
        /// 读取批量变价Excel
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="startRow"></param>
        /// <param name="ColumnDataType">列的类型,如不给则为String型</param>
        /// <returns></returns>
        public DataSet ReadExcelBatchPrice(string FileName, int startRow, string ExcelName, params NpoiDataType[] ColumnDataType)
        {
            // Reads a batch price sheet, the first sheet, into a DataSet: dt with one header row
            // and dt1 with one row per price line. Both use fixed column names rather than c0, c1
            // and so on.
            int ErrorCount = 0;//出错行数初始化
            DataSet ds = new DataSet("ds");
            DataTable dt = new DataTable("dt");
            DataTable dt1 = new DataTable("dt1");
            DataRow dr;
            System.Text.StringBuilder sberrRow = new System.Text.StringBuilder();
            using (FileStream fs
                = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                IWorkbook workbook = WorkbookFactory.Create(fs);
                ISheet sheet = workbook.GetSheetAt(0);

                #region 获取数据

                if (ColumnDataType.Length <= 0)
                {
                    IRow firstrow = sheet.GetRow(startRow - 1);
                    ColumnDataType = new NpoiDataType[firstrow.LastCellNum - 1];
                    ColumnDataType[0] = NpoiDataType.String;
                    ColumnDataType[1] = NpoiDataType.String;
                    ColumnDataType[2] = NpoiDataType.String;
                    ColumnDataType[3] = NpoiDataType.String;
                    ColumnDataType[4] = NpoiDataType.String;
                    ColumnDataType[5] = NpoiDataType.String;
                    ColumnDataType[6] = NpoiDataType.Datetime;
                    ColumnDataType[7] = NpoiDataType.Datetime;
                }

                Type typestr = GetDataTableType(NpoiDataType.String);
                // The header table holds counter and store from row 0 and supplier code and name
                // from row 1, each pair at cells 2 and 5.
                dt.Columns.Add("CounterCode", typestr);
                dt.Columns.Add("StoreCode", typestr);
                dt.Columns.Add("SupplierCode", typestr);
                dt.Columns.Add("SupplierName", typestr);

                IRow firstRow = sheet.GetRow(0);
                IRow second = sheet.GetRow(1);
                if (firstRow != null)
                {
                    dr = dt.NewRow();
                    dr["CounterCode"] = GetCellData(NpoiDataType.String, firstRow, 2);
                    dr["StoreCode"] = GetCellData(NpoiDataType.String, firstRow, 5);
                    // If row 1 is missing, GetCellData catches the failure and returns an empty
                    // string, so the supplier fields stay empty rather than failing the read.
                    dr["SupplierCode"] = GetCellData(NpoiDataType.String, second, 2);
                    dr["SupplierName"] = GetCellData(NpoiDataType.String, second, 5);
                    dt.Rows.Add(dr);
                }

                #endregion
                #region 添加数据结构
                Type type = GetDataTableType(NpoiDataType.String);
                // All eight price-line columns are strings, including the two date columns.
                dt1.Columns.Add("ErpCode", type);
                dt1.Columns.Add("ProductCode", type);
                dt1.Columns.Add("ProductName", type);
                dt1.Columns.Add("CounterCode", type);
                dt1.Columns.Add("OriginalPrice", type);
                dt1.Columns.Add("CurrentPrice", type);
                dt1.Columns.Add("StartDate", type);
                dt1.Columns.Add("EndDate", type);
                #endregion
                for (int i = startRow - 1; i <= sheet.LastRowNum; i++)
                {

                    IRow row = sheet.GetRow(i);
                    if (row == null)
                    {
                        continue;
                    }
                    try
                    {
                        dr = dt1.NewRow();
                        // Cells 1 to 8 map to the fixed columns, and cell 0 is not read.
                        dr["ErpCode"] = GetCellData(NpoiDataType.String, row, 1);
                        dr["ProductCode"] = GetCellData(NpoiDataType.String, row, 2);
                        dr["ProductName"] = GetCellData(NpoiDataType.String, row, 3);
                        dr["CounterCode"] = GetCellData(NpoiDataType.String, row, 4);
                        dr["OriginalPrice"] = GetCellData(NpoiDataType.String, row, 5);
                        dr["CurrentPrice"] = GetCellData(NpoiDataType.String, row, 6);
                        // Dates are read with DateCellValue. A text or missing cell falls through
                        // the numeric read and comes back as an empty string.
                        dr["StartDate"] = GetCellData(NpoiDataType.Datetime, row, 7);
                        dr["EndDate"] = GetCellData(NpoiDataType.Datetime, row, 8);

                        dt1.Rows.Add(dr);
                    }
                    catch (Exception err)
                    {
                        ErrorCount++;
                        sberrRow.Append(string.Format("第{0}行出错：{1}\r\n", i + 1, err.Message));
                    }

                }
                // dt is Tables[0] and dt1 is Tables[1].
                ds.Tables.Add(dt);
                ds.Tables.Add(dt1);
            }
            if (ds.Tables[0].Rows.Count == 0 && sberrRow.ToString() != "")
            {
                throw new Exception(sberrRow.ToString());
            }
            return ds;
        }

        /// <summary>
        /// 设为合并单元格
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="rowstart"></param>
        /// <param name="rowend"></param>
        /// <param name="colstart"></param>
        /// <param name="colend"></param>
        public static void SetCellRangeAddress(ISheet sheet, int rowstart, int rowend, int colstart, int colend)
        {
            // Indexes are 0-based and inclusive, so (sheet, 0, 0, 3, 5) merges D1:F1. The merge
            // only joins the cells; values still have to be written into the first cell of the
            // range.
            CellRangeAddress cellRangeAddress = new CellRangeAddress(rowstart, rowend, colstart, colend);
            sheet.AddMergedRegion(cellRangeAddress);
        }

        /// <summary>
        /// 生成Excel
        /// </summary>
        /// <param name="table"></param>
        public static MemoryStream RenderToExcel(DataTable table)
        {
            // The stream is created outside the using block so it outlives it and can be handed to
            // the caller, who owns it and must dispose it.
            MemoryStream ms = new MemoryStream();
            // Dispose is called on the caller's DataTable when this block ends.
            using (table)
            {
                IWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet();

                IRow headerRow = sheet.CreateRow(0);

                // handling header.
                foreach (DataColumn column in table.Columns)
                {
                    // Header cells use Caption, which equals the column name unless a caption was
                    // set.
                    headerRow.CreateCell(column.Ordinal).SetCellValue(column.Caption);
                }
                // handling value.

                int rowIndex = 1;
                foreach (DataRow row in table.Rows)
                {
                    IRow dataRow = sheet.CreateRow(rowIndex);

                    foreach (DataColumn column in table.Columns)
                    {
                        // Every value is written as text through ToString(), whatever the column's
                        // type.
                        dataRow.CreateCell(column.Ordinal).SetCellValue(row[column].ToString());
                    }
                    rowIndex++;
                }


                workbook.Write(ms);
                ms.Flush();
                // Rewinding to position 0 lets the caller read the workbook bytes from the start
                // without seeking.
                ms.Position = 0;
            }
            return ms;
        }
        /// <summary>
        /// Returns the HSSF palette index for a System.Drawing colour. It uses an exact RGB match
        /// from the workbook's custom palette when one exists, and otherwise the index of a newly
        /// added palette entry.
        /// </summary>
        private short GetXLColour(HSSFWorkbook workbook, System.Drawing.Color SystemColour)
        {
            short s = 0;
            HSSFPalette XlPalette = workbook.GetCustomPalette();
            NPOI.HSSF.Util.HSSFColor XlColour = XlPalette.FindColor(SystemColour.R, SystemColour.G, SystemColour.B);
            // FindColor returns null when no palette entry has exactly these R, G and B values.
            if (XlColour == null)
            {
                XlColour = XlPalette.AddColor(SystemColour.R, SystemColour.G, SystemColour.B);
                s = XlColour.Indexed;
            }
            else
                s = XlColour.Indexed;

            return s;
        }

        /// <summary>
        /// 获取Column类型
        /// </summary>
        /// <param name="datatype"></param>
        /// <returns></returns>
        private Type GetDataTableType(NpoiDataType datatype)
        {
            // Maps an import type to a DataTable column type: Bool to bool, Datetime to DateTime,
            // Numeric to Double, and String, Error, Blank or any other value to string.
            Type type = typeof(string);
            switch (datatype)
            {
                case NpoiDataType.Bool:
                    type = typeof(bool);
                    break;
                case NpoiDataType.Datetime:

                    type = typeof(DateTime);

                    break;
                case NpoiDataType.Numeric:

                    type = typeof(Double);

                    break;
                case NpoiDataType.Error:
                    type = typeof(String);

                    break;
                case NpoiDataType.Blank:
                    type = typeof(String);

                    break;
                default:
                    type = typeof(String);
                    break;
            }
            return type;
        }


        /// <summary>
        /// 获取单元格的值
        /// </summary>
        /// <param name="datatype"></param>
        /// <param name="row"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        private object GetCellData(NpoiDataType datatype, IRow row, int column)
        {
            // Reads one cell as the requested type and never throws. A Datetime request reads
            // DateCellValue and any other request reads StringCellValue. If that fails, the
            // numeric value is tried, and if that fails too, for instance because the cell or the
            // row is missing, an empty string is returned.
            try
            {
                switch (datatype)
                {
                    case NpoiDataType.String:
                        return row.GetCell(column).StringCellValue;
                    case NpoiDataType.Datetime:

                        return row.GetCell(column).DateCellValue;

                    default:
                        return row.GetCell(column).StringCellValue;


                }
            }
            catch
            {
                // The fallback covers a numeric cell requested as text. A cell holding 12.5
                // requested as String throws in StringCellValue and comes back as the double 12.5.
                try
                {
                    return row.GetCell(column).NumericCellValue;
                }
                catch (Exception ex) { return ""; }
            }
        }

        /// <summary>
        /// 获取Excel单元格类型
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        private NpoiDataType GetCellDataType(NPOI.SS.UserModel.ICell hs)
        {
            // Infers the import type of a sample cell from its CellType, then changes it to
            // Datetime when the cell's text parses as a date.
            NpoiDataType cType;
            DateTime dateValue;
            string cellText = "";
            // hs must not be null, because reading CellType from a missing sample cell throws back
            // to the caller.
            switch (hs.CellType)
            {
                case CellType.Blank:
                    cType = NpoiDataType.String;
                    // A blank cell gives empty text, so it stays String and skips the date check.
                    cellText = hs.StringCellValue;
                    break;
                //布尔
                case CellType.Boolean:
                    cType = NpoiDataType.Bool;
                    break;
                case CellType.Numeric:
                    cType = NpoiDataType.Numeric;
                    // Numeric cells are checked as text too. The number's ToString() goes through
                    // DateTime.TryParse under the current culture, and if it is accepted the
                    // column becomes Datetime.
                    cellText = hs.NumericCellValue.ToString();
                    break;
                case CellType.String:
                    cType = NpoiDataType.String;
                    cellText = hs.StringCellValue;
                    break;
                case CellType.Error:
                    cType = NpoiDataType.Error;
                    break;
                // Formula cells and any other cell types fall through to Datetime.
                default:
                    cType = NpoiDataType.Datetime;
                    break;
            }
            // Only blank, numeric and string cells set cellText and take part in the date check,
            // so Boolean and Error cells keep their types.
            if (cellText != "" && DateTime.TryParse(cellText, out dateValue))
            {
                cType = NpoiDataType.Datetime;
            }
            return cType;
        }

    }
}
