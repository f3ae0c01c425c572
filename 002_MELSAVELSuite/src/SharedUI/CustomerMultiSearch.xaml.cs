using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using RestSharp;
using System.Collections.Generic;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// Searches the pharmacy's customers (and, by type, the dispense system's) through the backend;
    /// SelectedCustomer stays null when the window is cancelled.
    /// </summary>
    public partial class CustomerMultiSearch : Window
    {

        private readonly CustomerMultiSearchType searchType;
        private readonly bool selectSingleMatch;
        private readonly AppNames app;

        /// <param name="searchOnOpen">run the search as soon as the window opens</param>
        /// <param name="selectSingleMatch">a search with exactly one match selects it and closes</param>
        public CustomerMultiSearch(string searchText, bool searchOnOpen, CustomerMultiSearchType type, bool selectSingleMatch, AppNames app)
        {
            InitializeComponent();
            txtSearch.Text = searchText;
            searchType = type;
            this.selectSingleMatch = selectSingleMatch;
            this.app = app;
            if (searchOnOpen) Loaded += (s, e) => Search();
        }

        public CustomerViewModel SelectedCustomer { get; private set; }

        private void Search()
        {
            var request = new CustomerSearchRequest { searchText = txtSearch.Text.Trim(), searchType = searchType, app = app };
            var customers = ApiService.Select<List<CustomerViewModel>>(Method.Post, CustomerCalls.Search, "", request) ?? new List<CustomerViewModel>();
            gridCustomers.ItemsSource = customers;
            if (selectSingleMatch && customers.Count == 1 && request.searchText.Length > 0)
            {
                SelectedCustomer = customers[0];
                Close();
            }
        }

        private void Search_Click(object sender, RoutedEventArgs e) => Search();

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            if (!(gridCustomers.SelectedItem is CustomerViewModel customer)) return;
            SelectedCustomer = customer;
            Close();
        }
    }

    /// <summary>Body of CustomerMultiSearch.CustomerSearch.</summary>
    public class CustomerSearchRequest
    {
        public string searchText { get; set; }
        public CustomerMultiSearchType searchType { get; set; }
        public AppNames app { get; set; }
    }
}
