/*
 * Exception for invalid arguments, built on the DaoTier ApplicationException, carrying either a
 * message or a ValidationErrors set.
 */
using System;
using BusinessTeir.Framework.DaoTier.Exception;
using BusinessTeir.Framework.Validation;

namespace BusinessTeir.Framework.BusinessTier.Exception
{
    public class InvalidArgumentException : BusinessTeir.Framework.DaoTier.Exception.ApplicationException
    {
        private ValidationErrors validationErrors;

        public InvalidArgumentException(String msg) : base(msg)
        {
        }

        /// <summary>
        /// Uses the base's parameterless constructor, so Message is the default text and
        /// GetExceptionMessage returns null; the msg constructor leaves validationErrors null.
        /// </summary>
        public InvalidArgumentException(ValidationErrors validationErrors)
        {
            this.validationErrors = validationErrors;
        }

        public ValidationErrors GetValidationErrors()
        {
            return validationErrors;
        }
    }
}
