using System;

namespace MELSAVEL.Common.SharedUI.Models.ChemLink
{
    /// <summary>A message in the chemist's store chat.</summary>
    public class ChemLinkMessage
    {
        public string Sender { get; set; }
        public string Text { get; set; }
        public DateTime Sent { get; set; }
    }
}
