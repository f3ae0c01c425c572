/*
 * Plain data holders with settable properties and no checks. ContactModel's CustomerID may be
 * null, so a contact can be passed without a customer record ID.
 */
namespace MELSAVEL.Common.SharedUI.Models.EventModels
{
    // Payloads of the notifications that reopen a module (App.RestoreAppFromNotification).
    public class TransactionEventData
    {
        public int TransactionID { get; set; }
    }

    public class ContactModel
    {
        public int? CustomerID { get; set; }
        public string Phone { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class HubMedSupportEventData
    {
        public string ThreadID { get; set; }
    }
}
