/*
 * Reads and maintains sales-staff users in table `User` and the counters each user may work with
 * in table UserCounter. The read queries never select UserPWD; the password column is only
 * compared in ExistUser and written by InsertUser and UpdateUserPWD. Every method catches database
 * errors, logs them and returns false, null, 0 or an empty list. A failure therefore looks to the
 * caller like an empty or negative answer.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    /// <summary>
    /// Users of the sales-staff edition (table User, UserPWD = HelperMD5.md5Encry of the password) and their
    /// counters (table UserCounter).
    /// </summary>
    public class UserBLL
    {
        /// <summary>
        /// Ends with WHERE 1=1 so each caller can append its own conditions starting with AND.
        /// </summary>
        private const string UserColumns = "SELECT UserCode, UserName, StoreCode, IsAllCheck FROM `User` WHERE 1=1";

        /// <summary>
        /// True when a user has this code and password hash.
        /// </summary>
        public bool ExistUser(User user)
        {
            try
            {
                // UserPWD is compared exactly as stored, so the caller must pass it already in the
                // stored form.
                return Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM `User` WHERE UserCode=@UserCode AND UserPWD=@UserPWD",
                    new { user.UserCode, user.UserPWD })) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户登录校验失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The stored user of this code (code, name, store), or null.
        /// </summary>
        public User GetUserCounterCode(User user)
        {
            try
            {
                // Reads only the User row; UserCounter is not touched. A missing user and a failed
                // read both return null.
                return DbHelper.Query<User>(UserColumns + " AND UserCode=@UserCode", new { user.UserCode }).FirstOrDefault();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户信息读取失败：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The user's counter codes, comma-separated ("" when none).
        /// </summary>
        public string GetUserCounterCode(string userCode)
        {
            // Built from GetUserCounter, so a failed read also gives "". Codes C01 and C02 give
            // "C01,C02".
            return string.Join(",", GetUserCounter(userCode).Select(o => o.counterCode));
        }

        public List<ModUserCounter> GetUserCounter(string userCode)
        {
            try
            {
                return DbHelper.Query<ModUserCounter>("SELECT userCode, counterCode, counterName, counterType FROM UserCounter WHERE userCode=@userCode ORDER BY counterCode",
                    new { userCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户专柜读取失败：" + ex.Message);
                return new List<ModUserCounter>();
            }
        }

        /// <summary>
        /// True when a user of this code exists (in any store).
        /// </summary>
        public bool CheckUser(User user)
        {
            try
            {
                // A database error returns false, the same answer as an unused code.
                return Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM `User` WHERE UserCode=@UserCode", new { user.UserCode })) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户检查失败：" + ex.Message);
                return false;
            }
        }

        public bool InsertUser(User user)
        {
            try
            {
                // IsAllCheck is not part of the insert; it is set separately through
                // UpdateUserIsAllCheck.
                return DbHelper.Execute("INSERT INTO `User` (UserCode, UserName, UserPWD, StoreCode) VALUES (@UserCode, @UserName, @UserPWD, @StoreCode)",
                    new { user.UserCode, user.UserName, user.UserPWD, user.StoreCode }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "添加用户" + user.UserCode + "失败：" + ex.Message);
                return false;
            }
        }

        public bool UpdateUserPWD(User user)
        {
            try
            {
                // Returns false both when no row has this UserCode and when the update fails.
                return DbHelper.Execute("UPDATE `User` SET UserPWD=@UserPWD WHERE UserCode=@UserCode", new { user.UserCode, user.UserPWD }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户" + user.UserCode + "密码更新失败：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The store's users whose code and name contain the given text ("" = any).
        /// </summary>
        public List<User> SelectlistUser(string userCode, string userName, string storeCode)
        {
            int maxPage = 0;
            // Page 1 with pageSize int.MaxValue returns every match in one page; the page count is
            // discarded.
            return SelectlistUser(userCode, userName, storeCode, 1, int.MaxValue, ref maxPage);
        }

        /// <summary>
        /// One page (pageIndex from 1) of the store's users; MaxPage = page count, at least 1.
        /// </summary>
        public List<User> SelectlistUser(string userCode, string userName, string storeCode, int pageIndex, int pageSize, ref int MaxPage)
        {
            // Shared by the count and the page query so both see the same rows. A "" filter
            // becomes the pattern '%%', which matches any non-null value.
            string where = " AND StoreCode=@storeCode AND UserCode LIKE CONCAT('%', @userCode, '%') AND UserName LIKE CONCAT('%', @userName, '%')";
            // Null filters are turned into "" so they match everything rather than nothing. The
            // offset is computed in long so a large pageIndex times pageSize cannot overflow int.
            object args = new { storeCode, userCode = userCode ?? "", userName = userName ?? "", offset = (long)(pageIndex - 1) * pageSize, pageSize };
            try
            {
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM `User` WHERE 1=1" + where, args));
                // The sum is also done in long: with pageSize int.MaxValue and 5 rows, int
                // arithmetic would overflow, while long gives (5 + 2147483646) / 2147483647 = 1.
                // Zero rows still give 1 page.
                MaxPage = Math.Max(1, (int)((count + (long)pageSize - 1) / pageSize));
                return DbHelper.Query<User>(UserColumns + where + " ORDER BY UserCode LIMIT @offset, @pageSize", args);
            }
            catch (Exception ex)
            {
                // Set so a caller that pages on the result sees one page, as it would after an
                // empty success.
                MaxPage = 1;
                LogHelper.WriteLog(GetType(), "用户查询失败：" + ex.Message);
                return new List<User>();
            }
        }

        /// <summary>
        /// Users of every store whose code and name contain the given text ("" = any).
        /// </summary>
        public List<User> GetlistUser(string userCode, string userName)
        {
            try
            {
                // Same filters as SelectlistUser, but across all stores and without paging.
                return DbHelper.Query<User>(UserColumns + " AND UserCode LIKE CONCAT('%', @userCode, '%') AND UserName LIKE CONCAT('%', @userName, '%') ORDER BY UserCode",
                    new { userCode = userCode ?? "", userName = userName ?? "" });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户查询失败：" + ex.Message);
                return new List<User>();
            }
        }

        /// <summary>
        /// Replaces the user's counters with lstCounter; returns the rows written (0 = nothing saved or failed).
        /// </summary>
        public int InsertUserCounterCode(string userCode, List<ModUserCounter> lstCounter)
        {
            List<KeyValuePair<string, object>> sql = new List<KeyValuePair<string, object>>();
            // The delete is queued first, so the inserts that follow become the user's whole set,
            // and an empty list just clears the user's counters.
            sql.Add(new KeyValuePair<string, object>("DELETE FROM UserCounter WHERE userCode=@userCode", new { userCode }));
            foreach (ModUserCounter counter in lstCounter)
                sql.Add(new KeyValuePair<string, object>("INSERT INTO UserCounter (userCode, counterCode, counterName, counterType) VALUES (@userCode, @counterCode, @counterName, @counterType)",
                    new { userCode, counter.counterCode, counter.counterName, counter.counterType }));
            try
            {
                // Returns ExecuteAll's count, where the role savers return a bool.
                return DbHelper.ExecuteAll(sql);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户" + userCode + "专柜保存失败：" + ex.Message);
                return 0;
            }
        }

        public bool UpdateUserIsAllCheck(User user)
        {
            try
            {
                // Returns false when no row matched or the update failed.
                return DbHelper.Execute("UPDATE `User` SET IsAllCheck=@IsAllCheck WHERE UserCode=@UserCode", new { user.UserCode, user.IsAllCheck }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "用户" + user.UserCode + "全部专柜标记保存失败：" + ex.Message);
                return false;
            }
        }
    }
}
