namespace HaloText.Model.DedicatedNumber
{
    /// <summary>The SMS number the backend assigns to the chemist.</summary>
    public class DedicatedNumber
    {
        public string PhoneNumber { get; set; }
    }
}
