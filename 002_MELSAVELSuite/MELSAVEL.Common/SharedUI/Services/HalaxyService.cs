using System;
using MELSAVEL.Common.APICalls;

namespace MELSAVEL.Common.SharedUI.Services
{
    public static class HalaxyService
    {
        /// <summary>Uploads a customer as a patient to Halaxy; throws when the backend refuses.</summary>
        public static void InsertPatient(int customerID, string medicareCardNo, string medicareReference)
        {
            var result = ApiService.Update(HalaxyCalls.InsertPatient, new { customerID, medicareCardNo, medicareReference });
            if (!result.result) throw new InvalidOperationException("Halaxy patient upload failed: " + result.message);
        }
    }
}
