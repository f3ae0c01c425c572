/*
 * Holds the ChemLink chat's messages for binding: Initialise fetches them from the backend, and
 * until then Messages is an empty list.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Models.ChemLink;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using RestSharp;
using System.Collections.Generic;

namespace MELSAVEL.Common.SharedUI.ViewModels.ChemLink
{
    /// <summary>The ChemLink store chat: its messages.</summary>
    public class ChemLinkChatViewModel : ViewModelBase
    {
        private List<ChemLinkMessage> messages = new List<ChemLinkMessage>();

        /// <summary>
        /// A null result from the call becomes an empty list, so Messages is never null.
        /// </summary>
        public void Initialise() =>
            Messages = ApiService.Select<List<ChemLinkMessage>>(Method.Get, ChemLinkCalls.Messages) ?? new List<ChemLinkMessage>();

        public List<ChemLinkMessage> Messages
        {
            get => messages;
            private set => SetProperty(ref messages, value);
        }
    }
}
