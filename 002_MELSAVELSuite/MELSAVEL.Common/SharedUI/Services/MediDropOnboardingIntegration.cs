using System;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>Tells the MediDrop onboarding widget that the chemist has just subscribed, so it reloads.</summary>
    public static class MediDropOnboardingIntegration
    {
        public static event Action MediDropSubscribed;

        public static void RaiseMediDropSubscribed() => MediDropSubscribed?.Invoke();
    }
}
