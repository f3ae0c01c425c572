using MELSAVEL.Common.Models;
using Quda.ViewModels;
using System.Windows;

namespace Quda
{
    /// <summary>Sends the customer of a scanned script the ready SMS.</summary>
    public partial class frmSpeedScanSMS : Window
    {
        public frmSpeedScanSMS(ScriptData scriptData)
        {
            DataContext = new SpeedScanViewModel(this, scriptData);
            InitializeComponent();
        }
    }
}
