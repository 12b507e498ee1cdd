/*
 * Holds the SQL shared by the three import kinds. Each instance is bound to one bill table, its
 * row table and the row column holding the bill ID, and splices those names into every statement.
 * Writes that touch both tables run through DbHelper.ExecuteAll, so they commit or roll back
 * together. Bill listings all go through Bills, which adds counting and LIMIT paging. Every entry
 * point catches its exception, logs it with the owning type and the method name, and returns -1, 0
 * or an empty list.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StoreManBLL
{
    /// <summary>
    /// 百货联营/百货自营/超市导入共用：单据表 bill（ISCHECKED 0 待审核 1 审核通过 2 审核不通过），
    /// 明细表 rows，明细的 fk 列存单据 ID。表列与模型属性同名。
    /// </summary>
    internal class ImpBLLHelper
    {
        private readonly Type logType;
        /// <summary>
        /// These are concatenated unquoted into SQL text: bill and rows as table names, fk as a
        /// column of rows.
        /// </summary>
        private readonly string bill, rows, fk;

        internal ImpBLLHelper(Type logType, string bill, string rows, string fk)
        {
            this.logType = logType;
            this.bill = bill;
            this.rows = rows;
            this.fk = fk;
        }

        internal void Log(string method, Exception ex)
        {
            // Writes at Error level under the owning BLL type, so the entry shows which import
            // failed.
            LogHelper.WriteLog(logType, method + ": " + ex.Message);
        }

        // INSERT of every property of the model; ISCHECKED is the bill's (default '0'), CHECKCREATER is filled by the audit page.
        private static string Insert(string table, Type type)
        {
            // The columns follow the model's public properties. DbHelper still adds a parameter
            // for every property, including the two skipped, which simply go unused. For example,
            // a model with ID, CounterCode and ISCHECKED gives INSERT INTO t (ID, CounterCode)
            // VALUES (@ID, @CounterCode).
            List<string> cols = type.GetProperties().Select(p => p.Name).Where(n => n != "ISCHECKED" && n != "CHECKCREATER").ToList();
            return "INSERT INTO " + table + " (" + string.Join(", ", cols) + ") VALUES (@" + string.Join(", @", cols) + ")";
        }

        /// <summary>暂存读入的单据和明细；返回写入的行数，失败 -1。</summary>
        internal int Stage<TInfo, TImp>(List<TInfo> lstInfo, TImp modImp)
        {
            try
            {
                List<KeyValuePair<string, object>> sqls = new List<KeyValuePair<string, object>>();
                // The bill is inserted before its rows in the same transaction, so the result is
                // their sum, e.g. one bill and 3 rows give 4. A failing row also rolls the bill
                // back and yields -1.
                sqls.Add(new KeyValuePair<string, object>(Insert(bill, typeof(TImp)), modImp));
                string sql = Insert(rows, typeof(TInfo));
                foreach (TInfo info in lstInfo)
                    sqls.Add(new KeyValuePair<string, object>(sql, info));
                return DbHelper.ExecuteAll(sqls);
            }
            catch (Exception ex)
            {
                Log("Stage", ex);
                return -1;
            }
        }

        /// <summary>删除暂存的单据及其明细。</summary>
        internal int Delete(string ID)
        {
            try
            {
                List<KeyValuePair<string, object>> sqls = new List<KeyValuePair<string, object>>();
                // The rows go before their bill in one transaction. The result is the total
                // deleted, which is 0 both when the ID matches nothing and on failure.
                sqls.Add(new KeyValuePair<string, object>("DELETE FROM " + rows + " WHERE " + fk + " = @ID", new { ID }));
                sqls.Add(new KeyValuePair<string, object>("DELETE FROM " + bill + " WHERE ID = @ID", new { ID }));
                return DbHelper.ExecuteAll(sqls);
            }
            catch (Exception ex)
            {
                Log("Delete", ex);
                return 0;
            }
        }

        /// <summary>校验后的一行：状态、状态名称、校验结果，以及校验填上的工业分类代码和季节编码。</summary>
        internal int UpdateChecked(object modInfo)
        {
            try
            {
                // The model's ID picks the row, and its isState, stateName, updateName,
                // prodCategoryCode and seasonCode properties supply the values, so the model needs
                // properties of these names.
                return DbHelper.Execute("UPDATE " + rows + " SET isState = @isState, stateName = @stateName, updateName = @updateName, prodCategoryCode = @prodCategoryCode, seasonCode = @seasonCode WHERE ID = @ID", modInfo);
            }
            catch (Exception ex)
            {
                Log("UpdateChecked", ex);
                return 0;
            }
        }

        /// <summary>审核通过：发出的行 Y→MQ，单据 ISCHECKED '1' 和审核意见。</summary>
        internal int Pass(List<string> ids, string ID, string opinion)
        {
            try
            {
                List<KeyValuePair<string, object>> sqls = new List<KeyValuePair<string, object>>();
                // Only rows that passed checking (isState 'Y') and whose IDs were sent become
                // 'MQ'. ids expands to (@ids0,@ids1,…), or to (NULL) when empty, which matches no
                // row. The bill update in the same transaction runs either way.
                sqls.Add(new KeyValuePair<string, object>("UPDATE " + rows + " SET isState = 'MQ' WHERE " + fk + " = @ID AND isState = 'Y' AND ID IN @ids", new { ID, ids }));
                sqls.Add(new KeyValuePair<string, object>("UPDATE " + bill + " SET ISCHECKED = '1', OPINION = @opinion WHERE ID = @ID", new { ID, opinion }));
                return DbHelper.ExecuteAll(sqls);
            }
            catch (Exception ex)
            {
                Log("Pass", ex);
                return 0;
            }
        }

        /// <summary>审核不通过：单据 ISCHECKED '2'、审核人和审核意见。</summary>
        internal int Reject(string ID, string checkName, string opinion)
        {
            try
            {
                // Only the bill changes; its rows keep their states.
                return DbHelper.Execute("UPDATE " + bill + " SET ISCHECKED = '2', CheckName = @checkName, OPINION = @opinion WHERE ID = @ID", new { ID, checkName, opinion });
            }
            catch (Exception ex)
            {
                Log("Reject", ex);
                return 0;
            }
        }

        /// <summary>单据的全部明细行数（不按管理分类）。</summary>
        internal int Count(string ID)
        {
            try
            {
                // COUNT(*) comes back as a 64-bit number and is converted to int; no category
                // filter applies.
                return Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM " + rows + " WHERE " + fk + " = @ID", new { ID }));
            }
            catch (Exception ex)
            {
                Log("Count", ex);
                return 0;
            }
        }

        /// <summary>单据：条件 cond（参数在 args 里）加页面给的 where；pageSize &gt; 0 时分页（args 带 skip、take）。</summary>
        private List<T> Bills<T>(string cond, string where, object args, int pageSize, out int MaxPage) where T : new()
        {
            // MaxPage stays 1 when no paging is asked for.
            MaxPage = 1;
            string from = " FROM " + bill + " WHERE " + cond + where;
            if (pageSize > 0)
            {
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*)" + from, args));
                // The division rounds up: 45 bills at 20 per page give (45+19)/20 = 3 pages, and 0
                // bills still give 1.
                MaxPage = Math.Max(1, (count + pageSize - 1) / pageSize);
                // ID after CreateData fixes the order of bills with equal times, so consecutive
                // LIMIT pages neither repeat nor skip bills.
                return DbHelper.Query<T>("SELECT *" + from + " ORDER BY CreateData DESC, ID LIMIT @skip, @take", args);
            }
            return DbHelper.Query<T>("SELECT *" + from + " ORDER BY CreateData DESC, ID", args);
        }

        /// <summary>某人导入的单据；pageSize 0 为不分页。</summary>
        internal List<T> ByCreator<T>(string where, string loginUser, int pageIndex, int pageSize, out int MaxPage) where T : new()
        {
            MaxPage = 1;
            try
            {
                // For page 3 at 20 per page, skip is (3-1)*20 = 40. With pageSize 0, skip and take
                // are 0 and not used.
                return Bills<T>("CreateUser = @loginUser", where, new { loginUser, skip = (pageIndex - 1) * pageSize, take = pageSize }, pageSize, out MaxPage);
            }
            catch (Exception ex)
            {
                Log("ByCreator", ex);
                return new List<T>();
            }
        }

        /// <summary>全部单据（不分页），只按页面给的 where。</summary>
        internal List<T> All<T>(string where) where T : new()
        {
            try
            {
                // "1 = 1" gives the page's where a condition to follow; no parameters are needed.
                return Bills<T>("1 = 1", where, null, 0, out _);
            }
            catch (Exception ex)
            {
                Log("All", ex);
                return new List<T>();
            }
        }

        /// <summary>
        /// 主管范围内的单据：专柜在角色的专柜里，且有明细的管理分类在授权的分类编码里（null 为未授权，无结果）；
        /// pending 时只要待审核的。
        /// </summary>
        internal List<T> ByScope<T>(string where, List<RoleUacCounter> counters, List<string> categoryCodes, bool pending, int pageIndex, int pageSize, out int MaxPage) where T : new()
        {
            MaxPage = 1;
            // Null lists return nothing without a query. An empty list instead reaches SQL as IN
            // (NULL) and also matches nothing.
            if (counters == null || categoryCodes == null)
                return new List<T>();
            try
            {
                // EXISTS yields each bill once, even when several of its rows fall in the
                // categories; pending adds the ISCHECKED '0' test.
                string cond = "CounterCode IN @counterCodes AND EXISTS (SELECT 1 FROM " + rows + " r WHERE r." + fk + " = " + bill + ".ID AND r.manageCateGory IN @categoryCodes)"
                    + (pending ? " AND ISCHECKED = '0'" : "");
                List<string> counterCodes = counters.Select(c => c.CounterCode).ToList();
                return Bills<T>(cond, where, new { counterCodes, categoryCodes, skip = (pageIndex - 1) * pageSize, take = pageSize }, pageSize, out MaxPage);
            }
            catch (Exception ex)
            {
                Log("ByScope", ex);
                return new List<T>();
            }
        }

        /// <summary>
        /// 单据的明细，带单据的 ISCHECKED。
        /// checkState 为单据的审核状态，"-1" 为全部；categoryCodes 不为 null 时只要这些管理分类的行。
        /// </summary>
        internal List<T> Rows<T>(string ID, string checkState, List<string> categoryCodes) where T : new()
        {
            try
            {
                // The JOIN puts the bill's ISCHECKED on every row, and Query copies it when the
                // model has a property of that name in any case. checkState "-1" matches every
                // state. When categoryCodes is null, @categoryCodes is still bound as NULL but the
                // SQL does not use it.
                string sql = "SELECT r.*, b.ISCHECKED FROM " + rows + " r JOIN " + bill + " b ON b.ID = r." + fk
                    + " WHERE r." + fk + " = @ID AND (@checkState = '-1' OR b.ISCHECKED = @checkState)"
                    + (categoryCodes != null ? " AND r.manageCateGory IN @categoryCodes" : "");
                return DbHelper.Query<T>(sql, new { ID, checkState, categoryCodes });
            }
            catch (Exception ex)
            {
                Log("Rows", ex);
                return new List<T>();
            }
        }
    }
}
