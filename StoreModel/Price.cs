/*
 * Data shapes for price traffic: small inputs and replies for price limits and product codes,
 * single and batch price rows, and outbound messages that each pair one SHeader with a list of
 * rows. Each price row comes in a wider form carrying application number, state and display names.
 * It also comes in a narrower form holding only fields the wider one has, so copying wide to
 * narrow drops those extras. The batch rows use upper-case ACTION_ names while the single rows use
 * lower-case action_, and serialised keys follow the property names.
 */
using System.Collections.Generic;

namespace StoreModel
{
    public class ModPriceState
    {
        public ModPriceLimit data { get; set; }
        /// <summary>
        /// success is a string, not a bool, so callers compare text; data stays null when a reply
        /// carries no limits object.
        /// </summary>
        public string success { get; set; }
    }

    public class ModPriceState_Input
    {
        public string shopCode { get; set; }
    }

    public class ModProductCodes_Input
    {
        /// <summary>
        /// itemIds stays null until assigned, and Newtonsoft's default settings write that as null,
        /// not as an empty array.
        /// </summary>
        public List<string> itemIds { get; set; }
    }

    public class ModProduct_Res
    {
        public List<ModProductCode> products { get; set; }
    }

    public class SHeader
    {
        public string bizType { get; set; }
        public string callbackUrl { get; set; }
        public string count { get; set; }
        public string createTime { get; set; }
        /// <summary>
        /// destCallType is the only number in the header; unset, it serialises as 0 while the unset
        /// strings serialise as null.
        /// </summary>
        public int destCallType { get; set; }
        public string destUrl { get; set; }
        public string priority { get; set; }
        public string routeKey { get; set; }
        public string serviceID { get; set; }
        public string sourceSysID { get; set; }
        public string token { get; set; }
        public string version { get; set; }
    }

    /// <summary>
    /// Compared with pushBatchPriceList, this row adds applicationNumber, isState,
    /// procurementPersonnelNumber, salepricetypeName and stateName.
    /// </summary>
    public class pushBatchPriceImp
    {
        public string ACTION_CODE { get; set; }
        public string ACTION_DATE { get; set; }
        public string ACTION_PERSION { get; set; }
        public string applicationNumber { get; set; }
        public string bdate { get; set; }
        public string categorycode { get; set; }
        public string changecode { get; set; }
        public string edate { get; set; }
        public string guid { get; set; }
        public string isState { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string salepricereason { get; set; }
        public string salepricetype { get; set; }
        public string salepricetypeName { get; set; }
        public string salepricevalue { get; set; }
        public string shoppecode { get; set; }
        public string stateName { get; set; }
        public string storecode { get; set; }
        public string suppliercode { get; set; }
    }

    public class pushBatchPriceList
    {
        public string ACTION_CODE { get; set; }
        public string ACTION_DATE { get; set; }
        public string ACTION_PERSION { get; set; }
        public string bdate { get; set; }
        public string categorycode { get; set; }
        public string changecode { get; set; }
        public string edate { get; set; }
        public string guid { get; set; }
        public string salepricereason { get; set; }
        public string salepricetype { get; set; }
        public string salepricevalue { get; set; }
        public string shoppecode { get; set; }
        public string storecode { get; set; }
        public string suppliercode { get; set; }
    }

    public class pushBatchPriceToMDERP
    {
        public List<pushBatchPriceList> data { get; set; }
        public SHeader header { get; set; }
    }

    /// <summary>
    /// Compared with pushPriceList, this row adds eleven fields: applicationNumber, brandName,
    /// colorName, isState, oldPrice, procurementPersonnelNumber, productName, productNum, sizeName,
    /// stateName and updateName.
    /// </summary>
    public class pushPriceImp
    {
        public string action_code { get; set; }
        public string action_date { get; set; }
        public string action_persion { get; set; }
        public string applicationNumber { get; set; }
        public string bdate { get; set; }
        public string brandName { get; set; }
        public string changecode { get; set; }
        public string colorName { get; set; }
        public string edate { get; set; }
        public string guid { get; set; }
        public string isState { get; set; }
        public string matnr { get; set; }
        public string oldPrice { get; set; }
        public string procurementPersonnelNumber { get; set; }
        public string productName { get; set; }
        public string productNum { get; set; }
        public string salepricereason { get; set; }
        public string sitecode { get; set; }
        public string sizeName { get; set; }
        public string stateName { get; set; }
        public string storecode { get; set; }
        public string supplierprodcode { get; set; }
        public string updateName { get; set; }
        public string waers { get; set; }
        public string zsprice { get; set; }
    }

    public class pushPriceList
    {
        public string action_code { get; set; }
        public string action_date { get; set; }
        public string action_persion { get; set; }
        public string bdate { get; set; }
        public string changecode { get; set; }
        public string edate { get; set; }
        public string guid { get; set; }
        public string matnr { get; set; }
        public string salepricereason { get; set; }
        public string sitecode { get; set; }
        public string storecode { get; set; }
        public string supplierprodcode { get; set; }
        public string waers { get; set; }
        public string zsprice { get; set; }
    }

    public class pushPriceList_Return
    {
        /// <summary>
        /// resultcode is text, so a result is checked by comparing strings; updateName has the same
        /// name as a field of pushPriceImp.
        /// </summary>
        public string resultcode { get; set; }
        public string updateName { get; set; }
    }

    public class pushPriceToMDERP
    {
        /// <summary>
        /// data is null until assigned, so a message built without rows serialises its data as null
        /// rather than an empty array.
        /// </summary>
        public List<pushPriceList> data { get; set; }
        public SHeader header { get; set; }
    }

    public class pushStockToMDERP
    {
        public List<STOCK_REQ_DATA> data { get; set; }
        public SHeader header { get; set; }
    }

    public class ModPriceLimit
    {
        /// <summary>
        /// The limits and their statuses are strings, so comparing a price against upper or lower
        /// needs a numeric parse first.
        /// </summary>
        public string upper { get; set; }
        public string lower { get; set; }
        public string upperStatus { get; set; }
        public string lowerStatus { get; set; }
    }

    public class ModProductCode
    {
        public string productCode { get; set; }
        public string industrySid { get; set; }
        public string operateMode { get; set; }
    }
}
