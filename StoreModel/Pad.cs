/*
 * Property bags for pads: cashier settings, registrations, equipment applications, updates, a
 * paged query and a role entry, with no behaviour of their own. Almost every value is a string,
 * dates and times included, so nothing is parsed or checked here. The four numeric fields default
 * to 0 when unset, while the strings default to null.
 */
using System.Collections.Generic;

namespace StoreModel
{
    public class ModPadCashierConfig
    {
        public string ID { get; set; }
        public string Cashier_Loss_Location { get; set; }
        public string Cashier_Loss_Type { get; set; }
        public string padEquipment { get; set; }
        public string padMacAddress { get; set; }
        public string padNumber { get; set; }
        public string userCode { get; set; }
    }

    public class ModPad_EquipmentApply
    {
        public string ID { get; set; }
        public string counterCode { get; set; }
        public string counterName { get; set; }
        public string createDate { get; set; }
        public string createUser { get; set; }
        public string department { get; set; }
        public string floor { get; set; }
        /// <summary>
        /// isNumber is a decimal, so it reads 0 rather than null when no value was given, and that
        /// cannot be told apart from a real zero.
        /// </summary>
        public decimal isNumber { get; set; }
        public string opt_time { get; set; }
        public string opt_user { get; set; }
        public string reason { get; set; }
        public string remark { get; set; }
        public string storeCode { get; set; }
        public string storeName { get; set; }
    }

    public class ModPad_Registration
    {
        public string ID { get; set; }
        public string brandCode { get; set; }
        public string brandName { get; set; }
        public string createDate { get; set; }
        /// <summary>
        /// isState and stateName are independent strings; nothing here derives one from the other,
        /// so setting one leaves the other unchanged.
        /// </summary>
        public string isState { get; set; }
        public string opt_time { get; set; }
        public string opt_user { get; set; }
        public string padEquipment { get; set; }
        public string padIpAddress { get; set; }
        public string padMacAddress { get; set; }
        public string padNumber { get; set; }
        public string remark { get; set; }
        public string stateName { get; set; }
        public string supplierCode { get; set; }
        public string supplierName { get; set; }
        public string userCode { get; set; }
        public string userName { get; set; }
    }

    public class ModPad_Set
    {
        public string brandName { get; set; }
        public string companyName { get; set; }
        public string isState { get; set; }
        public string padIpAddress { get; set; }
        public string padMacAddress { get; set; }
        public string supplierName { get; set; }
        public string userCode { get; set; }
        public string userName { get; set; }
    }

    public class ModPad_Update
    {
        public string ID { get; set; }
        public string create_time { get; set; }
        public string opt_name { get; set; }
        public string opt_time { get; set; }
        public string remark { get; set; }
        /// <summary>
        /// status is an int beside a separate statusName string; changing status does not update
        /// statusName.
        /// </summary>
        public int status { get; set; }
        public string statusName { get; set; }
        public string version { get; set; }
    }

    public class PadCashierConfigInput
    {
        public string PadEquipment { get; set; }
        public string PadMacaddress { get; set; }
        public string PadNumber { get; set; }
        /// <summary>
        /// PageIndex and PageSize are 0 until set, and no range is enforced here, so whether pages
        /// count from 0 or 1 is decided by the query that reads them.
        /// </summary>
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string UserCode { get; set; }
    }

    public class PadUacRole
    {
        /// <summary>
        /// The three role fields are plain strings with no link to the other pad types, so a role
        /// is tied to a store only by the values a caller puts in them.
        /// </summary>
        public string role_code { get; set; }
        public string role_storeId { get; set; }
        public string role_storeName { get; set; }
    }
}
