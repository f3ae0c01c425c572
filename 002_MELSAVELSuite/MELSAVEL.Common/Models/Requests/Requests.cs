/*
 * Plain request bodies that CylaNexAPI.Send turns into JSON with JsonConvert.SerializeObject,
 * passing no settings of its own. Because of that, renaming a property changes the key the backend
 * receives, and the mixed casing (StaffName beside userName) is part of what is sent.
 */
using MELSAVEL.Common.Enums;

namespace MELSAVEL.Common.Models.Requests
{
    // Request bodies sent to the backend.
    public class PasswordUpdate
    {
        public string email { get; set; }
        public string token { get; set; }
    }

    public class EmailCodeRequest
    {
        public string email { get; set; }
    }

    public class ChemistProfileDetails_Insert
    {
        public string userName { get; set; }
        public string chemistName { get; set; }
        public string StaffName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string billingEmail { get; set; }
        public string stripeCusID { get; set; }
    }

    /// <summary>
    /// Mirrors the editable fields of ChemistProfile under the same names, so values can be copied
    /// across field for field.
    /// </summary>
    public class ChemistProfileDetails_Update
    {
        public string chemistName { get; set; }
        public string chemSMSName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public ThemeEnum theme { get; set; }
        public int NotificationWaitTime { get; set; }
        public bool allowSMSResponse { get; set; }
        public string GooglePlaceID { get; set; }
        /// <summary>
        /// Latitude and Longitude are not nullable, so an unset location is sent as 0 rather than
        /// left out.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string VerifiedFullAddress { get; set; }
        public string GoogleReviewLink { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
    }

    /// <summary>
    /// Carries only the four geocoding fields of ChemistProfileDetails_Update, spelled the same
    /// way, so the address can be verified without sending the rest of the profile.
    /// </summary>
    public class ChemistVerifiedAddress_Update
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string GooglePlaceID { get; set; }
        public string VerifiedFullAddress { get; set; }
    }

    public class AppInfoRequest
    {
        /// <summary>
        /// Typed as AppNames, the same enum that PHSettings.displayedApp and UseWebUI use.
        /// </summary>
        public AppNames AppID { get; set; }
        public string StaffName { get; set; }
    }

    public class HaloPaySetupRequest
    {
        public string ABN { get; set; }
        public string StaffName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }
}
