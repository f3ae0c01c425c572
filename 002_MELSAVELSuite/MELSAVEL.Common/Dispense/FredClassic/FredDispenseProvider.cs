/*
 * Maps the shared SQL lookup onto Fred's Dispensing and Customer tables, supplying only the
 * provider ID and two aliased queries.
 */
using MELSAVEL.Common.Integration.Dispense;

namespace MELSAVEL.Dispense.FredClassic
{
    public class FredSiteSettings : SqlSiteSettings { }

    public class FredDispenseProvider : SqlDispenseProvider<FredSiteSettings>
    {
        public FredDispenseProvider(IDispenseSettingsSerializer serializer) : base(serializer) { }

        public override DispenseProviderIDs DispenseProviderID => DispenseProviderIDs.Fred;

        protected override string ScriptSql =>
            "SELECT TOP 1 c.CustomerNo AS DispenseCustomerID, d.DrugDescription AS itemName, d.Price AS ItemPrice, c.GivenName AS firstName, c.Surname AS lastName, d.ScriptNo AS scriptNumber " +
            "FROM Dispensing d JOIN Customer c ON c.CustomerNo = d.CustomerNo " +
            "WHERE d.ScriptNo = @scriptNumber AND (@requireMobile = 0 OR ISNULL(c.MobilePhone, '') <> '') ORDER BY d.DispenseDate DESC";

        protected override string CustomerSql =>
            "SELECT c.CustomerNo AS DispenseCustomerID, c.GivenName AS FirstName, c.Surname AS LastName, c.MobilePhone AS Phone FROM Customer c WHERE c.CustomerNo = @customerID";
    }
}
