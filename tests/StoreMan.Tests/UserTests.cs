/*
 * Drives the sales-staff edition through the BLL calls its windows make, on the seeded database. A
 * log-in helper fills the static FirstLoadLst and returns the granted menu codes, and a user
 * helper adds users under fresh codes. The tests cover log-in for admin, staff, wrong passwords
 * and users without a role, as well as user search and paging and password changes. They also
 * cover roles and role rights, user counters, template menus, saves that replace earlier sets, and
 * the error log. Passwords always reach the BLL as HelperMD5 text, so every check hashes the plain
 * password first.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DataHelper;
using StoreManBLL;
using StoreModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// The sales-staff edition (导购版): log-in, users, roles, rights, counters and menus, through the BLL as the
    /// windows call it, on the seeded database (db/seed.sql: admin / 123456 and daogou / 123456 in store S001) and
    /// the stand-in. Each test makes its own users, roles and stores with fresh codes.
    /// </summary>
    public class UserTests
    {
        private readonly UserBLL ub = new UserBLL();
        private readonly RoleBLL rb = new RoleBLL();
        private readonly RoleRightBLL rrb = new RoleRightBLL();
        private readonly MenuBLL mb = new MenuBLL();
        private readonly UserMenuBLL umb = new UserMenuBLL();
        private readonly GetWSDate wsd = new GetWSDate();
        private readonly WebServiceBLL wsbll = new WebServiceBLL();

        // MainWindow.InitializeMenuDG: the menus the sales-staff edition shows.
        private static readonly string[] DaogouMenus =
        {
            "P01", "P01_01", "P01_01_01", "P01_01_02", "P01_02", "P01_02_01", "P01_02_02", "P01_03", "P01_03_01", "P01_03_02", "P01_04",
            "P02", "P02_01", "P02_01_01", "P02_01_02", "P02_02", "P02_02_01", "P02_02_02", "P02_03", "P02_03_01", "P02_03_02",
            "P03", "P03_01", "P03_01_01", "P03_01_02", "P03_01_03", "P03_02", "P03_02_01", "P03_02_02",
            "P04", "P04_01", "P04_02", "P04_03", "P04_04", "P04_05", "P05", "P05_06"
        };

        /// <summary>
        /// Appends the first 10 upper-case hex digits of a new GUID to the prefix, so each code is
        /// new.
        /// </summary>
        private static string Fresh(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        // AddUserWindow's save: the code must be new, then the user is inserted into the store.
        private string NewUser(string storeCode, string password = "123456", string code = null)
        {
            // The password is stored as the MD5 of its trimmed text, the same form StartLogin
            // compares. The code defaults to a fresh U-prefixed one.
            User user = new User { UserCode = code ?? Fresh("U"), UserName = "测试用户", UserPWD = HelperMD5.md5Encry(password.Trim()), StoreCode = storeCode };
            // CheckUser must report the code unused before the insert, as the add window requires.
            Assert.False(ub.CheckUser(user));
            Assert.True(ub.InsertUser(user));
            return user.UserCode;
        }

        // LoginWindow.StartLogin's calls, in its order; returns the codes setMenu reads, or null when the log-in fails.
        private List<string> StartLogin(string userName, string userPwd)
        {
            User user = new User();
            // The sales-staff log-in matches on the user code, not the name, with the MD5 of the
            // trimmed password.
            user.UserPWD = HelperMD5.md5Encry(userPwd.Trim());
            user.UserCode = userName.Trim();
            FirstLoadLst.getProCount();
            // null marks a failed log-in. It differs from an empty list, which is a user who
            // logged in with no rights.
            if (!ub.ExistUser(user))
                return null;
            // The returned user supplies the name and store code used next.
            user = ub.GetUserCounterCode(user);
            FirstLoadLst.LoginUser = user.UserCode;
            FirstLoadLst.LoginUserName = user.UserName;
            FirstLoadLst.StoreCode = user.StoreCode;
            List<ModOrgStruct> listStore = wsbll.GetModOrgStruct(ConfigurationManager.AppSettings["GetStoreURL"], new ModOrgStruct_Input { code = "", type = "3" });
            FirstLoadLst.lstStore = listStore;
            // First() throws when the user's store is missing from the store list, so only users
            // in listed stores such as S001 get past this point.
            FirstLoadLst.StoreType = listStore.Where(o => o.code == FirstLoadLst.StoreCode).First().storeType;
            FirstLoadLst.StoreCodeName = listStore.Where(o => o.code == FirstLoadLst.StoreCode).First().name;
            List<Role> roleCode = rb.GetUserRoleCode(FirstLoadLst.LoginUser);
            Role role = new Role();
            // admin always gets role 1000. Anyone else gets the first role from GetUserRoleCode.
            // With no role, the Role keeps its default RoleCode, and for that the no-role test
            // expects an empty rights list.
            if (FirstLoadLst.LoginUser.Equals("admin"))
                role.RoleCode = 1000;
            else if (roleCode.Count > 0)
                role.RoleCode = roleCode[0].RoleCode;
            // Here the rights are assigned to ListUserRights as a whole, not appended as in the
            // supervisor log-in.
            FirstLoadLst.ListUserRights = rrb.GetRoleRight(role);
            FirstLoadLst.LstUserCounter = ub.GetUserCounter(FirstLoadLst.LoginUser);
            FirstLoadLst.listColor = wsd.getProductColor();
            Assert.NotEmpty(wsd.getModDict("xsdw").data[0].xsdw);
            FirstLoadLst.ListModProCategory = wsbll.GetModProductCategory(ConfigurationManager.AppSettings["GetProductCategoryURL"]);
            FirstLoadLst.ListModFinalClassiFication = wsbll.GetModFinalClassiFication(ConfigurationManager.AppSettings["GetFinalClassiFicationURL"]);
            return FirstLoadLst.ListUserRights.Select(o => o.MenuCode).ToList();
        }

        // The Tags of the main window's menu items (src/MainWindow.xaml).
        private static List<string> MainWindowTags()
        {
            // Climbs one parent at a time from the output folder until src/MainWindow.xaml is
            // found, so the tests must run from under the folder that holds src.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "src", "MainWindow.xaml")))
                dir = dir.Parent;
            string xaml = File.ReadAllText(Path.Combine(dir.FullName, "src", "MainWindow.xaml"));
            // Captures the Tag value of each MenuItem element that has one. For example, <MenuItem
            // Header="x" Tag="P01"> yields P01.
            return Regex.Matches(xaml, "<MenuItem [^>]*Tag=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void Login_SalesStaff_GetsTheSalesStaffMenusStoreAndCounters()
        {
            List<string> rights = StartLogin("daogou", "123456");

            Assert.Equal(DaogouMenus.OrderBy(c => c), rights.OrderBy(c => c));
            Assert.Equal("daogou", FirstLoadLst.LoginUser);
            Assert.Equal("S001", FirstLoadLst.StoreCode);
            Assert.Equal("一号店", FirstLoadLst.StoreCodeName);
            Assert.Equal("1", FirstLoadLst.StoreType);
            Assert.Equal(new[] { "C0101", "C0102" }, FirstLoadLst.LstUserCounter.Select(c => c.counterCode));
        }

        [Fact]
        public void Login_AdminGetsEveryMenu_WrongPasswordUnknownUserAndNoRoleGetNone()
        {
            List<string> tags = MainWindowTags();
            // 56 tagged menu items. Both admin's rights and menu type "0" must hold exactly these
            // codes.
            Assert.Equal(56, tags.Count);
            Assert.Equal(tags.OrderBy(c => c), StartLogin("admin", "123456").OrderBy(c => c));
            Assert.Equal(tags.OrderBy(c => c), mb.GetListMenu("0").Select(m => m.MenuCode).OrderBy(c => c));

            Assert.Null(StartLogin("daogou", "654321"));
            // An unknown code fails like a wrong password.
            Assert.Null(StartLogin(Fresh("U"), "123456"));
            // A new user has no role, so the log-in succeeds but the list is empty, not null.
            Assert.Empty(StartLogin(NewUser("S001"), "123456"));
        }

        [Fact]
        public void UserManagement_FindAddAndResetPassword()
        {
            string store = Fresh("T");
            string code = NewUser(store);
            int maxPage = 0;
            // A six-character part of the code plus a name part finds exactly one user in the
            // fresh store, on page 1 with pageSize rows.
            User found = ub.SelectlistUser(code.Substring(0, 6), "测试", store, 1, FirstLoadLst.pageSize, ref maxPage).Single();
            Assert.Equal(code, found.UserCode);
            Assert.Equal(store, found.StoreCode);
            // The search result carries no password.
            Assert.Null(found.UserPWD);
            // The user is in the fresh store, so searching S001 for its full code finds nothing.
            Assert.Empty(ub.SelectlistUser(code, "", "S001"));

            Assert.True(ub.UpdateUserPWD(new User { UserCode = code, UserPWD = HelperMD5.md5Encry("654321") }));
            Assert.True(ub.ExistUser(new User { UserCode = code, UserPWD = HelperMD5.md5Encry("654321") }));
            Assert.False(ub.ExistUser(new User { UserCode = code, UserPWD = HelperMD5.md5Encry("123456") }));
            // Updating an unknown code returns false.
            Assert.False(ub.UpdateUserPWD(new User { UserCode = Fresh("U"), UserPWD = HelperMD5.md5Encry("654321") }));
        }

        [Fact]
        public void ChangeOwnPassword_TheNextLoginTakesIt()
        {
            string code = NewUser("S001");
            Assert.NotNull(StartLogin(code, "123456"));
            Assert.True(CheckHelper.IsNumber("246810"));
            Assert.True(ub.UpdateUserPWD(new User { UserCode = FirstLoadLst.LoginUser, UserPWD = HelperMD5.md5Encry("246810") }));
            // Saving the same password again is still a success (the row is found, though nothing changes).
            Assert.True(ub.UpdateUserPWD(new User { UserCode = FirstLoadLst.LoginUser, UserPWD = HelperMD5.md5Encry("246810") }));
            // After the change the old password fails and the new one logs in.
            Assert.Null(StartLogin(code, "123456"));
            Assert.NotNull(StartLogin(code, "246810"));
        }

        [Fact]
        public void RoleRights_AddRoleGrantMenusAndDeleteIt()
        {
            // Menu type "1" is the PAD tree. Top items have IsParentItem "0", and children hold
            // their parent's code.
            List<ModMenu> padMenus = mb.GetListMenu("1");
            Assert.Contains(padMenus, m => m.MenuCode == "PAD01" && m.IsParentItem == "0");
            Assert.Contains(padMenus, m => m.MenuCode == "PAD01_01" && m.IsParentItem == "PAD01");

            string name = Fresh("角色");
            Assert.True(rb.InsertRoleData(name, "1"));
            Role role = rb.GetRoleTypeList("1").Single(r => r.RoleName == name);
            // New role codes come after the seeded ones, so they are above 1004. The role is
            // listed only under its own type.
            Assert.True(role.RoleCode > 1004);
            Assert.DoesNotContain(rb.GetRoleTypeList("0"), r => r.RoleName == name);
            Assert.Contains(rb.GetRoleList(), r => r.RoleCode == role.RoleCode);
            // An empty role name is refused.
            Assert.False(rb.InsertRoleData("", "1"));

            Assert.True(rrb.InsRoleRights(role.RoleCode.ToString(), new List<ModMenu> { new ModMenu { MenuCode = "PAD01" }, new ModMenu { MenuCode = "PAD01_01" } }));
            // Rights read back in the order they were saved.
            Assert.Equal(new[] { "PAD01", "PAD01_01" }, rrb.GetRoleRights(new Role { RoleCode = Convert.ToInt32(role.RoleCode.ToString()) }).Select(r => r.MenuCode));

            string user = NewUser("S001");
            Assert.True(rb.InsertUserRoleData(new User { UserCode = user, UserRole = role.RoleCode.ToString() }, "1"));
            // Deleting a role removes its rights and its user links too, and a second delete
            // returns false.
            Assert.True(rb.DelRoleData(role.RoleCode.ToString()));
            Assert.DoesNotContain(rb.GetRoleTypeList("1"), r => r.RoleCode == role.RoleCode);
            Assert.Empty(rrb.GetRoleRights(role));
            Assert.Empty(rb.GetUserRoleCode(user, "1"));
            Assert.False(rb.DelRoleData(role.RoleCode.ToString()));
        }

        [Fact]
        public void UserRoles_OnePerType_TheSystemRoleGivesTheLoginMenus()
        {
            string user = NewUser("S001");
            // Type "0" holds the system role 1001 (导购员), and type "1" holds the PAD role 1002.
            Assert.Contains(rb.GetRoleTypeList("0"), r => r.RoleCode == 1001 && r.RoleName == "导购员");
            Assert.Contains(rb.GetRoleTypeList("1"), r => r.RoleCode == 1002);

            Assert.True(rb.InsertUserRoleData(new User { UserCode = user, UserRole = "1002" }, "1"));
            Assert.True(rb.InsertUserRoleData(new User { UserCode = user, UserRole = "1001" }, "0"));
            Assert.Equal("1001", rb.GetUserRoleCode(user, "0").Single().roleCode);
            Assert.Equal("1002", rb.GetUserRoleCode(user, "1").Single().roleCode);
            // With one role of each type, GetUserRoleCode returns 1001 first. StartLogin takes
            // roleCode[0], so the user gets the sales-staff menus.
            Assert.Equal(new[] { 1001, 1002 }, rb.GetUserRoleCode(user).Select(r => r.RoleCode));
            Assert.Equal(DaogouMenus.OrderBy(c => c), StartLogin(user, "123456").OrderBy(c => c));
        }

        [Fact]
        public void UserCounters_TickedCountersOfTheStoreAreSaved()
        {
            string user = NewUser("S001");
            Assert.Empty(ub.GetUserCounter(user));
            // With no counters, the joined code string is empty, not null.
            Assert.Equal("", ub.GetUserCounterCode(user));

            // S001's counters of shoppe type 01 are C0101 and C0103, and all of them are ticked.
            List<ModCounter> counters = wsd.getCounter(new ModCounter_Input { code = "", storeCode = "S001", name = "", shoppeType = "01" });
            List<ModUserCounter> ticked = counters.Select(c => new ModUserCounter { counterCode = c.code, counterName = c.name, counterType = c.counterType, userCode = user }).ToList();
            Assert.True(ub.InsertUserCounterCode(user, ticked) > 0);
            List<ModUserCounter> saved = ub.GetUserCounter(user);
            Assert.Equal(new[] { "C0101", "C0103" }, saved.Select(c => c.counterCode));
            Assert.Equal("华美女装专柜", saved[0].counterName);
            Assert.Equal("01", saved[0].counterType);
            // The codes are joined with commas in their stored order.
            Assert.Equal("C0101,C0103", ub.GetUserCounterCode(user));

            // The IsAllCheck value is read back through the user search.
            Assert.True(ub.UpdateUserIsAllCheck(new User { UserCode = user, IsAllCheck = "0" }));
            Assert.Equal("0", ub.SelectlistUser(user, "", "S001").Single().IsAllCheck);
        }

        [Fact]
        public void UserTemplateMenus_TickedTopLevelMenusAreSaved()
        {
            List<ModMenu> templates = mb.GetListMenu("3");
            // Menu type "3" holds the template menus, six of them at the top level. The first two
            // are ticked.
            Assert.Equal(6, templates.Count(m => m.IsParentItem == "0"));
            string user = NewUser("S001");
            Assert.Empty(umb.GetUserMenu(user));

            Assert.True(umb.InsertUserMenu(templates.Take(2).Select(m => new ModUserMenu { userCode = user, menuCode = m.MenuCode }).ToList()));
            Assert.Equal(templates.Take(2).Select(m => m.MenuCode), umb.GetUserMenu(user).Select(m => m.menuCode));
            // An empty list returns false, unlike the counter and role-right saves, which succeed
            // for an empty set.
            Assert.False(umb.InsertUserMenu(new List<ModUserMenu>()));
        }

        [Fact]
        public void ExistingUser_CannotBeAddedAgain_InAnyStore()
        {
            // admin is seeded in S001, yet CheckUser finds it when asked with S002, so codes are
            // unique across stores. The insert is refused and admin's password is unchanged.
            Assert.True(ub.CheckUser(new User { UserCode = "admin", StoreCode = "S002" }));
            Assert.False(ub.InsertUser(new User { UserCode = "admin", UserName = "x", UserPWD = HelperMD5.md5Encry("1"), StoreCode = "S002" }));
            Assert.True(ub.ExistUser(new User { UserCode = "admin", UserPWD = HelperMD5.md5Encry("123456") }));
        }

        [Fact]
        public void Saves_ReplaceTheStoredSet()
        {
            string name = Fresh("角色");
            Assert.True(rb.InsertRoleData(name, "0"));
            Role role = rb.GetRoleTypeList("0").Single(r => r.RoleName == name);
            string user = NewUser("S001");
            // A second type-0 role replaces the first, leaving only the new role.
            Assert.True(rb.InsertUserRoleData(new User { UserCode = user, UserRole = "1001" }, "0"));
            Assert.True(rb.InsertUserRoleData(new User { UserCode = user, UserRole = role.RoleCode.ToString() }, "0"));
            Assert.Equal(role.RoleCode.ToString(), rb.GetUserRoleCode(user, "0").Single().roleCode);

            // Each first save's result is ignored. Only the second set may remain for counters,
            // template menus and rights alike.
            ub.InsertUserCounterCode(user, new List<ModUserCounter> { new ModUserCounter { counterCode = "C0101" }, new ModUserCounter { counterCode = "C0102" } });
            // InsertUserCounterCode returns a count, and the test needs it positive, even for an
            // empty list.
            Assert.True(ub.InsertUserCounterCode(user, new List<ModUserCounter> { new ModUserCounter { counterCode = "C0103" } }) > 0);
            Assert.Equal("C0103", ub.GetUserCounterCode(user));
            Assert.True(ub.InsertUserCounterCode(user, new List<ModUserCounter>()) > 0);
            Assert.Empty(ub.GetUserCounter(user));

            umb.InsertUserMenu(new List<ModUserMenu> { new ModUserMenu { userCode = user, menuCode = "T01" }, new ModUserMenu { userCode = user, menuCode = "T02" } });
            Assert.True(umb.InsertUserMenu(new List<ModUserMenu> { new ModUserMenu { userCode = user, menuCode = "T03" } }));
            Assert.Equal(new[] { "T03" }, umb.GetUserMenu(user).Select(m => m.menuCode));

            rrb.InsRoleRights(role.RoleCode.ToString(), new List<ModMenu> { new ModMenu { MenuCode = "P04" }, new ModMenu { MenuCode = "P04_01" } });
            Assert.True(rrb.InsRoleRights(role.RoleCode.ToString(), new List<ModMenu> { new ModMenu { MenuCode = "P05" } }));
            Assert.Equal(new[] { "P05" }, rrb.GetRoleRights(role).Select(r => r.MenuCode));
            Assert.True(rrb.InsRoleRights(role.RoleCode.ToString(), new List<ModMenu>()));
            Assert.Empty(rrb.GetRoleRights(role));
            // The test role is deleted so no rows are left behind.
            rb.DelRoleData(role.RoleCode.ToString());
        }

        [Fact]
        public void UserPages_AtTheEdges_HaveAtLeastOnePage()
        {
            string store = Fresh("T");
            int maxPage = 0;
            // A fresh store has no users, yet maxPage is 1, not 0.
            Assert.Empty(ub.SelectlistUser("", "", store, 1, 3, ref maxPage));
            Assert.Equal(1, maxPage);

            // Users come back in code order, so the expected codes are sorted.
            List<string> codes = new List<string> { NewUser(store), NewUser(store), NewUser(store) }.OrderBy(c => c).ToList();
            Assert.Equal(codes, ub.SelectlistUser("", "", store, 1, 3, ref maxPage).Select(u => u.UserCode));
            Assert.Equal(1, maxPage);

            codes = codes.Concat(new[] { NewUser(store) }).OrderBy(c => c).ToList();
            Assert.Equal(codes.Take(3), ub.SelectlistUser("", "", store, 1, 3, ref maxPage).Select(u => u.UserCode));
            // Four users on pages of three give ceil(4/3) = 2 pages. Page 2 holds the fourth user,
            // and page 3 is empty.
            Assert.Equal(2, maxPage);
            Assert.Equal(codes.Skip(3), ub.SelectlistUser("", "", store, 2, 3, ref maxPage).Select(u => u.UserCode));
            Assert.Empty(ub.SelectlistUser("", "", store, 3, 3, ref maxPage));
            // The overload without paging returns every match. GetlistUser searches by name across
            // stores, so its result is filtered to this store.
            Assert.Equal(codes, ub.SelectlistUser("", "", store).Select(u => u.UserCode));
            Assert.Equal(codes, ub.GetlistUser("", "测试用户").Where(u => u.StoreCode == store).Select(u => u.UserCode));
        }

        [Fact]
        public void ErrorLog_StoresTheError()
        {
            string title = Fresh("导入失败");
            // The fresh title is the key the query below reads the row back by.
            ErrorLogBLL.setErrorLog("111", title, "111", "百货联营数据模板导入失败", "111", "127.0.0.1  -------第3行", "格式错误", "2", "0");
            // DbHelper.Scalar reads the stored exception text from ErrorLog, with the title passed
            // as a parameter.
            Assert.Equal("格式错误", DbHelper.Scalar("SELECT ExceptionMsg FROM ErrorLog WHERE ErrorTitle=@title", new { title }));
        }
    }
}
