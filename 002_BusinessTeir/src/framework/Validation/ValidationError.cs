using System;
using System.Collections;

namespace BusinessTeir.Framework.Validation
{
    /// <summary>
    /// ValidationError instances represent cohesive validation errors.
    /// To minimize memory usage of ValidationErrors data holders,
    /// ValidationError instances are held in the Hashtable as values,
    /// keyed by the properties they are validating.
    /// </summary>
    public class ValidationError
    {
        /// <summary>
        /// propertyName is name of the property that is being validated.
        /// </summary>
        private string _propertyName;

        /// <summary>
        /// propertyValue is an array of string that holds values.
        /// Some properties may have more than single value.
        /// </summary>
        private string[] _propertyValues;

        /// <summary>
        /// The single value of the property that is being validated.
        /// </summary>
        private string _propertyValue;

        /// <summary>
        /// errorCode is an arbitrary user-supplied string that partially identifies
        /// a validation error in the cohesive context of a property.
        /// </summary>
        private string _errorCode;

        /// <summary>
        /// errorMessage is an arbitrary message that describes a validation error
        /// </summary>
        private string _errorMessage;


        /// <summary>
        /// Get error code
        /// </summary>
        /// <returns>String</returns>
        public string GetErrorCode()
        {
            return _errorCode;
        }

        /// <summary>
        /// Set Error Code
        /// </summary>
        /// <param name="errorCode"></param>
        public void SetErrorCode(string errorCode)
        {
            this._errorCode = errorCode;
        }

        /// <summary>
        /// Get error message
        /// </summary>
        /// <returns>String</returns>
        public string GetErrorMessage()
        {
            return _errorMessage;
        }

        /// <summary>
        /// Set error message
        /// </summary>
        /// <param name="errorMessage"></param>
        public void SetErrorMessage(string errorMessage)
        {
            this._errorMessage = errorMessage;
        }

        /// <summary>
        /// Get property name
        /// </summary>
        /// <returns>String</returns>
        public string GetPropertyName()
        {
            return _propertyName;
        }

        /// <summary>
        /// Set property name
        /// </summary>
        /// <param name="propertyName"></param>
        public void SetPropertyName(string propertyName)
        {
            this._propertyName = propertyName;
        }

        /// <summary>
        /// This single value is kept apart from the values array, and setting one never touches the
        /// other.
        /// </summary>
        public string GetPropertyValue()
        {
            return _propertyValue;
        }

        public void SetPropertyValue(string propertyValue)
        {
            this._propertyValue = propertyValue;
        }

        /// <summary>
        /// Get all property values
        /// </summary>
        /// <returns>An array of String</returns>
        public string[] GetPropertyValues()
        {
            return _propertyValues;
        }

        /// <summary>
        /// Set all property values
        /// </summary>
        /// <param name="propertyValues"></param>
        public void SetPropertyValues(string[] propertyValues)
        {
            this._propertyValues = propertyValues;
        }

        /// <summary>
        /// Get encoded error message
        /// </summary>
        /// <returns>String</returns>
        public string GetEncodedErrorMessage()
        {
            // The result holds only decimal digits, so it can be embedded where markup or quoting
            // characters would be a problem.
            return encodeValue(_errorMessage);
        }

        /// <summary>
        /// Encode message
        /// </summary>
        /// <param name="text1"></param>
        /// <returns>String</returns>
        private String encodeValue(String text1)
        {
            // A null message throws here, because the loop reads text2.Length.
            String text2 = text1;
            String result = "";

            // Each char becomes its UTF-16 code in decimal, zero-padded to at least three digits,
            // so "A" gives "065" and "Az" gives "065122".
            for (int i = 0; i < text2.Length; i++)
            {
                int temp = (int)text2[i];
                String tempHex = temp.ToString() ?? "";

                // Codes above 999 keep four or five digits, so the output is not fixed-width per
                // char for such text.
                while (tempHex.Length < 3)
                {
                    tempHex = "0" + tempHex;
                }
                // Concatenation in a loop builds a new string on every char, so cost grows with
                // the square of the message length.
                result += tempHex;
            }
            return result;
        }
    }
}
