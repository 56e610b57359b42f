/*
 * Exception for failed authentication, derived from System.ApplicationException, carrying a
 * message and an optional cause.
 */
using System;
using BusinessTeir.Framework.DaoTier.Exception;
using BusinessTeir.Framework.Validation;

namespace BusinessTeir.Framework.BusinessTier.Exception
{
    public class AuthenticationFailureException : System.ApplicationException
    {
        /// <summary>
        /// Copies ex.ToString() into the message without keeping ex as InnerException; a null ex
        /// throws.
        /// </summary>
        public AuthenticationFailureException(System.Exception ex)
            : base(ex.ToString())
        {
        }

        public AuthenticationFailureException(string message)
            : base(message)
        {
        }

        public AuthenticationFailureException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
