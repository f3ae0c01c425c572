/*
 * Two brushes read once from application resources when the class is first used; a missing key
 * gives null.
 */
using System.Windows;
using System.Windows.Media;

namespace MELSAVEL.Suite.HelperClasses
{
    public class myBrushes
    {
        public static Brush yes = Application.Current.Resources["mintGreen"] as System.Windows.Media.Brush;
        public static Brush no = Application.Current.Resources["Burgundy2"] as System.Windows.Media.Brush;
    }
}
