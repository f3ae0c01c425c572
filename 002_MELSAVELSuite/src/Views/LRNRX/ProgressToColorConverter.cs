using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MELSAVEL.Suite.Views.LRNRX
{
    /// <summary>
    /// Fill colour of a progress cell from its text such as "75.0%": green when complete, orange
    /// from half way, red below; grey for text that is not a percentage.
    /// </summary>
    public class ProgressToColorConverter : IValueConverter
    {
        private static readonly Brush[] Fills = { Brushes.LightGray, Brushes.IndianRed, Brushes.Orange, Brushes.MediumSeaGreen };

        /// <summary>
        /// 0 = not a percentage, 1 = below 50, 2 = 50 to below 100, 3 = 100 or more.
        /// </summary>
        internal static int Band(object value)
        {
            if (value is string text && text.EndsWith("%") && double.TryParse(text.Replace("%", ""), out double percentage))
                return percentage >= 100 ? 3 : percentage >= 50 ? 2 : 1;
            return 0;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Fills[Band(value)];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
