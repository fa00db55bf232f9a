using CyroTro.Models.Api;
using SQLite;
using System;

namespace CyroTro.Models
{
    /// <summary>
    /// A user who logged in on this device, with the encrypted password and the last token.
    /// </summary>
    public class SOLRITRAUserLoginModel : IRMSBaseModel
    {
        [PrimaryKey, AutoIncrement]
        public int IdSqlite { get; set; }
        public string id { get; set; }
        public string login { get; set; } = string.Empty;
        public string encryptedPassword { get; set; }
        public bool savePassword { get; set; }
        public DateTime lastLoginDate { get; set; }
        public string accessToken { get; set; }
        public int expiresIn { get; set; }
        public string refreshToken { get; set; }
        public DateTime tokenCreatedTime { get; set; }
        public string tokenType { get; set; }

        /// <summary>
        /// The stored token, or null when none was stored.
        /// </summary>
        public ApiTokenModel GetToken()
        {
            if (string.IsNullOrEmpty(accessToken))
                return null;

            return new ApiTokenModel()
            {
                AccessToken = accessToken,
                ExpiresIn = expiresIn,
                RefreshToken = refreshToken,
                TokenCreatedTime = tokenCreatedTime,
                TokenType = tokenType,
                RequestSuccess = true
            };
        }
    }
}
