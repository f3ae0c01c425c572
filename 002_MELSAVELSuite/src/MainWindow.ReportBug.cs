using System.Windows;

namespace MELSAVEL.Suite
{
    public partial class MainWindow
    {
        /// <summary>MainViewModel offers ReportBug as a method, not a command.</summary>
        private void ReportBug_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ReportBug();
        }
    }
}
