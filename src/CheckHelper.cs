/*
 * Static input checks for the forms, plus a contract lookup. Most validators return false for null
 * or empty strings and then test one regular expression. The lookup sends a ModContract_Input to
 * the URL configured under GetContractURL through one shared WebServiceBLL. The two
 * GetContractState overloads differ in failure handling: the first lets exceptions propagate,
 * while the second catches them and returns the service's message through its ref argument.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using StoreManBLL;
using System.Configuration;
using StoreModel;
namespace StoreMan
{
    /// <summary>
    /// 校验方法公用方法
    /// </summary>
    public static class CheckHelper
    {
        static WebServiceBLL webSerBll = new WebServiceBLL();
        /// <summary>
        /// 从WebService获取合约信息
        /// </summary>
        /// <param name="json_Input">输入参数
        /// 参数说明：
        /// imei串号     hyh 合约号（取手机默认规格hyh标识）  operatorid导购  shopid门店  
        /// </param>
        /// <returns>合约信息</returns>
        public static ModContract GetContractState(ModContract_Input json_Input)
        {
            ModContract modCont = new ModContract();
            string url = ConfigurationManager.AppSettings["GetContractURL"];
            string success = "";
            // The ModContract built above is replaced by the service result, so this overload
            // returns whatever the service layer returns, null included, and discards the success
            // message.
            modCont = webSerBll.GetContractState(url, json_Input, ref success);
            if (modCont != null)
            {
                return modCont;
            }
            else return modCont;
        }
        /// <summary>
        /// 从WebService获取合约信息
        /// </summary>
        /// <param name="json_Input">输入参数
        /// 参数说明：
        /// imei串号     hyh 合约号（取手机默认规格hyh标识）  operatorid导购  shopid门店  
        /// </param>
        /// <param name="success">接口返回信息：成功或失败原因</param>
        /// <returns>合约信息</returns>
        public static ModContract GetContractState(ModContract_Input json_Input, ref string success)
        {
            ModContract modCont = new ModContract();
            try
            {
                string url = ConfigurationManager.AppSettings["GetContractURL"];
                // If this call throws, modCont is still the empty ModContract created above, and
                // the catch returns it. A null service result is returned as null.
                modCont = webSerBll.GetContractState(url, json_Input, ref success);
                if (modCont != null)
                {
                    return modCont;
                }
            }
            catch (Exception)
            {
                return modCont;
            }
            return modCont;
        }

        /// <summary>
        /// 判断是否为纯数字
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNumber(string str)
        {
            // Empty input is rejected here because the pattern's * would match it. With this check
            // the method needs one or more ASCII digits: "0123" passes and "12a" fails.
            if (string.IsNullOrEmpty(str))
                return false;
            //声明正则的格式
            string regexpsw = "^[0-9]*$";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(str);
        }

        /// <summary>
        /// 判断是否为大于0的整数浮点值
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsDecimalNumber(string str)
        {
            // Accepts unsigned positive numbers. "5", "0.5" and "1.0" pass, while "0", "0.00",
            // ".5" and "1." fail, because each alternative needs a nonzero digit and a dot needs
            // digits on both sides.
            if (string.IsNullOrEmpty(str))
                return false;
            //声明正则的格式
            string regexpsw = @"^(([0-9]+\.[0-9]*[1-9][0-9]*)|([0-9]*[1-9][0-9]*\.[0-9]+)|([0-9]*[1-9][0-9]*))$";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(str);
        }


        public static bool IsValidDiscountRate(string str)
        {
            // Accepts 0, 1, or 0 followed by one or two decimals, so "0.25" passes while "1.0",
            // "0.123" and ".5" fail. The pattern's outer ? would match "", so only the check above
            // rejects empty input.
            if (string.IsNullOrEmpty(str))
                return false;
            //声明正则的格式 
            string regexpsw = @"^(0(\.\d{1,2})?|1)?$";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(str);
        }



        //判定格式为0--100这个区间的值
        public static bool IsValidByte(string str)
        {
            // Accepts one or two digits or exactly "100": "05" and "99" pass, and "101" fails.
            if (string.IsNullOrEmpty(str))
                return false;
            //声明正则的格式
            string regexpsw = @"^(0|100|\d{1,2})$";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(str);
        }

        /// <summary>
        /// 判断是否为中文
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsChinese(string str)
        {
            // Every character must lie between U+4E00 and U+9FA5; a single Latin letter or digit
            // makes the result false.
            if (string.IsNullOrEmpty(str))
                return false;
            //声明正则的格式
            string regexpsw = @"^[\u4e00-\u9fa5]*$";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(str);
        }


        /// <summary>
        /// 判断是否为IP地址
        /// </summary>
        /// <param name="ip">要检查的字符串</param>
        /// <returns>如果是IP地址则返回真，否则返回假</returns>
        public static bool IsIPAddress(string ip)
        {
            if (string.IsNullOrEmpty(ip) || ip.Length < 7 || ip.Length > 15)
            {
                return false;
            }

            //格式为0.0.0.0
            string regexpsw = @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$";
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(ip);

        }


        /// <summary>
        /// 是否是MAC地址
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        public static bool IsMacAddress(string mac)
        {
            // Needs six hex pairs. Each separator is a slash, whitespace, colon or hyphen and may
            // differ from the others, so "00:1A-2B 3C/4D:5E" passes but "001A2B3C4D5E" fails.
            if (string.IsNullOrEmpty(mac))
                return false;
            //声明正则的格式
            string regexpsw = @"^([0-9a-fA-F]{2})(([/\s:-][0-9a-fA-F]{2}){5})$";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(mac);

        }

        /// <summary>
        /// 是否是特殊字符
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsSpecialChar(string str)
        {
            // The pattern has no anchors, so the result is true if any listed character appears
            // anywhere, e.g. "abc,d".
            if (string.IsNullOrEmpty(str))
                return false;
            //声明正则的格式
            string regexpsw = @"[\':;*?~`!@#$%^&+={}\[\]\<\>\(\),\.]";
            //声明正则
            Regex regex = new Regex(regexpsw, RegexOptions.IgnoreCase);
            //判断参数中的字符串是否满足正则格式今后，返回判断结果
            return regex.IsMatch(str);
        }


        /// <summary>
        /// 字母转码
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int StrToAscii(string str)
        {
            byte[] bytes = new byte[1];//保存转换结果
            //进行转换操作
            bytes = Encoding.ASCII.GetBytes(str);

            //返回转换结果
            int Code = bytes[0];
            // Returns the first character's ASCII code minus 65, so "A" gives 0 and "a" gives 32.
            // An empty string makes bytes[0] throw, and a non-ASCII character is encoded as "?"
            // and gives -2.
            return Code - 65;
        }


        public static decimal PerctangleToDecimal(string perc)
        {
            try
            {
                //格式化百分数
                string regexpsw = @"^(?<num>[\d]{1,})(%?)$";
                // Only whole numbers with an optional trailing % match, so "85%" and "85" both
                // give 0.85. For "8.5%" the group is empty and Parse throws; for null, Match
                // throws. Either way the catch returns 1.
                decimal accuracy = decimal.Parse(Regex.Match(perc, regexpsw).Groups["num"].Value);
                //以100为基数归并得到结果
                return accuracy /= 100;
            }
            catch
            {
                return 1;
            }
        }




        /// <summary>
        /// 判断字符串是纯数字还是纯大小写字母 ,还是数字字母组合
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsWholeString(string strNum)
        {
            // Accepts one or more letters, digits or $ signs. There is no null check, so null
            // makes IsMatch throw.
            Regex rxg = new Regex("^[0-9a-zA-Z\\$]+$");
            return rxg.IsMatch(strNum, 0);
        }




    }
}
