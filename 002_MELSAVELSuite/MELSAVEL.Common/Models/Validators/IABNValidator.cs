namespace MELSAVEL.Common.Models.Validators
{
    public interface IABNValidator
    {
        /// <summary>True for an 11-digit Australian Business Number that passes the check-digit rule.</summary>
        bool IsValid(string abn);
    }
}
