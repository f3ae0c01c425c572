namespace MELSAVEL.Common.Enums
{
    /// <summary>The Webbit page opened at start-up (terminal settings).</summary>
    public enum WebbitStartupMenu { Dashboard, Orders, Products, Customers }
}
