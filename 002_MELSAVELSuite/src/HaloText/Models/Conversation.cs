using System;

namespace HaloText.Models
{
    /// <summary>A customer's SMS conversation, with its latest message.</summary>
    public class Conversation
    {
        public int? CustomerID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string LastMessage { get; set; }
        public DateTime Date { get; set; }
    }
}
