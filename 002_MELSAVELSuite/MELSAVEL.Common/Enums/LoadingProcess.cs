/*
 * Members take implicit values in declaration order, from AuthenticatedLogin = 0 to Completed =
 * 15, so inserting a member shifts the value of every later one.
 */
namespace MELSAVEL.Common.Enums
{
    /// <summary>The boot steps that the loading screen ticks off.</summary>
    public enum LoadingProcess
    {
        AuthenticatedLogin,
        ChemistDataRefresh,
        TerminalVerification,
        DispenseConnectionCheck,
        DAAConnectionCheck,
        WebbitDashboard,
        WebbitSync,
        QudaSettings,
        QudaDashboard,
        DocLinkSettings,
        HaloTextSettings,
        HaloPaySettings,
        ZephyrSettings,
        MediDropSettings,
        AppsLoaded,
        Completed
    }
}
