/*
 * Shapes for product import: a base row MainProData holding only processingType, a message that
 * pairs one SHeader with a list of base rows, per-line reply messages, and three import families.
 * Each family has a header type for one imported sheet, with creator, check state and opinion.
 * Each also has a detail row type deriving from MainProData, so any detail row fits the message
 * list. The detail types overlap heavily but not fully, so a field present in one family may be
 * absent from another. ModState and ModeExamine are code and name pairs.
 */
using System.Collections.Generic;

namespace StoreModel
{
    public class MainProData
    {
        /// <summary>
        /// processingType is the only member, so it is the one field every detail row is sure to
        /// share.
        /// </summary>
        public string processingType { get; set; }
    }

    public class MainProDataToMQ
    {
        /// <summary>
        /// The list is typed on the base class, so any of the three detail row types can be placed
        /// in it.
        /// </summary>
        public List<MainProData> data { get; set; }
        public SHeader header { get; set; }
    }

    public class MainProData_Return
    {
        /// <summary>
        /// Each reply line carries lineNumber, messageCode and messageName as strings; the detail
        /// rows have a lineNumber field of the same name.
        /// </summary>
        public string lineNumber { get; set; }
        public string messageCode { get; set; }
        public string messageName { get; set; }
    }

    /// <summary>
    /// Compared with the other two headers, this one has CounterName but no ManageCateGory,
    /// OfferNumber or IsState.
    /// </summary>
    public class ModBHLYImp
    {
        public string CheckName { get; set; }
        public string CounterCode { get; set; }
        public string CounterName { get; set; }
        public string CreateData { get; set; }
        public string CreateUser { get; set; }
        public string EntryNumber { get; set; }
        public string ExcelName { get; set; }
        public string ID { get; set; }
        public string ISCHECKED { get; set; }
        public string ModeOperation { get; set; }
        public string OPINION { get; set; }
        public string ProcurementPersonnelNumber { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
    }

    public class ModBHLYImpInfo : MainProData
    {
        public string BHLYIMPID { get; set; }
        public string CHECKCREATER { get; set; }
        public string ID { get; set; }
        /// <summary>
        /// This row keeps its own ISCHECKED string, separate from the one on ModBHLYImp; nothing
        /// here copies one to the other.
        /// </summary>
        public string ISCHECKED { get; set; }
        public string OneClass { get; set; }
        public string SUPPLIERBARCODE { get; set; }
        public string ThreeClass { get; set; }
        public string TwoClass { get; set; }
        public string brandCode { get; set; }
        public string brandName { get; set; }
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string counterCode { get; set; }
        public string crowdUser { get; set; }
        public string discountLimit { get; set; }
        public string entryNumber { get; set; }
        /// <summary>
        /// erpProductCode appears only on this detail row among the three.
        /// </summary>
        public string erpProductCode { get; set; }
        public string finalClassiFicationCode { get; set; }
        public string inventory { get; set; }
        public string isState { get; set; }
        /// <summary>
        /// lineNumber and rowLine are separate strings here; ModBHZYImpInfo has only lineNumber.
        /// </summary>
        public string lineNumber { get; set; }
        public string manageCateGory { get; set; }
        public string marketPrice { get; set; }
        public string modelNum { get; set; }
        public string offerNumber { get; set; }
        public string operateMode { get; set; }
        public string placeOfOrigin { get; set; }
        public string proColor { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string prodCategoryCode { get; set; }
        public string prodCategoryName { get; set; }
        public string productAbbr { get; set; }
        /// <summary>
        /// productCodes is plural here, while the other two detail rows use productCode, so mapping
        /// by name has to account for the difference.
        /// </summary>
        public string productCodes { get; set; }
        public string productName { get; set; }
        public string productNum { get; set; }
        public string remarks { get; set; }
        public string rowLine { get; set; }
        public string season { get; set; }
        public string seasonCode { get; set; }
        /// <summary>
        /// seasonName reads and writes season, so the two always agree: setting seasonName to a
        /// value makes season return it. A serializer still sees two properties, so it writes the
        /// value twice and, on reading, keeps whichever key comes last.
        /// </summary>
        public string seasonName { get { return season; } set { season = value; } }
        public string sizeCode { get; set; }
        /// <summary>
        /// standardBarCode is a second name for SUPPLIERBARCODE in the same way, so either key
        /// fills the same stored value.
        /// </summary>
        public string standardBarCode { get { return SUPPLIERBARCODE; } set { SUPPLIERBARCODE = value; } }
        public string stateName { get; set; }
        public string supplierCode { get; set; }
        public string type { get; set; }
        public string unitCode { get; set; }
        public string updateName { get; set; }
        public string yearToMarket { get; set; }
    }

    /// <summary>
    /// Has ManageCateGory and OfferNumber but no CounterName or IsState.
    /// </summary>
    public class ModBHZYImp
    {
        public string CheckName { get; set; }
        public string CounterCode { get; set; }
        public string CreateData { get; set; }
        public string CreateUser { get; set; }
        public string EntryNumber { get; set; }
        public string ExcelName { get; set; }
        public string ID { get; set; }
        public string ISCHECKED { get; set; }
        public string ManageCateGory { get; set; }
        public string ModeOperation { get; set; }
        public string OPINION { get; set; }
        public string OfferNumber { get; set; }
        public string ProcurementPersonnelNumber { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
    }

    public class ModBHZYImpInfo : MainProData
    {
        /// <summary>
        /// Unlike the other two detail rows, this one has no ISCHECKED, seasonName, standardBarCode
        /// or rowLine, so season and barcode are read only through season and SUPPLIERBARCODE.
        /// </summary>
        public string BHZYIMPID { get; set; }
        public string CHECKCREATER { get; set; }
        public string ID { get; set; }
        public string OneClass { get; set; }
        public string SUPPLIERBARCODE { get; set; }
        public string ThreeClass { get; set; }
        public string TwoClass { get; set; }
        public string brandCode { get; set; }
        public string brandName { get; set; }
        public string colorCode { get; set; }
        public string colorName { get; set; }
        /// <summary>
        /// consumptionTax, inputTax, outputTax, purchasePrice_taxRebate and rate_price appear here
        /// and on ModCSImpInfo but not on ModBHLYImpInfo.
        /// </summary>
        public string consumptionTax { get; set; }
        public string counterCode { get; set; }
        public string crowdUser { get; set; }
        public string discountLimit { get; set; }
        public string entryNumber { get; set; }
        public string finalClassiFicationCode { get; set; }
        public string inputTax { get; set; }
        public string isState { get; set; }
        public string lineNumber { get; set; }
        public string manageCateGory { get; set; }
        public string marketPrice { get; set; }
        public string modelNum { get; set; }
        public string offerNumber { get; set; }
        public string operateMode { get; set; }
        public string outputTax { get; set; }
        public string placeOfOrigin { get; set; }
        public string proColor { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string prodCategoryCode { get; set; }
        public string prodCategoryName { get; set; }
        public string productAbbr { get; set; }
        public string productCode { get; set; }
        public string productName { get; set; }
        public string productNum { get; set; }
        public string purchasePrice_taxRebate { get; set; }
        public string rate_price { get; set; }
        public string remarks { get; set; }
        public string season { get; set; }
        public string seasonCode { get; set; }
        public string sizeCode { get; set; }
        public string stateName { get; set; }
        public string supplierCode { get; set; }
        public string type { get; set; }
        public string unitCode { get; set; }
        public string updateName { get; set; }
        public string yearToMarket { get; set; }
    }

    /// <summary>
    /// The widest of the three headers: it has CounterName, ManageCateGory, OfferNumber and
    /// IsState.
    /// </summary>
    public class ModCSImp
    {
        public string CheckName { get; set; }
        public string CounterCode { get; set; }
        public string CounterName { get; set; }
        public string CreateData { get; set; }
        public string CreateUser { get; set; }
        public string EntryNumber { get; set; }
        public string ExcelName { get; set; }
        public string ID { get; set; }
        public string ISCHECKED { get; set; }
        public string IsState { get; set; }
        public string ManageCateGory { get; set; }
        public string ModeOperation { get; set; }
        public string OPINION { get; set; }
        public string OfferNumber { get; set; }
        public string ProcurementPersonnelNumber { get; set; }
        public string SupplierCode { get; set; }
        public string SupplierName { get; set; }
    }

    public class ModCSImpInfo : MainProData
    {
        public string CHECKCREATER { get; set; }
        public string CsImpID { get; set; }
        public string ID { get; set; }
        public string OneClass { get; set; }
        public string SUPPLIERBARCODE { get; set; }
        public string ThreeClass { get; set; }
        public string TwoClass { get; set; }
        public string brandCode { get; set; }
        public string brandName { get; set; }
        public string colorCode { get; set; }
        public string colorName { get; set; }
        public string consumptionTax { get; set; }
        public string counterCode { get; set; }
        /// <summary>
        /// countryOfOrigin sits beside placeOfOrigin as a separate string; nothing here keeps them
        /// equal.
        /// </summary>
        public string countryOfOrigin { get; set; }
        public string crowdUser { get; set; }
        public string discountLimit { get; set; }
        public string entryNumber { get; set; }
        public string features { get; set; }
        public string finalClassiFicationCode { get; set; }
        public string inputTax { get; set; }
        public string isState { get; set; }
        public string lineNumber { get; set; }
        /// <summary>
        /// features, mainAttribute and registeredTradeName are found only on this detail row among
        /// the three.
        /// </summary>
        public string mainAttribute { get; set; }
        public string manageCateGory { get; set; }
        public string marketPrice { get; set; }
        public string offerNumber { get; set; }
        public string operateMode { get; set; }
        public string outputTax { get; set; }
        public string placeOfOrigin { get; set; }
        public string proColor { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string prodCategoryCode { get; set; }
        public string prodCategoryName { get; set; }
        public string productAbbr { get; set; }
        public string productCode { get; set; }
        public string purchasePrice_taxRebate { get; set; }
        public string rate_price { get; set; }
        public string registeredTradeName { get; set; }
        public string remarks { get; set; }
        public string rowLine { get; set; }
        public string season { get; set; }
        public string seasonCode { get; set; }
        /// <summary>
        /// Same season alias as on ModBHLYImpInfo: seasonName and season are one stored value.
        /// </summary>
        public string seasonName { get { return season; } set { season = value; } }
        public string sizeCode { get; set; }
        public string standardBarCode { get { return SUPPLIERBARCODE; } set { SUPPLIERBARCODE = value; } }
        public string stateName { get; set; }
        public string supplierCode { get; set; }
        public string type { get; set; }
        public string unitCode { get; set; }
        public string updateName { get; set; }
        public string yearToMarket { get; set; }
    }

    public class ModState
    {
        /// <summary>
        /// A plain code and name pair; ModeExamine below has the same shape under different names.
        /// </summary>
        public string stateCode { get; set; }
        public string stateName { get; set; }
    }

    public class ModeExamine
    {
        public string ExaminestateCode { get; set; }
        public string ExaminestateName { get; set; }
    }
}
