/*
 * Bulk-signup window that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELSAVEL.Suite.Views.LearnRx
{
    public partial class LRNRXBulkSignup : Window
    {
        public LRNRXBulkSignup()
        {
            InitializeComponent();
        }
    }
}
