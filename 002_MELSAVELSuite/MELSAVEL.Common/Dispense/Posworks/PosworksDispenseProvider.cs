/*
 * Supplies Posworks' Scripts and Customers queries to the shared SQL lookup, which connects, binds
 * @scriptNumber, @requireMobile or @customerID, and maps aliases to properties.
 */
using MELSAVEL.Common.Integration.Dispense;

namespace MELSAVEL.Dispense.Posworks
{
    public class PosworksSiteSettings : SqlSiteSettings { }

    public class PosworksDispenseProvider : SqlDispenseProvider<PosworksSiteSettings>
    {
        public PosworksDispenseProvider(IDispenseSettingsSerializer serializer) : base(serializer) { }

        public override DispenseProviderIDs DispenseProviderID => DispenseProviderIDs.Posworks;

        protected override string ScriptSql =>
            "SELECT TOP 1 c.CustomerID AS DispenseCustomerID, s.Description AS itemName, s.RetailPrice AS ItemPrice, c.FirstName AS firstName, c.Surname AS lastName, s.ScriptNo AS scriptNumber " +
            "FROM Scripts s JOIN Customers c ON c.CustomerID = s.CustomerID " +
            "WHERE s.ScriptNo = @scriptNumber AND (@requireMobile = 0 OR ISNULL(c.Mobile, '') <> '') ORDER BY s.ScriptDate DESC";

        protected override string CustomerSql =>
            "SELECT c.CustomerID AS DispenseCustomerID, c.FirstName AS FirstName, c.Surname AS LastName, c.Mobile AS Phone FROM Customers c WHERE c.CustomerID = @customerID";
    }
}
