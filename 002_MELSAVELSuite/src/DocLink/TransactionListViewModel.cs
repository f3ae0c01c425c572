using CommunityToolkit.Mvvm.Input;
using DocLink.Models;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using RestSharp;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace DocLink
{
    /// <summary>The appointment log shown in AppointmentLog.</summary>
    public class TransactionListViewModel : ViewModelBase
    {
        private Window page;

        public List<Appointment> Transactions { get; private set; }

        public ICommand CloseCommand => new RelayCommand(() => page.Close());

        /// <summary>Loads the log off the UI thread, for the page it will be shown in.</summary>
        public static async Task<TransactionListViewModel> CheckAndLoadData(Window page)
        {
            var list = await Task.Run(() => ApiService.Select<List<Appointment>>(Method.Get, DocLinkCalls.AppointmentLog));
            return new TransactionListViewModel { page = page, Transactions = list ?? new List<Appointment>() };
        }
    }
}
