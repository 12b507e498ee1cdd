/*
 * Keeps PAD registrations in table Pad_Registration: full, filtered and paged listings, insert,
 * edit, state change and a duplicate check. The three GetPad_Registration overloads share the
 * Select and Order texts, and the filtered and paged ones share Where, so their count and page
 * queries filter alike. Of the updates, only UpdatePad_Registration_State writes isState. Every
 * method logs and swallows exceptions, returning an empty list, false or 0.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class Pad_RegistrationBLL
    {
        // stateName follows isState: 1 正常, 2 注销, 0 删除
        private const string Select = "SELECT ID, userCode, userName, brandCode, brandName, supplierCode, supplierName, padNumber, padEquipment, padIpAddress, padMacAddress, remark, isState, "
            + "CASE isState WHEN '1' THEN '正常' WHEN '2' THEN '注销' WHEN '0' THEN '删除' END AS stateName, opt_user, opt_time, createDate FROM Pad_Registration";
        /// <summary>
        /// This text goes after any WHERE and before LIMIT; ID comes last to break ties between
        /// rows with the same userCode and padNumber.
        /// </summary>
        private const string Order = " ORDER BY userCode, padNumber, ID";

        public List<ModPad_Registration> GetPad_Registration()
        {
            try
            {
                // There is no filter, so rows in every state are returned, including those marked
                // 删除 (0).
                return DbHelper.Query<ModPad_Registration>(Select + Order);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPad_Registration: " + ex.Message);
                return new List<ModPad_Registration>();
            }
        }

        // isState "-1" = 全部; userName carries the login code (userCode); empty = no filter
        private static string Where(string isState, string userName, string padNum)
        {
            // The always-true start lets each filter be appended as " AND ..." without tracking
            // which one is first. Example: isState "2", userName "" and padNum "P01" give " WHERE
            // 1 = 1 AND isState = @isState AND padNumber = @padNum".
            string where = " WHERE 1 = 1";
            if (!string.IsNullOrEmpty(isState) && isState != "-1") where += " AND isState = @isState";
            if (!string.IsNullOrEmpty(userName)) where += " AND userCode = @userName";
            if (!string.IsNullOrEmpty(padNum)) where += " AND padNumber = @padNum";
            return where;
        }

        public List<ModPad_Registration> GetPad_Registration(string isState, string userName, string padNum)
        {
            try
            {
                // All three values are passed as parameters even when Where left them out of the
                // text.
                return DbHelper.Query<ModPad_Registration>(Select + Where(isState, userName, padNum) + Order, new { isState, userName, padNum });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPad_Registration: " + ex.Message);
                return new List<ModPad_Registration>();
            }
        }

        public List<ModPad_Registration> GetPad_Registration(string isState, string userName, string padNum, int pageIndex, int pageSize, out int MaxPage)
        {
            MaxPage = 1;
            try
            {
                string where = Where(isState, userName, padNum);
                // The count uses the same WHERE as the page query, so MaxPage matches the rows
                // that query can return.
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM Pad_Registration" + where, new { isState, userName, padNum }));
                // Ceiling division: 45 rows at pageSize 20 give (45 + 19) / 20 = 3 pages, and no
                // rows still give 1. A pageSize of 0 throws here, and the catch returns an empty
                // list with MaxPage left at 1.
                MaxPage = Math.Max(1, (count + pageSize - 1) / pageSize);
                // pageIndex is 1-based: pageIndex 3 with pageSize 20 skips 40 rows and takes 20,
                // using the LIMIT offset, count form.
                return DbHelper.Query<ModPad_Registration>(Select + where + Order + " LIMIT @skip, @take",
                    new { isState, userName, padNum, skip = (pageIndex - 1) * pageSize, take = pageSize });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPad_Registration: " + ex.Message);
                return new List<ModPad_Registration>();
            }
        }

        public bool InsertPad_Registration(ModPad_Registration modReg)
        {
            try
            {
                // ID comes from the caller, and isState is stored as given, so the caller sets the
                // starting state.
                return DbHelper.Execute("INSERT INTO Pad_Registration (ID, userCode, userName, brandCode, brandName, supplierCode, supplierName, padNumber, padEquipment, padIpAddress, padMacAddress, remark, isState, opt_user, opt_time, createDate) "
                    + "VALUES (@ID, @userCode, @userName, @brandCode, @brandName, @supplierCode, @supplierName, @padNumber, @padEquipment, @padIpAddress, @padMacAddress, @remark, @isState, @opt_user, @opt_time, @createDate)",
                    new { modReg.ID, modReg.userCode, modReg.userName, modReg.brandCode, modReg.brandName, modReg.supplierCode, modReg.supplierName, modReg.padNumber, modReg.padEquipment,
                        modReg.padIpAddress, modReg.padMacAddress, modReg.remark, modReg.isState, modReg.opt_user, modReg.opt_time, modReg.createDate }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "InsertPad_Registration: " + ex.Message);
                return false;
            }
        }

        public bool UpdatePad_Registration(ModPad_Registration modReg)
        {
            try
            {
                // Rewrites every editable column of the row with this ID, including createDate,
                // but leaves isState as it is.
                return DbHelper.Execute("UPDATE Pad_Registration SET userCode = @userCode, userName = @userName, brandCode = @brandCode, brandName = @brandName, supplierCode = @supplierCode, supplierName = @supplierName, "
                    + "padNumber = @padNumber, padEquipment = @padEquipment, padIpAddress = @padIpAddress, padMacAddress = @padMacAddress, remark = @remark, opt_user = @opt_user, opt_time = @opt_time, createDate = @createDate WHERE ID = @ID",
                    new { modReg.ID, modReg.userCode, modReg.userName, modReg.brandCode, modReg.brandName, modReg.supplierCode, modReg.supplierName, modReg.padNumber, modReg.padEquipment,
                        modReg.padIpAddress, modReg.padMacAddress, modReg.remark, modReg.opt_user, modReg.opt_time, modReg.createDate }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdatePad_Registration: " + ex.Message);
                return false;
            }
        }

        public bool UpdatePad_Registration_State(ModPad_Registration modReg)
        {
            try
            {
                // Only the state and the operator and time stamp change; the result is false when
                // no row has this ID.
                return DbHelper.Execute("UPDATE Pad_Registration SET isState = @isState, opt_user = @opt_user, opt_time = @opt_time WHERE ID = @ID",
                    new { modReg.ID, modReg.isState, modReg.opt_user, modReg.opt_time }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdatePad_Registration_State: " + ex.Message);
                return false;
            }
        }

        // 一个门店（登录名）只能对应一个 PAD 设备号：已登记的同一登录名 + 设备号的条数
        public int VaildPadNum(string userCode, string padEquipment, string ID)
        {
            try
            {
                // IFNULL(@ID, '') makes a null ID, as for a new registration, compare against '',
                // so every matching row counts. With an ID, that row itself is excluded, so
                // editing a record does not count it against itself. A result above 0 means the
                // pair is already taken.
                return Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM Pad_Registration WHERE userCode = @userCode AND padEquipment = @padEquipment AND ID <> IFNULL(@ID, '')", new { userCode, padEquipment, ID }));
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "VaildPadNum: " + ex.Message);
                return 0;
            }
        }
    }
}
