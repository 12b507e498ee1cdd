-- StoreMan rows the program needs to run: test.sh loads this into database storeman after db/schema.sql.


-- ---- users, roles, rights, menus (导购版) ----
-- Menu type "0": the main window's menu tree (MainWindow.xaml: Tag = MenuCode, Header = MenuName).
INSERT INTO Menu (MenuCode, MenuName, IsParentItem, IsType) VALUES
    ('P01', '商品资料', '0', '0'),
    ('P01_01', '百货联营', 'P01', '0'),
    ('P01_01_01', '百货联营数据导入', 'P01_01', '0'),
    ('P01_01_02', '百货联营数据查询', 'P01_01', '0'),
    ('P01_01_03', '百货联营数据导入-审核', 'P01_01', '0'),
    ('P01_02', '百货自营', 'P01', '0'),
    ('P01_02_01', '百货自营数据导入', 'P01_02', '0'),
    ('P01_02_02', '百货自营数据查询', 'P01_02', '0'),
    ('P01_02_03', '百货自营数据导入-审核', 'P01_02', '0'),
    ('P01_03', '超市联、自营', 'P01', '0'),
    ('P01_03_01', '超市联、自营数据导入', 'P01_03', '0'),
    ('P01_03_02', '超市联、自营数据查询', 'P01_03', '0'),
    ('P01_03_03', '超市联、自营数据导入-审核', 'P01_03', '0'),
    ('P01_04', '商品添加', 'P01', '0'),
    ('P02', '变价库存', '0', '0'),
    ('P02_01', '商品变价', 'P02', '0'),
    ('P02_01_01', '商品变价导入', 'P02_01', '0'),
    ('P02_01_02', '商品变价查询', 'P02_01', '0'),
    ('P02_02', '批量变价', 'P02', '0'),
    ('P02_02_01', '批量变价导入', 'P02_02', '0'),
    ('P02_02_02', '批量变价查询', 'P02_02', '0'),
    ('P02_03', '库存', 'P02', '0'),
    ('P02_03_01', '库存导入', 'P02_03', '0'),
    ('P02_03_02', '库存查询', 'P02_03', '0'),
    ('P03', '盘点库位', '0', '0'),
    ('P03_01', '盘点审核', 'P03', '0'),
    ('P03_01_01', '库存盘点', 'P03_01', '0'),
    ('P03_01_02', '库存盘点查询', 'P03_01', '0'),
    ('P03_01_03', '商品变价审核', 'P03_01', '0'),
    ('P03_02', '库位', 'P03', '0'),
    ('P03_02_01', '库位管理', 'P03_02', '0'),
    ('P03_02_02', '库位管理查询', 'P03_02', '0'),
    ('P04', '字典查询', '0', '0'),
    ('P04_01', '大码字典查询', 'P04', '0'),
    ('P04_02', '品牌字典查询', 'P04', '0'),
    ('P04_03', '门店字典查询', 'P04', '0'),
    ('P04_04', '专柜字典查询', 'P04', '0'),
    ('P04_05', '工业分类字典查询', 'P04', '0'),
    ('P05', '系统设置', '0', '0'),
    ('P05_01', '用户管理', 'P05', '0'),
    ('P05_02', '角色权限设置', 'P05', '0'),
    ('P05_03', '用户角色设置', 'P05', '0'),
    ('P05_04', '用户专柜设置', 'P05', '0'),
    ('P05_05', '用户导入模板设置', 'P05', '0'),
    ('P05_06', '修改密码', 'P05', '0'),
    ('P05_07', 'UAC角色权限配置', 'P05', '0'),
    ('P05_08', 'UAC角色菜单配置', 'P05', '0'),
    ('P06', '主管管理', '0', '0'),
    ('P06_01', 'PAD角色权限设置', 'P06', '0'),
    ('P06_02', 'PAD用户角色设置', 'P06', '0'),
    ('P06_03', 'PAD版本管理', 'P06', '0'),
    ('P06_04', '设备登记-注册', 'P06', '0'),
    ('P06_05', '设备申领', 'P06', '0'),
    ('P06_06', 'UAC用户角色权限设置', 'P06', '0'),
    ('P06_07', 'PAD收银损益配置', 'P06', '0'),
    ('P06_08', '专柜商品添加', 'P06', '0');
-- Menu type "1": PAD menus (PAD角色权限设置).
INSERT INTO Menu (MenuCode, MenuName, IsParentItem, IsType) VALUES
    ('PAD01', '商品管理', '0', '1'),
    ('PAD01_01', '商品查询', 'PAD01', '1'),
    ('PAD01_02', '商品变价', 'PAD01', '1'),
    ('PAD02', '库存管理', '0', '1'),
    ('PAD02_01', '库存盘点', 'PAD02', '1'),
    ('PAD02_02', '库存查询', 'PAD02', '1'),
    ('PAD03', '收银', '0', '1');
-- Menu type "3": import templates (用户导入模板设置; only the top level is given to users).
INSERT INTO Menu (MenuCode, MenuName, IsParentItem, IsType) VALUES
    ('T01', '百货联营数据导入模板', '0', '3'),
    ('T02', '百货自营数据导入模板', '0', '3'),
    ('T03', '超市联、自营数据导入模板', '0', '3'),
    ('T04', '商品变价导入模板', '0', '3'),
    ('T05', '批量变价导入模板', '0', '3'),
    ('T06', '库存导入模板', '0', '3');

-- Roles: 1000 = system administrator (forced for user admin at log-in), 1001 = sales staff (导购版 menus),
-- 1002 = a PAD role, 1004 = 录入主管 (locked on 角色权限设置 as 1000 is). New roles get the next code (AUTO_INCREMENT).
INSERT INTO Role (RoleCode, RoleName, IsType) VALUES
    (1000, '系统管理员', '0'),
    (1001, '导购员', '0'),
    (1002, 'PAD导购员', '1'),
    (1004, '录入主管', '0');
INSERT INTO RoleRights (RoleCode, MenuCode) SELECT 1000, MenuCode FROM Menu WHERE IsType = '0';
-- The 导购版 menus (MainWindow.InitializeMenuDG): P01-P04 without the three audits P01_0x_03, and 修改密码.
INSERT INTO RoleRights (RoleCode, MenuCode) SELECT 1001, MenuCode FROM Menu WHERE IsType = '0'
    AND (MenuCode IN ('P05', 'P05_06') OR (MenuCode < 'P05' AND MenuCode NOT IN ('P01_01_03', 'P01_02_03', 'P01_03_03')));
INSERT INTO RoleRights (RoleCode, MenuCode) SELECT 1002, MenuCode FROM Menu WHERE IsType = '1';

-- Users (passwords: admin / 123456, daogou / 123456; UserPWD = lowercase MD5 hex) in store S001 (一号店).
INSERT INTO `User` (UserCode, UserName, UserPWD, StoreCode, IsAllCheck) VALUES
    ('admin', '系统管理员', 'e10adc3949ba59abbe56e057f20f883e', 'S001', '1'),
    ('daogou', '导购员一', 'e10adc3949ba59abbe56e057f20f883e', 'S001', '1');
INSERT INTO UserRole (UserCode, IsType, RoleCode) VALUES
    ('admin', '0', 1000),
    ('daogou', '0', 1001),
    ('daogou', '1', 1002);
-- Counters of the stand-in's store S001; zhuguan is the stand-in's UAC user of S001 (主管版 reads the
-- log-in user's counters from here too).
INSERT INTO UserCounter (userCode, counterCode, counterName, counterType) VALUES
    ('admin', 'C0101', '华美女装专柜', '01'),
    ('admin', 'C0102', '东方皮具专柜', '02'),
    ('admin', 'C0103', '金禾食品专柜', '01'),
    ('daogou', 'C0101', '华美女装专柜', '01'),
    ('daogou', 'C0102', '东方皮具专柜', '02'),
    ('zhuguan', 'C0101', '华美女装专柜', '01'),
    ('zhuguan', 'C0102', '东方皮具专柜', '02');

-- ---- UAC roles (主管版): the role codes the stand-in's UAC users hold ----
INSERT INTO UacRole (RoleCode, RoleName, Remarks, StoreCode, StoreName) VALUES
    ('ZG001', '一号店主管', '一号店卖场主管', 'S001', '一号店'),
    ('ZG002', '二号店主管', '二号店卖场主管', 'S002', '二号店');
-- The 主管版 menus (MainWindow.InitializeMenuZG): every type-"0" menu but 修改密码.
INSERT INTO RoleUacMenu (RoleCode, MenuCode) SELECT 'ZG001', MenuCode FROM Menu WHERE IsType = '0' AND MenuCode <> 'P05_06';
INSERT INTO RoleUacMenu (RoleCode, MenuCode) SELECT 'ZG002', MenuCode FROM Menu WHERE IsType = '0' AND MenuCode <> 'P05_06';
-- Management categories by the stand-in's category sid: 10 百货 (with 1001 女装, 1002 男装, 1003 皮具).
INSERT INTO RoleUacMagecategorys (RoleCode, MAGECATEGORYCODE) VALUES
    ('ZG001', '10'),
    ('ZG002', '10');
INSERT INTO RoleUacCounter (RoleCode, CounterCode, CounterName, CounterType) VALUES
    ('ZG001', 'C0101', '华美女装专柜', '01'),
    ('ZG001', 'C0102', '东方皮具专柜', '02'),
    ('ZG002', 'C0201', '华美女装专柜', '01');

-- One PAD app version, enabled, so PAD版本管理 is not empty.
INSERT INTO Pad_Update (ID, version, status, remark, create_time, opt_name, opt_time)
VALUES ('00000000-0000-0000-0000-000000000001', '1.0.0', 1, '初始版本', '2020-01-01 00:00:00', 'system', '2020-01-01 00:00:00');
