/*
 * Declares an empty public class that has no fields, properties or methods.
 */
namespace EntityModel
{
    public class Class1
    {
    }
}
