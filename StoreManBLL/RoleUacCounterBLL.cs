/*
 * Reads and replaces the counters assigned to a UAC role in table RoleUacCounter. A save deletes
 * all of the role's rows and then inserts the given list, so it replaces the whole set instead of
 * merging into it. Database errors are logged and come back as an empty list or false instead of
 * being thrown.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    /// <summary>
    /// The counters each UAC role holds (table RoleUacCounter).
    /// </summary>
    public class RoleUacCounterBLL
    {
        /// <summary>
        /// An unknown role and a failed read both give an empty list, so a caller cannot tell them
        /// apart.
        /// </summary>
        public List<RoleUacCounter> GetRoleUacCounter(string roleCode)
        {
            try
            {
                return DbHelper.Query<RoleUacCounter>("SELECT CounterCode, CounterName, CounterType FROM RoleUacCounter WHERE RoleCode=@roleCode ORDER BY CounterCode", new { roleCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色专柜读取失败：" + ex.Message);
                return new List<RoleUacCounter>();
            }
        }

        /// <summary>
        /// The role's counters become exactly lstCounter.
        /// </summary>
        public bool InsRoleUacCounter(string roleCode, List<RoleUacCounter> lstCounter)
        {
            List<KeyValuePair<string, object>> sql = new List<KeyValuePair<string, object>>();
            // The DELETE is queued ahead of the inserts, so an empty list leaves the role with no
            // counters. A null list throws in the loop before the try, so the exception reaches
            // the caller instead of a false.
            sql.Add(new KeyValuePair<string, object>("DELETE FROM RoleUacCounter WHERE RoleCode=@roleCode", new { roleCode }));
            foreach (RoleUacCounter counter in lstCounter)
                sql.Add(new KeyValuePair<string, object>("INSERT INTO RoleUacCounter (RoleCode, CounterCode, CounterName, CounterType) VALUES (@roleCode, @CounterCode, @CounterName, @CounterType)",
                    new { roleCode, counter.CounterCode, counter.CounterName, counter.CounterType }));
            try
            {
                DbHelper.ExecuteAll(sql);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UAC角色" + roleCode + "专柜保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
