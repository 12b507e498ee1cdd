/*
 * Reads and adds PAD equipment applications in table Pad_EquipmentApply through DbHelper. Each
 * method catches its own exceptions, logs them with the method name, and returns an empty list or
 * false instead of throwing.
 */
using DataHelper;
using StoreModel;
using System;
using System.Collections.Generic;

namespace StoreManBLL
{
    public class Pad_EquipmentApplyBLL
    {
        // counterCode empty = all counters of the store
        public List<ModPad_EquipmentApply> GetPad_EquipmentApply(string storeCode, string counterCode)
        {
            try
            {
                string sql = "SELECT ID, storeCode, storeName, counterCode, counterName, floor, isNumber, createDate, createUser, department, reason, remark, opt_user, opt_time FROM Pad_EquipmentApply WHERE storeCode = @storeCode";
                // The counterCode clause is added only when a value is given. The parameter object
                // always carries both values, so an unused counterCode is passed but never
                // referenced.
                if (!string.IsNullOrEmpty(counterCode)) sql += " AND counterCode = @counterCode";
                // Newest opt_time comes first, and ID breaks ties between rows with the same time.
                return DbHelper.Query<ModPad_EquipmentApply>(sql + " ORDER BY opt_time DESC, ID", new { storeCode, counterCode });
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "GetPad_EquipmentApply: " + ex.Message);
                return new List<ModPad_EquipmentApply>();
            }
        }

        public bool InsertPad_EquipmentApply(ModPad_EquipmentApply modApply)
        {
            try
            {
                // ID is taken from the model as given, not generated here. True means at least one
                // row was inserted.
                return DbHelper.Execute("INSERT INTO Pad_EquipmentApply (ID, storeCode, storeName, counterCode, counterName, floor, isNumber, createDate, createUser, department, reason, remark, opt_user, opt_time) "
                    + "VALUES (@ID, @storeCode, @storeName, @counterCode, @counterName, @floor, @isNumber, @createDate, @createUser, @department, @reason, @remark, @opt_user, @opt_time)",
                    new { modApply.ID, modApply.storeCode, modApply.storeName, modApply.counterCode, modApply.counterName, modApply.floor, modApply.isNumber, modApply.createDate,
                        modApply.createUser, modApply.department, modApply.reason, modApply.remark, modApply.opt_user, modApply.opt_time }) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), "InsertPad_EquipmentApply: " + ex.Message);
                return false;
            }
        }
    }
}
