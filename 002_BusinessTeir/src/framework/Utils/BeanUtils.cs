/*
 * Empty class with only a public parameterless constructor and no members.
 */
namespace BusinessTeir.Framework.Utils
{
    public class BeanUtils
    {
        // ----------------------------------------------------------- Constructors

        public BeanUtils()
        {
        }
    }
}
