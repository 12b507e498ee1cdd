/*
 * Picks a button style from a status text, using the static styles held by PADBBGLPage: exact "停用"
 * selects BtnStyle1, and any other text selects BtnStyle2.
 */
using StoreMan.Pages;
using System;
using System.Windows;
using System.Windows.Data;

namespace StoreMan.Common
{
    public class PADBtnStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For null input the converter returns false instead of a style; converting back
            // throws.
            if (value != null)
            {
                if (value.ToString() == "停用")
                {
                    return PADBBGLPage.BtnStyle1;
                }
                else
                {
                    return PADBBGLPage.BtnStyle2;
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
