namespace MELSAVEL.Common.Integration.Dispense
{
    /// <summary>
    /// Where a dispense system's SQL Server databases live at the site. ServerName is a host, a
    /// host\instance or a host,port. The POS database is optional: without it only dispense connects.
    /// </summary>
    public abstract class SqlSiteSettings : IDispenseSiteSettings
    {
        public string ServerName { get; set; }
        public string DispenseDatabase { get; set; }
        public string POSDatabase { get; set; }

        public bool IsComplete => !string.IsNullOrWhiteSpace(ServerName) && !string.IsNullOrWhiteSpace(DispenseDatabase);
    }
}
