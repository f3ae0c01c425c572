namespace MELSAVEL.Common.Models.Validators
{
    public interface IEmailValidator
    {
        /// <summary>True for a well-formed address; with required false an empty address also passes.</summary>
        bool IsValid(string email, bool required = true);
    }
}
