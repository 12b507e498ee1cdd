/*
 * Colours a review status text for display: "待审核" gets a black brush, "审核通过" green and "审核不通过"
 * red.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace StoreMan.Common
{
    public class ShenHeColorConverter : IValueConverter
    {
        /// <summary>
        /// Matching is by exact ToString comparison in that order. Null or any other text returns
        /// Colors.Black, so an unlisted status looks the same as a pending one. Converting back
        /// throws, so bind one-way.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null) {
                if (value.ToString() == "待审核")
                {
                    return new SolidColorBrush(Colors.Black);
                }
                else if (value.ToString() == "审核通过")
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else if (value.ToString() == "审核不通过")
                {
                    return new SolidColorBrush(Colors.Red);
                }
                else
                {
                    return Colors.Black;
                }
            } 
            else return Colors.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }


}
