/*
 * Static string checks for weighted length, numeric formats and a start/end time pair, which
 * return a bool or a message string (null means valid), sit beside TreeItemGYFLModel. On
 * construction, that model builds a category tree by recursively matching each category's
 * parentCode to its parent's code, starting from "0" under a placeholder root. It then exposes the
 * placeholder's first child as the single top-level entry of Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace StoreMan.Common
{
    public class CheckValue
    {
        /// <summary>
        ///  验证字符串长度
        ///  中文字符按双字节考虑
        /// </summary>
        public static bool exceedLengthChAndEnAny(string value, int MaxLength)
        {
            // A null value throws here, and an empty string returns true. Each CJK ideograph in
            // 0x4E00–0x9FBB counts as 2 and every other char as 1.
            char[] cs = value.ToCharArray();
            int len = 0;
            foreach (char c in cs)
            {
                if (c >= 0x4e00 && c <= 0x9fbb)
                    len += 2;
                else
                    len++;

                // The check stops early once the limit is passed. For example, "ab中" with
                // MaxLength 3 counts 1, 2, 4 and returns false at the third char.
                if (len > MaxLength)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 验证值是否是数字，以及是否超过指定长度 
        /// </summary>
        public static bool checkIsNumAndLength(string strNum, int numLength)
        {
            // The pattern accepts an optional minus, digits, then an optional dot and more digits,
            // so "-12.", "3.5" and "007" all pass, while ".5" and "" fail.
            string pattern = @"^-?\d+\.?\d*$";

            bool isNum = Regex.IsMatch(strNum, pattern);
            if (!isNum)
            {
                return false;
            }

            // The length counts the sign and the dot, so "-12.5" has length 5.
            if (strNum.Length > numLength)
                return false;
            else
                return true;
        }

        #region 成员方法
        /// <summary>
        /// 验证值是否是字符串 
        /// </summary>
        public static bool checkIsChinseAndLength(string strNum, int numLength)
        {
            // Without a leading ^, this matches whenever the string ends in a CJK char in
            // 0x4E00–0x9FBB. For example, "ab中" is rejected, while "中ab" goes on to the length
            // check.
            if (Regex.IsMatch(strNum, @"[\u4e00-\u9fbb]+$"))
                return false;

            if (strNum.Length > numLength)
                return false;
            else
                return true;
        }
        #endregion
        /// <summary>
        /// 验证值是否是字符串 
        /// </summary>
        public static bool checkIsLength(string strNum, int numLength)
        {
            if (strNum.Length > numLength)
                return false;
            else
                return true;
        }
        /// <summary>
        ///   验证是否是正整数
        /// </summary>
        /// <param name="strNum"> 用于验证的字符串</param>
        public static bool checkIsPositive(string strNum)
        {
            // This accepts any run of ASCII digits, including "0" and "007", and rejects empty
            // strings and signs.
            Regex re = new Regex("^[0-9]\\d*$");
            return re.IsMatch(strNum);

        }

        /// <summary>
        /// 开始时间验证
        /// </summary>
        public static string VerificationStartTime(Object StarTime, Object EndTime,bool IsStart)
        {
            // When either argument is null, the whole check is skipped and the method returns
            // null.
            if (StarTime != null && EndTime != null)
            {
                DateTime StrTime, EndStrTime;
                if (IsStart)
                {
                    // Both times must be in "yyyyMMdd.HHmmss" form, for example "20160101.152000".
                    if (DateTime.TryParseExact(StarTime.ToString(), "yyyyMMdd.HHmmss", new System.Globalization.CultureInfo("zh-CN", true),
                                      System.Globalization.DateTimeStyles.None, out StrTime))
                    {
                        // A start time earlier than the current clock is rejected before the end
                        // time is looked at.
                        if (DateTime.Now > StrTime)
                        {
                            return "开始时间不能小于当前系统时间！";
                        }
                        // If the end time fails to parse on this branch, no message is returned
                        // and control falls through to the final null.
                        if (DateTime.TryParseExact(EndTime.ToString(), "yyyyMMdd.HHmmss", new System.Globalization.CultureInfo("zh-CN", true),
                                         System.Globalization.DateTimeStyles.None, out EndStrTime))
                        {
                            if (EndStrTime <= StrTime)
                                return "开始时间不能大于结束时间！";
                            else
                                return null;
                        }
                    }
                    else
                        return "开始时间格式不正确;例20160101.152000（2016-01-01-15:20:00）！";
                }
                else
                {
                    // When IsStart is false, only the end time's format is checked, and it is not
                    // compared with the start.
                    if (!DateTime.TryParseExact(EndTime.ToString(), "yyyyMMdd.HHmmss", new System.Globalization.CultureInfo("zh-CN", true),
                                      System.Globalization.DateTimeStyles.None, out EndStrTime))
                        return "结束时间格式不正确;例20160101.152000（2016-02-01-15:20:00）！";
                    else
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// 验证数值是否是大于等于0的整数或者小数点后两位
        /// </summary>
        public static bool IsNumberic(string message)
        {
            // The first alternative takes a single digit with optional exactly-two decimals ("0",
            // "5.25"). The second takes a number without a leading zero, also with optional
            // exactly-two decimals ("12", "12.34"). "1.5" and "05" fail.
            System.Text.RegularExpressions.Regex rex =
               new System.Text.RegularExpressions.Regex(@"(^(\d(\.\d{2})?){1}$)|(^([1-9]\d*(\.\d{2})?){1}$)");
            bool isResult = false;
            if (rex.IsMatch(message))
            {
                isResult = true;
                return isResult;
            }
            else
            {
                return isResult;
            }
        }
    }

    #region 权限
    /// <summary>
    /// 工业分类
    /// </summary>
    public class TreeItemGYFLModel
    {
        private List<ITreeItemQXModel> _items;
        private ITreeItemQXModel _selectedItem;
        /// <summary>
        /// CreateCatagory fills this list in the constructor, while GetProCataGory reads
        /// FirstLoadLst.ListModProCategory.
        /// </summary>
        List<StoreModel.ModProductCategory> ListModProCategory = new List<StoreModel.ModProductCategory>();

        public TreeItemGYFLModel()
        {
            CreateCatagory();
            var tree = new ITreeItemQXModel();
            // The placeholder root collects the nodes whose parentCode is "0". If there are none,
            // its Children stays null and the indexing below throws.
            GetProCataGory(tree, "0");
            var items = new List<ITreeItemQXModel>();
            items.Add(tree.Children[0]);

            foreach (var t in items)
            {
                // The top node is detached from the placeholder root, so it reads as a root.
                t.Parent = null;
            }
            Items = items;

        }
        private void CreateCatagory()
        {

            StoreModel.ModProductCategory u1 = new StoreModel.ModProductCategory() { name = "工业分类", code = "1", parentCode = "0" };
            StoreModel.ModProductCategory u2 = new StoreModel.ModProductCategory() { name = "日常用品", code = "2", parentCode = "1" };
            StoreModel.ModProductCategory u3 = new StoreModel.ModProductCategory() { name = "汽车用品", code = "3", parentCode = "1" };
            StoreModel.ModProductCategory u4 = new StoreModel.ModProductCategory() { name = "厨房用品", code = "4", parentCode = "2" };
            StoreModel.ModProductCategory u5 = new StoreModel.ModProductCategory() { name = "家居用品", code = "5", parentCode = "2" };
            StoreModel.ModProductCategory u6 = new StoreModel.ModProductCategory() { name = "杯子", code = "6", parentCode = "5" };
            StoreModel.ModProductCategory u7 = new StoreModel.ModProductCategory() { name = "刀", code = "7", parentCode = "4" };
            StoreModel.ModProductCategory u8 = new StoreModel.ModProductCategory() { name = "锅", code = "8", parentCode = "4" };
            StoreModel.ModProductCategory u9 = new StoreModel.ModProductCategory() { name = "汽车配件", code = "9", parentCode = "3" };

            ListModProCategory.Add(u1);
            ListModProCategory.Add(u2);
            ListModProCategory.Add(u3);
            ListModProCategory.Add(u4);
            ListModProCategory.Add(u5);
            ListModProCategory.Add(u6);
            ListModProCategory.Add(u7);
            ListModProCategory.Add(u8);
            ListModProCategory.Add(u9);
        }
        private void GetProCataGory(ITreeItemQXModel treeItem, string parentCode)
        {
            // The codes are compared as exact strings. A category whose parentCode matches no
            // loaded code never appears in the tree.
            var mbProCat = FirstLoadLst.ListModProCategory.Where(o => o.parentCode == parentCode).ToList();
            foreach (var item in mbProCat)
            {
                var child = new ITreeItemQXModel
                {
                    Id = item.code,
                    text = item.name,
                    itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png",
                    Parent = treeItem
                };
                // Leaves keep a null Children list, because it is only created when the first
                // child arrives.
                if (treeItem.Children == null)
                {
                    treeItem.Children = new List<ITreeItemQXModel>();
                }
                treeItem.Children.Add(child);
                // The tree is built depth-first. The method recurses with the child's code as the
                // next parentCode, so a cycle in the codes would recurse without end.
                GetProCataGory(child, item.code);
            }
        }

        public List<ITreeItemQXModel> Items
        {
            get { return _items; }
            set { _items = value; }
        }
        /// <summary>
        /// This stores whatever is assigned and does not sync with the tree.
        /// </summary>
        public ITreeItemQXModel SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

    }
    #endregion
}
