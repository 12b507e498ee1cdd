// Stand-in for the group's web services that StoreMan calls (organisation, counters, suppliers, brands, categories,
// dictionaries, ERP codes, SKUs, stock, contracts, price limits, product/price/stock submissions, UAC sign-in).
// It is not the real services: a small in-memory server on http://127.0.0.1:5080 that loads data.json at start,
// filters its replies by the request's fields and keeps what is submitted until it stops (nothing is written back).
// Every path answers a JSON POST with {success, data | products | result | errorMsg}.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var db = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
var gate = new object();
int lastProduct = T("products").Max(p => int.Parse(S(p, "productCode").Substring(1)));
int lastSku = T("skus").Max(p => int.Parse(S(p, "sid").Substring(3)));
var stockField = new Dictionary<string, string> { ["1001"] = "saleStock", ["1002"] = "edefectiveStock", ["1003"] = "returnStock", ["1004"] = "lockedStock" };

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://127.0.0.1:5080");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

// ---- organisation, counters, suppliers, brands ----
Post("/org/stores", q => Ok(Rows(T("stores").Where(s => Eq(s, "code", S(q, "code")) && Eq(s, "type", S(q, "type"))))));
Post("/org/storesSid", q => Ok(Page(T("stores").Where(s => Eq(s, "type", S(q, "organizationType")) && Eq(s, "storeType", S(q, "storeType")))
    .Select(s => new JsonObject { ["organizationCode"] = S(s, "code"), ["sid"] = S(s, "sid"), ["storeType"] = S(s, "storeType"), ["name"] = S(s, "name") }), 1, Int(q, "pageSize"))));
Post("/counter/list", q => Ok(Rows(T("counters").Where(c => Eq(c, "code", S(q, "code")) && Like(c, "name", S(q, "name")) && Eq(c, "storeCode", S(q, "storeCode"))
    && Eq(c, "counterType", S(q, "shoppeType")) && Eq(c, "businessTypeSid", S(q, "businessTypeSid"))))));
Post("/counter/listSid", q => Ok(Page(T("counters").Where(c => Eq(c, "storeCode", StoreCodeOf(S(q, "shopSid"))) && Eq(c, "businessTypeSid", S(q, "businessTypeSid"))
        && Eq(c, "industryConditionSid", S(q, "industryConditionSid")))
    .Select(c => new JsonObject { ["sid"] = S(c, "sid"), ["shoppeCode"] = S(c, "code"), ["shoppeName"] = S(c, "name"), ["industryConditionSid"] = S(c, "industryConditionSid") }),
    Int(q, "currentPage"), Int(q, "pageSize"))));
Post("/brand/list", q => Ok(Rows(T("brands").Where(b => Eq(b, "code", S(q, "code")) && Like(b, "name", S(q, "name")) && Eq(b, "storeType", S(q, "storeType"))))));
Post("/supplier/list", q => Ok(Rows(T("suppliers").Where(s => InStore(s, S(q, "storeCode"))))));
Post("/supplier/listSid", q => Ok(Page(T("suppliers").Where(s => InStore(s, StoreCodeOf(S(q, "shopSid"))))
    .Select(s => new JsonObject { ["sid"] = S(s, "sid"), ["supplyCode"] = S(s, "code"), ["supplyName"] = S(s, "supplierName"), ["businessPattern"] = S(s, "operateMode"), ["shopSid"] = S(q, "shopSid") }),
    Int(q, "currentPage"), Int(q, "pageSize"))));

// ---- categories and dictionaries ----
Post("/category/product", q => Ok(Rows(T("productCategories"))));
Post("/category/final", q => Ok(Rows(T("finalClassifications"))));
Post("/category/management", q => Ok(Rows(T("managementCategories").Where(m => Eq(m, "StoreCode", S(q, "StoreCode"))))));
Post("/category/attributes", q =>
{
    // The groups of the category (found by code or sid) and of its ancestors.
    var line = new List<string>();
    for (var c = Find("productCategories", S(q, "categorySid"), "code", "sid"); c != null && !line.Contains(S(c, "code")); c = Find("productCategories", S(c, "parentCode"), "code"))
        line.Add(S(c, "code"));
    return Ok(Rows(T("attributes").Where(a => line.Contains(S(a, "categoryCode")))));
});
Post("/dict/colors", q => Ok(Rows(T("colors"))));
Post("/dict/productTypes", q => Ok(Rows(T("productTypes"))));
Post("/dict/items", q => Ok(db["dicts"][S(q, "parentCode")] is JsonArray items ? new JsonArray(new JsonObject { [S(q, "parentCode")] = items.DeepClone() }) : new JsonArray()));
Post("/channel/list", q => Ok(Rows(T("channels"))));

// ---- ERP codes, contracts, price limits, SKUs, products ----
Post("/erp/codes", q => Ok(Rows(T("erpCodes").Where(e => Eq(e, "storeCode", S(q, "storeCode")) && Eq(e, "supplierCode", S(q, "supplierCode"))
    && Eq(e, "counterCode", S(q, "counterCode")) && Eq(e, "erpProductCode", S(q, "erpProductCode"))))));
Post("/contract/state", q =>
{
    var c = Find("contracts", S(q, "offerNumber"), "contractCode");
    if (c == null) return Fail("要约号" + S(q, "offerNumber") + "不存在");
    if (!Eq(c, "supplierCode", S(q, "supplierCode"))) return Fail("要约号" + S(c, "contractCode") + "不属于供应商" + S(q, "supplierCode"));
    if (!Eq(c, "counterCode", S(q, "counterCode"))) return Fail("专柜" + S(q, "counterCode") + "与合同不符");
    if (!Eq(c, "manageType", S(q, "operateMode"))) return Fail("经营方式与合同不符");
    if (!Eq(c, "manageCateGory", S(q, "manageCateGory"))) return Fail("管理分类" + S(q, "manageCateGory") + "与合同不符");
    return new JsonObject { ["success"] = "true", ["errorMsg"] = "" };
});
Post("/contract/numbers", q => Ok(new JsonObject
{
    ["contractList"] = new JsonArray(T("contracts").Where(c => Eq(c, "storeCode", S(q, "storeCode")) && Eq(c, "supplierCode", S(q, "supplyCode")) && Eq(c, "manageType", S(q, "manageType")))
        .Select(c => (JsonNode)new JsonObject { ["contractCode"] = S(c, "contractCode"), ["manageType"] = S(c, "manageType"), ["inputTax"] = S(c, "inputTax"), ["outputTax"] = S(c, "outputTax") }).ToArray()),
    ["erpList"] = new JsonArray(T("erpCodes").Where(e => Eq(e, "storeCode", S(q, "storeCode")) && Eq(e, "supplierCode", S(q, "supplyCode")) && Eq(e, "counterCode", S(q, "shoppeCode")) && S(e, "status") == "0")
        .Select(e => (JsonNode)S(e, "erpProductCode")).ToArray())
}));
Post("/price/limit", q => Find("priceLimits", S(q, "shopCode"), "shopCode") is JsonNode l ? Ok(l.DeepClone()) : Fail("门店" + S(q, "shopCode") + "未设置改价区间"));
Post("/sku/list", q => Ok(Rows(T("skus").Where(s => Eq(s, "sid", S(q, "sid")) && Eq(s, "colorCode", S(q, "colorCode")) && Eq(s, "stanCode", S(q, "stanCode")) && Like(s, "skuName", S(q, "skuName"))))));
Post("/product/codes", q =>
{
    var ids = (q?["itemIds"] as JsonArray ?? new JsonArray()).Select(i => i?.ToString()).ToList();
    return new JsonObject { ["success"] = "true", ["products"] = new JsonArray(T("products").Where(p => ids.Contains(S(p, "productCode")))
        .Select(p => (JsonNode)new JsonObject { ["productCode"] = S(p, "productCode"), ["industrySid"] = S(p, "industrySid"), ["operateMode"] = S(p, "operateMode") }).ToArray()) };
});
Post("/product/counter", q => Ok(Rows(T("products").Where(p => Eq(p, "storeCode", S(q, "storeCode")) && Eq(p, "counterCode", S(q, "counterCode"))
    && Eq(p, "modelCode", S(q, "modelCode")) && Eq(p, "colorCode", S(q, "colorCode")) && Eq(p, "stanCode", S(q, "sizeCode"))))));

// ---- stock ----
Post("/stock/list", q =>
{
    var rows = T("stock").Select(st => (st, p: Find("products", S(st, "productCode"), "productCode"))).Where(x => x.p != null
            && Eq(x.p, "storeCode", S(q, "storeCode")) && Eq(x.st, "channelSid", S(q, "channelSid")) && Eq(x.p, "supplierCode", S(q, "supplierCode"))
            && Eq(x.p, "productCode", S(q, "productCode")) && Eq(x.p, "skuSid", S(q, "skuCode")) && Eq(x.p, "modelCode", S(q, "modelCode"))
            && Eq(x.p, "colorCode", S(q, "colorCode")) && Eq(x.p, "stanCode", S(q, "stanCode")))
        .Select(x => new JsonObject
        {
            ["productCode"] = S(x.st, "productCode"), ["channelSid"] = S(x.st, "channelSid"), ["channelName"] = S(Find("channels", S(x.st, "channelSid"), "sid"), "name"),
            ["saleStock"] = S(x.st, "saleStock"), ["edefectiveStock"] = S(x.st, "edefectiveStock"), ["returnStock"] = S(x.st, "returnStock"), ["lockedStock"] = S(x.st, "lockedStock")
        }).ToList();
    return Ok(new JsonObject { ["pages"] = Math.Max(1, (rows.Count + 19) / 20), ["list"] = Page(rows, Int(q, "currentPage"), 20) });
});
Post("/stock/sum", q => Ok(new JsonArray((q as JsonArray ?? new JsonArray())
    .Select(i => Find("products", S(i, "supplyProductId"), "productCode")).Where(p => p != null).Distinct()
    .Select(p => (JsonNode)new JsonObject { ["supplyProductId"] = S(p, "productCode"), ["inventory"] = T("stock").Where(st => S(st, "productCode") == S(p, "productCode")).Sum(st => Int(st, "saleStock")).ToString() }).ToArray())));
Post("/stock/location", q =>
{
    // Location moves, all or none: within a channel from one stock area to another, or (same area) from another channel.
    var stock = T("stock").DeepClone().AsArray();
    foreach (var m in q as JsonArray ?? new JsonArray())
    {
        string code = S(m, "shoppeProSid"), channel = S(m, "channelSid"), from = S(m, "stockTypeSid"), to = S(m, "newStockType");
        int n = Int(m, "proSum");
        if (Find("products", code, "productCode") == null || Find("channels", channel, "sid") == null || !stockField.ContainsKey(from) || !stockField.ContainsKey(to) || n < 1)
            return FailData("库位转移数据不正确：" + code);
        var target = stock.FirstOrDefault(st => S(st, "productCode") == code && S(st, "channelSid") == channel);
        if (target == null)
            stock.Add(target = new JsonObject { ["productCode"] = code, ["channelSid"] = channel, ["saleStock"] = 0, ["edefectiveStock"] = 0, ["returnStock"] = 0, ["lockedStock"] = 0 });
        var source = from != to ? target : stock.FirstOrDefault(st => S(st, "productCode") == code && st != target && Int(st, stockField[from]) >= n);
        if (source == null || Int(source, stockField[from]) < n)
            return FailData("商品" + code + "库存不足");
        source[stockField[from]] = Int(source, stockField[from]) - n;
        target[stockField[to]] = Int(target, stockField[to]) + n;
    }
    db["stock"] = stock;
    return new JsonObject { ["success"] = "true", ["data"] = new JsonObject { ["errorMsg"] = "" } };
});

// ---- product submissions (no SHeader) ----
Post("/product/counterProduct", q =>
{
    // 专柜商品添加: an existing SKU registered on a counter (shopCode = store sid, supplier/counter by sid or code).
    var counter = Find("counters", S(q, "counterCode"), "sid", "code");
    var supplier = Find("suppliers", S(q, "supplierCode"), "sid", "code");
    var sku = Find("skus", S(q, "skuSid"), "sid");
    if (counter == null || S(counter, "storeCode") != StoreCodeOf(S(q, "shopCode"))) return Fail("专柜" + S(q, "counterCode") + "不存在");
    if (supplier == null) return Fail("供应商" + S(q, "supplierCode") + "不存在");
    if (sku == null) return Fail("SKU" + S(q, "skuSid") + "不存在");
    if (!decimal.TryParse(S(q, "salePrice"), out _)) return Fail("售价不正确");
    if (T("products").Any(p => S(p, "counterCode") == S(counter, "code") && S(p, "skuSid") == S(sku, "sid"))) return Fail("专柜商品已存在");
    return Ok(new JsonObject { ["productCode"] = AddProduct(counter, S(supplier, "code"), S(supplier, "operateMode"), sku, S(q, "productName"), S(q, "salePrice"), Int(q, "inventory")) });
});
Post("/product/masterProduct", q =>
{
    // 商品录入: a master product; each skuProps row becomes a SKU.
    var rows = q?["skuProps"] as JsonArray ?? new JsonArray();
    string model = S(q, "productNum") != "" ? S(q, "productNum") : S(q, "mainAttribute");
    if (model == "" || rows.Count == 0) return Fail("款号/主属性或SKU为空");
    if (Find("productCategories", S(q, "prodCategoryCode"), "code", "sid") == null) return Fail("工业分类" + S(q, "prodCategoryCode") + "不存在");
    var skus = rows.Select(r => NewSku(model, S(q, "categoryName"), S(r, "colorCode"), S(r, "colorName"), S(r, "sizeCode") != "" ? S(r, "sizeCode") : S(r, "features"), S(q, "type"))).ToList();
    if (skus.Any(s => SkuOf(s) != null)) return Fail("SKU已存在");
    foreach (var s in skus) { s["sid"] = "SKU" + (++lastSku).ToString("D4"); T("skus").Add(s); }
    return Ok(new JsonArray(skus.Select(s => (JsonNode)new JsonObject { ["sid"] = S(s, "sid"), ["skuName"] = S(s, "skuName") }).ToArray()));
});
Post("/product/addProduct", q =>
{
    // 商品添加: a master product with its SKUs on a counter, all or none; one result per SKU, keyed by its guid.
    var counter = Find("counters", S(q, "counterCode"), "sid", "code");
    var supplier = Find("suppliers", S(q, "supplierCode"), "sid", "code");
    string model = S(q, "productNum") != "" ? S(q, "productNum") : S(q, "mainAttribute");
    string all = counter == null ? "专柜" + S(q, "counterCode") + "不存在" : supplier == null ? "供应商" + S(q, "supplierCode") + "不存在"
        : Find("productCategories", S(q, "prodCategoryCode"), "code", "sid") == null ? "工业分类" + S(q, "prodCategoryCode") + "不存在" : model == "" ? "款号/主属性为空" : "";
    var rows = (q?["skuProps"] as JsonArray ?? new JsonArray()).ToList();
    var skus = rows.Select(r => NewSku(model, S(q, "productName"), S(r, "colorCode"), S(r, "colorName"), S(r, "sizeCode") != "" ? S(r, "sizeCode") : S(r, "features"), S(q, "type"))).ToList();
    var reasons = rows.Select((r, i) => all != "" ? all : !decimal.TryParse(S(r, "salePrice"), out _) ? "售价不正确"
        : T("products").Any(p => S(p, "counterCode") == S(counter, "code") && S(p, "modelCode") == model && S(p, "colorCode") == S(skus[i], "colorCode") && S(p, "stanCode") == S(skus[i], "stanCode")) ? "专柜商品已存在" : "").ToList();
    bool ok = rows.Count > 0 && reasons.All(r => r == "");
    if (ok)
        for (int i = 0; i < rows.Count; i++)
        {
            var sku = SkuOf(skus[i]);
            if (sku == null) { skus[i]["sid"] = "SKU" + (++lastSku).ToString("D4"); T("skus").Add(sku = skus[i]); }
            AddProduct(counter, S(supplier, "code"), S(supplier, "operateMode"), sku, S(q, "productName"), S(rows[i], "salePrice"), Int(rows[i], "inventory"));
        }
    return new JsonObject { ["success"] = ok ? "true" : "false", ["errorMsg"] = rows.Count == 0 ? "SKU为空" : all,
        ["data"] = new JsonArray(rows.Select((r, i) => (JsonNode)new JsonObject { ["guid"] = S(r, "guid"), ["state"] = reasons[i] == "", ["resMessage"] = reasons[i] == "" ? (ok ? "添加成功" : "校验通过") : reasons[i] }).ToArray()) };
});

// ---- MQ messages ({header: SHeader, data: rows}, posted to header.destUrl); one result per row ----
Mq("/validProduct/pullProductFromCalsazoPIS.htm", "lineNumber", r =>
{
    // Rows of an audited import bill (百货联营/百货自营/超市): each becomes a counter product.
    var counter = Find("counters", S(r, "counterCode"), "code");
    if (counter == null || S(counter, "counterStatus") != "1") return "专柜" + S(r, "counterCode") + "无效";
    if (Find("suppliers", S(r, "supplierCode"), "code") == null) return "供应商" + S(r, "supplierCode") + "不存在";
    string model = S(r, "productNum") != "" ? S(r, "productNum") : S(r, "modelNum");
    AddProduct(counter, S(r, "supplierCode"), S(r, "operateMode"), NewSku(model, S(r, "productName"), S(r, "colorCode"), S(r, "colorName"), S(r, "sizeCode"), S(r, "type")),
        S(r, "productName"), S(r, "marketPrice"), Int(r, "inventory"));
    return "";
});
Mq("/changeprice/pis/importProPriceInfo.htm", "guid", r =>
{
    var p = Find("products", S(r, "supplierprodcode"), "productCode");
    if (p == null || !Eq(p, "storeCode", S(r, "storecode"))) return "专柜商品" + S(r, "supplierprodcode") + "不存在";
    if (!decimal.TryParse(S(r, "zsprice"), out _)) return "价格不正确";
    p["salePrice"] = S(r, "zsprice");
    Keep("prices", r);
    return "";
});
Mq("/changeprice/pis/batchimportproprice.htm", "guid", r =>
{
    if (Find("counters", S(r, "shoppecode"), "code") == null) return "专柜" + S(r, "shoppecode") + "不存在";
    Keep("batchPrices", r);
    return "";
});
Mq("/stockImport/findStockImportFromPcm.htm", "guid", r =>
{
    var p = Find("products", S(r, "supplyProductId"), "productCode");
    if (p == null || !Eq(p, "counterCode", S(r, "location"))) return "专柜商品" + S(r, "supplyProductId") + "不存在";
    if (!int.TryParse(S(r, "inventory"), out int n)) return "库存数量不正确";
    var st = T("stock").FirstOrDefault(x => S(x, "productCode") == S(p, "productCode") && S(x, "channelSid") == S(T("channels")[0], "sid"));
    if (st == null) T("stock").Add(st = new JsonObject { ["productCode"] = S(p, "productCode"), ["channelSid"] = S(T("channels")[0], "sid"), ["saleStock"] = 0, ["edefectiveStock"] = 0, ["returnStock"] = 0, ["lockedStock"] = 0 });
    st["saleStock"] = S(r, "type") == "ALL" ? n : Int(st, "saleStock") + n;
    return "";
});

// ---- UAC sign-in ----
Post("/uac/login", q => new JsonObject { ["success"] = T("uacUsers").Any(u => S(u, "userName") == S(q, "UserName") && S(u, "password") == S(q, "UserPWD")) });
Post("/uac/roles", q => Find("uacUsers", S(q, "userName"), "userName") is JsonNode u
    ? new JsonObject { ["success"] = true, ["result"] = new JsonArray(u["roles"].AsArray().Select(r => (JsonNode)new JsonObject { ["cn"] = r.ToString() }).ToArray()) }
    : new JsonObject { ["success"] = false, ["result"] = new JsonArray() });

app.Run();

// ---- helpers ----
void Post(string path, Func<JsonNode, JsonObject> handler) => app.MapPost(path, async (HttpContext ctx) =>
{
    string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
    JsonNode q = body.Trim() == "" ? null : JsonNode.Parse(body);
    JsonObject reply;
    lock (gate) reply = handler(q);
    ctx.Response.ContentType = "application/json; charset=utf-8";
    await ctx.Response.WriteAsync(reply.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
});

void Mq(string path, string key, Func<JsonNode, string> apply) => Post(path, q =>
{
    // The envelope must be whole and addressed here; each row is then applied, a non-empty return being its error.
    var data = q?["data"] as JsonArray;
    if (q?["header"] == null || data == null || data.Count == 0) return Fail("报文缺少header或data");
    if (!S(q["header"], "destUrl").EndsWith(path)) return Fail("destUrl与服务地址不符");
    if (S(q["header"], "count") != data.Count.ToString()) return Fail("count与数据条数不符");
    return Ok(new JsonArray(data.Select(r => (r, error: apply(r))).Select(x => (JsonNode)new JsonObject
    {
        [key] = S(x.r, key), ["messageCode"] = x.error == "" ? "0" : "1", ["messageName"] = x.error == "" ? "创建成功" : x.error
    }).ToArray()));
});

string AddProduct(JsonNode counter, string supplierCode, string operateMode, JsonNode sku, string name, string price, int inventory)
{
    string code = "P" + (++lastProduct).ToString("D6");
    T("products").Add(new JsonObject
    {
        ["productCode"] = code, ["skuSid"] = S(sku, "sid"), ["storeCode"] = S(counter, "storeCode"), ["counterCode"] = S(counter, "code"), ["supplierCode"] = supplierCode,
        ["industrySid"] = S(counter, "industryConditionSid"), ["operateMode"] = operateMode switch { "0" => "Z001", "1" => "Z002", "2" => "Z003", "3" => "Z004", "4" => "Z005", _ => operateMode },
        ["productName"] = name, ["modelCode"] = S(sku, "modelCode"), ["colorCode"] = S(sku, "colorCode"), ["stanCode"] = S(sku, "stanCode"), ["salePrice"] = price
    });
    T("stock").Add(new JsonObject { ["productCode"] = code, ["channelSid"] = S(T("channels")[0], "sid"), ["saleStock"] = inventory, ["edefectiveStock"] = 0, ["returnStock"] = 0, ["lockedStock"] = 0 });
    return code;
}

JsonObject NewSku(string model, string spuName, string colorCode, string colorName, string stan, string industry) => new JsonObject
{
    ["sid"] = "", ["skuName"] = string.Join(" ", new[] { model, spuName, colorName, stan }.Where(x => x != "")), ["spuName"] = spuName, ["modelCode"] = model,
    ["colorCode"] = colorCode, ["colorCodeName"] = colorName, ["stanCode"] = stan, ["stanName"] = stan, ["industryCondition"] = industry
};

JsonNode SkuOf(JsonNode sku) => T("skus").FirstOrDefault(s => S(s, "modelCode") == S(sku, "modelCode") && S(s, "colorCode") == S(sku, "colorCode") && S(s, "stanCode") == S(sku, "stanCode"));

void Keep(string name, JsonNode row)
{
    if (db[name] == null) db[name] = new JsonArray();
    T(name).Add(row.DeepClone());
}

JsonArray T(string name) => db[name].AsArray();

JsonNode Find(string table, string key, params string[] fields) => key == "" ? null : T(table).FirstOrDefault(r => fields.Any(f => S(r, f) == key));

string StoreCodeOf(string key) => key == "" ? "" : Find("stores", key, "code", "sid") is JsonNode s ? S(s, "code") : "?";

bool InStore(JsonNode supplier, string storeCode) => storeCode == "" || supplier["stores"].AsArray().Any(s => s.ToString() == storeCode);

static string S(JsonNode node, string field) => node is JsonObject o && o[field] is JsonNode v ? v.ToString() : "";

static int Int(JsonNode node, string field) => int.TryParse(S(node, field), out int n) ? n : 0;

static bool Eq(JsonNode row, string field, string want) => want == "" || S(row, field) == want;

static bool Like(JsonNode row, string field, string want) => want == "" || S(row, field).Contains(want);

static JsonArray Rows(IEnumerable<JsonNode> rows) => new JsonArray(rows.Select(r => r.DeepClone()).ToArray());

static JsonArray Page(IEnumerable<JsonNode> rows, int page, int size) => Rows(size > 0 ? rows.Skip((Math.Max(page, 1) - 1) * size).Take(size) : rows);

static JsonObject Ok(JsonNode data) => new JsonObject { ["success"] = "true", ["data"] = data };

static JsonObject Fail(string message) => new JsonObject { ["success"] = "false", ["errorMsg"] = message };

static JsonObject FailData(string message) => new JsonObject { ["success"] = "false", ["errorMsg"] = message, ["data"] = new JsonObject { ["errorMsg"] = message } };
