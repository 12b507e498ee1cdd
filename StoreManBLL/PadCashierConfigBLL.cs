/*
 * Lists and edits the cashier loss settings stored on the rows of Pad_Registration. The listing
 * builds one WHERE from the filled-in filters, counts the matches to get the page count, then
 * reads one page. The update writes the two loss fields of a single row chosen by ID. Failures are
 * logged and returned as an empty list or false.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class PadCashierConfigBLL
    {
        // 每台登记的 PAD 一行，收银损益配置存在其登记记录上；filters empty = no filter
        public List<ModPadCashierConfig> GetPadCashierConfig(PadCashierConfigInput input, out int MaxPage)
        {
            MaxPage = 1;
            try
            {
                // "1 = 1" lets each filter be appended with AND.
                string where = " WHERE 1 = 1";
                if (!string.IsNullOrEmpty(input.PadNumber)) where += " AND padNumber = @PadNumber";
                if (!string.IsNullOrEmpty(input.PadEquipment)) where += " AND padEquipment = @PadEquipment";
                if (!string.IsNullOrEmpty(input.PadMacaddress)) where += " AND padMacAddress = @PadMacaddress";
                if (!string.IsNullOrEmpty(input.UserCode)) where += " AND userCode = @UserCode";
                // All four filters are sent even when unused, along with the page window; for
                // example, PageIndex 2 with PageSize 10 gives skip 10.
                object args = new { input.PadNumber, input.PadEquipment, input.PadMacaddress, input.UserCode, skip = (input.PageIndex - 1) * input.PageSize, take = input.PageSize };
                int count = Convert.ToInt32(DbHelper.Scalar("SELECT COUNT(*) FROM Pad_Registration" + where, args));
                // PageSize must be positive: 0 throws here, and the catch returns an empty list
                // with MaxPage 1. For example, 25 rows at 10 per page give 3 pages.
                MaxPage = Math.Max(1, (count + input.PageSize - 1) / input.PageSize);
                // ID ends the sort so rows with equal user and PAD numbers keep a fixed order
                // across pages.
                return DbHelper.Query<ModPadCashierConfig>("SELECT ID, userCode, padNumber, padEquipment, padMacAddress, Cashier_Loss_Type, Cashier_Loss_Location FROM Pad_Registration"
                    + where + " ORDER BY userCode, padNumber, ID LIMIT @skip, @take", args);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPadCashierConfig: " + ex.Message);
                return new List<ModPadCashierConfig>();
            }
        }

        public bool UpdatePadCashierConfig(ModPadCashierConfig modConfig)
        {
            try
            {
                // Only ID and the two loss fields are bound. The result is true when the UPDATE
                // reports at least one row.
                return DbHelper.Execute("UPDATE Pad_Registration SET Cashier_Loss_Type = @Cashier_Loss_Type, Cashier_Loss_Location = @Cashier_Loss_Location WHERE ID = @ID",
                    new { modConfig.ID, modConfig.Cashier_Loss_Type, modConfig.Cashier_Loss_Location }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "UpdatePadCashierConfig: " + ex.Message);
                return false;
            }
        }
    }
}
