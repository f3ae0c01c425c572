/*
 * Adapts the shared SQL lookup to Corum's tables; SqlDispenseProvider runs these queries and maps
 * each column alias onto a property of the same name.
 */
using MELSAVEL.Common.Integration.Dispense;

namespace MELSAVEL.Dispense.Corum
{
    public class CorumSiteSettings : SqlSiteSettings { }

    public class CorumDispenseProvider : SqlDispenseProvider<CorumSiteSettings>
    {
        public CorumDispenseProvider(IDispenseSettingsSerializer serializer) : base(serializer) { }

        public override DispenseProviderIDs DispenseProviderID => DispenseProviderIDs.Corum;

        protected override string ScriptSql =>
            "SELECT TOP 1 p.PatientID AS DispenseCustomerID, s.DrugName AS itemName, s.PatientPrice AS ItemPrice, p.FirstName AS firstName, p.Surname AS lastName, s.ScriptNumber AS scriptNumber " +
            "FROM Script s JOIN Patient p ON p.PatientID = s.PatientID " +
            "WHERE s.ScriptNumber = @scriptNumber AND (@requireMobile = 0 OR ISNULL(p.Mobile, '') <> '') ORDER BY s.DispensedDate DESC";

        protected override string CustomerSql =>
            "SELECT p.PatientID AS DispenseCustomerID, p.FirstName AS FirstName, p.Surname AS LastName, p.Mobile AS Phone FROM Patient p WHERE p.PatientID = @customerID";
    }
}
