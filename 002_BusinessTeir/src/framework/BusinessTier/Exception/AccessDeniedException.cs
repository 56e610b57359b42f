/*
 * Exception for denied access, derived from System.ApplicationException, carrying a message and an
 * optional cause.
 */
using System;
using BusinessTeir.Framework.DaoTier.Exception;
using BusinessTeir.Framework.Validation;

namespace BusinessTeir.Framework.BusinessTier.Exception
{
    public class AccessDeniedException : System.ApplicationException
    {
        /// <summary>
        /// Message is ex.ToString(); ex is not set as InnerException, and a null ex throws.
        /// </summary>
        public AccessDeniedException(System.Exception ex)
            : base(ex.ToString())
        {
        }

        public AccessDeniedException(string message)
            : base(message)
        {
        }

        public AccessDeniedException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }
}
