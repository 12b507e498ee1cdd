/*
 * Request and reply shapes for the web service lookups of brands, counters, suppliers, contracts,
 * ERP codes, categories, organization structure, colors and units. Classes ending in _Input or
 * _Input_SID carry query filters, and the others carry the rows that come back. Only ModCounterUAC
 * notifies bound views, raising PropertyChanged when isChecked is set; lists with initializers
 * start empty, and every other reference stays null until set. The import page keeps
 * ModBrand_Relust rows in session caches, checks counterStatus on ModCounter, and walks
 * ModProductCategory parents to resolve category codes.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace StoreModel
{
    public class ModBrand_Input
    {
        public string code { get; set; }
        public string name { get; set; }
        public string storeCode { get; set; }
        public string storeType { get; set; }
    }

    /// <summary>
    /// The import page caches these by code: brands that are found go into
    /// FirstLoadLst.listTrueBrand, and a code the service did not know is stored in listFailseBrand
    /// as an instance with only code set.
    /// </summary>
    public class ModBrand_Relust
    {
        public string code { get; set; }
        public string name { get; set; }
        public string name2 { get; set; }
        public string superCode { get; set; }
        public string sid { get; set; }
    }

    public class ModContract
    {
        public string errorMsg { get; set; }
    }

    /// <summary>
    /// Both lists start empty, so contractList and erpList can be read on a fresh instance without
    /// a null check.
    /// </summary>
    public class ModContractOfNumber
    {
        public List<ModContractOfNumber_List> contractList { get; set; } = new List<ModContractOfNumber_List>();
        public List<string> erpList { get; set; } = new List<string>();
    }

    public class ModContractOfNumber_Input
    {
        public string manageType { get; set; }
        public string shoppeCode { get; set; }
        public string storeCode { get; set; }
        public string supplyCode { get; set; }
    }

    public class ModContractOfNumber_List
    {
        public string contractCode { get; set; }
        public string inputTax { get; set; }
        public string manageType { get; set; }
        public string outputTax { get; set; }
    }

    public class ModContract_Input
    {
        public string counterCode { get; set; }
        public string manageCateGory { get; set; }
        public string offerNumber { get; set; }
        public string operateMode { get; set; }
        public string supplierCode { get; set; }
    }

    public class ModCounter
    {
        public string code { get; set; }
        /// <summary>
        /// The import page treats the first returned counter as valid only when this is exactly
        /// "1"; any other value, null included, fails every row with state 3.
        /// </summary>
        public string counterStatus { get; set; }
        public string counterType { get; set; }
        public string counterTypeName { get; set; }
        public string floorCode { get; set; }
        public string floorName { get; set; }
        public string industryConditionSid { get; set; }
        /// <summary>
        /// Plain flag with no change event; ModCounterUAC has a notifying isChecked instead.
        /// </summary>
        public bool isChecked { get; set; }
        public string isNegInventory { get; set; }
        public string name { get; set; }
        public string relateCounter { get; set; }
        public string storeCode { get; set; }
        public string storeName { get; set; }
        public string supplierCode { get; set; }
        public string supplierErpCode { get; set; }
        public string supplierName { get; set; }
    }

    /// <summary>
    /// Counter shape for check-box lists: unlike ModCounter it has no counterStatus, and its
    /// isChecked setter raises PropertyChanged.
    /// </summary>
    public class ModCounterUAC : INotifyPropertyChanged
    {
        public string code { get; set; }
        public string counterType { get; set; }
        public string counterTypeName { get; set; }
        public string floorCode { get; set; }
        public string floorName { get; set; }
        public string industryConditionSid { get; set; }
        private bool _isChecked;
        public bool isChecked
        {
            get { return _isChecked; }
            // Fires on every set, even with the same value; nothing fires when no handler is
            // attached.
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isChecked")); }
        }
        public string isNegInventory { get; set; }
        public string name { get; set; }
        public string relateCounter { get; set; }
        public string storeCode { get; set; }
        public string storeName { get; set; }
        public string supplierCode { get; set; }
        public string supplierErpCode { get; set; }
        public string supplierName { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ModCounter_Input
    {
        public string businessTypeSid { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string shoppeType { get; set; }
        public string storeCode { get; set; }
    }

    /// <summary>
    /// Paging uses ints here, whereas ModEdErpSupplier_Input_SID carries currentPage and pageSize
    /// as strings.
    /// </summary>
    public class ModCounter_Input_SID
    {
        public string businessTypeSid { get; set; }
        public int currentPage { get; set; }
        public string industryConditionSid { get; set; }
        public int pageSize { get; set; }
        public string shopSid { get; set; }
    }

    public class ModCounter_SID
    {
        public string industryConditionSid { get; set; }
        public string shoppeCode { get; set; }
        public string shoppeName { get; set; }
        public string sid { get; set; }
    }

    public class ModEdErpSupplier
    {
        public string code { get; set; }
        public string operateMode { get; set; }
        public string supplierName { get; set; }
    }

    public class ModEdErpSupplier_Input
    {
        public string storeCode { get; set; }
    }

    public class ModEdErpSupplier_Input_SID
    {
        public string currentPage { get; set; }
        public string fromSystem { get; set; }
        public string pageSize { get; set; }
        public string shopSid { get; set; }
    }

    public class ModEdErpSupplier_SID
    {
        public string businessPattern { get; set; }
        public string shopSid { get; set; }
        public string sid { get; set; }
        public string supplyCode { get; set; }
        public string supplyName { get; set; }
    }

    public class ModErpCode
    {
        public string erpProductCode { get; set; }
        public string erpSkuType { get; set; }
        public string erpSkuTypeName { get; set; }
        public string status { get; set; }
        public string supplierCode { get; set; }
    }

    public class ModErpCode_Input
    {
        public string counterCode { get; set; }
        public string erpProductCode { get; set; }
        public string storeCode { get; set; }
        public string supplierCode { get; set; }
    }

    /// <summary>
    /// Same shape as ModProductCategory: code, name, parentCode and sid, all strings.
    /// </summary>
    public class ModFinalClassiFication
    {
        public string code { get; set; }
        public string name { get; set; }
        public string parentCode { get; set; }
        public string sid { get; set; }
    }

    /// <summary>
    /// Field names mix upper case and camel case; every value is a string.
    /// </summary>
    public class ModManagementCategory
    {
        public string CODE { get; set; }
        public string NAME { get; set; }
        public string SJCODE { get; set; }
        public string StoreCode { get; set; }
        public string sid { get; set; }
        public string CATEGORYNAME { get; set; }
    }

    public class ModManagementCategory_Input
    {
        public string StoreCode { get; set; }
    }

    public class ModOrgStruct
    {
        public string code { get; set; }
        public string name { get; set; }
        public string storeType { get; set; }
    }

    public class ModOrgStruct_Input
    {
        public string code { get; set; }
        public string type { get; set; }
    }

    public class ModOrgStruct_Input_SID
    {
        public string organizationType { get; set; }
        public int pageSize { get; set; }
        public string storeType { get; set; }
    }

    public class ModOrgStruct_SID
    {
        public string organizationCode { get; set; }
        public string sid { get; set; }
        public string storeType { get; set; }
    }

    /// <summary>
    /// Categories form a tree through parentCode: the import page takes the first entry with
    /// parentCode "0" as its root and follows each child by name and parentCode.
    /// </summary>
    public class ModProductCategory
    {
        public string code { get; set; }
        public string name { get; set; }
        public string parentCode { get; set; }
        public string sid { get; set; }
    }

    public class ModProductColor
    {
        public string colorName { get; set; }
        public string name { get; set; }
        public string sid { get; set; }
    }

    public class ModProductType
    {
        public string name { get; set; }
        public string sid { get; set; }
    }

    /// <summary>
    /// The import page matches dictionary entries by name and, for seasons, copies code into the
    /// row's seasonCode.
    /// </summary>
    public class ModUnit
    {
        public string code { get; set; }
        public string name { get; set; }
        public string sid { get; set; }
    }

    public class ModUnit_Result
    {
        /// <summary>
        /// Starts as an empty list, so data is never null on a fresh instance.
        /// </summary>
        public List<ModUnit_Dict> data { get; set; } = new List<ModUnit_Dict>();
    }

    public class ModUnit_input
    {
        public string parentCode { get; set; }
    }

    /// <summary>
    /// Ten lists of ModUnit, none initialized, so each one is null until assigned and callers must
    /// check it before iterating.
    /// </summary>
    public class ModUnit_Dict
    {
        public List<ModUnit> xsdw { get; set; }
        public List<ModUnit> jj { get; set; }
        public List<ModUnit> syrq { get; set; }
        public List<ModUnit> jglx { get; set; }
        public List<ModUnit> kclx { get; set; }
        public List<ModUnit> jxs { get; set; }
        public List<ModUnit> xxs { get; set; }
        public List<ModUnit> xfs { get; set; }
        public List<ModUnit> tmlx { get; set; }
        public List<ModUnit> yt { get; set; }
    }
}
