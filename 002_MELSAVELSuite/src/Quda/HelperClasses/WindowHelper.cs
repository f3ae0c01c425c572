using System.Windows;

namespace Quda.HelperClasses
{
    public static class WindowHelper
    {
        /// <summary>The order window; the caller sets its OrderMasterViewModel.</summary>
        public static Window GetMasterWindow() => new OrderMaster();
    }
}
