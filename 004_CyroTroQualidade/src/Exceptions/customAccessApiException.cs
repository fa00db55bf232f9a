/*
 * Exception subclass that only passes a message to the base Exception.
 */
using System;

namespace CyroTro.Qualidade.Exceptions
{
    public class CustomAccessApiException : Exception
    {
        public CustomAccessApiException(string message) : base(message)
        {

        }       
    }  
}
