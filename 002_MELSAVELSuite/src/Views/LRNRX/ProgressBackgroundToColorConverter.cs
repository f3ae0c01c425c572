using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MELSAVEL.Suite.Views.LRNRX
{
    /// <summary>
    /// Track colour behind a progress fill: a light shade of the fill's colour band.
    /// </summary>
    public class ProgressBackgroundToColorConverter : IValueConverter
    {
        private static readonly Brush[] Tracks = { Brushes.WhiteSmoke, Brushes.MistyRose, Brushes.Moccasin, Brushes.Honeydew };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Tracks[ProgressToColorConverter.Band(value)];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
