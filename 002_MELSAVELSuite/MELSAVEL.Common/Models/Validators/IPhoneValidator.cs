namespace MELSAVEL.Common.Models.Validators
{
    public interface IPhoneValidator
    {
        /// <summary>True for an Australian phone number with its area code (landline or mobile).</summary>
        bool IsValid(string phone);
    }
}
