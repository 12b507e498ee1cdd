/*
 * Replays the supervisor edition's UAC log-in and role pages through the BLL classes and checks
 * what they store. A helper repeats the log-in's calls in order, filling the static FirstLoadLst,
 * and the tests then read back the role's menus, store, management categories and counters.
 * FirstLoadLst is static and shared with the other test classes. For that reason the log-in test
 * switches the edition to 主管版 and restores 导购版 in a finally block, and the scope test clears the
 * cached category set when it ends. Each save is made twice, and only the second set may remain.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using StoreManBLL;
using StoreModel;
using StoreModel.WebServiveUacModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// The supervisor edition (主管版): UAC sign-in against the stand-in (zhuguan / 123456 holds ZG001 in S001,
    /// norole / 123456 holds none), the UAC roles of db/seed.sql, their menus, management categories and counters,
    /// and the supervisor scope the audit and query pages read. Saves use fresh role codes.
    /// </summary>
    public class UacTests
    {
        /// <summary>
        /// The role rows, their menus, management categories and counters each have their own BLL.
        /// GetWSDate and WebServiceBLL supply the dictionaries and store list the log-in loads.
        /// </summary>
        private readonly RoleUacBLL rub = new RoleUacBLL();
        private readonly RoleUacMenuBLL rumb = new RoleUacMenuBLL();
        private readonly RoleUacMagecategorysBLL rucb = new RoleUacMagecategorysBLL();
        private readonly RoleUacCounterBLL rucnb = new RoleUacCounterBLL();
        private readonly GetWSDate wsd = new GetWSDate();
        private readonly WebServiceBLL wsbll = new WebServiceBLL();

        // MainWindow.InitializeMenuZG: every menu of the main window but 修改密码 (P05_06).
        private static readonly string[] ZhuguanMenus =
        {
            "P01", "P01_01", "P01_01_01", "P01_01_02", "P01_01_03", "P01_02", "P01_02_01", "P01_02_02", "P01_02_03",
            "P01_03", "P01_03_01", "P01_03_02", "P01_03_03", "P01_04",
            "P02", "P02_01", "P02_01_01", "P02_01_02", "P02_02", "P02_02_01", "P02_02_02", "P02_03", "P02_03_01", "P02_03_02",
            "P03", "P03_01", "P03_01_01", "P03_01_02", "P03_01_03", "P03_02", "P03_02_01", "P03_02_02",
            "P04", "P04_01", "P04_02", "P04_03", "P04_04", "P04_05",
            "P05", "P05_01", "P05_02", "P05_03", "P05_04", "P05_05", "P05_07", "P05_08",
            "P06", "P06_01", "P06_02", "P06_03", "P06_04", "P06_05", "P06_06", "P06_07", "P06_08"
        };

        /// <summary>
        /// Appends the first 10 hex digits of a new GUID in upper case. For example, Fresh("ZG")
        /// gives a 12-character code that will not clash with seeded rows or earlier runs.
        /// </summary>
        private static string Fresh(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        // Sets the edition as the program does at start: FirstLoadLst takes LoginType when its type is initialised.
        private static void StartProgram(string loginType)
        {
            ProgramTests.SetAppSetting("LoginType", loginType);
            // Invoking the type initializer by reflection runs the static constructor again, so
            // LoginSystem picks up the new setting, as the log-in test then asserts.
            typeof(FirstLoadLst).TypeInitializer.Invoke(null, null);
        }

        // LoginWindow.StartLoginUAC's calls, in its order; returns the message shown ("" = logged in).
        private string StartLoginUAC(string userName, string userPwd)
        {
            User user = new User();
            user.UserPWD = userPwd.Trim();
            user.UserName = userName.Trim();
            // getProCount runs before any check, as in the window, even when the log-in then
            // fails.
            FirstLoadLst.getProCount();
            // The password goes to UAC as typed, with no MD5 as the sales-staff log-in uses. A
            // failed check and an unsuccessful role reply both give the same message.
            if (!new WebServiveUacBLL().ExitUserinfo(user))
                return "用户名或密码错误！";
            WebServiveUac RUac = new WebServiveUacBLL().GetRolesByUserAndSys(user.UserName);
            if (RUac.success != true)
                return "用户名或密码错误！";
            // A successful reply with a null or empty result is the no-role case, as for the user
            // norole.
            if (RUac.result == null || RUac.result.Count() == 0)
                return "未获取角色信息";
            // Only the first returned role is used. Its cn is the role code that keys the role
            // row, its categories and its counters.
            UacRole uac = rub.GetUacRoleDataByCode(RUac.result[0].cn);
            List<RoleUacMagecategorys> rolecateList = rucb.GetRoleUacMagecategorys(RUac.result[0].cn);
            List<RoleUacCounter> roleuacCounter = rucnb.GetRoleUacCounter(RUac.result[0].cn);
            FirstLoadLst.RoleCodeZG = uac.RoleCode;
            FirstLoadLst.LoginUser = user.UserName;
            // LoginUserName also takes the user name, because this path looks up no display name.
            FirstLoadLst.LoginUserName = user.UserName;
            FirstLoadLst.StoreCode = uac.StoreCode;
            FirstLoadLst.roleUacMagecategorys = rolecateList;
            FirstLoadLst.roleUacCounters = roleuacCounter;
            // The list from GetStoreURL, with type "3" and an empty code, becomes lstStore. The
            // role's StoreCode must be in it, because First() throws InvalidOperationException
            // when nothing matches.
            List<ModOrgStruct> listStore = wsbll.GetModOrgStruct(ConfigurationManager.AppSettings["GetStoreURL"], new ModOrgStruct_Input { code = "", type = "3" });
            FirstLoadLst.lstStore = listStore;
            FirstLoadLst.StoreType = listStore.Where(o => o.code == FirstLoadLst.StoreCode).First().storeType;
            FirstLoadLst.StoreCodeName = listStore.Where(o => o.code == FirstLoadLst.StoreCode).First().name;
            // Menus load only in the 主管版 edition. Each code is appended to ListUserRights, not
            // assigned, and the log-in test compares the whole list with ZhuguanMenus.
            if (FirstLoadLst.LoginSystem == "主管版")
            {
                FirstLoadLst.ListUserMenuZG = rumb.GetRoleUacMenu(FirstLoadLst.RoleCodeZG);
                foreach (RoleUacMenu item in FirstLoadLst.ListUserMenuZG)
                    FirstLoadLst.ListUserRights.Add(new RoleRights { MenuCode = item.MenuCode });
            }
            // These counters come from the user's own counter table, apart from the role counters
            // set above. The log-in test expects C0101 and C0102 from both.
            FirstLoadLst.LstUserCounter = new UserBLL().GetUserCounter(FirstLoadLst.LoginUser);
            FirstLoadLst.listColor = wsd.getProductColor();
            // The sales-unit dictionary is only checked to be non-empty in its first entry.
            Assert.NotEmpty(wsd.getModDict("xsdw").data[0].xsdw);
            FirstLoadLst.ListModProCategory = wsbll.GetModProductCategory(ConfigurationManager.AppSettings["GetProductCategoryURL"]);
            FirstLoadLst.ListModFinalClassiFication = wsbll.GetModFinalClassiFication(ConfigurationManager.AppSettings["GetFinalClassiFicationURL"]);
            // Reaching the end is a successful log-in, shown by the empty message.
            return "";
        }

        // The scope the ZhuGuan* queries get: ValidationData ticks the role's categories (by sid) in the store's tree.
        private static List<string> Scope(string storeCode, List<RoleUacMagecategorys> categories)
        {
            // The store and category list given here are the inputs the scope is built from.
            FirstLoadLst.StoreCode = storeCode;
            FirstLoadLst.roleUacMagecategorys = categories;
            // Nulling the cached set before the call lets it be rebuilt from these inputs and not
            // from an earlier test's.
            FirstLoadLst.roleUacMagecategorysAll = null;
            return FirstLoadLst.GetroleUacMagecategorysAll();
        }

        [Fact]
        public void Login_Supervisor_GetsTheRoleMenusStoreCategoriesAndCounters()
        {
            // The finally block restores 导购版 even when an assertion fails, because the other test
            // classes expect the sales-staff edition in the shared static state.
            try
            {
                StartProgram("主管版");
                Assert.Equal("主管版", FirstLoadLst.LoginSystem);
                Assert.Equal("", StartLoginUAC("zhuguan", "123456"));

                // Both sides are sorted, so the order the BLL returns menus in does not matter,
                // but a missing or duplicated code still fails.
                Assert.Equal(ZhuguanMenus.OrderBy(c => c), FirstLoadLst.ListUserRights.Select(r => r.MenuCode).OrderBy(c => c));
                Assert.Equal("ZG001", FirstLoadLst.RoleCodeZG);
                Assert.Equal("S001", FirstLoadLst.StoreCode);
                Assert.Equal("一号店", FirstLoadLst.StoreCodeName);
                Assert.Equal(new[] { "10" }, FirstLoadLst.roleUacMagecategorys.Select(c => c.MAGECATEGORYCODE));
                Assert.Equal(new[] { "C0101", "C0102" }, FirstLoadLst.roleUacCounters.Select(c => c.CounterCode));
                Assert.Equal(new[] { "C0101", "C0102" }, FirstLoadLst.LstUserCounter.Select(c => c.counterCode));
                // The audit and query pages' scope: 百货 and the categories under it.
                Assert.Equal(new[] { "10", "1001", "1002", "1003" }, FirstLoadLst.GetroleUacMagecategorysAll().OrderBy(c => c));
            }
            finally
            {
                StartProgram("导购版");
            }
            // Checked after the finally block to confirm the re-initialisation took effect.
            Assert.Equal("导购版", FirstLoadLst.LoginSystem);
        }

        [Fact]
        public void Login_Supervisor_WrongPasswordOrNoRoleDoesNotLogIn()
        {
            // Both a wrong password and a fresh, unknown user stop at the first check. norole
            // passes it but gets no roles, and an unknown role code reads back as null.
            Assert.Equal("用户名或密码错误！", StartLoginUAC("zhuguan", "654321"));
            Assert.Equal("用户名或密码错误！", StartLoginUAC(Fresh("u"), "123456"));
            Assert.Equal("未获取角色信息", StartLoginUAC("norole", "123456"));
            Assert.Null(rub.GetUacRoleDataByCode(Fresh("ZG")));
        }

        [Fact]
        public void UacRole_AddEditAndSaveItsCategoriesAndCounters_GivesTheScope()
        {
            string code = Fresh("ZG");
            Assert.True(rub.InsertUacRoleData(code, "测试主管", "备注", "S001", "一号店"));
            Assert.Contains(rub.GetUacRoleList(), r => r.RoleCode == code && r.StoreCode == "S001" && r.StoreName == "一号店");
            // Inserting an existing code (ZG001) returns false, and so does updating a code with
            // no row.
            Assert.False(rub.InsertUacRoleData("ZG001", "重复", "", "S001", "一号店"));
            // An update rewrites the name, remark and store together, and the read-back confirms
            // each of them.
            Assert.True(rub.UpdataUacRoleData(code, "改名主管", "新备注", "S002", "二号店"));
            UacRole role = rub.GetUacRoleDataByCode(code);
            Assert.Equal("改名主管", role.RoleName);
            Assert.Equal("新备注", role.Remarks);
            Assert.Equal("S002", role.StoreCode);
            Assert.False(rub.UpdataUacRoleData(Fresh("ZG"), "无", "", "S001", "一号店"));

            // The page sends the highest fully ticked categories of the store's tree, and the ticked counters.
            List<ModManagementCategory> categories = FirstLoadLst.GetstoreManagementCategorysDic("S001").Where(c => c.sid == "20" || c.sid == "1001").ToList();
            // Categories are stored by sid. Choosing sids 20 and 1001 from S001's tree reads back
            // as 1001 then 20.
            Assert.True(rucb.InsRoleUacMagecategorys(code, categories));
            List<RoleUacMagecategorys> saved = rucb.GetRoleUacMagecategorys(code);
            Assert.Equal(new[] { "1001", "20" }, saved.Select(c => c.MAGECATEGORYCODE));
            // Single throws unless S001's counter list holds exactly one C0103.
            ModCounter counter = FirstLoadLst.GetstoreCounterDic("S001").Single(c => c.code == "C0103");
            // The name and type copied from the store counter are stored as given, as the
            // read-back shows.
            Assert.True(rucnb.InsRoleUacCounter(code, new List<RoleUacCounter> { new RoleUacCounter { CounterCode = counter.code, CounterName = counter.name, CounterType = counter.counterType } }));
            RoleUacCounter savedCounter = rucnb.GetRoleUacCounter(code).Single();
            Assert.Equal("金禾食品专柜", savedCounter.CounterName);
            Assert.Equal("01", savedCounter.CounterType);

            try
            {
                // The scope adds each saved category's subtree. Under 20 it adds 2001, and 1001
                // adds nothing in S001's tree, which gives 1001, 20, 2001.
                Assert.Equal(new[] { "1001", "20", "2001" }, Scope("S001", saved).OrderBy(c => c));
            }
            finally
            {
                // Cleared so that later tests reading the scope do not get this role's set.
                FirstLoadLst.roleUacMagecategorysAll = null;
            }
        }

        [Fact]
        public void UacRoleMenus_BothRolePagesSaveTheMenusTheLoginReads()
        {
            List<UacRole> roles = rub.GetUacRoleList();
            List<PadUacRole> padRoles = rub.GetPadUacRoleData();
            Assert.Contains(roles, r => r.RoleCode == "ZG002" && r.StoreCode == "S002" && r.StoreName == "二号店");
            Assert.Contains(padRoles, r => r.role_code == "ZG001" && r.role_storeId == "S001" && r.role_storeName == "一号店");
            // Comparing the code sequences checks that both readers return the same roles in the
            // same order.
            Assert.Equal(roles.Select(r => r.RoleCode), padRoles.Select(r => r.role_code));
            Assert.Equal(ZhuguanMenus.OrderBy(c => c), rumb.GetRoleUacMenu("ZG001").Select(m => m.MenuCode).OrderBy(c => c));

            string code = Fresh("ZG");
            Assert.True(rub.InsertUacRoleData(code, "测试主管", "", "S001", "一号店"));
            // Menu type "0" is the main-window menu set, and its P04 branch is used as the ticked
            // menus.
            List<ModMenu> menus = new MenuBLL().GetListMenu("0").Where(m => m.MenuCode.StartsWith("P04")).ToList();
            // The code is taken from GetPadUacRoleData, so this also checks that the PAD role list
            // already holds the newly inserted role.
            Assert.True(rumb.InsRoleUacMenu(rub.GetPadUacRoleData().Single(r => r.role_code == code).role_code, menus));
            Assert.Equal(menus.Select(m => m.MenuCode), rumb.GetRoleUacMenu(code).Select(m => m.MenuCode));
        }

        [Fact]
        public void Saves_ReplaceTheRoleSet()
        {
            string code = Fresh("ZG");
            Assert.True(rub.InsertUacRoleData(code, "测试主管", "", "S001", "一号店"));

            // The result of the first save is ignored. Only the second set must remain, so a save
            // replaces the role's earlier rows instead of adding to them.
            rumb.InsRoleUacMenu(code, new List<ModMenu> { new ModMenu { MenuCode = "P04" }, new ModMenu { MenuCode = "P04_01" } });
            Assert.True(rumb.InsRoleUacMenu(code, new List<ModMenu> { new ModMenu { MenuCode = "P05" } }));
            Assert.Equal(new[] { "P05" }, rumb.GetRoleUacMenu(code).Select(m => m.MenuCode));

            rucb.InsRoleUacMagecategorys(code, new List<ModManagementCategory> { new ModManagementCategory { sid = "10" }, new ModManagementCategory { sid = "20" } });
            Assert.True(rucb.InsRoleUacMagecategorys(code, new List<ModManagementCategory> { new ModManagementCategory { sid = "2001", CODE = "2001" } }));
            Assert.Equal(new[] { "2001" }, rucb.GetRoleUacMagecategorys(code).Select(c => c.MAGECATEGORYCODE));
            // An empty category list still returns true, and it leaves the role with no
            // categories.
            Assert.True(rucb.InsRoleUacMagecategorys(code, new List<ModManagementCategory>()));
            Assert.Empty(rucb.GetRoleUacMagecategorys(code));

            rucnb.InsRoleUacCounter(code, new List<RoleUacCounter> { new RoleUacCounter { CounterCode = "C0101" }, new RoleUacCounter { CounterCode = "C0102" } });
            Assert.True(rucnb.InsRoleUacCounter(code, new List<RoleUacCounter> { new RoleUacCounter { CounterCode = "C0103" } }));
            Assert.Equal(new[] { "C0103" }, rucnb.GetRoleUacCounter(code).Select(c => c.CounterCode));
        }
    }
}
