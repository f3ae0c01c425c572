using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Common.SharedUI.ViewModels.Settings
{
    /// <summary>The pharmacy profile as edited on the profile page (mapped from PHSettings.current.chemistProfile).</summary>
    public class ChemistProfileViewModel : ViewModelBase
    {
        private string googleReviewLink;

        public string chemistName { get; set; }
        public string chemSMSName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public ThemeEnum theme { get; set; }
        public int NotificationWaitTime { get; set; }
        public bool allowSMSResponse { get; set; }
        public string GooglePlaceID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string VerifiedFullAddress { get; set; }

        /// <summary>Notifies its change: the profile page shows the link as soon as it is created.</summary>
        public string GoogleReviewLink
        {
            get => googleReviewLink;
            set => SetProperty(ref googleReviewLink, value);
        }
    }
}
