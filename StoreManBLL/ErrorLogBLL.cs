/*
 * Saves one reported error as a row of ErrorLog, binding the nine texts by the names of the
 * anonymous object's properties; a null text is stored as NULL. If the insert fails, nothing is
 * rethrown: only the title and the exception message go to the log4net error log.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// Stores the errors the program reports (table ErrorLog).
    /// </summary>
    public class ErrorLogBLL
    {
        public static void setErrorLog(string errorCode, string errorTitle, string moduleCode, string errorMsg, string functionCode, string errorDetail, string exceptionMsg, string errorLevel, string errorState)
        {
            try
            {
                DbHelper.Execute("INSERT INTO ErrorLog (ErrorCode, ErrorTitle, ModuleCode, ErrorMsg, FunctionCode, ErrorDetail, ExceptionMsg, ErrorLevel, ErrorState) " +
                    "VALUES (@errorCode, @errorTitle, @moduleCode, @errorMsg, @functionCode, @errorDetail, @exceptionMsg, @errorLevel, @errorState)",
                    new { errorCode, errorTitle, moduleCode, errorMsg, functionCode, errorDetail, exceptionMsg, errorLevel, errorState });
            }
            catch (Exception ex)
            {
                // The title is written here so a lost ErrorLog row can still be found in the file
                // log.
                LogHelper.WriteLog(typeof(ErrorLogBLL), "错误日志保存失败：" + errorTitle + " " + ex.Message);
            }
        }
    }
}
