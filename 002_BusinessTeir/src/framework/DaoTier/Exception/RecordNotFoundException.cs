/*
 * Defines the data-tier exception types. ApplicationException is serializable and, beside the base
 * message, keeps its own message text, a trace string, a StackTrace and a list of error codes,
 * each with a setter. DuplicateRecordException builds on it, while the data-access,
 * invalid-argument, not-found and SQL list exceptions derive from System.SystemException or
 * System.Exception. The duplicate and not-found exceptions take either a message or a
 * ValidationErrors set.
 */
using System;
using BusinessTeir.Framework.Validation;

namespace BusinessTeir.Framework.DaoTier.Exception
{
    [Serializable]
    public class ApplicationException : System.Exception
    {
        /// <summary>
        /// Trace captured from a wrapped exception; stays null for the message-only and
        /// parameterless constructors until SetStackTrace is called.
        /// </summary>
        System.Diagnostics.StackTrace stackTrace;
        string exceptionTrace;
        string exceptionMessage;
        /// <summary>
        /// Codes appended by SetErrorOzCode in call order; duplicates are kept.
        /// </summary>
        System.Collections.IList errorOzCodes = new System.Collections.ArrayList(0);

        public ApplicationException()
        {
        }

        /// <summary>
        /// Base message is ex.ToString() but GetExceptionMessage returns ex.Message; ex is not set
        /// as InnerException, and a null ex throws.
        /// </summary>
        public ApplicationException(System.Exception ex)
            : base(ex.ToString())
        {
            stackTrace = new System.Diagnostics.StackTrace(ex);
            exceptionTrace = ex.ToString();
            exceptionMessage = ex.Message;
        }

        public ApplicationException(string message)
            : base(message)
        {
            exceptionMessage = message;
        }

        /// <summary>
        /// GetExceptionMessage here returns cause.Message, not message, while Message stays
        /// message; a null cause throws.
        /// </summary>
        public ApplicationException(string message, System.Exception cause)
            : base(message, cause)
        {
            stackTrace = new System.Diagnostics.StackTrace(cause);
            exceptionTrace = cause.ToString();
            exceptionMessage = cause.Message;
        }

        public string[] GetErrorOzCode()
        {
            // A fresh array each call, so editing it leaves the stored codes intact; with no codes
            // it is empty.
            string[] str = new string[errorOzCodes.Count];
            errorOzCodes.CopyTo(str, 0);

            return str;
        }

        public void SetErrorOzCode(string errorOzCode)
        {
            errorOzCodes.Add(errorOzCode);
        }

        public string GetExceptionMessage()
        {
            return exceptionMessage;
        }

        public void SetExceptionMessage(string exceptionMessage)
        {
            this.exceptionMessage = exceptionMessage;
        }

        public string GetExceptionTrace()
        {
            return exceptionTrace;
        }

        public void SetExceptionTrace(string exceptionTrace)
        {
            this.exceptionTrace = exceptionTrace;
        }

        public System.Diagnostics.StackTrace GetStackTrace()
        {
            return stackTrace;
        }

        public void SetStackTrace(System.Diagnostics.StackTrace stackTrace)
        {
            this.stackTrace = stackTrace;
        }
    }
    /// <summary>
    /// Data-access failure; the one-argument Exception constructor keeps only ex.ToString(), not ex
    /// as InnerException.
    /// </summary>
    public class DaoException : System.SystemException
    {
        public DaoException(System.Exception ex)
            : base(ex.ToString())
        {
        }

        public DaoException(string message)
            : base(message)
        {
        }

        public DaoException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }

    public class DuplicateRecordException : ApplicationException
    {
        private ValidationErrors validationErrors;

        public DuplicateRecordException(String msg)
            : base(msg)
        {
        }

        /// <summary>
        /// Base message falls back to the default text, GetExceptionMessage returns null, and the
        /// msg constructor leaves validationErrors null.
        /// </summary>
        public DuplicateRecordException(ValidationErrors validationErrors)
        {
            this.validationErrors = validationErrors;
        }

        public ValidationErrors GetValidationErrors()
        {
            return validationErrors;
        }
    }

    public class InvalidDaoArgumentException : System.SystemException
    {
        public InvalidDaoArgumentException(System.Exception ex)
            : base(ex.ToString())
        {
        }

        public InvalidDaoArgumentException(string message)
            : base(message)
        {
        }

        public InvalidDaoArgumentException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }

    /// <summary>
    /// Class of RecordNotFoundException in DaoTier.
    /// </summary>
    public class RecordNotFoundException : System.SystemException
    {
        private ValidationErrors validationErrors;

        public RecordNotFoundException(String msg)
            : base(msg)
        {

        }

        /// <summary>
        /// Only this constructor sets validationErrors; the other three leave it null.
        /// </summary>
        public RecordNotFoundException(ValidationErrors validationErrors)
        {
            this.validationErrors = validationErrors;
        }
        public ValidationErrors GetValidationErrors()
        {
            return validationErrors;
        }

        public RecordNotFoundException(System.Exception ex)
            : base(ex.ToString())
        {
        }

        public RecordNotFoundException(string message, System.Exception cause)
            : base(message, cause)
        {
        }
    }

    public class SqlListException : System.Exception
    {
        public SqlListException(string message) : base(message)
        { }
    }
}
