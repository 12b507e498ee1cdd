-- StoreMan tables (MariaDB): test.sh loads this into database storeman before db/seed.sql.


-- ---- users, roles, rights, menus (导购版) ----
-- Users of the sales-staff edition; UserPWD = HelperMD5.md5Encry(password) (lowercase MD5 hex).
-- IsAllCheck: "0" = the user holds every counter of the store (UserCounterPage).
CREATE TABLE `User` (
    UserCode   VARCHAR(50)  NOT NULL PRIMARY KEY,
    UserName   VARCHAR(100) NOT NULL,
    UserPWD    VARCHAR(64)  NOT NULL,
    StoreCode  VARCHAR(20)  NOT NULL,
    IsAllCheck VARCHAR(1)   NULL,
    KEY ix_User_Store (StoreCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Roles; IsType "0" = system (desktop) roles, "1" = PAD roles. RoleCode is assigned here (InsertRoleData).
CREATE TABLE Role (
    RoleCode INT          NOT NULL AUTO_INCREMENT PRIMARY KEY,
    RoleName VARCHAR(100) NOT NULL,
    IsType   VARCHAR(1)   NOT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- One role per user and role type.
CREATE TABLE UserRole (
    UserCode VARCHAR(50) NOT NULL,
    IsType   VARCHAR(1)  NOT NULL,
    RoleCode INT         NOT NULL,
    PRIMARY KEY (UserCode, IsType)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Menus; IsType "0" = the main window's menu tree (codes = MainWindow.xaml Tags), "1" = PAD menus,
-- "3" = import-template menus (用户导入模板设置). IsParentItem = the parent's MenuCode, "0" at the top.
CREATE TABLE Menu (
    MenuCode     VARCHAR(20)  NOT NULL PRIMARY KEY,
    MenuName     VARCHAR(100) NOT NULL,
    IsParentItem VARCHAR(20)  NOT NULL,
    IsType       VARCHAR(1)   NOT NULL,
    KEY ix_Menu_Type (IsType)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The menu codes a role grants.
CREATE TABLE RoleRights (
    RoleCode INT         NOT NULL,
    MenuCode VARCHAR(20) NOT NULL,
    PRIMARY KEY (RoleCode, MenuCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The counters a user holds.
CREATE TABLE UserCounter (
    userCode    VARCHAR(50)  NOT NULL,
    counterCode VARCHAR(20)  NOT NULL,
    counterName VARCHAR(100) NULL,
    counterType VARCHAR(10)  NULL,
    PRIMARY KEY (userCode, counterCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The import-template menus (type "3") a user holds.
CREATE TABLE UserMenu (
    userCode VARCHAR(50) NOT NULL,
    menuCode VARCHAR(20) NOT NULL,
    PRIMARY KEY (userCode, menuCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- appSettings values kept in the database (LoginWindow.SetAppKey).
CREATE TABLE AppKey (
    KeyName  VARCHAR(100) NOT NULL PRIMARY KEY,
    KeyValue VARCHAR(500) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- Errors the program reports (ErrorLogBLL.setErrorLog).
CREATE TABLE ErrorLog (
    Id           INT          NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ErrorCode    VARCHAR(200) NULL,
    ErrorTitle   VARCHAR(200) NULL,
    ModuleCode   VARCHAR(200) NULL,
    ErrorMsg     VARCHAR(500) NULL,
    FunctionCode VARCHAR(200) NULL,
    ErrorDetail  MEDIUMTEXT   NULL,
    ExceptionMsg TEXT         NULL,
    ErrorLevel   VARCHAR(10)  NULL,
    ErrorState   VARCHAR(10)  NULL,
    CreateTime   DATETIME     NOT NULL DEFAULT CURRENT_TIMESTAMP
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- ---- UAC roles (主管版) ----
-- Roles named by the UAC service (its "cn"), each in one store.
CREATE TABLE UacRole (
    RoleCode  VARCHAR(50)  NOT NULL PRIMARY KEY,
    RoleName  VARCHAR(100) NOT NULL,
    Remarks   VARCHAR(500) NULL,
    StoreCode VARCHAR(20)  NULL,
    StoreName VARCHAR(100) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The menu codes a UAC role grants (the 主管版 rights).
CREATE TABLE RoleUacMenu (
    RoleCode VARCHAR(50) NOT NULL,
    MenuCode VARCHAR(20) NOT NULL,
    PRIMARY KEY (RoleCode, MenuCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The management categories a UAC role holds: MAGECATEGORYCODE = the category's sid.
CREATE TABLE RoleUacMagecategorys (
    RoleCode         VARCHAR(50) NOT NULL,
    MAGECATEGORYCODE VARCHAR(50) NOT NULL,
    PRIMARY KEY (RoleCode, MAGECATEGORYCODE)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- The counters a UAC role holds.
CREATE TABLE RoleUacCounter (
    RoleCode    VARCHAR(50)  NOT NULL,
    CounterCode VARCHAR(20)  NOT NULL,
    CounterName VARCHAR(100) NULL,
    CounterType VARCHAR(10)  NULL,
    PRIMARY KEY (RoleCode, CounterCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品资料导入 (issue 7): 百货联营 BHLYIMP/BHLYIMPINFO, 百货自营 BHZYIMP/BHZYIMPINFO, 超市联、自营 CSIMP/CSIMPINFO.
-- One bill (单据) per imported file, named after ModBHLYImp/ModBHZYImp/ModCSImp; its rows after the *Info models
-- (a row's ISCHECKED comes from its bill). Bill ISCHECKED: 0 待审核, 1 审核通过, 2 审核不通过.
-- Row isState: N staged, 2-11 check failures, Y passed the check, MQ sent to the product master, 0 created there.

CREATE TABLE BHLYIMP (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    CheckName VARCHAR(255),
    CounterCode VARCHAR(255),
    CounterName VARCHAR(255),
    CreateData VARCHAR(255),
    CreateUser VARCHAR(255),
    EntryNumber VARCHAR(255),
    ExcelName VARCHAR(255),
    ISCHECKED VARCHAR(1) NOT NULL DEFAULT '0',
    ModeOperation VARCHAR(255),
    OPINION VARCHAR(255),
    ProcurementPersonnelNumber VARCHAR(255),
    SupplierCode VARCHAR(255),
    SupplierName VARCHAR(255),
    KEY ix_BHLYIMP_CreateUser (CreateUser)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE BHLYIMPINFO (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    BHLYIMPID VARCHAR(36) NOT NULL,
    isState VARCHAR(10) NOT NULL,
    OneClass VARCHAR(255),
    SUPPLIERBARCODE VARCHAR(255),
    ThreeClass VARCHAR(255),
    TwoClass VARCHAR(255),
    brandCode VARCHAR(255),
    brandName VARCHAR(255),
    colorCode VARCHAR(255),
    colorName VARCHAR(255),
    counterCode VARCHAR(255),
    crowdUser VARCHAR(255),
    discountLimit VARCHAR(255),
    entryNumber VARCHAR(255),
    erpProductCode VARCHAR(255),
    finalClassiFicationCode VARCHAR(255),
    inventory VARCHAR(255),
    lineNumber VARCHAR(255),
    manageCateGory VARCHAR(255),
    marketPrice VARCHAR(255),
    modelNum VARCHAR(255),
    offerNumber VARCHAR(255),
    operateMode VARCHAR(255),
    placeOfOrigin VARCHAR(255),
    proColor VARCHAR(255),
    procurementPersonnelNumber VARCHAR(255),
    prodCategoryCode VARCHAR(255),
    prodCategoryName VARCHAR(255),
    productAbbr VARCHAR(255),
    productCodes VARCHAR(255),
    productName VARCHAR(255),
    productNum VARCHAR(255),
    remarks VARCHAR(255),
    rowLine VARCHAR(255),
    season VARCHAR(255),
    seasonCode VARCHAR(255),
    seasonName VARCHAR(255),
    sizeCode VARCHAR(255),
    standardBarCode VARCHAR(255),
    stateName VARCHAR(255),
    supplierCode VARCHAR(255),
    type VARCHAR(255),
    unitCode VARCHAR(255),
    updateName VARCHAR(255),
    yearToMarket VARCHAR(255),
    processingType VARCHAR(255),
    KEY ix_BHLYIMPINFO_BHLYIMPID (BHLYIMPID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE BHZYIMP (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    CheckName VARCHAR(255),
    CounterCode VARCHAR(255),
    CreateData VARCHAR(255),
    CreateUser VARCHAR(255),
    EntryNumber VARCHAR(255),
    ExcelName VARCHAR(255),
    ISCHECKED VARCHAR(1) NOT NULL DEFAULT '0',
    ManageCateGory VARCHAR(255),
    ModeOperation VARCHAR(255),
    OPINION VARCHAR(255),
    OfferNumber VARCHAR(255),
    ProcurementPersonnelNumber VARCHAR(255),
    SupplierCode VARCHAR(255),
    SupplierName VARCHAR(255),
    KEY ix_BHZYIMP_CreateUser (CreateUser)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE BHZYIMPINFO (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    BHZYIMPID VARCHAR(36) NOT NULL,
    isState VARCHAR(10) NOT NULL,
    OneClass VARCHAR(255),
    SUPPLIERBARCODE VARCHAR(255),
    ThreeClass VARCHAR(255),
    TwoClass VARCHAR(255),
    brandCode VARCHAR(255),
    brandName VARCHAR(255),
    colorCode VARCHAR(255),
    colorName VARCHAR(255),
    consumptionTax VARCHAR(255),
    counterCode VARCHAR(255),
    crowdUser VARCHAR(255),
    discountLimit VARCHAR(255),
    entryNumber VARCHAR(255),
    finalClassiFicationCode VARCHAR(255),
    inputTax VARCHAR(255),
    lineNumber VARCHAR(255),
    manageCateGory VARCHAR(255),
    marketPrice VARCHAR(255),
    modelNum VARCHAR(255),
    offerNumber VARCHAR(255),
    operateMode VARCHAR(255),
    outputTax VARCHAR(255),
    placeOfOrigin VARCHAR(255),
    proColor VARCHAR(255),
    procurementPersonnelNumber VARCHAR(255),
    prodCategoryCode VARCHAR(255),
    prodCategoryName VARCHAR(255),
    productAbbr VARCHAR(255),
    productCode VARCHAR(255),
    productName VARCHAR(255),
    productNum VARCHAR(255),
    purchasePrice_taxRebate VARCHAR(255),
    rate_price VARCHAR(255),
    remarks VARCHAR(255),
    season VARCHAR(255),
    seasonCode VARCHAR(255),
    sizeCode VARCHAR(255),
    stateName VARCHAR(255),
    supplierCode VARCHAR(255),
    type VARCHAR(255),
    unitCode VARCHAR(255),
    updateName VARCHAR(255),
    yearToMarket VARCHAR(255),
    processingType VARCHAR(255),
    KEY ix_BHZYIMPINFO_BHZYIMPID (BHZYIMPID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE CSIMP (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    CheckName VARCHAR(255),
    CounterCode VARCHAR(255),
    CounterName VARCHAR(255),
    CreateData VARCHAR(255),
    CreateUser VARCHAR(255),
    EntryNumber VARCHAR(255),
    ExcelName VARCHAR(255),
    ISCHECKED VARCHAR(1) NOT NULL DEFAULT '0',
    IsState VARCHAR(255),
    ManageCateGory VARCHAR(255),
    ModeOperation VARCHAR(255),
    OPINION VARCHAR(255),
    OfferNumber VARCHAR(255),
    ProcurementPersonnelNumber VARCHAR(255),
    SupplierCode VARCHAR(255),
    SupplierName VARCHAR(255),
    KEY ix_CSIMP_CreateUser (CreateUser)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE CSIMPINFO (
    ID VARCHAR(36) NOT NULL PRIMARY KEY,
    CsImpID VARCHAR(36) NOT NULL,
    isState VARCHAR(10) NOT NULL,
    OneClass VARCHAR(255),
    SUPPLIERBARCODE VARCHAR(255),
    ThreeClass VARCHAR(255),
    TwoClass VARCHAR(255),
    brandCode VARCHAR(255),
    brandName VARCHAR(255),
    colorCode VARCHAR(255),
    colorName VARCHAR(255),
    consumptionTax VARCHAR(255),
    counterCode VARCHAR(255),
    countryOfOrigin VARCHAR(255),
    crowdUser VARCHAR(255),
    discountLimit VARCHAR(255),
    entryNumber VARCHAR(255),
    features VARCHAR(255),
    finalClassiFicationCode VARCHAR(255),
    inputTax VARCHAR(255),
    lineNumber VARCHAR(255),
    mainAttribute VARCHAR(255),
    manageCateGory VARCHAR(255),
    marketPrice VARCHAR(255),
    offerNumber VARCHAR(255),
    operateMode VARCHAR(255),
    outputTax VARCHAR(255),
    placeOfOrigin VARCHAR(255),
    proColor VARCHAR(255),
    procurementPersonnelNumber VARCHAR(255),
    prodCategoryCode VARCHAR(255),
    prodCategoryName VARCHAR(255),
    productAbbr VARCHAR(255),
    productCode VARCHAR(255),
    purchasePrice_taxRebate VARCHAR(255),
    rate_price VARCHAR(255),
    registeredTradeName VARCHAR(255),
    remarks VARCHAR(255),
    rowLine VARCHAR(255),
    season VARCHAR(255),
    seasonCode VARCHAR(255),
    seasonName VARCHAR(255),
    sizeCode VARCHAR(255),
    standardBarCode VARCHAR(255),
    stateName VARCHAR(255),
    supplierCode VARCHAR(255),
    type VARCHAR(255),
    unitCode VARCHAR(255),
    updateName VARCHAR(255),
    yearToMarket VARCHAR(255),
    processingType VARCHAR(255),
    KEY ix_CSIMPINFO_CsImpID (CsImpID)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 商品变价 (单条): one row per imported sheet row (PushPriceImpBLL); the approval of a request
-- (changecode + action_date + storecode) is kept on its rows (PriceApprovalBll).
CREATE TABLE pushPriceImp (
    id INT AUTO_INCREMENT PRIMARY KEY,
    guid VARCHAR(50) NOT NULL UNIQUE,
    action_code VARCHAR(10),
    action_date VARCHAR(20),
    changecode VARCHAR(50),
    applicationNumber VARCHAR(50),
    procurementPersonnelNumber VARCHAR(50),
    storecode VARCHAR(20),
    bdate VARCHAR(20),
    edate VARCHAR(20),
    salepricereason VARCHAR(200),
    action_persion VARCHAR(50),
    sitecode VARCHAR(20),
    isState VARCHAR(10),
    stateName VARCHAR(50),
    supplierprodcode VARCHAR(50),
    productName VARCHAR(200),
    brandName VARCHAR(100),
    productNum VARCHAR(50),
    colorName VARCHAR(50),
    sizeName VARCHAR(50),
    oldPrice VARCHAR(20),
    zsprice VARCHAR(20),
    waers VARCHAR(10),
    matnr VARCHAR(50),
    Approval_State VARCHAR(10),
    Approval_Person VARCHAR(50),
    Approval_Comment VARCHAR(500),
    Approval_Time VARCHAR(20),
    KEY ix_pushPriceImp_request (storecode, action_date, changecode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 批量变价: one row per imported sheet row (PushBatchPriceImpBLL).
CREATE TABLE pushBatchPriceImp (
    id INT AUTO_INCREMENT PRIMARY KEY,
    guid VARCHAR(50) NOT NULL UNIQUE,
    ACTION_CODE VARCHAR(10),
    ACTION_DATE VARCHAR(20),
    ACTION_PERSION VARCHAR(50),
    changecode VARCHAR(50),
    applicationNumber VARCHAR(50),
    procurementPersonnelNumber VARCHAR(50),
    storecode VARCHAR(20),
    bdate VARCHAR(20),
    edate VARCHAR(20),
    salepricereason VARCHAR(200),
    salepricetype VARCHAR(10),
    salepricetypeName VARCHAR(50),
    salepricevalue VARCHAR(20),
    categorycode VARCHAR(50),
    suppliercode VARCHAR(50),
    shoppecode VARCHAR(50),
    isState VARCHAR(10),
    stateName VARCHAR(50),
    KEY ix_pushBatchPriceImp_store (storecode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 批量变价结果: what the batch-price callback writes per sent row (guid of pushBatchPriceImp); resultcode "Y" = 变价成功.
CREATE TABLE pushPriceList_Return (
    id INT AUTO_INCREMENT PRIMARY KEY,
    guid VARCHAR(50) NOT NULL,
    resultcode VARCHAR(10) NOT NULL,
    KEY ix_pushPriceList_Return_guid (guid)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 库存导入 (InventoryBLL / InventoryInfoBLL): one header per imported file, one row per sheet line.
CREATE TABLE Inventory (
    InventoryCode VARCHAR(64) NOT NULL PRIMARY KEY,
    supplierCode VARCHAR(50),
    supplierName VARCHAR(200),
    StoreCode VARCHAR(50),
    counterCode VARCHAR(50),
    counterName VARCHAR(200),
    IsAmount VARCHAR(10),
    CreateUser VARCHAR(50),
    CreateDate VARCHAR(20),
    KEY IX_Inventory_CreateUser (CreateUser)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE InventoryInfo (
    ID VARCHAR(64) NOT NULL PRIMARY KEY,
    InventoryCode VARCHAR(64) NOT NULL,
    brandCode VARCHAR(50),
    brandName VARCHAR(200),
    ERPproductCode VARCHAR(50),
    supplierIntProdCode VARCHAR(100),
    productNum VARCHAR(100),
    colorCode VARCHAR(50),
    marketPrice VARCHAR(50),
    sizeCode VARCHAR(50),
    Inventory VARCHAR(50),
    StateName VARCHAR(100),
    isState VARCHAR(10),
    KEY IX_InventoryInfo_InventoryCode (InventoryCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- 库存盘点 (type "1") and 库位管理 (type "0") records (StockTypeUpdateBLL): the stock row as the stock service
-- gave it, inventoryNum = counted quantity / quantity moved; a move also keeps its areas and target channel.
CREATE TABLE StockTypeUpdate (
    ID VARCHAR(64) NOT NULL PRIMARY KEY,
    type VARCHAR(10) NOT NULL,
    channelSid VARCHAR(50),
    channelName VARCHAR(100),
    productCode VARCHAR(50),
    saleStock VARCHAR(20),
    edefectiveStock VARCHAR(20),
    returnStock VARCHAR(20),
    lockedStock VARCHAR(20),
    inventoryNum INT NOT NULL DEFAULT 0,
    stockTypeSid VARCHAR(20),
    stockTypeName VARCHAR(50),
    newStockType VARCHAR(20),
    newStockTypeName VARCHAR(50),
    newChannelSid VARCHAR(50),
    newChannelName VARCHAR(100),
    createUser VARCHAR(50),
    createDate DATETIME NOT NULL,
    KEY IX_StockTypeUpdate_Type (type, createDate),
    KEY IX_StockTypeUpdate_Product (productCode)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

-- PAD devices (issue 10): app versions, device registrations (with their cashier rounding), device applications.
-- Times are text "yyyy-MM-dd HH:mm:ss"; statusName / stateName are derived from the codes when read.
CREATE TABLE Pad_Update (
    ID          VARCHAR(36)  NOT NULL PRIMARY KEY,
    version     VARCHAR(50),
    status      INT          NOT NULL DEFAULT 0,
    remark      VARCHAR(500),
    create_time VARCHAR(19),
    opt_name    VARCHAR(50),
    opt_time    VARCHAR(19)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Pad_Registration (
    ID                    VARCHAR(36) NOT NULL PRIMARY KEY,
    userCode              VARCHAR(50),
    userName              VARCHAR(50),
    brandCode             VARCHAR(100),
    brandName             VARCHAR(100),
    supplierCode          VARCHAR(100),
    supplierName          VARCHAR(100),
    padNumber             VARCHAR(50),
    padEquipment          VARCHAR(100),
    padIpAddress          VARCHAR(50),
    padMacAddress         VARCHAR(50),
    remark                VARCHAR(500),
    isState               VARCHAR(2),
    opt_user              VARCHAR(50),
    opt_time              VARCHAR(19),
    createDate            VARCHAR(19),
    Cashier_Loss_Type     VARCHAR(20),
    Cashier_Loss_Location VARCHAR(20)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE Pad_EquipmentApply (
    ID          VARCHAR(36)   NOT NULL PRIMARY KEY,
    storeCode   VARCHAR(50),
    storeName   VARCHAR(100),
    counterCode VARCHAR(50),
    counterName VARCHAR(100),
    floor       VARCHAR(50),
    isNumber    DECIMAL(18,2) NOT NULL DEFAULT 0,
    createDate  VARCHAR(30),
    createUser  VARCHAR(50),
    department  VARCHAR(100),
    reason      VARCHAR(500),
    remark      VARCHAR(500),
    opt_user    VARCHAR(50),
    opt_time    VARCHAR(19)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
