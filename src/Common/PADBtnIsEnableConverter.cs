/*
 * Turns a status text into a button's enabled flag: only the exact text "停用" disables it, and any
 * other text enables it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace StoreMan.Common
{
    public class PADBtnIsEnableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null status yields false, so a row with no status shows a disabled button;
            // ConvertBack throws.
            if (value != null)
            {
                if (value.ToString() == "停用")
                {
                    return false;
                }
                else
                {
                    return true;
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
