/*
 * Manages PAD app versions in table Pad_Update. Whenever a version is inserted or set to status 1
 * here, DisableOthers is queued after it in the same ExecuteAll batch, setting every other version
 * to 0. The listing shows the newest create_time first, with a status label. All methods log and
 * swallow exceptions.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class Pad_UpdateBLL
    {
        // statusName follows status: 1 启用, otherwise 停用
        private const string Columns = "ID, version, status, CASE status WHEN 1 THEN '启用' ELSE '停用' END AS statusName, remark, create_time, opt_name, opt_time";

        // 只能启用一个版本：启用 ID 这个版本时，其余版本都停用
        private const string DisableOthers = "UPDATE Pad_Update SET status = 0 WHERE ID <> @ID AND status <> 0";

        public List<ModPad_Update> GetPad_Update()
        {
            try
            {
                return DbHelper.Query<ModPad_Update>("SELECT " + Columns + " FROM Pad_Update ORDER BY create_time DESC, ID");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPad_Update: " + ex.Message);
                return new List<ModPad_Update>();
            }
        }

        public bool InsertPad_Update(ModPad_Update modUpd)
        {
            try
            {
                // A fresh GUID replaces any ID the caller set and is written back into modUpd, so
                // the caller sees the stored ID.
                modUpd.ID = Guid.NewGuid().ToString();
                List<KeyValuePair<string, object>> sqls = new List<KeyValuePair<string, object>>();
                sqls.Add(new KeyValuePair<string, object>("INSERT INTO Pad_Update (ID, version, status, remark, create_time, opt_name, opt_time) VALUES (@ID, @version, @status, @remark, @create_time, @opt_name, @opt_time)",
                    new { modUpd.ID, modUpd.version, modUpd.status, modUpd.remark, modUpd.create_time, modUpd.opt_name, modUpd.opt_time }));
                // Enabling excludes this row by its ID, so only the other versions drop to 0.
                // Status values other than 1 leave the other versions as they are.
                if (modUpd.status == 1)
                    sqls.Add(new KeyValuePair<string, object>(DisableOthers, new { modUpd.ID }));
                DbHelper.ExecuteAll(sqls);
                // Returns true whenever ExecuteAll does not throw, without checking the affected
                // row count.
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "InsertPad_Update: " + ex.Message);
                return false;
            }
        }

        public bool UpdatePad_Update_State(ModPad_Update modUpd)
        {
            try
            {
                List<KeyValuePair<string, object>> sqls = new List<KeyValuePair<string, object>>();
                sqls.Add(new KeyValuePair<string, object>("UPDATE Pad_Update SET status = @status, opt_name = @opt_name, opt_time = @opt_time WHERE ID = @ID",
                    new { modUpd.ID, modUpd.status, modUpd.opt_name, modUpd.opt_time }));
                if (modUpd.status == 1)
                    sqls.Add(new KeyValuePair<string, object>(DisableOthers, new { modUpd.ID }));
                // Unlike the insert, the result here depends on ExecuteAll's returned count being
                // above 0.
                return DbHelper.ExecuteAll(sqls) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdatePad_Update_State: " + ex.Message);
                return false;
            }
        }
    }
}
