/*
 * Exercises the program's web-service layer through GetWSDate, WebServiceBLL, CheckHelper,
 * FirstLoadLst and WebServiveUacBLL. Reads of stores, counters, dictionaries, categories,
 * contracts, price limits and stock are checked against known records. Submissions of products,
 * prices and stock are followed by reads that must see their effect. Small helpers build the
 * message header from appSettings and create a counter product whose code is then read back
 * through the stock query. Tests that change FirstLoadLst's static lists or caches save them first
 * and restore them in finally blocks, because that state is shared by every test in the process.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using StoreModel.WebServiveUacModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// The web-service layer through the program's own classes, against the stand-in services
    /// (stubs/StoreServices, started by test.sh on 127.0.0.1:5080; its data is stubs/StoreServices/data.json).
    /// Submissions use fresh model numbers, so the tests neither depend on one another nor on their order.
    /// </summary>
    public class WebServiceTests
    {
        /// <summary>
        /// An address the tests treat as unreachable: every call aimed at it must yield an empty,
        /// false or default result rather than an exception.
        /// </summary>
        private const string Down = "http://127.0.0.1:5081/down";
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so each test gets its own
        /// reader and BLL object; only FirstLoadLst's static state is shared.
        /// </summary>
        private readonly GetWSDate ws = new GetWSDate();
        private readonly WebServiceBLL bll = new WebServiceBLL();

        /// <summary>
        /// Gives a model number no earlier run has used, so rows from other tests or runs never
        /// match the Single() lookups.
        /// </summary>
        private static string Fresh(string prefix)
        {
            // The "N" format is 32 hex digits without hyphens; the first 10 are upper-cased and
            // appended, so Fresh("T") yields "T" plus 10 characters, 11 in all.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        // The SHeader as the pages build it: host from appSettings, path of the service.
        private static SHeader Header(string hostKey, string path, int count)
        {
            return new SHeader
            {
                bizType = "13", callbackUrl = "http://" + ConfigurationManager.AppSettings["MQCallBackService"] + "/store/callback.htm",
                createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), destCallType = 0,
                destUrl = "http://" + ConfigurationManager.AppSettings[hostKey] + path, priority = "2", routeKey = "PIS",
                serviceID = "P012_09", sourceSysID = "P112", token = "", version = "1", count = count.ToString()
            };
        }

        // A product on counter C0101 (supplier G001, 联营) through the audited-import message; returns its product code.
        private string NewCounterProduct(string model, int inventory)
        {
            // A new GUID per line number keeps repeated calls from reusing a line; the inventory
            // given here becomes the saleStock the stock query reports.
            ModBHLYImpInfo row = new ModBHLYImpInfo
            {
                lineNumber = Guid.NewGuid().ToString(), counterCode = "C0101", supplierCode = "G001", operateMode = "2", type = "0",
                processingType = "1", productNum = model, productName = "测试衬衫", colorCode = "RD", colorName = "红色", sizeCode = "S",
                marketPrice = "199", inventory = inventory.ToString()
            };
            // One row, so the header count is 1 to match it.
            MainProDataToMQ message = new MainProDataToMQ
            {
                header = Header("PostProducts", "/validProduct/pullProductFromCalsazoPIS.htm", 1),
                data = new List<MainProData> { row }
            };
            // Single() fails unless exactly one stock row at S001 carries this model, so a
            // submission that created none or several rows fails here.
            Assert.True(bll.SubmitProduct(message));
            return Stock(model).Single().productCode;
        }

        private List<ModGetInventory_Date> Stock(string model)
        {
            // Stock for store S001, first page, filtered by model code; only the list of the
            // reply's data is returned.
            return ws.getProduct_KWGL(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, modelCode = model }).data.list;
        }

        [Fact]
        public void StoresAndCounters_AreFilteredByTheRequest()
        {
            List<ModOrgStruct> stores = ws.getStoreDate();
            Assert.Contains(stores, s => s.code == "S001" && s.name == "一号店" && s.storeType == "1");
            Assert.DoesNotContain(stores, s => s.code == "A001");

            // Ordering the codes makes the comparison independent of reply order; S001 must have
            // exactly these four counters.
            Assert.Equal(new[] { "C0101", "C0102", "C0103", "C0104" }, ws.getCounter("S001").Select(c => c.code).OrderBy(c => c));
            Assert.Equal("东方皮具专柜", ws.getCounter("S001", "C0102").Single().name);
            // Filtering by shoppeType "02" must return only counters whose counterType is "02",
            // and at least one.
            List<ModCounter> type02 = ws.getCounter(new ModCounter_Input { storeCode = "S001", shoppeType = "02" });
            Assert.NotEmpty(type02);
            Assert.All(type02, c => Assert.Equal("02", c.counterType));
            // Looks up counters by shop sid 1001 with a page size large enough for one page;
            // counter C0101 carries sid 3001, the sid the ERP product submission later uses.
            Assert.Contains(ws.getCounter(new ModCounter_Input_SID { shopSid = "1001", currentPage = 1, pageSize = 1000 }), c => c.shoppeCode == "C0101" && c.sid == "3001");
        }

        [Fact]
        public void BrandsAndSuppliers_AreFilteredByTheRequest()
        {
            // Looked up by code 4001 the reply holds one brand; looked up by name it holds two, so
            // the name is not unique.
            Assert.Equal("华美", ws.getBrand("1", "4001", "").Single().name);
            Assert.Equal(new[] { "4001", "4003" }, ws.getBrand("1", "", "华美").Select(b => b.code).OrderBy(c => c));
            // The import pages refuse a brand code that is not a number under 12 characters.
            Assert.True(CheckValue.checkIsNumAndLength(ws.getBrand("1", "", "华美").First().code, 12));
            // Supplier G001 works in operateMode "2" at S001 and has sid 2001; supplier lists
            // differ per store, so G002 is absent at S002.
            Assert.Contains(ws.getErpSupplier("S001"), s => s.code == "G001" && s.operateMode == "2");
            Assert.DoesNotContain(ws.getErpSupplier("S002"), s => s.code == "G002");
            Assert.Contains(ws.getErpSupplierSID("S001"), s => s.supplyCode == "G001" && s.sid == "2001" && s.businessPattern == "2");
        }

        [Fact]
        public void DictionariesAndCategories_ComeWithTheirData()
        {
            // Ten dictionary types, each the name of a property on ModUnit_Dict.
            foreach (string type in new[] { "xsdw", "jj", "syrq", "jglx", "kclx", "jxs", "xxs", "xfs", "tmlx", "yt" })
            {
                ModUnit_Result dict = ws.getModDict(type);
                // Reflection reads the list property named like the type from the first data
                // element; a type with no such property would make this lookup fail rather than
                // yield an empty list.
                List<ModUnit> items = (List<ModUnit>)typeof(ModUnit_Dict).GetProperty(type).GetValue(dict.data[0]);
                Assert.NotEmpty(items);
            }
            Assert.Contains(ws.getModDict("jj").data[0].jj, u => u.code == "01" && u.name == "春");
            Assert.Contains(ws.getModUnitl(), u => u.name == "件");
            // An unknown dictionary type gives an empty data list, not null.
            Assert.Empty(ws.getModDict("nosuchdict").data);
            Assert.Contains(ws.getProductColor(), c => c.colorName == "红色系");
            Assert.NotEmpty(ws.getProductType());

            // The product category list must form one tree: exactly one root with parentCode "0",
            // and every other entry's parent present in the list.
            List<ModProductCategory> categories = bll.GetModProductCategory(ConfigurationManager.AppSettings["GetProductCategoryURL"]);
            Assert.Single(categories, c => c.parentCode == "0");
            Assert.All(categories.Where(c => c.parentCode != "0"), c => Assert.Contains(categories, p => p.code == c.parentCode));
            Assert.NotEmpty(bll.GetModFinalClassiFication(ConfigurationManager.AppSettings["GetFinalClassiFicationURL"]));
            // Attribute categories of category 10010101 must include an attribute named 面料 with
            // the value 纯棉.
            Assert.Contains(ws.getAttributeCateGory("10010101"), a => a.name == "面料" && a.attr.Any(v => v.name == "纯棉"));
            Assert.Contains(ws.getChannel().data, c => c.code == "1" && c.name == "门店");
        }

        [Fact]
        public void ErpCodesAndContractNumbers_AreFilteredByStoreSupplierAndCounter()
        {
            // Filtering by store, supplier and counter leaves four ERP codes, all of supplier
            // G001.
            List<ModErpCode> codes = ws.getErpCode(new ModErpCode_Input { storeCode = "S001", supplierCode = "G001", counterCode = "C0101" });
            Assert.Equal(4, codes.Count);
            Assert.All(codes, c => Assert.Equal("G001", c.supplierCode));
            // A lookup by ERP product code alone must match exactly one entry.
            ModErpCode one = ws.getErpCode(new ModErpCode_Input { storeCode = "S001", erpProductCode = "E100001" }).Single();
            Assert.Equal("4", one.erpSkuType);
            Assert.Equal("0", one.status);

            // E100001 is among the ERP codes under supplier G001 and E100004 is not.
            ModContractOfNumber numbers = ws.getContractOfNumber(new ModContractOfNumber_Input { storeCode = "S001", supplyCode = "G001" });
            Assert.Contains(numbers.contractList, c => c.contractCode == "HT0001" && c.inputTax == "13%" && c.manageType == "2");
            Assert.Contains("E100001", numbers.erpList);
            Assert.DoesNotContain("E100004", numbers.erpList);
            // An unknown supplier gives empty lists rather than nulls.
            ModContractOfNumber none = ws.getContractOfNumber(new ModContractOfNumber_Input { storeCode = "S001", supplyCode = "G999" });
            Assert.Empty(none.contractList);
            Assert.Empty(none.erpList);
        }

        [Fact]
        public void PriceLimit_IsPerStore()
        {
            // The limits and the success flag come back as strings; an unknown store gives success
            // "false".
            ModPriceState limit = ws.GetModPriceLimit("S001");
            Assert.Equal("true", limit.success);
            Assert.Equal("0.3", limit.data.upper);
            Assert.Equal("0.5", limit.data.lower);
            Assert.Equal("0", limit.data.upperStatus);
            Assert.Equal("false", ws.GetModPriceLimit("S999").success);
        }

        [Fact]
        public void Stock_IsPagedAndFiltered()
        {
            // No currentPage is set, yet the reply still reports one page; filtering by supplier
            // G002 leaves out P000001.
            ModGetInventory_KCPD_Result all = ws.getProduct_KWGL(new ModGetInventory_Input { storeCode = "S001", supplierCode = "G002" });
            Assert.Equal(1, all.data.pages);
            Assert.Contains(all.data.list, s => s.productCode == "P000003" && s.channelSid == "1" && s.channelName == "门店");
            Assert.DoesNotContain(all.data.list, s => s.productCode == "P000001");
            // Filtering by product code and channel sid narrows the reply to one row.
            ModGetInventory_KCPD_Result one = ws.getProduct_KWGL(new ModGetInventory_Input { storeCode = "S001", currentPage = 1, productCode = "P000001", channelSid = "2" });
            Assert.Equal("P000001", one.data.list.Single().productCode);
        }

        [Fact]
        public void CounterAndManagementCategoryCaches_KeepOnlyNonEmptyReplies()
        {
            // Assert.Same shows that a repeat request for S001 returns the cached list instance.
            List<ModCounter> counters = FirstLoadLst.GetstoreCounterDic("S001");
            Assert.Contains(counters, c => c.code == "C0101");
            Assert.Same(counters, FirstLoadLst.GetstoreCounterDic("S001"));
            // S404 gives null, and the empty reply is not stored in storeCounterDic.
            Assert.Null(FirstLoadLst.GetstoreCounterDic("S404"));
            Assert.False(FirstLoadLst.storeCounterDic.ContainsKey("S404"));

            // The management categories of S001 have one root (SJCODE "0"), each carries S001 as
            // its StoreCode, and they are cached the same way as counters.
            List<ModManagementCategory> categories = FirstLoadLst.GetstoreManagementCategorysDic("S001");
            Assert.Single(categories, m => m.SJCODE == "0");
            Assert.All(categories, m => Assert.Equal("S001", m.StoreCode));
            Assert.Same(categories, FirstLoadLst.GetstoreManagementCategorysDic("S001"));
            Assert.Null(FirstLoadLst.GetstoreManagementCategorysDic("S404"));
            Assert.False(FirstLoadLst.storeManagementCategorysDic.ContainsKey("S404"));
        }

        // A management tree whose sids differ from its codes; SJCODE holds the parent's CODE.
        private static List<ModManagementCategory> SidTree(string store)
        {
            // Three levels, 1 > 10 > 1001, with sids prefixed by "s" so a tree built from sids can
            // be told apart from one built from codes.
            return new List<ModManagementCategory>
            {
                new ModManagementCategory { sid = "s1", CODE = "1", NAME = "管理分类", SJCODE = "0", StoreCode = store },
                new ModManagementCategory { sid = "s10", CODE = "10", NAME = "百货", SJCODE = "1", StoreCode = store },
                new ModManagementCategory { sid = "s1001", CODE = "1001", NAME = "女装", SJCODE = "10", StoreCode = store }
            };
        }

        [Fact]
        public void ManagementCategoryTrees_ReachEveryLevel()
        {
            // Saved so the shared static list can be restored even if an assertion fails.
            List<ModManagementCategory> management = FirstLoadLst.ListManagementCategory;
            try
            {
                FirstLoadLst.ListManagementCategory = SidTree("S001");
                // With argument 2 the tree's Ids are the CODE values; with 5 they are the sids, as
                // the two assertions check at every level.
                ITreeItemQXModel byCode = new TreeItemTJFLModel(2).Items.Single();
                Assert.Equal(new[] { "1", "10", "1001" }, new[] { byCode.Id, byCode.Children.Single().Id, byCode.Children.Single().Children.Single().Id });
                ITreeItemQXModel bySid = new TreeItemTJFLModel(5).Items.Single();
                Assert.Equal(new[] { "s1", "s10", "s1001" }, new[] { bySid.Id, bySid.Children.Single().Id, bySid.Children.Single().Children.Single().Id });
            }
            finally
            {
                FirstLoadLst.ListManagementCategory = management;
            }
        }

        [Fact]
        public void ProductCategoryTree_WithoutATopCategory_IsEmpty()
        {
            // Saved and restored around the change, as with the management list above.
            List<ModProductCategory> product = FirstLoadLst.ListModProCategory;
            try
            {
                // The only category's parent "1" is not in the list and none has parentCode "0",
                // so there is no top category to build from.
                FirstLoadLst.ListModProCategory = new List<ModProductCategory> { new ModProductCategory { sid = "10", code = "10", name = "服装", parentCode = "1" } };
                Assert.Empty(new TreeItemTJFLModel().Items);
            }
            finally
            {
                FirstLoadLst.ListModProCategory = product;
            }
        }

        [Fact]
        public void GrantedManagementCategories_ComeFromTheWholeTree()
        {
            // Store code, role grants and the granted list are all static; each is saved and then
            // restored in finally.
            string store = FirstLoadLst.StoreCode;
            List<RoleUacMagecategorys> roles = FirstLoadLst.roleUacMagecategorys;
            List<string> granted = FirstLoadLst.roleUacMagecategorysAll;
            try
            {
                // Roles name categories by sid; granting 百货 grants its subtree, and the granted list holds codes.
                FirstLoadLst.storeManagementCategorysDic["SSIDTREE"] = SidTree("SSIDTREE");
                // Grants sid s10, which is the category with CODE 10.
                FirstLoadLst.roleUacMagecategorys = new List<RoleUacMagecategorys> { new RoleUacMagecategorys { MAGECATEGORYCODE = "s10" } };
                FirstLoadLst.StoreCode = "SSIDTREE";
                // Cleared before each call so GetroleUacMagecategorysAll works from the store just
                // set rather than returning an earlier list.
                FirstLoadLst.roleUacMagecategorysAll = null;
                // Granting s10 yields codes 10 and its child 1001, but not the parent 1.
                Assert.Equal(new[] { "10", "1001" }, FirstLoadLst.GetroleUacMagecategorysAll().OrderBy(c => c));
                // A store whose categories have no root, and one with no categories at all, grant nothing.
                FirstLoadLst.storeManagementCategorysDic["SNOROOT"] = SidTree("SNOROOT").Skip(1).ToList();
                foreach (string code in new[] { "SNOROOT", "S404" })
                {
                    FirstLoadLst.StoreCode = code;
                    FirstLoadLst.roleUacMagecategorysAll = null;
                    Assert.Null(FirstLoadLst.GetroleUacMagecategorysAll());
                }
            }
            finally
            {
                // Removes the added cache entries so later cache lookups see only real replies.
                FirstLoadLst.storeManagementCategorysDic.Remove("SSIDTREE");
                FirstLoadLst.storeManagementCategorysDic.Remove("SNOROOT");
                FirstLoadLst.StoreCode = store;
                FirstLoadLst.roleUacMagecategorys = roles;
                FirstLoadLst.roleUacMagecategorysAll = granted;
            }
        }

        [Fact]
        public void ContractState_IsTrueFalseOrEmptyWhenUnreachable()
        {
            // Contract HT0001 for supplier G001 on counter C0101, checked against a management
            // category.
            ModContract_Input input = new ModContract_Input { offerNumber = "HT0001", supplierCode = "G001", counterCode = "C0101", operateMode = "2", manageCateGory = "1001" };
            string success = "";
            // The state is reported through the ref string: "true" for management category 1001.
            CheckHelper.GetContractState(input, ref success);
            Assert.Equal("true", success);

            // Category 2001 is refused: success becomes "false" and the reply carries an errorMsg.
            input.manageCateGory = "2001";
            success = "";
            ModContract rejected = CheckHelper.GetContractState(input, ref success);
            Assert.Equal("false", success);
            Assert.False(string.IsNullOrEmpty(rejected.errorMsg));
            // The overload without the ref argument still returns a contract object.
            Assert.NotNull(CheckHelper.GetContractState(input));

            success = "";
            // When the service is unreachable a non-null contract still comes back and success
            // stays "" rather than "true" or "false".
            Assert.NotNull(bll.GetContractState(Down, input, ref success));
            Assert.Equal("", success);
        }

        [Fact]
        public void SubmitProduct_Message_CreatesProductsThatLaterReadsSee()
        {
            string model = Fresh("T");
            string code = NewCounterProduct(model, 7);
            // The inventory of 7 given on import becomes the saleStock.
            Assert.Equal("7", Stock(model).Single().saleStock);

            ModProduct_Res res = new ModProduct_Res();
            string error = "";
            // Of the two codes, P999999 matches nothing, so the reply holds only the new product.
            Assert.True(bll.GetlistProductCodes(new ModProductCodes_Input { itemIds = new List<string> { code, "P999999" } }, ref res, ref error));
            ModProductCode product = res.products.Single();
            Assert.Equal(code, product.productCode);
            Assert.Equal("0", product.industrySid);
            // The product is submitted with operateMode "2", but the code lookup reports "Z003".
            Assert.Equal("Z003", product.operateMode);

            // The header claims 2 rows while data holds 1, so the submission is refused.
            MainProDataToMQ wrongCount = new MainProDataToMQ
            {
                header = Header("PostProducts", "/validProduct/pullProductFromCalsazoPIS.htm", 2),
                data = new List<MainProData> { new ModBHLYImpInfo { lineNumber = "1", counterCode = "C0101", supplierCode = "G001", productNum = Fresh("T") } }
            };
            Assert.False(bll.SubmitProduct(wrongCount));
        }

        [Fact]
        public void SubmitProduct_MasterAndCounterProduct_AreSeenBySkuAndStockReads()
        {
            string model = Fresh("M");
            // Creates the master product with a single black XL SKU, with no attributes.
            Assert.True(bll.SubmitProduct(new MainProData_LR
            {
                productNum = model, categoryName = "衬衫", prodCategoryCode = "10010101", finalClassiFicationCode = "1101", type = "0", brandSid = "4001", proTypeSid = "1",
                parameters = new List<MainProData_LR_Attr>(),
                skuProps = new List<MainProData_LR_Sku> { new MainProData_LR_Sku { colorCode = "BK", colorName = "黑色", proColor = "05", sizeCode = "XL" } }
            }));
            // Finding the SKU by the fresh model name must give exactly one SKU, whose stanName is
            // the submitted size.
            ModSkuProduct sku = bll.GetlistSKUProduct(ConfigurationManager.AppSettings["GetSkuProductListURL"], new ModSkuProduct_Input { skuName = model, colorCode = "", stanCode = "" }).Single();
            Assert.Equal(model, sku.modelCode);
            Assert.Equal("XL", sku.stanName);

            // Uses the sids of shop S001 (1001), supplier G001 (2001) and counter C0101 (3001), so
            // the stock then shows up under S001 for this model.
            Assert.True(bll.SubmitProduct(new MainProDate_ERP
            {
                shopCode = "1001", supplierCode = "2001", counterCode = "3001", skuSid = sku.sid, skuName = sku.skuName, type = "0",
                productName = "黑色衬衫", salePrice = "259", marketPrice = "299", inventory = "4", barcodes = new List<MainProDate_ERP_List>()
            }));
            Assert.Equal("4", Stock(model).Single().saleStock);
        }

        [Fact]
        public void SubmitProduct_CounterProduct_AnswersPerSkuGuid()
        {
            string model = Fresh("C");
            // Two sizes of one color, each with its own guid, so the per-SKU replies can be
            // matched back to them.
            List<Mod_Product_Counter_date> skus = new List<Mod_Product_Counter_date>
            {
                new Mod_Product_Counter_date { guid = Guid.NewGuid().ToString(), colorCode = "WH", colorName = "白色", proColor = "06", sizeCode = "M", salePrice = "199", marketPrice = "299", inventory = "3" },
                new Mod_Product_Counter_date { guid = Guid.NewGuid().ToString(), colorCode = "WH", colorName = "白色", proColor = "06", sizeCode = "L", salePrice = "199", marketPrice = "299", inventory = "5" }
            };
            Mod_Product_Counter product = new Mod_Product_Counter
            {
                shopCode = "1001", supplierCode = "2001", counterCode = "3001", productNum = model, productName = "白色衬衫", prodCategoryCode = "10010101",
                type = "0", skuProps = skus, barcodes = new List<Mod_Product_Counter_FZ1_List>(), parameters = new List<MainProData_LR_Attr>()
            };
            Mod_Product_Counter_FZ saveDate = new Mod_Product_Counter_FZ { ID = Guid.NewGuid().ToString(), createUser = "tester" };
            // Filled by SubmitProduct through ref; each entry pairs a guid with a state and a
            // message.
            Mod_Product_Counter_Result result = new Mod_Product_Counter_Result();

            Assert.True(bll.SubmitProduct(product, ref result, saveDate));
            // The first submission succeeds for both guids, and the inventories of 3 and 5 become
            // two stock rows.
            Assert.Equal(skus.Select(s => s.guid).OrderBy(g => g), result.data.Where(d => d.state).Select(d => d.guid).OrderBy(g => g));
            Assert.Equal(new[] { "3", "5" }, Stock(model).Select(s => s.saleStock).OrderBy(s => s));

            // Reset so the second reply's entries are not mixed with the first's.
            result = new Mod_Product_Counter_Result();
            // Submitting the same product again is refused: every guid is marked failed and each
            // carries a message.
            Assert.False(bll.SubmitProduct(product, ref result, saveDate));
            Assert.Equal(skus.Select(s => s.guid).OrderBy(g => g), result.data.Where(d => !d.state).Select(d => d.guid).OrderBy(g => g));
            Assert.All(result.data, d => Assert.False(string.IsNullOrEmpty(d.resMessage)));
        }

        [Fact]
        public void SubmitPrice_SingleAndBatch_AreAccepted()
        {
            // A single price change for P000002 at S001, with header count 1 for one row.
            pushPriceToMDERP price = new pushPriceToMDERP
            {
                header = Header("PostChangePrice", "/changeprice/pis/importProPriceInfo.htm", 1),
                data = new List<pushPriceList> { new pushPriceList { guid = Guid.NewGuid().ToString(), storecode = "S001", supplierprodcode = "P000002", zsprice = "279", bdate = "2024-01-01", edate = "2024-12-31" } }
            };
            Assert.True(bll.SubmitPrice(price));

            // A batch rule for supplier G001 on counter C0101 at the given price type and value.
            pushBatchPriceToMDERP batch = new pushBatchPriceToMDERP
            {
                header = Header("PostBatchPrice", "/changeprice/pis/batchimportproprice.htm", 1),
                data = new List<pushBatchPriceList> { new pushBatchPriceList { guid = Guid.NewGuid().ToString(), storecode = "S001", shoppecode = "C0101", suppliercode = "G001", salepricetype = "1", salepricevalue = "0.9" } }
            };
            Assert.True(bll.SubmitPrice(batch));
            // With count 3 against one row the same batch is refused.
            batch.header.count = "3";
            Assert.False(bll.SubmitPrice(batch));
        }

        [Fact]
        public void SubmitStock_SetsOrAddsInventoryThatLaterReadsSee()
        {
            // Starts at 0 stock, so the first step's result does not depend on the import.
            string code = NewCounterProduct(Fresh("K"), 0);
            string url = ConfigurationManager.AppSettings["GetInventoryNumbers"];
            // The query is by counter and product code; its source "Import" differs from the
            // message's "ImportClient".
            List<ModChannelInventory_Input> query = new List<ModChannelInventory_Input> { new ModChannelInventory_Input { locationId = "C0101", supplyProductId = code, source = "Import" } };

            // Order matters: ALL sets the stock to 15, then DELTA adds 5, giving 20; run alone,
            // the DELTA step would yield 5.
            foreach (var step in new[] { new { type = "ALL", inventory = "15", expect = "15" }, new { type = "DELTA", inventory = "5", expect = "20" } })
            {
                pushStockToMDERP stock = new pushStockToMDERP
                {
                    header = Header("PostStock", "/stockImport/findStockImportFromPcm.htm", 1),
                    data = new List<STOCK_REQ_DATA> { new STOCK_REQ_DATA { guid = Guid.NewGuid().ToString(), supplyProductId = code, location = "C0101", locationOwnerId = "S001", inventory = step.inventory, type = step.type, source = "ImportClient", operators = "tester" } }
                };
                // Each step must be accepted and the summed inventory read back must already show
                // its effect.
                Assert.True(bll.SubmitStock(stock));
                Assert.Equal(step.expect, bll.GetlistSumInventory(url, query).Single().inventory);
            }
        }

        [Fact]
        public void SubmitProductStock_KW_MovesStockBetweenAreas()
        {
            string model = Fresh("W");
            string code = NewCounterProduct(model, 10);
            ModInv_KW_Update_Result result = new ModInv_KW_Update_Result();
            // Moves 3 units of the product from stock type 1001 to 1002 in channel 1.
            List<ModInv_KW_Update> move = new List<ModInv_KW_Update> { new ModInv_KW_Update { fromSystem = "PIS", shoppeProSid = code, channelSid = "1", stockTypeSid = "1001", newStockType = "1002", proSum = "3" } };

            Assert.True(bll.SubmitProductStock_KW(move, ref result));
            ModGetInventory_Date row = Stock(model).Single();
            // From 10 units, 3 leave saleStock, which drops to 7, and appear as edefectiveStock.
            Assert.Equal("7", row.saleStock);
            Assert.Equal("3", row.edefectiveStock);

            // 50 exceeds the 7 left, so the move is refused, errorMsg is set and saleStock stays
            // 7; result is reused without reset, so its errorMsg must come from this reply.
            move[0].proSum = "50";
            Assert.False(bll.SubmitProductStock_KW(move, ref result));
            Assert.False(string.IsNullOrEmpty(result.data.errorMsg));
            Assert.Equal("7", Stock(model).Single().saleStock);
        }

        [Fact]
        public void Uac_ChecksPasswordsAndGivesRoles()
        {
            WebServiveUacBLL uac = new WebServiveUacBLL();
            // The same user passes with the right password and fails with a wrong one.
            Assert.True(uac.ExitUserinfo(new User { UserName = "zhuguan", UserPWD = "123456" }));
            Assert.False(uac.ExitUserinfo(new User { UserName = "zhuguan", UserPWD = "wrong" }));

            WebServiveUac roles = uac.GetRolesByUserAndSys("zhuguan");
            Assert.True(roles.success);
            Assert.Equal("ZG001", roles.result.Single().cn);
            // A user with no roles still gets success true, with an empty result rather than a
            // failure.
            WebServiveUac none = uac.GetRolesByUserAndSys("norole");
            Assert.True(none.success);
            Assert.Empty(none.result);
        }

        [Fact]
        public void ServiceDown_GivesEmptyResultsWithoutThrowing()
        {
            // Each read aimed at Down comes back empty rather than throwing.
            Assert.Empty(bll.GetModCounter(Down, new ModCounter_Input { storeCode = "S001" }));
            Assert.Empty(bll.GetModOrgStruct(Down, new ModOrgStruct_Input { code = "", type = "3" }));
            Assert.Empty(bll.GetModDict(Down, new ModUnit_input { parentCode = "xsdw" }).data);
            Assert.Empty(bll.GetModUnitl(Down, new ModUnit_input { parentCode = "xsdw" }));
            // The price limit reports failure through its success string.
            Assert.Equal("false", bll.GetModPriceLimit(Down, new ModPriceState_Input { shopCode = "S001" }).success);
            ModGetInventory_KCPD_Result stock = bll.GetModProduct_KWGL_Limit(Down, new ModGetInventory_Input { storeCode = "S001" });
            // Even with no reply, the stock result has a data object reporting one page and an
            // empty list.
            Assert.Equal(1, stock.data.pages);
            Assert.Empty(stock.data.list);
            Assert.Empty(bll.GetModChnnel(Down).data);
            ModContractOfNumber numbers = bll.GetContractOfNumber(Down, new ModContractOfNumber_Input { storeCode = "S001" });
            Assert.Empty(numbers.contractList);
            Assert.Empty(numbers.erpList);

            // One empty data row matches count 1; pointing the header's destUrl at Down makes the
            // submission fail with false.
            pushStockToMDERP message = new pushStockToMDERP { header = Header("PostStock", "/stockImport/findStockImportFromPcm.htm", 1), data = new List<STOCK_REQ_DATA> { new STOCK_REQ_DATA() } };
            message.header.destUrl = Down;
            Assert.False(bll.SubmitStock(message));
        }
    }
}
