using System;

namespace BusinessTeir.Framework.Validation
{
    /// <summary>
    /// Encapsulates a name of a property and its validation type metadata.
    /// </summary>
    public class ValidationProperty
    {
        private string name;
        private string validationType;
        /// <summary>
        /// Nothing checks that a lower bound is at most its upper bound.
        /// </summary>
        private int lowerIntegerBound;
        private int upperIntegerBound;
        private float lowerFloatBound;
        private float upperFloatBound;

        /// <summary>
        /// Bounds not given stay at zero, so a type-only property reports 0 for every bound.
        /// </summary>
        public ValidationProperty(string name, string validationType)
        {
            this.name = name;
            this.validationType = validationType;
        }

        /// <summary>
        /// Only the integer bounds are set, and the float bounds stay at 0.
        /// </summary>
        public ValidationProperty(string name, string validationType, int lowerIntegerBound, int upperIntegerBound)
        {
            this.name = name;
            this.validationType = validationType;
            this.lowerIntegerBound = lowerIntegerBound;
            this.upperIntegerBound = upperIntegerBound;
        }

        /// <summary>
        /// Only the float bounds are set, and the integer bounds stay at 0.
        /// </summary>
        public ValidationProperty(string name, string validationType, float lowerFloatBound, float upperFloatBound)
        {
            this.name = name;
            this.validationType = validationType;
            this.lowerFloatBound = lowerFloatBound;
            this.upperFloatBound = upperFloatBound;
        }

        /// <summary>
        /// Returns property name.
        /// </summary>
        /// <returns>the name</returns>
        public String GetName()
        {
            return name;
        }

        /// <summary>
        /// Set property name.
        /// </summary>
        /// <param name="name"></param>
        public void SetName(String name)
        {
            this.name = name;
        }

        /// <summary>
        /// Return validation property type.
        /// </summary>
        /// <returns>the object</returns>
        public String GetValidationType()
        {
            return validationType;
        }

        /// <summary>
        /// Set validation property type.
        /// </summary>
        /// <param name="type"></param>
        public void SetValidationType(String type)
        {
            this.validationType = type;
        }

        /// <summary>
        /// Return lower integer type.
        /// </summary>
        /// <returns>the specified lower integer</returns>
        public int GetLowerIntegerBound()
        {
            return this.lowerIntegerBound;
        }

        /// <summary>
        /// Set lower integer bound.
        /// </summary>
        /// <param name="lowerBound"></param>
        public void SetLowerIntegerBound(int lowerBound)
        {
            this.lowerIntegerBound = lowerBound;
        }

        /// <summary>
        /// Return upper integer bound.
        /// </summary>
        /// <returns>the specified upper integer</returns>
        public int GetUpperIntegerBound()
        {
            return upperIntegerBound;
        }

        /// <summary>
        /// Set upper integer bound.
        /// </summary>
        /// <param name="upperBound"></param>
        public void SetUpperIntegerBound(int upperBound)
        {
            this.upperIntegerBound = upperBound;
        }

        /// <summary>
        /// Get lower float bound.
        /// </summary>
        /// <returns></returns>
        public float GetLowerFloatBound()
        {
            return lowerFloatBound;
        }

        /// <summary>
        /// Set lower float bound.
        /// </summary>
        /// <param name="lowerFloatBound"></param>
        public void SetLowerFloatBound(float lowerFloatBound)
        {
            this.lowerFloatBound = lowerFloatBound;
        }

        /// <summary>
        /// Get upper float bound.
        /// </summary>
        /// <returns></returns>
        public float GetUpperFloatBound()
        {
            return upperFloatBound;
        }

        /// <summary>
        /// Set upper float bound.
        /// </summary>
        /// <param name="upperFloatBound"></param>
        public void SetUpperFloatBound(float upperFloatBound)
        {
            this.upperFloatBound = upperFloatBound;
        }
    }
}
