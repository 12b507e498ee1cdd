/*
 * Reads every key/value pair of table AppKey into ModAppKey objects. A database failure goes to
 * the log and comes back as an empty list, so the caller sees the same result as for an empty
 * table.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// appSettings values kept in the database (table AppKey).
    /// </summary>
    public class AppKeyBLL
    {
        public List<ModAppKey> GetAppKey()
        {
            try
            {
                return DbHelper.Query<ModAppKey>("SELECT KeyName, KeyValue FROM AppKey");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "配置读取失败：" + ex.Message);
                return new List<ModAppKey>();
            }
        }
    }
}
