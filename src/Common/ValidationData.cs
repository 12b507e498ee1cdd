/*
 * Checks the current account's rights and validates imported spreadsheet cells, keeping results in
 * shared static state. The rights checks rebuild TreeDic from the store's management categories
 * through recursive GetManageCategory and tick the nodes the role grants. They then either report
 * each requested code that is unticked or missing, or store the ticked codes in
 * FirstLoadLst.roleUacMagecategorysAll; counter rights are matched directly against
 * FirstLoadLst.roleUacCounters. ValidationDataCell sends each cell by column to small validators
 * that record a message, or an empty string on success, through ErrorDicWrite into ErrorMessage.
 * RefishErrorData then joins each row's messages into its summary text.
 */
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace StoreMan.Common
{
   internal class ValidationData
    {
       //记录要返回的错误消息
       public static Dictionary<string, TreeItemUacManageCategory> TreeDic = new Dictionary<string, TreeItemUacManageCategory>();
        /// <summary>
        /// Collects per-row, per-column results across every ValidationDataCell call; nothing in
        /// this class clears or replaces it, so entries stay between validations.
        /// </summary>
        public static ExcelErrorMessage ErrorMessage = new ExcelErrorMessage();
      
        /// <summary>
        /// 验证当前账户的管理分类权限
        /// </summary>
        /// <param name="magecategorysCodes">验证账户的管理分类权限</param>
        /// <returns></returns>
       public static UACRoleMessage roleUacMagecategorys(List<string> magecategorysCodes)
        {
            UACRoleMessage mes = new UACRoleMessage();
            mes.IsSuccess = true;
            // Cleared first because GetManageCategory fills it with Dictionary.Add, which throws
            // on a key that is already present.
            TreeDic.Clear();       
            // A null list from the loader is treated as empty, so every requested code is still
            // reported rather than the method throwing.
            List<ModManagementCategory> managementCategorys = FirstLoadLst.GetstoreManagementCategorysDic(FirstLoadLst.StoreCode) ?? new List<ModManagementCategory>();           
            // Acts as an unnamed parent for the top level; it is not placed in TreeDic.
            TreeItemUacManageCategory itemUacMagecategory = new TreeItemUacManageCategory();
            // FirstOrDefault gives null when no category has SJCODE "0"; TreeDic then stays empty
            // and every code is reported as "没有管理分类信息".
            ModManagementCategory managementCategory = managementCategorys.Where(o => o.SJCODE == "0").ToList().FirstOrDefault();
            if (managementCategory != null)
            {
                GetManageCategory(itemUacMagecategory, managementCategory.CODE, managementCategorys);
            }

            TreeItemUacManageCategory node;
            if (FirstLoadLst.roleUacMagecategorys != null)
            {
                foreach (RoleUacMagecategorys roleCategory in FirstLoadLst.roleUacMagecategorys)
                {

                    if (TreeDic != null && TreeDic.Count > 0)
                    {

                        // Role codes are looked up against the sid keys; a role code with no
                        // matching node is ignored.
                        if (TreeDic.TryGetValue(roleCategory.MAGECATEGORYCODE, out node))
                        {
                            node.IsChecked = true;
                        }
                    }
                }
            }
            // Each requested code has one of three outcomes: found and ticked passes; found but
            // unticked adds 没有管理分类权限; not found adds 没有管理分类信息. For example, codes [a, b] where
            // only a is ticked give IsSuccess false and one error for b. An empty list returns
            // success.
            foreach (string str in magecategorysCodes)
            {
                if (TreeDic.Keys.Contains(str))
                {
                    if (TreeDic[str].IsChecked == false)
                    {
                        mes.IsSuccess = false;
                        mes.ErrorDic.Add(new UACRoleValidationError()
                        {
                            ErrorCode = str,
                            ErrorMsg = "没有管理分类权限"

                        });
                    }

                }
                else
                {
                    mes.IsSuccess = false;
                    mes.ErrorDic.Add(new UACRoleValidationError()
                        {
                            ErrorCode = str,
                            ErrorMsg = "没有管理分类信息"
                        });
                }

            }
            return mes;
        }

       /// <summary>
        /// 得到当前账户的管理分类权限
       /// </summary>
       /// 
       public static void GetroleUacMagecategorysAll()
       {
           List<string> magecategorysCodes = new List<string>();
           UACRoleMessage mes = new UACRoleMessage();
            mes.IsSuccess = true;
            // Rebuilds the tree and ticks nodes exactly as roleUacMagecategorys does, so either
            // method leaves TreeDic in the same state.
            TreeDic.Clear();       
            List<ModManagementCategory> managementCategorys = FirstLoadLst.GetstoreManagementCategorysDic(FirstLoadLst.StoreCode) ?? new List<ModManagementCategory>();           
            TreeItemUacManageCategory itemUacMagecategory = new TreeItemUacManageCategory();
            ModManagementCategory managementCategory = managementCategorys.Where(o => o.SJCODE == "0").ToList().FirstOrDefault();
            if (managementCategory != null)
            {
                GetManageCategory(itemUacMagecategory, managementCategory.CODE, managementCategorys);
            }

            TreeItemUacManageCategory node;
            if (FirstLoadLst.roleUacMagecategorys != null)
            {
                foreach (RoleUacMagecategorys roleCategory in FirstLoadLst.roleUacMagecategorys)
                {

                    if (TreeDic != null && TreeDic.Count > 0)
                    {

                        if (TreeDic.TryGetValue(roleCategory.MAGECATEGORYCODE, out node))
                        {
                            node.IsChecked = true;
                        }
                    }
                }
            }
           var checkedNodes=TreeDic.Where<KeyValuePair<string, TreeItemUacManageCategory>>(entry => { return entry.Value.IsChecked == true; }).Select(entry => entry.Value);
          
            // Reset to null and created only on the first ticked node, so an account with no
            // ticked categories leaves it null rather than an empty list.
            FirstLoadLst.roleUacMagecategorysAll = null;
            foreach (var c in checkedNodes)
            {
                 if (FirstLoadLst.roleUacMagecategorysAll == null)
                            FirstLoadLst.roleUacMagecategorysAll = new List<string>();
                        // Stores each node's CODE, not the sid used as its TreeDic key.
                        FirstLoadLst.roleUacMagecategorysAll.Add(c.uacManageCategory.CODE);

            }
       }
        
        /// <summary>
        /// 验证当前账户的专柜权限
        /// </summary>
        /// <param name="countersCodes">验证账户的专柜权限</param>
        /// <returns></returns>
       public static UACRoleMessage roleUacCounters(List<string> countersCodes)
       {
           var mes = new UACRoleMessage();
            mes.IsSuccess = true;        
            List<ModCounter> Counters = FirstLoadLst.GetstoreCounterDic(FirstLoadLst.StoreCode);
            // Each code must equal the CounterCode of some entry in FirstLoadLst.roleUacCounters,
            // and the scan stops at the first match. Each unmatched code adds 没有专柜权限信息 and clears
            // IsSuccess; an empty list returns success.
            foreach (string str in countersCodes)
            {
                var granted = false;
                foreach (RoleUacCounter Counter in FirstLoadLst.roleUacCounters)
                {
                    if (Counter.CounterCode == str.ToString())
                    {
                        granted = true;
                        break;
                    }
                   
                }
                 if (!granted)
                    {
                        mes.IsSuccess = false;
                        mes.ErrorDic.Add(new UACRoleValidationError()
                        {
                            ErrorCode = str,
                            ErrorMsg = "没有专柜权限信息"
                        });
                    }

            }
            return mes;
        } 

       /// <summary>
       /// 得到管理分类 添加管理分类树 Uac
       /// </summary>
       /// <param name="treeItem"></param>
       /// <param name="parentCode"></param>
       /// <param name="managementCategory"></param>
       public static void GetManageCategory(TreeItemUacManageCategory treeItem, string parentCode, List<ModManagementCategory> managementCategory)
        {
            List<ModManagementCategory> managementCategorys;
            TreeItemUacManageCategory item;
            
            try
            {  
                // Children are the categories whose SJCODE equals the parent's CODE.
                managementCategorys = managementCategory.Where(o => o.SJCODE == parentCode).ToList();
                foreach (var mc in managementCategorys)
                {
                    item =new TreeItemUacManageCategory();
                    item.uacManageCategory = mc;
                    item.itemIcon = "/StoreMan;component/Images/Ico/角色权限设置.png";
                    item.parentNote = treeItem;
                    treeItem.children.Add(item);
                    // A duplicate sid makes Add throw. The catch at this level then ends the loop
                    // and drops the remaining siblings and their subtrees, while the levels above
                    // carry on.
                    TreeDic.Add(item.uacManageCategory.sid, item);
                    // Passes a tick upward only when the new node already reports IsChecked on
                    // creation; ticks that the rights methods set later are not passed up here.
                    if (item.IsChecked == true)
                    {
                        treeItem.IsChecked = true;
                    }
                    // Recurses depth-first by parent CODE, which SJCODE holds. A cycle in SJCODE
                    // would recurse without end.
                    GetManageCategory(item, mc.CODE, managementCategory);
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// 验证表Excel表格的每行、列数据
        /// </summary>
        /// <param name="Cells"></param>
        /// <param name="RowIndex"></param>
        /// <param name="ColumnIndex"></param>
        public static void ValidationDataCell(Object Cells, int RowIndex, int ColumnIndex)
        {
            //前3行略过
            if (RowIndex >= 4)
            {
                // The letters passed below are the error-column keys, not always the letter of
                // ColumnIndex. For example, case 6 reports under "E"; cases 23 and 26 report
                // under "W" and "Z".
                switch (ColumnIndex)
                {
                    // Columns 3, 4 and 21 run no check at all.
                    case 3://商品分类code
                     
                        break;
                    case 4://商品分类名称
                    
                        break;
                    case 6://款号

                        // Every check for a cell writes to the same column key, so a later check's
                        // result replaces the message left by an earlier one.
                        if (NonEmpty(Cells, RowIndex, "E", "款号"))  //不能为空
                        {
                            // exceedLength20 returns true while the text is shorter than 20, so
                            // the Chinese check runs only on values that pass the length test. For
                            // example, a 25-character style number stops at the length message.
                            if (!exceedLength20(Cells.ToString(), RowIndex, "E", "款号"))//不能超过20字符
                            {
                            }
                            else
                            {
                                IsIncludeChinese(Cells.ToString(), RowIndex, "E", "款号");//不能含有中文
                            }
                            
                        }
                      
                        break;
                    case 7://货号

                        if (NonEmpty(Cells, RowIndex, "G", "货号"))
                        {
                            // A value made only of ASCII digits passes. Anything else goes on to
                            // the Chinese check, whose result is then written under the same G
                            // key.
                            if (IsPureNumber(Cells.ToString(), RowIndex, "G", "货号"))
                            {
                            }
                            else
                            {
                                IsIncludeChinese(Cells.ToString(), RowIndex, "G", "货号");//不能含有中文
                            }
                        }
                        
                        break;
                    case 8://商品名称
                        if (NonEmpty(Cells, RowIndex, "H", "商品名称"))
                        {
                         
                        }
                        break;
                    case 12://色码
                        if (NonEmpty(Cells, RowIndex, "L", "色码"))
                        {
                            exceedLength20(Cells.ToString(), RowIndex, "L", "色码");//不能超过20字符
                        }
                        break;
                    ////折扣底线填写范围为0-1,可输入小数，最长为1  0
                    case 14:
                        if (NonEmpty(Cells, RowIndex, "N", "折扣底线"))
                        {
                            VerificationZKDX(Cells.ToString(), RowIndex, "N", "折扣底线");
                        }
                        break;
                    // Only emptiness is checked here, reported under the O key.
                    case 15:
                       if (NonEmpty(Cells, RowIndex, "O", "折扣底线")) 
                       { }
                        break;
                    case 21:
                        break;
                    case 22://尺码/规格 不能为空 不能超过20字符
                       if (NonEmpty(Cells, RowIndex, "V", "尺码/规格"))
                       {
                           exceedLength20(Cells.ToString(), RowIndex, "V", "尺码/规格");
                       }
                       break;
                    case 23://吊牌价
                       // Accepts numbers with at most two decimal places: 199.90 passes and
                       // 199.905 fails.
                       if (NonEmpty(Cells, RowIndex, "W", "吊牌价"))
                           IsDecAndDecDigits(Cells.ToString(), RowIndex, "W", "吊牌价");
                        break;
                    case 26:

                       if (NonEmpty(Cells, RowIndex, "Z", "吊牌价"))
                           IsDecAndDecDigits(Cells.ToString(), RowIndex, "Z", "吊牌价");
                        break;
                    case 27://库存
                       // AA is not among the keys that ErrorDicWrite creates in advance, so it is
                       // added on its first write.
                       if (NonEmpty(Cells, RowIndex, "AA", "库存"))
                           VerificationStock(Cells.ToString(), RowIndex, "AA", "库存");
                       break;
                    default:
                        break;
                }
            }
        }

         #region 验证表中的业务逻辑
        /// <summary>
        /// 验证非空数据
        /// </summary>
        /// <param name="value">需要验证的对象值</param>
        /// <param name="RowIndex">Excel 行索引</param>
        /// <param name="ColumnIndex">Excel 列索引</param>
        /// <param name="ErrorMsg">错误消息提示</param>
        /// <returns></returns>
       public static bool NonEmpty(Object value,int RowIndex ,string ColumnIndex ,string ErrorMsg)
        {
            // Null, or a value whose text is empty, fails; whitespace such as a single space
            // passes. On success the empty message clears any earlier error for this row and key,
            // and every validator below resets a cell the same way.
            string slValue = value == null ? "" : value.ToString();
            if (slValue == "")
            {
                ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 不能为空；");
                return false;
            }
            else
            {
                ErrorDicWrite(RowIndex, ColumnIndex, "");
                return true;
            }
        }

        /// <summary>
        ///  验证 字符串长度是否超过20
        /// </summary>
        /// <param name="value">需要验证的对象值</param>
        /// <param name="RowIndex">Excel 行索引</param>
        /// <param name="ColumnIndex">Excel 列索引</param>
        /// <param name="ErrorMsg">错误消息提示</param>
        /// <returns></returns>
       public static bool exceedLength20(string value, int RowIndex, string ColumnIndex, string ErrorMsg)
        {
            // Fails at 20 characters or more, so the longest accepted value has 19; for example, a
            // 20-character size fails.
            if (value.Length >= 20)
            {
                ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 超度不能超过20；");
                return false;
            }
            ErrorDicWrite(RowIndex, ColumnIndex,"");return true;
        }

        /// <summary>
        /// 验证是否含有汉字
        /// </summary>
        /// <param name="value">需要验证的对象值</param>
        /// <param name="RowIndex">Excel 行索引</param>
        /// <param name="ColumnIndex">Excel 列索引</param>
        /// <param name="ErrorMsg">错误消息提示</param>
        /// <returns></returns>
     public static bool IsIncludeChinese(string value, int RowIndex, string ColumnIndex, string ErrorMsg)
        {
            char[] ch = value.ToCharArray();
            for (int i =0;i<ch.Length;i++)
            {
                // Tests each UTF-16 char against U+4E00 to U+9FBB in the CJK Unified Ideographs
                // block; characters outside that range, such as full-width punctuation, pass.
                if (ch[i] >= 0x4E00 && ch[i] <= 0x9FBB)//判断是否为汉字
                {
                    ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 不能有中文；");
                    return false;
                }
            }

          ErrorDicWrite(RowIndex, ColumnIndex,"");return true;
        }

        /// <summary>
        /// 验证是否纯数字
        /// </summary>
        /// <param name="value">需要验证的对象值</param>
        /// <param name="RowIndex">Excel 行索引</param>
        /// <param name="ColumnIndex">Excel 列索引</param>
        /// <param name="ErrorMsg">错误消息提示</param>
        /// <returns></returns>
     public static bool IsPureNumber(string value, int RowIndex, string ColumnIndex, string ErrorMsg)
        {
            int nNumberCount = 0;//数字个数
            // Bytes come from the system's default code page, so each byte of a multi-byte
            // character also fails the 48–57 test, which covers only ASCII '0' to '9'. For
            // example, "123" passes and "12A" fails at 'A' (65). An empty string has no bytes and
            // passes.
            byte[] arr = Encoding.Default.GetBytes(value);//取得字符数组
            
            foreach (byte asc in arr)//遍历字符数组
            {
                if (asc < 48 || asc > 57) //判断是否为数字
                {
                    ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 必须填纯数字；");
                    return false;
                }
            }
            ErrorDicWrite(RowIndex, ColumnIndex,""); return true;
        }

     /// <summary>
     ///  验证是否为小数和小数不能超过2位
     /// </summary>
     /// <param name="value">需要验证的对象值</param>
     /// <param name="RowIndex">Excel 行索引</param>
     /// <param name="ColumnIndex">Excel 列索引</param>
     /// <param name="ErrorMsg">错误消息提示</param>
     /// <returns></returns>
     public static bool IsDecAndDecDigits(string value, int RowIndex, string ColumnIndex, string ErrorMsg)
     {
         double i = 0;
         // The value must first parse as a double in the current culture.
         if (double.TryParse(value, out i))
         {
             if (value.Contains('.'))
             { 
                    // Counts the characters after the first '.'. For "12.345", length 6 minus
                    // index 2 minus 1 gives 3, which fails; "12.5" gives 1 and passes. A value
                    // with no dot passes at any size once it parses.
                    if (value.Length - value.IndexOf('.')-1>2)//判断小数位数是否超过2位
                    {
                        ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 必须填纯数字；");
                        return false;
                    }
                    else
                    {
                          ErrorDicWrite(RowIndex, ColumnIndex,"");
                        return true;
                    }
                }
             else
                {
                    ErrorDicWrite(RowIndex, ColumnIndex,"");
                    return true;
                }
         
         }
         else
             ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 必须填纯数字；");
         return false;
     }
      
     /// <summary>
     /// 验证库存必须大于0
     /// </summary>
     /// <param name="value">需要验证的对象值</param>
     /// <param name="RowIndex">Excel 行索引</param>
     /// <param name="ColumnIndex">Excel 列索引</param>
     /// <param name="ErrorMsg">错误消息提示</param>
     /// <returns></returns>
     public static bool VerificationStock(string value, int RowIndex, string ColumnIndex, string ErrorMsg)
     {
         int i = 0;
         // Needs a whole number that int.TryParse accepts. "0" and "15" pass, "-1" fails the sign
         // test, and "2.5" or "abc" fail parsing; both failures give the same message.
         if (int.TryParse(value, out i))
         {
             if (i >= 0)
             {
                 ErrorDicWrite(RowIndex, ColumnIndex, "");
                 return true;
             }

             else
                 ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 必须填大于等于0 的正整数；");


             return false;
         }
         else
             ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 必须填大于等于0 的正整数；");


         return false;
     }

     /// <summary>
     /// 验证折扣底限 范围为0-1之间
     /// </summary>
     /// <param name="value">需要验证的对象值</param>
     /// <param name="RowIndex">Excel 行索引</param>
     /// <param name="ColumnIndex">Excel 列索引</param>
     /// <param name="ErrorMsg">错误消息提示</param>
     /// <returns></returns>
     public static bool VerificationZKDX(string value, int RowIndex, string ColumnIndex, string ErrorMsg)
     {
         double i = 0;
         // Trims before parsing, and both bounds are inclusive. So "0", "0.85" and "1" pass, "1.2"
         // gets the range message and "abc" gets the numbers-only message.
         if (double.TryParse(value.ToString().Trim(), out i))
         {

             if (i >= 0 && i <= 1) { ErrorDicWrite(RowIndex, ColumnIndex,""); return true; }
             else
                 ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 值范围在0-1之间；");
         }
         else
             ErrorDicWrite(RowIndex, ColumnIndex, "列号" + ColumnIndex + "：【" + ErrorMsg + "】 只能填写数字，值范围在0-1之间；");
         return false;
     }
     /// <summary>
     /// 将验证信息写到 Excel错误集合ErrorInfo对象中
     /// </summary>
     /// <param name="RowIndex">Excel 行索引</param>
     /// <param name="CellIndex">Excel 列索引</param>
     /// <param name="Message">错误消息提示</param>
     public static void ErrorDicWrite(int RowIndex, string CellIndex, string Message)
     {
         // 如果键不存在,创建它
         if (!ErrorMessage.ErrorInfo.Keys.Contains(RowIndex.ToString()))
         {
             // A new row starts as failed and gets blank slots for the lettered keys listed below.
             // Its status is recomputed at the end of every call anyway.
             ErrorMessage.ErrorInfo.Add(RowIndex.ToString(),
                 new ExcelErrorMessageInfo() { TaskName = "行号：" + RowIndex, TaskStatic = TaskErrorStatic.验证失败 }
                 );


             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("A", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("B", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("C", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("D", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("E", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("F", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("G", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("H", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("I", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("J", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("K", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("L", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("M", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("N", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("O", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("P", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("Q", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("R", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("S", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("U", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("V", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("W", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("X", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("Y", "");
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add("Z", "");


         }
         //写入错误消息
         if (ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Keys.Contains(CellIndex))
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError[CellIndex] = Message;
         else
             ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Add(CellIndex, Message);


         //判断 行  里面的错误消息集合  的错误消息的条数 
         int iCount = ErrorMessage.ErrorInfo[RowIndex.ToString()].ItemsError.Where(errorMsg => errorMsg.Value != "").Count();
         // A row passes only when every slot is empty, so one remaining message in any column
         // keeps it failed. For example, if H was flagged as empty and later written with an empty
         // message, the count drops to 0 and the row passes.
         if (iCount == 0)//如果 为零 就表明 该行没有错误
         {
             ErrorMessage.ErrorInfo[RowIndex.ToString()].TaskStatic = TaskErrorStatic.验证成功;
             // Both summary strings are blanked on every write; RefishErrorData rebuilds them.
             ErrorMessage.ErrorInfo[RowIndex.ToString()].TaskErrorInfo = "";
             ErrorMessage.ErrorInfo[RowIndex.ToString()].TaskErrorInfoSketchy = "";
         }
         else
         {

             ErrorMessage.ErrorInfo[RowIndex.ToString()].TaskStatic = TaskErrorStatic.验证失败;
             ErrorMessage.ErrorInfo[RowIndex.ToString()].TaskErrorInfo = "";
             ErrorMessage.ErrorInfo[RowIndex.ToString()].TaskErrorInfoSketchy = "";
         }
     }

     /// <summary>
     /// Appends each row's non-blank messages to its summary strings, separated by newlines in
     /// TaskErrorInfo and by semicolons in TaskErrorInfoSketchy. It appends rather than replaces,
     /// so it relies on ErrorDicWrite having blanked both and belongs after all cells are
     /// validated.
     /// </summary>
     public static void RefishErrorData()
     {

         foreach (var Info in ErrorMessage.ErrorInfo)
         {

             foreach (var ErrorMsg in Info.Value.ItemsError)
             {
                 if (ErrorMsg.Value.Trim() != "") { Info.Value.TaskErrorInfo += ErrorMsg.Value + "\n"; }
                 if (ErrorMsg.Value.Trim() != "") { Info.Value.TaskErrorInfoSketchy += ErrorMsg.Value + ";"; }
             }

         }
     }
     #endregion
   }
}
