/*
 * Holds process-wide login and reference data as static fields that windows read and write
 * directly, and fills parts of it lazily from configuration and a web service. getProCount reads
 * the product count from app settings and falls back to 200 when the value is empty or cannot be
 * read. GetstoreManagementCategorysDic and GetstoreCounterDic cache web-service results per store
 * code in dictionaries, keeping only non-empty lists. GetroleUacMagecategorysAll fills its list on
 * first use by calling a validation helper, and returns whatever the field holds afterwards.
 */
using StoreModel;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace StoreMan
{
    //窗口首次加载时的公共参数
    public class FirstLoadLst
    {
        //登录用户
        public static string LoginUser = "system";
        //登录用户名
        public static string LoginUserName = "system";
        //登录用户角色编码
        public static string RoleCodeZG = "";
        //版本
        private static string _version;
        /// <summary>
        /// Stored in the private field _version; only getProCount assigns it here, so it stays null until
        /// that method runs.
        /// </summary>
        public static string version
        {
            get { return _version; }
            set { _version = value; }
        }
        //登录用户权限菜单
        public static List<RoleRights> ListUserRights = new List<RoleRights>();
        //可访问菜单权限列表
        public static List<RoleUacMenu> ListUserMenuZG = new List<RoleUacMenu>();
        //登录用户验收管理下的柜台
        public static string UserCounter = "";
        public static List<RoleUacMagecategorys> roleUacMagecategorys;
        public static List<RoleUacCounter> roleUacCounters;
        //登录用户验收管理下的所有管理大类
        public static List<string> roleUacMagecategorysAll;
        //登录用户所有柜台数据信息
        public static List<ModUserCounter> LstUserCounter = new List<ModUserCounter>();
        //登录用户管理的管理大类
        public static string UserManageCode = "";
        //登录用户管理的柜台类型
        public static string UserCounterType = "";
        //登录用户所在的卖场
        public static string StoreCode = "";
        //卖场名称
        public static string StoreCodeName = "";
        //卖场类型
        public static string StoreType = "";
        //经营大类
        public static List<ModProductCategory> ListModProCategory = new List<ModProductCategory>();
        //管理大类
        public static List<ModManagementCategory> ListManagementCategory = new List<ModManagementCategory>();
        //最终分类
        public static List<ModFinalClassiFication> ListModFinalClassiFication = new List<ModFinalClassiFication>();
        //销售单位
        public static List<ModUnit> listXsdw = new List<ModUnit>();
        //主色
        public static List<ModProductColor> listColor = new List<ModProductColor>();
        //季节
        public static List<ModUnit> listJj = new List<ModUnit>();
        //适用人群
        public static List<ModUnit> listSyrq = new List<ModUnit>();
        //品牌集合
        public static List<ModBrand_Relust> listTrueBrand = new List<ModBrand_Relust>();//成功
        public static List<ModBrand_Relust> listFailseBrand = new List<ModBrand_Relust>();//失败

        //商品管理-数量
        public static int proCount = 200;

        //店仓区域列表
        public static List<ModOrgStruct> lstStore = new List<ModOrgStruct>();

        //店仓区域列表
        public static List<ModOrgStruct_SID> lstStore_Sid = new List<ModOrgStruct_SID>();

        // 页大小
        public static int pageSize = 20;

        public static Dictionary<string, List<ModManagementCategory>> storeManagementCategorysDic = new Dictionary<string, List<ModManagementCategory>>();
        public static Dictionary<string, List<ModCounter>> storeCounterDic = new Dictionary<string, List<ModCounter>>();

        /// <summary>
        /// Read once, when the class is first used; the AppSettings indexer yields null if the
        /// LoginType key is absent.
        /// </summary>
        public static string LoginSystem = ConfigurationManager.AppSettings["LoginType"];

        //获取商品管理的数量
        public static void getProCount()
        {
            // An absent ProductCheckCount key makes ToString throw, and a non-numeric value makes
            // Convert.ToInt32 throw; both land in the catch.
            try
            {
                // An empty setting gives 200; for example "500" gives 500.
                proCount = System.Configuration.ConfigurationManager.AppSettings["ProductCheckCount"].ToString() == "" ? 200 : Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ProductCheckCount"].ToString());

                // Only reached when the parse succeeds, so a failed read leaves version unchanged.
                version = "1";
            }
            catch (Exception)
            {
                proCount = 200;
            }
        }


        //当前IP地址
        private static string _ipAddress;
        public static string IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }

        /// <summary>
        /// 获取商户管理大类
        /// </summary>
        /// <param name="UserStoreCode"></param>
        /// <returns></returns>
        public static List<ModManagementCategory> GetstoreManagementCategorysDic(string UserStoreCode)
        {
            // Uses the cached list when present, so the web service is called at most once per
            // store that returned data.
            if (!storeManagementCategorysDic.Keys.Contains(UserStoreCode))
            {
                List<ModManagementCategory> mmc = new StoreManBLL.WebServiceBLL().GetModManagementCategory(ConfigurationManager.AppSettings["GetManagementCategory"], new ModManagementCategory_Input() { StoreCode = UserStoreCode });
                // Null or empty results are not cached, so a later call for the same store asks
                // the service again.
                if (mmc != null && mmc.Count > 0)
                {
                    storeManagementCategorysDic.Add(UserStoreCode, mmc);
                }
            }
            // Returns null when the service gave nothing for this store code.
            if (storeManagementCategorysDic.Keys.Contains(UserStoreCode))
                return storeManagementCategorysDic[UserStoreCode];
            else
                return null;

        }

        public static List<ModCounter> GetstoreCounterDic(string UserStoreCode)
        {
            // Same caching rule as the management categories: only a non-empty counter list is
            // stored under the store code.
            if (!storeCounterDic.Keys.Contains(UserStoreCode))
            {
                ModCounter_Input input = new ModCounter_Input() { storeCode = UserStoreCode };


                // The service URL comes from the GetCounterURL app setting.
                List<ModCounter> mc = new StoreManBLL.WebServiceBLL().GetModCounter(ConfigurationManager.AppSettings["GetCounterURL"], input);
                if (mc != null && mc.Count > 0)
                {
                    storeCounterDic.Add(UserStoreCode, mc);
                }
            }
            if (storeCounterDic.Keys.Contains(UserStoreCode))
                return storeCounterDic[UserStoreCode];
            else
                return null;

        }

        public static List<string> GetroleUacMagecategorysAll()
        {
            // Only a null field triggers the load; an empty list is returned as it is without
            // reloading.
            if (roleUacMagecategorysAll == null)
            {
                StoreMan.Common.ValidationData.GetroleUacMagecategorysAll();
            }
            // This may still be null if the helper did not assign the field.
            return roleUacMagecategorysAll;
        }

    }
}
