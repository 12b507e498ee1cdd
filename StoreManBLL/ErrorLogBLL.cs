using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class ErrorLogBLL
    {
        public static void setErrorLog(string errorCode, string errorTitle, string moduleCode, string errorMsg, string functionCode, string errorDetail, string exceptionMsg, string errorLevel, string errorState)
        {
            throw new NotImplementedException();
        }
    }
}
