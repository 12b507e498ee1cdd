using log4net;
using System;

namespace DataHelper
{
    /// <summary>
    /// Writes the program's log through log4net (configured from the program's config file at start).
    /// </summary>
    public static class LogHelper
    {
        public static void WriteLog(Type type, string message)
        {
            LogManager.GetLogger(type).Error(message);
        }

        public static void WriteInfoLog(Type type, string message)
        {
            LogManager.GetLogger(type).Info(message);
        }
    }
}
