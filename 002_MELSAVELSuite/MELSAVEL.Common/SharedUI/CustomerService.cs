using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using RestSharp;

namespace MELSAVEL.Common.SharedUI
{
    public static class CustomerService
    {
        /// <summary>
        /// Finds or creates the pharmacy's customer record linked to a dispense customer, sending the
        /// dispense record's details; the flags say which details of an existing record are
        /// overwritten with them. Null without a dispense customer or when the backend refuses.
        /// </summary>
        public static CustomerViewModel InsertOrUpdatePHFromDispenseID(int? dispenseCustomerID, bool updateName, bool updatePhone, bool updateMedicare)
        {
            if (dispenseCustomerID == null) return null;
            var dispense = DispenseQueries.GetCustomer(dispenseCustomerID.Value);
            return ApiService.Select<CustomerViewModel>(Method.Post, CustomerCalls.InsertOrUpdateFromDispense, "",
                new { DispenseCustomerID = dispenseCustomerID, dispense?.FirstName, dispense?.LastName, dispense?.Phone, updateName, updatePhone, updateMedicare });
        }
    }
}
