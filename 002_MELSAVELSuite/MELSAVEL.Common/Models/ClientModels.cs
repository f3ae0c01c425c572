/*
 * Declares plain property classes with no behaviour, for data sent to the backend and read from
 * dispense databases; the code that fills them holds all logic.
 */
namespace MELSAVEL.Common.Models
{
    // The plain data the backend client sends and receives.
    public class LoadingPhrase
    {
        public string PhraseText { get; set; }
    }

    public class LoginDetails
    {
        public string userName { get; set; }
        public string TAC { get; set; }
    }

    public class TerminalDetails
    {
        public string compName { get; set; }
        public string MAC { get; set; }
        public string version { get; set; }
        public double ScreenHeight { get; set; }
        public double ScreenWidth { get; set; }
    }

    public class DispenseSystems
    {
        public string dbUser { get; set; }
        public string dbPass { get; set; }
        public string dbTestPass { get; set; }
        public string serviceSettingsJson { get; set; }
    }

    public class DeregisterTerminal
    {
        public string MAC { get; set; }
    }

    public class APICallResult
    {
        public bool result { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// SqlDispenseProvider fills this from one query row, matching each column to a property by its
    /// alias.
    /// </summary>
    public class ScriptData
    {
        /// <summary>
        /// Nullable because the query's customer column can be NULL, which QueryRow writes as a
        /// JSON null.
        /// </summary>
        public int? DispenseCustomerID { get; set; }
        public string itemName { get; set; }
        public decimal ItemPrice { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string scriptNumber { get; set; }
    }
}
