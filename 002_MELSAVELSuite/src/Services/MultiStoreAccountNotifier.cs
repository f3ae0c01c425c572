using System;

namespace MELSAVEL.Suite.Services
{
    /// <summary>
    /// Raises an event when the chemist's accounts change.
    /// </summary>
    public static class MultiStoreAccountNotifier
    {
        /// <summary>
        /// Raised with a null sender and empty args, so handlers learn only that the account list
        /// changed and must re-read it themselves.
        /// </summary>
        public static event EventHandler? AccountsChanged;

        /// <summary>
        /// Invokes handlers on the calling thread; a handler that touches WPF controls must marshal
        /// to the dispatcher itself.
        /// </summary>
        public static void NotifyAccountsChanged()
        {
            AccountsChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
