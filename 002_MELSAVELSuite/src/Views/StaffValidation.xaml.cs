using MELSAVEL.Common.Models;
using MELSAVEL.Suite.ViewModels;
using System.Windows;

namespace MELSAVEL.Suite.Views
{
    /// <summary>
    /// The staff-code prompt; after ShowDialog, ValidatedStaff is the staff member whose code was
    /// accepted, or null when the prompt was cancelled.
    /// </summary>
    public partial class StaffValidation : Window
    {
        private readonly StaffValidationViewModel viewModel;

        public StaffValidation()
        {
            InitializeComponent();
            DataContext = viewModel = new StaffValidationViewModel(this);
        }

        public Staff ValidatedStaff => viewModel.CurrentStaff;
    }
}
