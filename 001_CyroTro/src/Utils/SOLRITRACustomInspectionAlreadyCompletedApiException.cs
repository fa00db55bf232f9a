/*
 * Exception carrying a status code and message from an API response; the message is also passed to
 * the base Exception.
 */
using System;

namespace CyroTro.Utils
{
    public class SOLRITRACustomInspectionAlreadyCompletedApiException : Exception
    {
        #region Properties

        public string statusCode { get; set; }
        public string statusMessage { get; set; }

        #endregion Properties

        public SOLRITRACustomInspectionAlreadyCompletedApiException(string code, string message) : base(message)
        {
            statusCode = code;
            statusMessage = message;
        }
    }
}
