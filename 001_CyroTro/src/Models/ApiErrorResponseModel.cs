namespace CyroTro.Models
{
    /// <summary>
    /// The error body the API returns.
    /// </summary>
    public class ApiErrorResponseModel
    {
        public string Code { get; set; }

        public string Message { get; set; }

        public string DetailMessage { get; set; }
    }
}
