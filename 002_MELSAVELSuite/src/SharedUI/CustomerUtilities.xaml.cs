/*
 * Lets the user find one customer through a CustomerMultiSearch dialog, binds that customer to an
 * editing panel, and sends the edited object back with an update call. Find must pick a customer
 * before Save is enabled, because Save sends the field that Find fills.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// Finds a customer (pharmacy and dispense records) and corrects their name and phone.
    /// </summary>
    public partial class CustomerUtilities : Window
    {

        private CustomerViewModel customer;

        public CustomerUtilities()
        {
            InitializeComponent();
        }

        private void Find_Click(object sender, RoutedEventArgs e)
        {
            // Passing true twice runs the search as the dialog opens and lets a single match close
            // it already selected, so a unique name skips the list.
            var search = new CustomerMultiSearch(txtSearch.Text, true, CustomerMultiSearchType.PHandDispense, true, AppNames.Hub) { Owner = this };
            search.ShowDialog();
            if (search.SelectedCustomer == null) return;
            customer = search.SelectedCustomer;
            pnlCustomer.DataContext = customer;
            pnlCustomer.IsEnabled = btnSave.IsEnabled = true;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The object sent is the one bound to the panel, and the returned result flag decides
            // between the success and error toast.
            if (ApiService.Update(CustomerCalls.Update, customer).result)
                NotificationManagerServices.Notifier.SuccessPH("Customer updated.");
            else
                NotificationManagerServices.Notifier.ErrorPH("Failed to update the customer.");
        }
    }
}
