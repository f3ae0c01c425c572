/*
 * Backs the HaloText dashboard. It loads the customers' conversations from the backend and posts a
 * reply to the selected one. Initialise reports the settings loading step and then loads the list.
 * After a reply is accepted, the text box is cleared and the list is reloaded so the new latest
 * message shows. A refused send keeps the reply text for another try.
 */
using CommunityToolkit.Mvvm.Input;
using HaloText.Models;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using RestSharp;
using System.Collections.Generic;
using System.Windows.Input;

namespace HaloText
{
    /// <summary>The HaloText dashboard: the customers' conversations, and a reply to the selected one.</summary>
    public class DashboardViewModel : ModuleDashboardViewModel
    {
        private List<Conversation> conversations = new List<Conversation>();
        private string reply;

        public DashboardViewModel() : base("HaloText.") { }

        /// <summary>Loads the list; the settings are the ones HaloTextEventService.Start loaded at login.</summary>
        public void Initialise()
        {
            Report(LoadingProcess.HaloTextSettings);
            LoadData();
        }

        /// <summary>
        /// A null response leaves an empty list, so the binding never gets null.
        /// </summary>
        protected override void LoadData() =>
            Conversations = ApiService.Select<List<Conversation>>(Method.Get, HaloTextCalls.Conversations) ?? new List<Conversation>();

        private void Send()
        {
            if (SelectedConversation == null || string.IsNullOrWhiteSpace(reply))
                return;
            var message = new { SelectedConversation.CustomerID, SelectedConversation.Phone, Message = reply };
            if (ApiService.Update(HaloTextCalls.Messages, message)?.result != true)
            {
                NotificationManagerServices.Notifier.ErrorPH("The message could not be sent. Please try again.");
                return;
            }
            // Setting the Reply property rather than the field raises the change, which clears the
            // bound text box.
            Reply = string.Empty;
            LoadData();
        }

        public List<Conversation> Conversations
        {
            get => conversations;
            private set => SetProperty(ref conversations, value);
        }

        public Conversation SelectedConversation { get; set; }

        public string Reply
        {
            get => reply;
            set => SetProperty(ref reply, value);
        }

        public ICommand SendCommand => new RelayCommand(Send);
    }
}
