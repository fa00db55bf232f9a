using Newtonsoft.Json;
using System;

namespace CyroTro.Models.Api
{
    /// <summary>
    /// The token endpoint's answer, and the outcome of a login request.
    /// </summary>
    public class ApiTokenModel
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Seconds from TokenCreatedTime.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        public DateTime TokenCreatedTime { get; set; }

        public string GetAuthorizationToken => TokenType + " " + AccessToken;

        public bool RequestSuccess { get; set; }

        public string ErrorMesssage { get; set; }
    }
}
