/*
 * Gives a toggle button the opposite of the current status as its caption: "停用" becomes "启用", and
 * any other non-null text becomes "停用".
 */
using StoreMan.Pages;
using System;
using System.Windows;
using System.Windows.Data;

namespace StoreMan.Common
{
    public class PADBtnTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null input returns the boolean false rather than a string; ConvertBack is
            // unsupported and throws.
            if (value != null)
            {
                if (value.ToString() == "停用")
                {
                    return "启用";
                }
                else
                {
                    return "停用";
                }
            }
            else return false;
        }
                       

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
