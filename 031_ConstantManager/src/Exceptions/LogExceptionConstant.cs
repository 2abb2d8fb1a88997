/*
 * Declares an empty class with no messages.
 */
namespace ConstantManager.Exceptions
{
    public class LogExceptionConstant
    {
    }
}
