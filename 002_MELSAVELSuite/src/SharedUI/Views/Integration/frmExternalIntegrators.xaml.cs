using MELSAVEL.Common.SharedUI.Views.PHWeb;
using System;
using System.Windows;

namespace MELSAVEL.Common.SharedUI.Views.Integration
{
    /// <summary>
    /// The external integrators page of the hub's web settings, hosted in its own window.
    /// </summary>
    public partial class frmExternalIntegrators : Window
    {
        private readonly PHWebDashboard page = new PHWebDashboard("/#settings/integrations", "ExternalIntegrators");

        public frmExternalIntegrators()
        {
            InitializeComponent();
            Content = page;
        }

        protected override void OnClosed(EventArgs e)
        {
            page.Close();
            base.OnClosed(e);
        }
    }
}
