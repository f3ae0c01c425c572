namespace MELSAVEL.Common.SMS
{
    /// <summary>A sender of SMS messages; App names this type to find MELSAVEL.Common for the container's scan.</summary>
    public interface ISMSProvider { }
}
