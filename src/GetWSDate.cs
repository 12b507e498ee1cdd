/*
 * Wraps calls to the web-service layer. Each method reads an endpoint URL from appSettings under a
 * fixed key, fills an input model where the endpoint takes one, and passes both to the
 * WebServiceBLL instance. Exceptions are swallowed: value-returning methods then return an empty
 * list or a new model, and null results from the service layer pass through unchanged.
 * GetModManagementCategory and getModOrgStruct store their results in FirstLoadLst instead of
 * returning them. Those two methods and getBrand read FirstLoadLst.StoreCode or StoreType, which
 * must be set before they are called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StoreModel;
using StoreManBLL;
using System.Configuration;
namespace StoreMan
{
    /// <summary>
    /// 获取WebServiec数据公用
    /// </summary>
    public class GetWSDate
    {
        /// <summary>
        /// One WebServiceBLL per GetWSDate instance, used by every method; the URL is passed in on
        /// each call rather than kept in it.
        /// </summary>
        WebServiceBLL wsbll = new WebServiceBLL();
        /// <summary>
        /// 获取柜台基础信息
        /// </summary>
        /// <returns>柜台基础信息集合</returns>
        public List<ModCounter> getCounter(string storeCode)
        {
            try
            {
                //获取柜台基础信息的URL地址
                string url = ConfigurationManager.AppSettings["GetCounterURL"];
                //调用柜台基础信息数据
                ModCounter_Input counter_input = new ModCounter_Input();
                // Only the store code is set; every other field keeps whatever the
                // ModCounter_Input constructor gives it.
                counter_input.storeCode = storeCode;
                return wsbll.GetModCounter(url, counter_input);
            }
            catch (Exception)
            {
                return new List<ModCounter>();
            }
        }

        /// <summary>
        /// 获取柜台基础信息
        /// </summary>
        /// <param name="storeCode">门店编号</param>
        /// <param name="counterCode">柜台编号</param>
        /// <returns>柜台基础信息集合</returns>
        public List<ModCounter> getCounter(string storeCode,string counterCode)
        {
            try
            {
                //获取柜台基础信息的URL地址
                string url = ConfigurationManager.AppSettings["GetCounterURL"];
                //调用柜台基础信息数据
                ModCounter_Input counter_input = new ModCounter_Input();
                counter_input.storeCode = storeCode; 
                // Adds the counter code as a second filter on top of the store code; otherwise the
                // same as the one-argument overload.
                counter_input.code = counterCode;
                return wsbll.GetModCounter(url, counter_input);
            }
            catch (Exception)
            {
                return new List<ModCounter>();
            }
        }

        /// <summary>
        /// 获取柜台基础信息
        /// </summary>
        /// <param name="counter_input">柜台查询参数</param>
        /// <returns>柜台基础信息集合</returns>
        public List<ModCounter> getCounter(ModCounter_Input counter_input)
        {
            // Forwards a caller-built input unchanged, for queries needing fields the two
            // overloads above do not set.
            try
            {
                //获取柜台基础信息的URL地址
                string url = ConfigurationManager.AppSettings["GetCounterURL"];
                //调用柜台基础信息数据
                return wsbll.GetModCounter(url, counter_input);
            }
            catch (Exception)
            {
                return new List<ModCounter>();
            }
        }

        /// <summary>
        /// 获取SID柜台基础信息
        /// </summary>
        /// <param name="counter_input">柜台查询参数</param>
        /// <returns>柜台基础信息集合</returns>
        public List<ModCounter_SID> getCounter(ModCounter_Input_SID counter_input)
        {
            // Chosen over the previous overload by argument type: a ModCounter_Input_SID goes to
            // the GetCounterSIDURL endpoint and yields ModCounter_SID items.
            try
            {
                //获取柜台基础信息的URL地址
                string url = ConfigurationManager.AppSettings["GetCounterSIDURL"];
                //调用柜台基础信息数据
                return wsbll.GetModCounter(url, counter_input);
            }
            catch (Exception)
            {
                return new List<ModCounter_SID>();
            }
        }

        /// <summary>
        /// 获取供应商信息集合
        /// </summary>
        /// <param name="storeCode">门店编号</param>
        /// <returns>供应商信息集合</returns>
        public List<ModEdErpSupplier> getErpSupplier(string storeCode)
        {
            try
            {
                //获取供应商信息的URL地址
                string url = ConfigurationManager.AppSettings["GetErpSupplierURL"];
                //调用供应商信息数据
                ModEdErpSupplier_Input json_Input = new ModEdErpSupplier_Input();
                json_Input.storeCode = storeCode;
                return wsbll.GetlistModEdErpSupplier(url, json_Input);
            }
            catch (Exception)
            {
                return new List<ModEdErpSupplier>();
            }
        }


        /// <summary>
        /// 获取SID供应商集合
        /// </summary>
        /// <param name="storeCode">门店编号</param>
        /// <returns>供应商信息集合</returns>
        public List<ModEdErpSupplier_SID> getErpSupplierSID(string storeCode)
        {
            try
            {
                //获取供应商信息的URL地址
                string url = ConfigurationManager.AppSettings["GetErpSupplierSIDURL"];
                //调用供应商信息数据
                ModEdErpSupplier_Input_SID json_Input = new ModEdErpSupplier_Input_SID();
                // Asks for page 1 only, with a page size of 10000 and source system "PCM"; no
                // further pages are requested.
                json_Input.currentPage = "1";
                json_Input.fromSystem = "PCM";
                json_Input.pageSize = "10000";
                // The caller's store code is sent as shopSid.
                json_Input.shopSid = storeCode;
                return wsbll.GetlistModEdErpSupplier(url, json_Input);
            }
            catch (Exception)
            {
                return new List<ModEdErpSupplier_SID>();
            }
        }


        public ModContractOfNumber getContractOfNumber(ModContractOfNumber_Input json_Input)
        {
            try
            {
                string url = ConfigurationManager.AppSettings["GetContractOfNumberURL"];
                return wsbll.GetContractOfNumber(url, json_Input);
            }
            catch (Exception)
            {
                // On failure the caller still gets an object, a new empty ModContractOfNumber.
                return new ModContractOfNumber();
            }
        }



        /// <summary>
        /// 获取商品类别账款信息
        /// </summary>
        public void GetModManagementCategory()
        {
            try
            {
                //获取商品类别账款的URL地址
                string url = ConfigurationManager.AppSettings["GetManagementCategory"];
                //调用商品类别账款
                ModManagementCategory_Input json_input = new ModManagementCategory_Input();
                json_input.StoreCode = FirstLoadLst.StoreCode;
                // The ?? turns a null service result into an empty list, so the Where below always
                // has a source.
                FirstLoadLst.ListManagementCategory = wsbll.GetModManagementCategory(url, json_input) ?? new List<ModManagementCategory>();

                // Keeps only the current store's categories. For example, if the service returns
                // entries for stores A and B while StoreCode is A, only A's entries remain.
                FirstLoadLst.ListManagementCategory = FirstLoadLst.ListManagementCategory.Where(o => o.StoreCode == FirstLoadLst.StoreCode).ToList();
                if (FirstLoadLst.ListManagementCategory == null)
                {
                    FirstLoadLst.ListManagementCategory = new List<ModManagementCategory>();
                }
               
            }
            catch (Exception)
            {
                
            }
        }






        /// <summary>
        /// 根据SID 获取门店组织信息
        /// </summary>
        /// <returns></returns>
        public void getModOrgStruct()
        {
            try
            {
                //获取门店组织信息的URL地址
                string url = ConfigurationManager.AppSettings["GetStoreSIDURL"];
                //调用门店组织信息数据
                ModOrgStruct_Input_SID json_input = new ModOrgStruct_Input_SID();
                // The organization type "3" and the page size of 100000 are fixed; the store type
                // comes from FirstLoadLst.
                json_input.organizationType = "3";
                json_input.storeType = FirstLoadLst.StoreType;
                json_input.pageSize = 100000;
                // If the call throws, this assignment is skipped and lstStore_Sid keeps its
                // previous list.
                FirstLoadLst.lstStore_Sid = wsbll.GetModOrgStruct(url, json_input);
            }
            catch (Exception)
            {
                
            }
        }


        /// <summary>
        /// 获取门店组织信息集合
        /// </summary>
        /// <returns>门店组织信息集合</returns>
        public List<ModOrgStruct> getStoreDate()
        {
            try
            {
                //获取门店组织信息的URL地址
                string url = ConfigurationManager.AppSettings["GetStoreURL"];
                //调用门店组织信息数据
                ModOrgStruct_Input json_input = new ModOrgStruct_Input();
                json_input.code = "";
                // Sends an empty code with type "3", the same value getModOrgStruct uses as
                // organizationType.
                json_input.type = "3";
                return wsbll.GetModOrgStruct(url, json_input);
            }
            catch (Exception)
            {
                return new List<ModOrgStruct>();
            }
        }
        /// <summary>
        /// 获取商品颜色集合
        /// </summary>
        /// <returns>商品颜色集合</returns>
        public List<ModProductColor> getProductColor()
        {
            try
            {
                //获取商品颜色的URL地址
                string url = ConfigurationManager.AppSettings["GetProductColorURL"];
                //调用商品颜色数据
                return wsbll.GetModProductColor(url);
            }
            catch (Exception)
            {
                return new List<ModProductColor>();
            }
        }


        /// <summary>
        /// 获取商品类别账款
        /// </summary>
        /// <returns>单位信息集合</returns>
        public List<ModUnit> getModUnitl()
        {
            try
            {
                //获取单位信息的URL地址
                string url = ConfigurationManager.AppSettings["GetUnitlURL"];
                // getModDict below uses the same GetUnitlURL endpoint, but with a caller-chosen
                // parent code, and returns the whole ModUnit_Result through GetModDict.
                ModUnit_input json_input=new ModUnit_input();
                //调用单位信息数据
                //主要的账款类别的父级id为xsdw
                json_input.parentCode = "xsdw";
                return wsbll.GetModUnitl(url, json_input);
            }
            catch (Exception)
            {
                return new List<ModUnit>();
            }
        }


        /// <summary>
        /// 获取商品账款类别的字典类型
        /// </summary>
        /// <returns></returns>
        public ModUnit_Result getModDict(string typeName)
        {
            try
            {
                //获取字典信息的URL地址
                string url = ConfigurationManager.AppSettings["GetUnitlURL"];
                ModUnit_input json_input = new ModUnit_input();
                //调用字典信息数据
                json_input.parentCode =typeName;
                return wsbll.GetModDict(url, json_input);
            }
            catch (Exception)
            {
                return new ModUnit_Result();
            }
        }


        /// <summary>
        /// 获取改价区间
        /// </summary>
        public ModPriceState GetModPriceLimit(string storeCode)
        {
            try
            {
                string url = ConfigurationManager.AppSettings["GetPriceLimtURL"];

                // The store code is sent as shopCode; an exception yields an empty ModPriceState.
                return wsbll.GetModPriceLimit(url, new ModPriceState_Input() { shopCode = storeCode });


            }
            catch (Exception)
            {
                return new ModPriceState();
            }
        }


        /// <summary>
        /// 获取商品类型集合
        /// </summary>
        /// <returns>商品类型集合</returns>
        public List<ModProductType> getProductType()
        {
            try
            {
                //获取商品类型的URL地址
                string url = ConfigurationManager.AppSettings["GetProductTypeURL"];
                return wsbll.GetModProductType(url);
            }
            catch (Exception)
            {
                return new List<ModProductType>();
            }
        }

        /// <summary>
        /// 获取品牌信息
        /// </summary>
        /// <param name="storeType">门店类型</param>
        /// <param name="brandCode">品牌编号</param>
        /// <param name="brandName">品牌名称</param>
        /// <returns>品牌信息结果集</returns>
        public List<ModBrand_Relust> getBrand(string storeType, string brandCode, string brandName)
        {
            try
            {
                //获取品牌信息的URL地址
                string url = ConfigurationManager.AppSettings["GetBrandURL"];
                //调用品牌信息数据
                ModBrand_Input json_Input = new ModBrand_Input();
                     // The code, type and name filters come from the arguments, but the store code
                     // always comes from FirstLoadLst.StoreCode.
                     json_Input.code = brandCode ;
                     json_Input.storeType = storeType;
                     json_Input.name = brandName;
                     json_Input.storeCode = FirstLoadLst.StoreCode;
                return wsbll.GetBrand(url, json_Input);
            }
            catch (Exception)
            {
                return new List<ModBrand_Relust>();
            }
        }



        /// <summary>
        /// 获取属性类别大类数据
        /// </summary>
        /// <param name="cateGoryID"></param>
        /// <returns></returns>
        public List<AttributeCateGory> getAttributeCateGory(string cateGoryID)
        {
            try
            {
                //获取属性类别的URL地址
                string url = ConfigurationManager.AppSettings["GetAttributeCategory"];
                // cateGoryID is sent as categorySid, and the service layer's list is returned as
                // is.
                List<AttributeCateGory>AttributeCateGoryList= wsbll.GetAttributeCateGory(url, new AttributeCateGory_Input() { categorySid = cateGoryID});
                return AttributeCateGoryList;
            }
            catch (Exception)
            {
                return new List<AttributeCateGory>();
            }
        }
        /// <summary>
        /// 库管商品库存查询
        /// </summary>
        /// <param name="json_input">单个门店编号和单个商品信息</param>
        /// <returns>库存结果集</returns>
        public ModGetInventory_KCPD_Result getProduct_KWGL(ModGetInventory_Input json_input)
        {
            try
            {
                //获取库存URL的地址
                string url = ConfigurationManager.AppSettings["GetStockURL"];
                // A failed stock query yields an empty ModGetInventory_KCPD_Result, not null.
                return wsbll.GetModProduct_KWGL_Limit(url, json_input);
            }
            catch (Exception)
            {
                return new ModGetInventory_KCPD_Result();
            }
        }

        /// <summary>
        /// 获取通道类型以及各个通道号
        /// </summary>
        /// <returns>通道类型结果集</returns>
        public ModChannel_Result getChannel()
        {
            try
            {
                //获取通道类型的URL地址
                string url = ConfigurationManager.AppSettings["GetChannelURL"];
                // No input model is sent; the configured URL alone selects the data.
                return wsbll.GetModChnnel(url);
            }
            catch (Exception)
            {
                return new ModChannel_Result();
            }
        }
        /// <summary>
        /// 获取Erp订单商品信息
        /// </summary>
        /// <param name="mod_input">输入参数</param>
        /// <returns>Erp订单商品信息集合</returns>
        public List<ModErpCode> getErpCode(ModErpCode_Input mod_input)
        {
            try
            {
                //获取ERP商品信息 
                string url = ConfigurationManager.AppSettings["GetErpProductURL"];
                // The caller's input is forwarded unchanged to the GetErpProductURL endpoint.
                return wsbll.GetModErpCode(url, mod_input);
            }
            catch (Exception)
            {
                return new List<ModErpCode>();
            }
        }

    }

}
