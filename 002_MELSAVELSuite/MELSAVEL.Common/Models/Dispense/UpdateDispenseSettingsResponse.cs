namespace MELSAVEL.Common.Models.Dispense
{
    /// <summary>
    /// Outcome of a dispense settings save; Response holds the message shown on failure.
    /// </summary>
    public class UpdateDispenseSettingsResponse
    {
        public bool IsSuccessful { get; }
        public string Response { get; }

        private UpdateDispenseSettingsResponse(bool isSuccessful, string response)
        {
            IsSuccessful = isSuccessful;
            Response = response;
        }

        public static UpdateDispenseSettingsResponse Success() => new UpdateDispenseSettingsResponse(true, string.Empty);

        public static UpdateDispenseSettingsResponse Failure(string message) => new UpdateDispenseSettingsResponse(false, message);
    }
}
