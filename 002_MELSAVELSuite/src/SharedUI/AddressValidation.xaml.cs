using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using System.Collections.Generic;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// Looks the pharmacy up on Google Places through the backend and lets the user pick the
    /// matching place; GoogleAddressData stays null when the window is cancelled.
    /// </summary>
    public partial class AddressValidation : Window
    {

        public AddressValidation(string chemistName)
        {
            InitializeComponent();
            txtSearch.Text = chemistName;
        }

        public GoogleAddressData GoogleAddressData { get; private set; }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            lstAddresses.ItemsSource = ApiService.Select<List<GoogleAddressData>>(Method.Get, AddressCalls.Search, txtSearch.Text.Trim());
            if (lstAddresses.Items.Count == 0) NotificationManagerServices.Notifier.WarningPH("No matching address found.");
        }

        private void Use_Click(object sender, RoutedEventArgs e)
        {
            if (!(lstAddresses.SelectedItem is GoogleAddressData address)) return;
            GoogleAddressData = address;
            Close();
        }
    }

    /// <summary>One Google place: its ID, position and formatted address.</summary>
    public class GoogleAddressData
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string PlaceID { get; set; }
        public string ValidatedFullAddress { get; set; }
    }
}
