using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using Microsoft.Web.WebView2.Core;
using System;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// A browser window on one address. With signIn, every request to that address's site carries
    /// the hub's access token, so a CylaNex web app opens as the signed-in pharmacy.
    /// </summary>
    public partial class PHBrowser : Window
    {
        private readonly Uri address;
        private readonly bool signIn;

        public PHBrowser(string url, bool signIn)
        {
            InitializeComponent();
            address = new Uri(url);
            this.signIn = signIn;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await web.EnsureCoreWebView2Async();
                if (signIn)
                {
                    web.CoreWebView2.AddWebResourceRequestedFilter(address.GetLeftPart(UriPartial.Authority) + "/*", CoreWebView2WebResourceContext.All);
                    web.CoreWebView2.WebResourceRequested += (s, a) =>
                        a.Request.Headers.SetHeader("Authorization", "Bearer " + AccountContext.CurrentAccessToken);
                }
                web.CoreWebView2.Navigate(address.ToString());
            }
            catch (Exception ex)
            {
                AppLogger.Error("PHBrowser could not open " + address + ": " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("The page could not be opened.");
                Close();
            }
        }
    }
}
