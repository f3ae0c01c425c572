/*
 * Lists staff in a grid with a name filter. LoadStaff caches the backend list in the staff field,
 * and ApplyFilter rebuilds the grid from that cache, so filtering makes no new backend call. Add
 * and Edit open frmUser modally, and the list is reloaded and filtered again only when that dialog
 * returns true.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// The pharmacy's staff list from the backend, filtered by name; Add and Edit open frmUser.
    /// </summary>
    public partial class frmUserList : Window
    {
        private List<Staff> staff = new List<Staff>();

        public frmUserList() : this("") { }

        public frmUserList(string filter)
        {
            InitializeComponent();
            LoadStaff();
            txtFilter.Text = filter;
            ApplyFilter();
        }

        private void LoadStaff()
        {
            staff = ApiService.Select<List<Staff>>(Method.Get, StaffCalls.GetList) ?? new List<Staff>();
        }

        private void ApplyFilter()
        {
            // An empty filter shows everyone; otherwise the name must contain the filter text,
            // ignoring case, and a null name counts as empty, so staff without a name are hidden
            // once any filter is typed.
            gridStaff.ItemsSource = staff.Where(s => string.IsNullOrEmpty(txtFilter.Text)
                || (s.staffName ?? "").IndexOf(txtFilter.Text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
        }

        private void Filter_Changed(object sender, RoutedEventArgs e) => ApplyFilter();

        private void Add_Click(object sender, RoutedEventArgs e) => OpenUser(null);

        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            if (gridStaff.SelectedItem is Staff selected) OpenUser(selected.staffID);
        }

        private void OpenUser(int? staffID)
        {
            var window = new frmUser(staffID) { Owner = this };
            if (window.ShowDialog() != true) return;
            LoadStaff();
            ApplyFilter();
        }

        private void Close_Click(object sender, RoutedEventArgs e) => Close();
    }
}
