/*
 * Wraps calls to external JSON services. Every public method goes through the private Call<T>,
 * which posts the serialized input, parses the reply as a JSON object and passes it to a reader
 * lambda for that method. The reader picks the part it needs, usually data, and the method's own
 * default is returned when the call throws or the reader yields null. Some readers also capture
 * success or errorMsg into locals that then go out through ref parameters, so those values change
 * only when a reply was parsed.
 */
using DataHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;

namespace StoreManBLL
{
    /// <summary>
    /// The group's web services: each method posts its input as JSON (UTF-8) and reads the JSON reply
    /// {success, data | products | errorMsg} into the models. The URL comes from the caller, from the
    /// message's header.destUrl, or from the method's own appSettings key. A failure is logged and
    /// gives an empty list, false or an empty result object.
    /// </summary>
    public class WebServiceBLL
    {
        /// <summary>
        /// A reply without a data key reads as null and falls back to the empty list. The overloads
        /// that differ only by input type follow the same pattern.
        /// </summary>
        public List<ModCounter> GetModCounter(string url, ModCounter_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModCounter>>(), new List<ModCounter>());
        }

        public List<ModCounter_SID> GetModCounter(string url, ModCounter_Input_SID input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModCounter_SID>>(), new List<ModCounter_SID>());
        }

        public List<ModBrand_Relust> GetBrand(string url, ModBrand_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModBrand_Relust>>(), new List<ModBrand_Relust>());
        }

        public List<ModOrgStruct> GetModOrgStruct(string url, ModOrgStruct_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModOrgStruct>>(), new List<ModOrgStruct>());
        }

        public List<ModOrgStruct_SID> GetModOrgStruct(string url, ModOrgStruct_Input_SID input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModOrgStruct_SID>>(), new List<ModOrgStruct_SID>());
        }

        public List<AttributeCateGory> GetAttributeCateGory(string url, AttributeCateGory_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<AttributeCateGory>>(), new List<AttributeCateGory>());
        }

        public List<ModEdErpSupplier> GetlistModEdErpSupplier(string url, ModEdErpSupplier_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModEdErpSupplier>>(), new List<ModEdErpSupplier>());
        }

        public List<ModEdErpSupplier_SID> GetlistModEdErpSupplier(string url, ModEdErpSupplier_Input_SID input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModEdErpSupplier_SID>>(), new List<ModEdErpSupplier_SID>());
        }

        public ModContractOfNumber GetContractOfNumber(string url, ModContractOfNumber_Input input)
        {
            // Returns a single object rather than a list; on failure an empty ModContractOfNumber
            // comes back instead of null.
            return Call(url, input, r => r["data"]?.ToObject<ModContractOfNumber>(), new ModContractOfNumber());
        }

        public List<ModManagementCategory> GetModManagementCategory(string url, ModManagementCategory_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModManagementCategory>>(), new List<ModManagementCategory>());
        }

        public List<ModProductColor> GetModProductColor(string url)
        {
            // new object() is serialized as {}, so the parameterless lookups post an empty JSON
            // object.
            return Call(url, new object(), r => r["data"]?.ToObject<List<ModProductColor>>(), new List<ModProductColor>());
        }

        public List<ModUnit> GetModUnitl(string url, ModUnit_input input)
        {
            // The dictionary reply is data[0].<parentCode>, as GetModDict reads it.
            return Call(url, input, r => r["data"]?.FirstOrDefault()?[input.parentCode]?.ToObject<List<ModUnit>>(), new List<ModUnit>());
        }

        public ModUnit_Result GetModDict(string url, ModUnit_input input)
        {
            // Maps the whole reply, success flag included, so the caller sees the service's own
            // success value.
            return Call(url, input, r => r.ToObject<ModUnit_Result>(), new ModUnit_Result());
        }

        public ModPriceState GetModPriceLimit(string url, ModPriceState_Input input)
        {
            // The failed default sets success "false" and a non-null data, so callers can read
            // data fields without a null check.
            return Call(url, input, r => r.ToObject<ModPriceState>(), new ModPriceState { success = "false", data = new ModPriceLimit() });
        }

        public List<ModProductType> GetModProductType(string url)
        {
            return Call(url, new object(), r => r["data"]?.ToObject<List<ModProductType>>(), new List<ModProductType>());
        }

        public ModGetInventory_KCPD_Result GetModProduct_KWGL_Limit(string url, ModGetInventory_Input input)
        {
            // Maps only a reply whose data object holds list. Otherwise the default with pages 1
            // and an empty list comes back, which ends page loops such as the one in
            // StockTypeUpdateBLL.
            return Call(url, input, r => (r["data"] as JObject)?["list"] == null ? null : r.ToObject<ModGetInventory_KCPD_Result>(),
                new ModGetInventory_KCPD_Result { data = new ModGetInventory_KCPD_Data { pages = 1, list = new List<ModGetInventory_Date>() } });
        }

        public ModChannel_Result GetModChnnel(string url)
        {
            return Call(url, new object(), r => r.ToObject<ModChannel_Result>(), new ModChannel_Result());
        }

        public List<ModErpCode> GetModErpCode(string url, ModErpCode_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModErpCode>>(), new List<ModErpCode>());
        }

        public List<ModProductCategory> GetModProductCategory(string url)
        {
            return Call(url, new object(), r => r["data"]?.ToObject<List<ModProductCategory>>(), new List<ModProductCategory>());
        }

        public List<ModFinalClassiFication> GetModFinalClassiFication(string url)
        {
            return Call(url, new object(), r => r["data"]?.ToObject<List<ModFinalClassiFication>>(), new List<ModFinalClassiFication>());
        }

        public List<ModSkuProduct> GetlistSKUProduct(string url, ModSkuProduct_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModSkuProduct>>(), new List<ModSkuProduct>());
        }

        public List<ModProduct> GetlistProduct(string url, ModProduct_Input input)
        {
            return Call(url, input, r => r["data"]?.ToObject<List<ModProduct>>(), new List<ModProduct>());
        }

        public List<ModChannelInventory> GetlistSumInventory(string url, List<ModChannelInventory_Input> input)
        {
            // input is a list, so the body posted is a JSON array.
            return Call(url, input, r => r["data"]?.ToObject<List<ModChannelInventory>>(), new List<ModChannelInventory>());
        }

        public bool GetlistProductCodes(ModProductCodes_Input input, ref ModProduct_Res result, ref string errorMessage)
        {
            string error = "商品编码查询失败";
            // The reader records errorMsg on every parsed reply and returns null unless success is
            // "true", which makes Call return null.
            ModProduct_Res reply = Call(ConfigurationManager.AppSettings["GetProductCodesURL"], input, r =>
            {
                error = (string)r["errorMsg"] ?? "";
                return (string)r["success"] == "true" ? r.ToObject<ModProduct_Res>() : null;
            }, null);
            // If the service cannot be reached, errorMessage is the default message. If success is
            // anything but "true", it is the reply's errorMsg, or "" when that is missing. So a
            // false return can come with an empty message.
            errorMessage = reply == null ? error : "";
            // result and its products are never null on return, even when false is returned.
            result = reply ?? new ModProduct_Res();
            if (result.products == null)
                result.products = new List<ModProductCode>();
            return reply != null;
        }

        public ModContract GetContractState(string url, ModContract_Input input, ref string success)
        {
            // success stays as given ("") when the service cannot be reached; otherwise it is the reply's "true"/"false".
            string state = success;
            ModContract contract = Call(url, input, r =>
            {
                state = (string)r["success"] ?? "";
                // The contract is mapped even when success is "false"; only an exception gives the
                // empty ModContract.
                return r.ToObject<ModContract>();
            }, new ModContract());
            success = state;
            return contract;
        }

        public bool SubmitProduct(MainProDataToMQ input)
        {
            // destUrl comes from the message header; a missing header gives a null url, the post
            // throws and false is returned.
            return Call(input.header?.destUrl, input, r => (string)r["success"] == "true", false);
        }

        public bool SubmitProduct(MainProDate_ERP input)
        {
            return Call(ConfigurationManager.AppSettings["SubmitProductERPURL"], input, r => (string)r["success"] == "true", false);
        }

        public bool SubmitProduct(MainProData_LR input)
        {
            return Call(ConfigurationManager.AppSettings["SubmitProductLRURL"], input, r => (string)r["success"] == "true", false);
        }

        public bool SubmitProduct(Mod_Product_Counter input, ref Mod_Product_Counter_Result result, Mod_Product_Counter_FZ input_FZ)
        {
            // Set only inside the reader, so it stays false when the service cannot be reached.
            bool accepted = false;
            Mod_Product_Counter_Result reply = Call(ConfigurationManager.AppSettings["SubmitProductCounterURL"], input, r =>
            {
                accepted = (string)r["success"] == "true";
                return r.ToObject<Mod_Product_Counter_Result>();
            }, null);
            if (reply == null)
            {
                // No reply: every SKU sent has failed, keyed by its guid as the caller reads it.
                LogHelper.WriteLog(GetType(), "商品提交失败：" + input_FZ?.ID + "，操作人：" + input_FZ?.createUser);
                reply = new Mod_Product_Counter_Result
                {
                    data = (input.skuProps ?? new List<Mod_Product_Counter_date>())
                        .Select(o => new Mod_Product_Counter_Result_data { guid = o.guid, state = false, resMessage = "服务调用失败" }).ToList()
                };
            }
            // A parsed reply may lack data; an empty list spares callers a null check. Acceptance
            // is reported by the return value, separately from the per-SKU states in result.
            if (reply.data == null)
                reply.data = new List<Mod_Product_Counter_Result_data>();
            result = reply;
            return accepted;
        }

        public bool SubmitPrice(pushPriceToMDERP input)
        {
            return Call(input.header?.destUrl, input, r => (string)r["success"] == "true", false);
        }

        public bool SubmitPrice(pushBatchPriceToMDERP input)
        {
            return Call(input.header?.destUrl, input, r => (string)r["success"] == "true", false);
        }

        public bool SubmitStock(pushStockToMDERP input)
        {
            return Call(input.header?.destUrl, input, r => (string)r["success"] == "true", false);
        }

        public bool SubmitProductStock_KW(List<ModInv_KW_Update> input, ref ModInv_KW_Update_Result result)
        {
            // The reader fills reply before testing success, so result can hold the service's own
            // error detail even when false is returned.
            ModInv_KW_Update_Result reply = null;
            bool accepted = Call(ConfigurationManager.AppSettings["SubmitProductStockKWURL"], input, r =>
            {
                reply = r.ToObject<ModInv_KW_Update_Result>();
                return (string)r["success"] == "true";
            }, false);
            // Falls back when the reply or its data is missing: errorMsg is "" if the service
            // still answered success "true", otherwise the failure message.
            result = reply != null && reply.data != null ? reply
                : new ModInv_KW_Update_Result { data = new ModInv_KW_Update_Error { errorMsg = accepted ? "" : "服务调用失败" } };
            return accepted;
        }

        /// <summary>
        /// Posts input as JSON to url and reads the reply object with read; an exception, or a null
        /// from read, gives failed. Exceptions and replies with success "false" are logged.
        /// </summary>
        private T Call<T>(string url, object input, Func<JObject, T> read, T failed)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // UTF-8 is set on both the client and the content type so non-ASCII text in
                    // the body and the reply keeps its characters.
                    client.Encoding = Encoding.UTF8;
                    client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                    // JObject.Parse throws for a reply that is not a JSON object, such as an
                    // array, and that lands in the catch below.
                    JObject reply = JObject.Parse(client.UploadString(url, "POST", JsonConvert.SerializeObject(input)));
                    // Only the exact string "false" is logged here; the message comes from
                    // errorMsg at the top level or inside data.
                    if ((string)reply["success"] == "false")
                        LogHelper.WriteLog(GetType(), url + " 返回失败：" + (reply["errorMsg"] ?? (reply["data"] as JObject)?["errorMsg"]));
                    T value = read(reply);
                    // For the bool readers the value is never null, so failed only comes back from
                    // the catch; for reference types a null reading also gives failed.
                    return value == null ? failed : value;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType(), url + " 调用失败：" + ex.Message);
                return failed;
            }
        }
    }
}
