namespace MELSAVEL.Common.Enums
{
    /// <summary>Where a customer search looks: the hub's own customers and the dispense system's.</summary>
    public enum CustomerMultiSearchType { PHandDispense }
}
