/*
 * Maps a status text to a foreground brush for WPF bindings. Failure and deletion texts give red,
 * pending texts and "停用" give orange, and success and passing texts give green. The value is
 * compared through ToString against a fixed list of exact strings, so any other text, or null,
 * falls through to Colors.Black. The converter works in one direction only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace StoreMan.Common
{
    public class ColorConverter : IValueConverter
    {
        /// <summary>
        /// Checks each known text in turn, and the first exact match wins. Matching is case- and
        /// whitespace-sensitive, so "创建失败 " with a trailing space falls back to black. Each call
        /// builds a new SolidColorBrush.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null) {
                if (value.ToString() == "创建失败")
                {
                    return new SolidColorBrush(Colors.Red);
                }
                else if (value.ToString() == "等待处理")
                {
                    return new SolidColorBrush(Colors.Orange);
                }
                else if (value.ToString() == "创建成功")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "更新成功")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "更新失败")
                {
                    return new SolidColorBrush(Colors.Red);
                }
                else if (value.ToString() == "库存更新成功")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "库存更新失败")
                {
                    return new SolidColorBrush(Colors.Red);
                }
                else if (value.ToString() == "变价成功")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "变价失败")
                {
                    return new SolidColorBrush(Colors.Red);
                }

                else if (value.ToString() == "正常")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "删除")
                {
                    return new SolidColorBrush(Colors.Red);
                }
                else if (value.ToString() == "验证失败")
                {
                    return new SolidColorBrush(Colors.Red);
                }
                else if (value.ToString() == "等待验证")
                {
                    return new SolidColorBrush(Colors.Orange);
                }

                else if (value.ToString() == "验证通过")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "停用")
                {
                    return new SolidColorBrush(Colors.Orange);
                }
                else
                {
                    // Unknown texts return Colors.Black, the same result as a null value.
                    return Colors.Black;
                }
            } 
            else return Colors.Black;
        }

        /// <summary>
        /// Converting a colour back to a status is not supported and throws, so bindings using this
        /// converter must not write back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
