/*
 * Data-only classes for stock, channel, product and inventory requests and replies; the only
 * behavior is in ModInv_KW_Update_FZ, whose isChecked setter raises PropertyChanged. Request
 * shapes carry the filters and paging values a caller fills in, while reply shapes nest their
 * payload: ModGetInventory_KCPD_Result wraps ModGetInventory_KCPD_Data, which holds a page count
 * and a list of ModGetInventory_Date rows, and ModInv_KW_Update_Result wraps a single error
 * message. Most values are strings, including counts and prices, so callers parse them themselves.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace StoreModel
{
    /// <summary>
    /// Channel entry with a code, a display name and an sid; ModChannel_Result carries a list of
    /// these.
    /// </summary>
    public class ModChannel
    {
        public string code { get; set; }
        public string name { get; set; }
        public string sid { get; set; }
    }

    public class ModChannelInventory
    {
        public string inventory { get; set; }
        public string supplyProductId { get; set; }
    }

    public class ModChannelInventory_Input
    {
        public string locationId { get; set; }
        public string sku { get; set; }
        public string source { get; set; }
        public string supplyProductId { get; set; }
    }

    /// <summary>
    /// data starts as an empty list, so a fresh instance can be iterated without a null check;
    /// assigning null through the setter still replaces it.
    /// </summary>
    public class ModChannel_Result
    {
        public List<ModChannel> data { get; set; } = new List<ModChannel>();
    }

    /// <summary>
    /// One inventory row: the stock figures are strings while inventoryNum is an int, and isChecked
    /// is a plain property that raises no change event.
    /// </summary>
    public class ModGetInventory_Date
    {
        public string channelName { get; set; }
        public string channelSid { get; set; }
        public string edefectiveStock { get; set; }
        public bool isChecked { get; set; }
        public string lockedStock { get; set; }
        public string productCode { get; set; }
        public string returnStock { get; set; }
        public string saleStock { get; set; }
        public int inventoryNum { get; set; }
    }

    /// <summary>
    /// Query shape: currentPage is an int and is 0 when not set, while every filter is a string
    /// that stays null unless assigned.
    /// </summary>
    public class ModGetInventory_Input
    {
        public string brandGroupCode { get; set; }
        public string channelSid { get; set; }
        public string colorCode { get; set; }
        public string createDate { get; set; }
        public string createEndDate { get; set; }
        public int currentPage { get; set; }
        public string modelCode { get; set; }
        public string productCode { get; set; }
        public string skuCode { get; set; }
        public string stanCode { get; set; }
        public string storeCode { get; set; }
        public string supplierCode { get; set; }
    }

    /// <summary>
    /// data stays null until assigned, unlike the result classes whose lists are initialized.
    /// </summary>
    public class ModGetInventory_KCPD_Result
    {
        public ModGetInventory_KCPD_Data data { get; set; }
    }

    /// <summary>
    /// Update request with every field a string, proSum included; ModInv_KW_Update_FZ carries the
    /// same fields with proSum as an int, plus display names.
    /// </summary>
    public class ModInv_KW_Update
    {
        public string channelSid { get; set; }
        public string fromSystem { get; set; }
        public string newStockType { get; set; }
        public string proSum { get; set; }
        public string shoppeProSid { get; set; }
        public string stockTypeSid { get; set; }
    }

    /// <summary>
    /// Raises PropertyChanged only for isChecked, so a bound check box follows code changes to that
    /// flag, while changes to the other properties notify nobody.
    /// </summary>
    public class ModInv_KW_Update_FZ : INotifyPropertyChanged
    {
        public string channelName { get; set; }
        public string channelSid { get; set; }
        private bool _isChecked;
        public bool isChecked
        {
            get { return _isChecked; }
            // Raises the event on every assignment, even when the value is unchanged; the
            // null-conditional call skips it when no handler is attached.
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isChecked")); }
        }
        public string newStockType { get; set; }
        public string newStockTypeName { get; set; }
        public int proSum { get; set; }
        public string shoppeProSid { get; set; }
        public string stockTypeName { get; set; }
        public string stockTypeSid { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ModInv_KW_Update_Result
    {
        public ModInv_KW_Update_Error data { get; set; }
    }

    public class ModInventory
    {
        public string CreateDate { get; set; }
        public string CreateUser { get; set; }
        public string InventoryCode { get; set; }
        public string IsAmount { get; set; }
        public string StoreCode { get; set; }
        public string counterCode { get; set; }
        public string counterName { get; set; }
        public string supplierCode { get; set; }
        public string supplierName { get; set; }
    }

    public class ModInventoryInfo
    {
        public string ERPproductCode { get; set; }
        public string ID { get; set; }
        public string Inventory { get; set; }
        public string InventoryCode { get; set; }
        public string StateName { get; set; }
        public string brandCode { get; set; }
        public string brandName { get; set; }
        public string colorCode { get; set; }
        public string isState { get; set; }
        public string marketPrice { get; set; }
        public string productNum { get; set; }
        public string sizeCode { get; set; }
        public string supplierIntProdCode { get; set; }
        public string updateName { get; set; }
        public string colorName { get; set; }
        public string sizeName { get; set; }
    }

    public class ModProduct
    {
        public string Inventory { get; set; }
        public string YdInventory { get; set; }
        public string brandName { get; set; }
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string counterCode { get; set; }
        public string erpProductCode { get; set; }
        public string marketPrice { get; set; }
        public string modelCode { get; set; }
        public string price { get; set; }
        public string productCode { get; set; }
        public string productName { get; set; }
        public string sizeCode { get; set; }
        public string skuCode { get; set; }
        public string supplierCode { get; set; }
        public string supplierName { get; set; }
    }

    /// <summary>
    /// currentPage and pageSize are strings here, whereas ModGetInventory_Input uses an int page
    /// number.
    /// </summary>
    public class ModProduct_Input
    {
        public string brandCode { get; set; }
        public string colorCode { get; set; }
        public string counterCode { get; set; }
        public string currentPage { get; set; }
        public string erpProductCode { get; set; }
        public string isPublished { get; set; }
        public string modelCode { get; set; }
        public string pageSize { get; set; }
        public string sizeCode { get; set; }
    }

    /// <summary>
    /// Flat stock request record in which every field is a string, inventory included.
    /// </summary>
    public class STOCK_REQ_DATA
    {
        public string guid { get; set; }
        public string inventory { get; set; }
        public string location { get; set; }
        public string locationOwnerId { get; set; }
        public string operators { get; set; }
        public string sku { get; set; }
        public string source { get; set; }
        public string supplyProductId { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// list has no initializer, so it is null until set; pages is the page count that comes with
    /// it.
    /// </summary>
    public class ModGetInventory_KCPD_Data
    {
        public int pages { get; set; }
        public List<ModGetInventory_Date> list { get; set; }
    }

    public class ModInv_KW_Update_Error
    {
        public string errorMsg { get; set; }
    }
}
