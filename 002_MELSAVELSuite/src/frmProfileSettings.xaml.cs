/*
 * Opens the pharmacy profile form, with a ChemistProfilePageViewModel given this window as its
 * data context.
 */
using MELSAVEL.Suite.ViewModels.Settings.Chemist_Profile;
using System.Windows;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The pharmacy profile form.
    /// </summary>
    public partial class frmProfileSettings : Window
    {
        public frmProfileSettings()
        {
            InitializeComponent();
            DataContext = new ChemistProfilePageViewModel(this);
        }
    }
}
