/*
 * Data shapes for entering products: category attribute lookups, main product data with parameters
 * and SKU properties, ERP product data with barcodes, SKU searches, and a counter product record
 * with its per-row results. Four classes implement INotifyPropertyChanged; each copies a plain row
 * type and adds a bool isChecked that raises PropertyChanged, so a bound check box refreshes when
 * the flag changes. Some of them also add display-name fields. No other property raises change
 * notifications, so a bound view does not refresh when those change.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace StoreModel
{
    public class AttributeCateGory
    {
        /// <summary>
        /// Each category entry nests its own attr list of code and name pairs; the list is null
        /// until filled.
        /// </summary>
        public List<AttributeCateGory_att> attr { get; set; }
        public string code { get; set; }
        /// <summary>
        /// isEnumProp is a string, not a bool, so it is compared as text.
        /// </summary>
        public string isEnumProp { get; set; }
        public string name { get; set; }
    }

    public class AttributeCateGory_Input
    {
        public string categorySid { get; set; }
    }

    public class AttributeCateGory_att
    {
        public string code { get; set; }
        public string name { get; set; }
    }

    public class MainProData_LR
    {
        public string brandSid { get; set; }
        public string categoryName { get; set; }
        public string finalClassiFicationCode { get; set; }
        public string mainAttribute { get; set; }
        /// <summary>
        /// parameters holds property and value pairs by sid and name; skuProps holds colour, size
        /// and feature rows; both are null until filled.
        /// </summary>
        public List<MainProData_LR_Attr> parameters { get; set; }
        public string proTypeSid { get; set; }
        public string prodCategoryCode { get; set; }
        public string productNum { get; set; }
        public List<MainProData_LR_Sku> skuProps { get; set; }
        public string type { get; set; }
    }

    public class MainProData_LR_Attr
    {
        public string propName { get; set; }
        public string propSid { get; set; }
        public string valueName { get; set; }
        public string valueSid { get; set; }
    }

    public class MainProData_LR_Sku
    {
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string features { get; set; }
        public string proColor { get; set; }
        public string sizeCode { get; set; }
    }

    /// <summary>
    /// Mirrors MainProData_LR_Sku and adds proColorName plus the bindable isChecked flag.
    /// </summary>
    public class MainProData_LR_Sku_FZ : INotifyPropertyChanged
    {
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string features { get; set; }
        /// <summary>
        /// Backing field for isChecked; writing it directly skips the PropertyChanged event.
        /// </summary>
        private bool _isChecked;
        public bool isChecked
        {
            get { return _isChecked; }
            // The event fires on every set, even when the value is unchanged, and only if
            // something has subscribed. The string "isChecked" must match the property name for
            // bindings to react, so a rename has to change both.
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isChecked")); }
        }
        public string proColor { get; set; }
        public string proColorName { get; set; }
        public string sizeCode { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class MainProDate_ERP
    {
        /// <summary>
        /// barcodes nests one row per barcode with its origin and type; prices, tax rates and
        /// inventory are all strings.
        /// </summary>
        public List<MainProDate_ERP_List> barcodes { get; set; }
        public string consumptionTax { get; set; }
        public string counterCode { get; set; }
        public string discountLimit { get; set; }
        public string entryNumber { get; set; }
        public string erpProductCode { get; set; }
        public string inputTax { get; set; }
        public string inventory { get; set; }
        public string isAdjustPrice { get; set; }
        public string isPromotion { get; set; }
        public string manageCateGory { get; set; }
        public string marketPrice { get; set; }
        public string offerNumber { get; set; }
        public string outputTax { get; set; }
        public string processingType { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string productAbbr { get; set; }
        public string productName { get; set; }
        public string salePrice { get; set; }
        public string shopCode { get; set; }
        public string skuName { get; set; }
        public string skuSid { get; set; }
        public string supplierCode { get; set; }
        public string type { get; set; }
        public string unitCode { get; set; }
    }

    public class MainProDate_ERP_List
    {
        public string barcode { get; set; }
        /// <summary>
        /// originLand and type are free strings with no fixed set of values here.
        /// </summary>
        public string originLand { get; set; }
        public string type { get; set; }
    }

    public class MainProDate_ERP_List_FZ : INotifyPropertyChanged
    {
        public string barcode { get; set; }
        private bool _isChecked;
        /// <summary>
        /// Same change notification as the other isChecked flags; the barcode fields themselves do
        /// not notify.
        /// </summary>
        public bool isChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isChecked")); }
        }
        public string originLand { get; set; }
        public string type { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class ModSkuProduct
    {
        public string colorCodeName { get; set; }
        public string industryCondition { get; set; }
        public string modelCode { get; set; }
        public string sid { get; set; }
        public string skuName { get; set; }
        public string spuName { get; set; }
        public string stanName { get; set; }
    }

    public class ModSkuProduct_Input
    {
        /// <summary>
        /// The search input and its result share sid and skuName but differ elsewhere: the input
        /// takes colorCode and stanCode, while the result returns colorCodeName and stanName.
        /// </summary>
        public string colorCode { get; set; }
        public string sid { get; set; }
        public string skuName { get; set; }
        public string stanCode { get; set; }
    }

    public class Mod_Product_Counter
    {
        /// <summary>
        /// Holds many of the same fields as MainProData_LR and MainProDate_ERP in one record.
        /// Inventory, market price and sale price, which MainProDate_ERP keeps once per product,
        /// sit here on each skuProps row instead.
        /// </summary>
        public List<Mod_Product_Counter_FZ1_List> barcodes { get; set; }
        public string brandSid { get; set; }
        public string categoryName { get; set; }
        public string consumptionTax { get; set; }
        public string counterCode { get; set; }
        public string discountLimit { get; set; }
        public string entryNumber { get; set; }
        public string erpProductCode { get; set; }
        public string finalClassiFicationCode { get; set; }
        public string inputTax { get; set; }
        public string isAdjustPrice { get; set; }
        public string isPromotion { get; set; }
        public string mainAttribute { get; set; }
        public string manageCateGory { get; set; }
        public string offerNumber { get; set; }
        public string outputTax { get; set; }
        public List<MainProData_LR_Attr> parameters { get; set; }
        public string proTypeSid { get; set; }
        public string processingType { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string prodCategoryCode { get; set; }
        public string productAbbr { get; set; }
        public string productName { get; set; }
        public string productNum { get; set; }
        public string shopCode { get; set; }
        public List<Mod_Product_Counter_date> skuProps { get; set; }
        public string supplierCode { get; set; }
        public string type { get; set; }
        public string unitCode { get; set; }
    }

    public class Mod_Product_Counter_FZ
    {
        public string ID { get; set; }
        public string createUser { get; set; }
    }

    /// <summary>
    /// Adds a guid to the barcode row shape of MainProDate_ERP_List.
    /// </summary>
    public class Mod_Product_Counter_FZ1_List
    {
        public string barcode { get; set; }
        public string guid { get; set; }
        public string originLand { get; set; }
        public string type { get; set; }
    }

    public class Mod_Product_Counter_FZ1_List_FZ : INotifyPropertyChanged
    {
        public string barcode { get; set; }
        public string guid { get; set; }
        /// <summary>
        /// guidName and typeName sit beside guid and type for display; nothing here fills them from
        /// the codes.
        /// </summary>
        public string guidName { get; set; }
        private bool _isChecked;
        public bool isChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isChecked")); }
        }
        public string originLand { get; set; }
        public string type { get; set; }
        public string typeName { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class Mod_Product_Counter_Result
    {
        public List<Mod_Product_Counter_Result_data> data { get; set; }
    }

    /// <summary>
    /// Has no members, so serialising it writes {} and deserialising into it keeps nothing.
    /// </summary>
    public class Mod_Product_Counter_Result2
    {
    }

    public class Mod_Product_Counter_Result_data
    {
        /// <summary>
        /// Each result pairs a guid with a bool state and a message text; the same guid field name
        /// appears on the barcode and SKU rows.
        /// </summary>
        public string guid { get; set; }
        public string resMessage { get; set; }
        public bool state { get; set; }
    }

    /// <summary>
    /// Adds guid, inventory, both prices and modelNum to the SKU row shape of MainProData_LR_Sku.
    /// </summary>
    public class Mod_Product_Counter_date
    {
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string features { get; set; }
        public string guid { get; set; }
        public string inventory { get; set; }
        public string marketPrice { get; set; }
        public string modelNum { get; set; }
        public string proColor { get; set; }
        public string salePrice { get; set; }
        public string sizeCode { get; set; }
    }

    public class Mod_Product_Counter_date_FZ : INotifyPropertyChanged
    {
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string features { get; set; }
        public string guid { get; set; }
        public string inventory { get; set; }
        private bool _isChecked;
        public bool isChecked
        {
            get { return _isChecked; }
            // As elsewhere, only isChecked notifies; edits to inventory or prices on a bound row
            // do not refresh the view by themselves.
            set { _isChecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("isChecked")); }
        }
        public string marketPrice { get; set; }
        public string modelNum { get; set; }
        public string proColor { get; set; }
        public string proColorName { get; set; }
        public string salePrice { get; set; }
        public string sizeCode { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
