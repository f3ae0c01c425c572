/*
 * Adapts the shared SQL lookup to ZDispense's Scripts and Patients tables; only the provider ID
 * and the two aliased queries differ from the base.
 */
using MELSAVEL.Common.Integration.Dispense;

namespace MELSAVEL.Dispense.ZDispense
{
    public class ZDispenseSiteSettings : SqlSiteSettings { }

    public class ZDispenseProvider : SqlDispenseProvider<ZDispenseSiteSettings>
    {
        public ZDispenseProvider(IDispenseSettingsSerializer serializer) : base(serializer) { }

        public override DispenseProviderIDs DispenseProviderID => DispenseProviderIDs.ZDispense;

        protected override string ScriptSql =>
            "SELECT TOP 1 p.PatientNo AS DispenseCustomerID, s.Drug AS itemName, s.Price AS ItemPrice, p.FirstName AS firstName, p.Surname AS lastName, s.ScriptNo AS scriptNumber " +
            "FROM Scripts s JOIN Patients p ON p.PatientNo = s.PatientNo " +
            "WHERE s.ScriptNo = @scriptNumber AND (@requireMobile = 0 OR ISNULL(p.MobilePhone, '') <> '') ORDER BY s.DispenseDate DESC";

        protected override string CustomerSql =>
            "SELECT p.PatientNo AS DispenseCustomerID, p.FirstName AS FirstName, p.Surname AS LastName, p.MobilePhone AS Phone FROM Patients p WHERE p.PatientNo = @customerID";
    }
}
