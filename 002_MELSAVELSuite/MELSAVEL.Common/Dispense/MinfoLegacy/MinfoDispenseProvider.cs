/*
 * Gives the shared SQL lookup Minfo's History and Client queries; the column aliases must stay
 * equal to the ScriptData and CustomerViewModel property names.
 */
using MELSAVEL.Common.Integration.Dispense;

namespace MELSAVEL.Dispense.MinfoLegacy
{
    public class MinfoSiteSettings : SqlSiteSettings { }

    public class MinfoDispenseProvider : SqlDispenseProvider<MinfoSiteSettings>
    {
        public MinfoDispenseProvider(IDispenseSettingsSerializer serializer) : base(serializer) { }

        public override DispenseProviderIDs DispenseProviderID => DispenseProviderIDs.Minfo;

        protected override string ScriptSql =>
            "SELECT TOP 1 c.ClientID AS DispenseCustomerID, h.ItemName AS itemName, h.Price AS ItemPrice, c.FirstName AS firstName, c.LastName AS lastName, h.RxNumber AS scriptNumber " +
            "FROM History h JOIN Client c ON c.ClientID = h.ClientID " +
            "WHERE h.RxNumber = @scriptNumber AND (@requireMobile = 0 OR ISNULL(c.Mobile, '') <> '') ORDER BY h.DateDispensed DESC";

        protected override string CustomerSql =>
            "SELECT c.ClientID AS DispenseCustomerID, c.FirstName AS FirstName, c.LastName AS LastName, c.Mobile AS Phone FROM Client c WHERE c.ClientID = @customerID";
    }
}
