/*
 * Exception that gathers error strings about incomplete input and returns them either joined
 * plainly or wrapped in an HTML square-bullet list. Both constructors fill the one list that every
 * getter reads, and the three HTML getters differ only in their lead sentence.
 */
using System;
using System.Collections;
using BusinessTeir.Framework.DaoTier.Exception;
using BusinessTeir.Framework.Validation;

namespace BusinessTeir.Framework.BusinessTier.Exception
{
    public class InsufficientInfoException : System.ApplicationException
    {
        /// <summary>
        /// The IList constructor replaces this list with the caller's own, so later changes to that
        /// list show here.
        /// </summary>
        private IList errorMsgs = new ArrayList();

        public InsufficientInfoException(string errorMsg)
        {
            errorMsgs.Add(errorMsg);
        }

        /// <summary>
        /// A null list makes every getter except GetErrorMsgs throw.
        /// </summary>
        public InsufficientInfoException(IList errorMsgs)
        {
            this.errorMsgs = errorMsgs;
        }

        public IList GetErrorMsgs()
        {
            return errorMsgs;
        }

        /// <summary>
        /// Joins with no separator: {"a", "b"} gives "ab", and an empty list gives an empty string.
        /// </summary>
        public String GetConcatErrorMsg()
        {
            string errors = "";
            for (int i = 0; i < errorMsgs.Count; i++)
            {
                errors = errors + (string)errorMsgs[i];
            }
            return errors;
        }

        /// <summary>
        /// Each message sits between &lt;li&gt; tags as given; an empty list still yields the lead
        /// sentence and an empty &lt;ul&gt;&lt;/ul&gt;.
        /// </summary>
        public String GetAllErrorMsg()
        {
            string errors = "This operation has following invalid information: ";
            errors += "<ul style='list-style:square outside; padding-left:50px;'>";
            for (int i = 0; i < errorMsgs.Count; i++)
            {
                errors += "<li>";
                errors += (string)errorMsgs[i];
                errors += "</li>";
            }

            errors += "</ul>";

            return errors;
        }

        public String GetShippingErrorMsg()
        {
            string errors = "This operation has following invalid shipping information: ";
            errors += "<ul style='list-style:square outside; padding-left:50px;'>";
            for (int i = 0; i < errorMsgs.Count; i++)
            {
                errors += "<li>";
                errors += (string)errorMsgs[i];
                errors += "</li>";
            }

            errors += "</ul>";

            return errors;
        }

        public String GetErrorMsg()
        {
            string errors = "This operation has following invalid information: ";
            errors += "<ul style='list-style:square outside; padding-left:50px;'>";
            for (int i = 0; i < errorMsgs.Count; i++)
            {
                errors += "<li>";
                errors += (string)errorMsgs[i];
                errors += "</li>";
            }

            errors += "</ul>";

            return errors;
        }
    }
}
