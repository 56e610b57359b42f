using System;
using System.Collections;

namespace BusinessTeir.Framework.Validation
{
    /// <summary>
    /// ValidationErrors instances represent validation failures returned
    /// by the Validators of the BO classes.
    /// </summary>
    public class ValidationErrors
    {
        /// <summary>
        /// Holding all the validation errors for all properties
        /// </summary>
        private readonly Hashtable validationErrors = new();
        public ValidationErrors()
        {
        }
        /// <summary>
        /// The live table is returned, not a copy, so callers can change the collection directly.
        /// </summary>
        public Hashtable GetValidationErrors()
        {
            return validationErrors;
        }

        /// <summary>
        /// A null property name also throws inside Add and is swallowed, so such an error is never
        /// stored.
        /// </summary>
        public void AddValidationError(String propertyName, ValidationError validationError)
        {
            try
            {
                // Hashtable.Add throws on a duplicate key, so the first error recorded for a
                // property wins and later ones are silently dropped.
                validationErrors.Add(propertyName, validationError);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Add validation error
        /// </summary>
        /// <param name="errors"></param>
        public void Add(ValidationErrors errors)
        {
            if (errors == null)
                return;

            if (errors.GetValidationErrors() != null)
            {
                Hashtable tempHashTable = errors.GetValidationErrors();

                // Keys already present here are kept, and the incoming error for that key is
                // discarded.
                foreach (var key in tempHashTable.Keys)
                {
                    try
                    {
                        validationErrors.Add(key, tempHashTable[key]);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Remove a match validation error
        /// </summary>
        /// <param name="propertyName"></param>
        public void RemoveValidationError(String propertyName)
        {
            validationErrors.Remove(propertyName);
        }
    }
}
