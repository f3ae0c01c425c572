/*
 * Points the shared SQL lookup at FredNext's Prescription and Patient tables; the base class binds
 * the parameters and reads the aliased columns by name.
 */
using MELSAVEL.Common.Integration.Dispense;

namespace MELSAVEL.Dispense.FredNext
{
    public class FredNextSiteSettings : SqlSiteSettings { }

    public class FredNextDispenseProvider : SqlDispenseProvider<FredNextSiteSettings>
    {
        public FredNextDispenseProvider(IDispenseSettingsSerializer serializer) : base(serializer) { }

        public override DispenseProviderIDs DispenseProviderID => DispenseProviderIDs.FredNext;

        protected override string ScriptSql =>
            "SELECT TOP 1 pt.Id AS DispenseCustomerID, rx.ProductName AS itemName, rx.TotalPrice AS ItemPrice, pt.FirstName AS firstName, pt.LastName AS lastName, rx.ScriptNumber AS scriptNumber " +
            "FROM Prescription rx JOIN Patient pt ON pt.Id = rx.PatientId " +
            "WHERE rx.ScriptNumber = @scriptNumber AND (@requireMobile = 0 OR ISNULL(pt.MobileNumber, '') <> '') ORDER BY rx.DispensedOn DESC";

        protected override string CustomerSql =>
            "SELECT pt.Id AS DispenseCustomerID, pt.FirstName AS FirstName, pt.LastName AS LastName, pt.MobileNumber AS Phone FROM Patient pt WHERE pt.Id = @customerID";
    }
}
