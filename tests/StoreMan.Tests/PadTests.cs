/*
 * Exercises the PAD version, device registration, equipment application and cashier-config
 * business classes directly, following the same steps their pages and windows take. Helpers build
 * a record, insert it and then re-read it through the listing methods, so each assertion checks
 * what came back from storage rather than the object in memory. Fresh puts a random suffix on
 * login codes, equipment numbers, counters and versions, so a test's filters match only its own
 * rows. State changes go through helpers that set the status code, its display name, the operator
 * and the time together before calling the BLL. The tests read FirstLoadLst.LoginUser and
 * FirstLoadLst.pageSize as already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StoreManBLL;
using StoreModel;
using Xunit;

namespace StoreMan.Tests
{
    /// <summary>
    /// The PAD jobs (PAD版本管理, 设备登记-注册, 设备申领, PAD收银损益配置) through the BLL as their pages and windows call it.
    /// Every test works on its own fresh login codes / counters / versions, so the tests neither depend on one another
    /// nor on the seeded rows.
    /// </summary>
    public class PadTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so these BLL objects are never
        /// shared between tests.
        /// </summary>
        private readonly Pad_UpdateBLL updBll = new Pad_UpdateBLL();
        private readonly Pad_RegistrationBLL regBll = new Pad_RegistrationBLL();

        /// <summary>
        /// Returns the prefix followed by the first 10 hex digits of a new GUID in upper case. For
        /// example, Fresh("U") gives "U" plus 10 characters, 11 in all.
        /// </summary>
        private static string Fresh(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        private static string Now()
        {
            // Local time as text in the form the PAD records store their time fields.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // AddPadVersonWindow.saveDate
        private ModPad_Update NewVersion(bool enabled)
        {
            // The status code and its name are set as a pair, 1 with 启用 and 0 with 停用. The version
            // is fresh, so Version() and Toggle() can find this row with Single.
            ModPad_Update upd = new ModPad_Update
            {
                create_time = Now(), opt_name = FirstLoadLst.LoginUser, opt_time = Now(), remark = "测试版本",
                status = enabled ? 1 : 0, statusName = enabled ? "启用" : "停用", version = Fresh("V")
            };
            // Insertion must succeed. PadVersions_AreListedAddedAndEnabled also expects the insert
            // to fill in upd.ID.
            Assert.True(updBll.InsertPad_Update(upd));
            return upd;
        }

        // PADBBGLPage.btn_Enable_Click + setDateState(ModPad_Update), on the row as the reloaded list holds it
        private bool Toggle(string version)
        {
            // The row is re-read from the full list so the update carries the stored ID. Single
            // throws if the version is missing or listed twice.
            ModPad_Update row = updBll.GetPad_Update().Single(u => u.version == version);
            // Flips 1 to 0 and any other value to 1, and then derives the name from the new code.
            row.status = row.status == 1 ? 0 : 1;
            row.statusName = row.status == 1 ? "启用" : "停用";
            row.opt_name = FirstLoadLst.LoginUser;
            row.opt_time = Now();
            // Returns the BLL's result. PadVersions_OnlyOneIsEnabled shows that enabling one
            // version through this call stops the one that was enabled before.
            return updBll.UpdatePad_Update_State(row);
        }

        private ModPad_Update Version(string version)
        {
            return updBll.GetPad_Update().Single(u => u.version == version);
        }

        // AddPadWindow.checkDate (device check) + saveDate for a new record
        private ModPad_Registration Register(string userCode, string padNumber, string padEquipment)
        {
            // The device check must find no clash for this login code and equipment. The third
            // argument names a record to leave out of the check, and null is used here because the
            // record is new.
            Assert.Equal(0, regBll.VaildPadNum(userCode, padEquipment, null));
            // A new registration starts as isState "1" with name 正常. Its ID is created here, not
            // by the BLL.
            ModPad_Registration reg = new ModPad_Registration
            {
                brandName = "华美", brandCode = "华美", opt_time = Now(), opt_user = FirstLoadLst.LoginUser, padEquipment = padEquipment,
                padIpAddress = "192.168.1.20", padMacAddress = "00-1A-2B-3C-4D-5E", padNumber = padNumber, remark = "", supplierName = "华美服饰",
                supplierCode = "华美服饰", createDate = Now(), ID = Guid.NewGuid().ToString(), userCode = userCode, userName = "测试导购",
                isState = "1", stateName = "正常"
            };
            Assert.True(regBll.InsertPad_Registration(reg));
            return reg;
        }

        // PADSelectedPage.setDateState(status) on the selected row
        private bool SetState(ModPad_Registration row, string status)
        {
            row.isState = status;
            row.opt_user = FirstLoadLst.LoginUser;
            row.opt_time = Now();
            // Maps "1" to 正常, "0" to 删除 and any other code to 停用. The list may show a different
            // name, as the test at 154 shows.
            row.stateName = status == "1" ? "正常" : status == "0" ? "删除" : "停用";
            return regBll.UpdatePad_Registration_State(row);
        }

        private List<ModPad_Registration> Search(string isState, string userCode, string padNum, int page, int pageSize, out int maxPage)
        {
            // isState "-1" matches rows in any state, and an empty padNum means no pad-number
            // filter. maxPage receives the number of pages for the given pageSize.
            return regBll.GetPad_Registration(isState, userCode, padNum, page, pageSize, out maxPage);
        }

        /// <summary>
        /// Inserts a stopped version, finds it listed with its fields, and then enables it and
        /// checks that the operator was recorded.
        /// </summary>
        [Fact]
        public void PadVersions_AreListedAddedAndEnabled()
        {
            ModPad_Update added = NewVersion(false);
            Assert.False(string.IsNullOrEmpty(added.ID));
            ModPad_Update listed = Version(added.version);
            Assert.Equal(added.ID, listed.ID);
            Assert.Equal(0, listed.status);
            Assert.Equal("停用", listed.statusName);
            Assert.Equal("测试版本", listed.remark);

            Assert.True(Toggle(added.version));
            listed = Version(added.version);
            Assert.Equal(1, listed.status);
            Assert.Equal("启用", listed.statusName);
            Assert.Equal(FirstLoadLst.LoginUser, listed.opt_name);
        }

        /// <summary>
        /// Each version is added as enabled, yet the whole table ends up with exactly one enabled
        /// row at any point, and stopping that row enables no other.
        /// </summary>
        [Fact]
        public void PadVersions_OnlyOneIsEnabled()
        {
            ModPad_Update a = NewVersion(true);
            ModPad_Update b = NewVersion(true);
            // Adding b as enabled has stopped a.
            Assert.Equal(0, Version(a.version).status);
            Assert.Equal("停用", Version(a.version).statusName);
            // Single over status == 1 asserts that only one row in the whole table is enabled, and
            // that it is b.
            Assert.Equal(b.version, updBll.GetPad_Update().Single(u => u.status == 1).version);

            Assert.True(Toggle(a.version));
            Assert.Equal(a.version, updBll.GetPad_Update().Single(u => u.status == 1).version);
            Assert.Equal("停用", Version(b.version).statusName);

            // stopping the enabled one leaves none enabled and enables nothing else
            Assert.True(Toggle(a.version));
            Assert.Empty(updBll.GetPad_Update().Where(u => u.status == 1));
        }

        /// <summary>
        /// Registration round trip: search, reload with the state filter, edit the device fields,
        /// and change the state to 2.
        /// </summary>
        [Fact]
        public void PadRegistration_IsSearchedRegisteredEditedAndChangesState()
        {
            string user = Fresh("U");
            Register(user, "PAD01", "EQ01");
            int maxPage;
            // A fresh login code has exactly one registration, so "-1" (all states) returns that
            // row and a single page.
            ModPad_Registration row = Search("-1", user, "", 1, FirstLoadLst.pageSize, out maxPage).Single();
            Assert.Equal(1, maxPage);
            Assert.Equal("1", row.isState);
            Assert.Equal("正常", row.stateName);
            Assert.Equal("测试导购", row.userName);
            // AddPadWindow reloads with getDate("1") after a save
            Assert.Single(regBll.GetPad_Registration("1", user, ""));
            // The overload with no arguments lists all registrations.
            Assert.Contains(regBll.GetPad_Registration(), r => r.ID == row.ID);

            // edit: the window takes the selected row, changes the device fields and saves it back
            Assert.Equal(0, regBll.VaildPadNum(user, row.padEquipment, row.ID));
            row.padEquipment = "EQ02";
            row.padIpAddress = "192.168.1.21";
            row.remark = "更换设备";
            row.opt_time = Now();
            row.createDate = Now();
            Assert.True(regBll.UpdatePad_Registration(row));
            // A full update keeps isState at "1". Only the edited device fields change.
            ModPad_Registration edited = Search("-1", user, "", 1, FirstLoadLst.pageSize, out maxPage).Single();
            Assert.Equal("EQ02", edited.padEquipment);
            Assert.Equal("192.168.1.21", edited.padIpAddress);
            Assert.Equal("更换设备", edited.remark);
            Assert.Equal("1", edited.isState);

            // 注销: the page names code "2" 停用, the list shows it as the filter does (注销)
            Assert.True(SetState(edited, "2"));
            ModPad_Registration stopped = Search("-1", user, "", 1, FirstLoadLst.pageSize, out maxPage).Single();
            Assert.Equal("2", stopped.isState);
            Assert.Equal("注销", stopped.stateName);
            // After the change to "2", the state filter "1" no longer returns the row.
            Assert.Empty(regBll.GetPad_Registration("1", user, ""));
        }

        /// <summary>
        /// A clash counts per pair of login code and equipment. The same pair clashes even when an
        /// unrelated ID is excluded, while a new equipment number or a new login code does not.
        /// </summary>
        [Fact]
        public void PadRegistration_DeviceNumberClashesPerLoginCode()
        {
            string user = Fresh("U");
            string equipment = Fresh("EQ");
            Register(user, "PAD01", equipment);
            Assert.Equal(1, regBll.VaildPadNum(user, equipment, null));
            Assert.Equal(1, regBll.VaildPadNum(user, equipment, Guid.NewGuid().ToString()));
            Assert.Equal(0, regBll.VaildPadNum(user, Fresh("EQ"), null));
            Assert.Equal(0, regBll.VaildPadNum(Fresh("U"), equipment, null));
        }

        /// <summary>
        /// Three registrations end in states 1, 2 and 0, so each state filter returns exactly one
        /// of them. Paging is then checked with two rows per page.
        /// </summary>
        [Fact]
        public void PadRegistration_StateFilterAndPaging()
        {
            string user = Fresh("U");
            Register(user, "PAD01", "EQ01");
            ModPad_Registration stopped = Register(user, "PAD02", "EQ02");
            ModPad_Registration deleted = Register(user, "PAD03", "EQ03");
            Assert.True(SetState(stopped, "2"));
            Assert.True(SetState(deleted, "0"));

            int maxPage;
            // A page size of 20 exceeds the row count, so each result fits on page 1.
            Assert.Equal("PAD01", Search("1", user, "", 1, 20, out maxPage).Single().padNumber);
            Assert.Equal("PAD02", Search("2", user, "", 1, 20, out maxPage).Single().padNumber);
            Assert.Equal("PAD03", Search("0", user, "", 1, 20, out maxPage).Single().padNumber);
            Assert.Equal("PAD02", Search("-1", user, "PAD02", 1, 20, out maxPage).Single().padNumber);

            // With 3 rows and 2 per page, there are 2 pages: 2 rows on page 1 and 1 on page 2.
            // Both calls report maxPage 2.
            List<ModPad_Registration> page1 = Search("-1", user, "", 1, 2, out maxPage);
            Assert.Equal(2, maxPage);
            List<ModPad_Registration> page2 = Search("-1", user, "", 2, 2, out maxPage);
            Assert.Equal(2, maxPage);
            // The order within the pages is not asserted, so the two pages are joined and sorted
            // before they are compared.
            Assert.Equal(new[] { "PAD01", "PAD02", "PAD03" }, page1.Concat(page2).Select(r => r.padNumber).OrderBy(p => p));

            List<ModPad_Registration> none = Search("-1", Fresh("U"), "", 1, 20, out maxPage);
            Assert.Empty(none);
            // An empty result still reports one page, not zero.
            Assert.Equal(1, maxPage);

            // PAD收银损益配置 pages the same registrations
            PadCashierConfigInput input = new PadCashierConfigInput { PadNumber = "", PadEquipment = "", PadMacaddress = "", UserCode = user, PageIndex = 2, PageSize = 2 };
            // The cashier-config query pages over the same three registrations. Page 2 with size 2
            // holds the last one.
            Assert.Single(new PadCashierConfigBLL().GetPadCashierConfig(input, out maxPage));
            Assert.Equal(2, maxPage);
        }

        /// <summary>
        /// Saves an equipment application for a fresh counter, then finds it by store and counter,
        /// by store alone, and not under another store.
        /// </summary>
        [Fact]
        public void PadEquipmentApply_IsAppliedAndSearched()
        {
            string counter = Fresh("C");
            Pad_EquipmentApplyBLL bll = new Pad_EquipmentApplyBLL();
            // PadSBSQWindow.btn_saveDate_Click, the store combo giving code/name
            ModPad_EquipmentApply apply = new ModPad_EquipmentApply
            {
                ID = Guid.NewGuid().ToString(), storeCode = "S001", storeName = "一号店", counterCode = counter, counterName = counter,
                createDate = DateTime.Today.ToShortDateString(), createUser = "张三", department = "女装部", floor = "3F", isNumber = 2,
                opt_time = Now(), opt_user = FirstLoadLst.LoginUser, reason = "新开专柜", remark = "新开专柜"
            };
            Assert.True(bll.InsertPad_EquipmentApply(apply));

            // The fresh counter code makes this store-and-counter query return exactly the one
            // saved row.
            ModPad_EquipmentApply found = bll.GetPad_EquipmentApply("S001", counter).Single();
            Assert.Equal("一号店", found.storeName);
            Assert.Equal(2m, found.isNumber);
            Assert.Equal("新开专柜", found.reason);
            Assert.Equal(apply.createDate, found.createDate);
            // An empty counter argument lists the store's applications for every counter.
            Assert.Contains(bll.GetPad_EquipmentApply("S001", ""), a => a.ID == apply.ID);
            // Another store code returns none of them, even with the same counter.
            Assert.Empty(bll.GetPad_EquipmentApply("S002", counter));
        }

        /// <summary>
        /// Two registrations start with no loss setting. Setting one of them leaves the other
        /// unset.
        /// </summary>
        [Fact]
        public void PadCashierConfig_IsSearchedAndSetPerPad()
        {
            string user = Fresh("U");
            Register(user, "PAD01", "EQ01");
            Register(user, "PAD02", "EQ02");
            PadCashierConfigBLL bll = new PadCashierConfigBLL();
            // PadCashierConfig.ChengPage: the text boxes as they are
            PadCashierConfigInput input = new PadCashierConfigInput { PadNumber = "", PageIndex = 1, PageSize = FirstLoadLst.pageSize, PadEquipment = "", PadMacaddress = "", UserCode = user };
            int maxPage;
            List<ModPadCashierConfig> rows = bll.GetPadCashierConfig(input, out maxPage);
            Assert.Equal(1, maxPage);
            // Rows come back ordered by pad number. A registration with no cashier setting has a
            // null Cashier_Loss_Type.
            Assert.Equal(new[] { "PAD01", "PAD02" }, rows.Select(r => r.padNumber));
            Assert.All(rows, r => Assert.Null(r.Cashier_Loss_Type));

            // PadCashierConfigWindow.ButtonSure_Click on the clicked row
            ModPadCashierConfig row = rows[1];
            row.Cashier_Loss_Type = "整单";
            row.Cashier_Loss_Location = "四舍五入到角";
            Assert.True(bll.UpdatePadCashierConfig(row));

            // The pad-number filter narrows the list to the updated row, which keeps its equipment
            // number.
            input.PadNumber = "PAD02";
            ModPadCashierConfig saved = bll.GetPadCashierConfig(input, out maxPage).Single();
            Assert.Equal("整单", saved.Cashier_Loss_Type);
            Assert.Equal("四舍五入到角", saved.Cashier_Loss_Location);
            Assert.Equal("EQ02", saved.padEquipment);
            input.PadNumber = "";
            // The equipment filter finds PAD01, which still has no loss type. This shows that the
            // update touched only its own row.
            input.PadEquipment = "EQ01";
            Assert.Null(bll.GetPadCashierConfig(input, out maxPage).Single().Cashier_Loss_Type);
        }

        /// <summary>
        /// Each update method returns false, without throwing, when no record has the given ID.
        /// </summary>
        [Fact]
        public void Updates_OfAnUnknownRecord_ReturnFalse()
        {
            string id = Guid.NewGuid().ToString();
            Assert.False(updBll.UpdatePad_Update_State(new ModPad_Update { ID = id, status = 0, opt_name = FirstLoadLst.LoginUser, opt_time = Now() }));
            // AddPadWindow retries a failed insert as an update of its new ID
            Assert.False(regBll.UpdatePad_Registration(new ModPad_Registration { ID = id, userCode = Fresh("U") }));
            Assert.False(regBll.UpdatePad_Registration_State(new ModPad_Registration { ID = id, isState = "2" }));
            Assert.False(new PadCashierConfigBLL().UpdatePadCashierConfig(new ModPadCashierConfig { ID = id, Cashier_Loss_Type = "整单" }));
        }
    }
}
