using MELSAVEL.Common.Models;
using Quda.ViewModels;

namespace Quda
{
    /// <summary>The order window for a scanned script with no order yet: saves it as a new order.</summary>
    public class frmSpeedScan : OrderMaster
    {
        public frmSpeedScan(ScriptData scriptData)
        {
            Title = "Quda Speed Scan";
            DataContext = new SpeedScanViewModel(this, scriptData);
        }
    }
}
