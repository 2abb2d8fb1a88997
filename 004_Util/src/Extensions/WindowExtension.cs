/*
 * Invokes a public method of the window by name through reflection, passing no argument or one.
 * The isValid variants cast its result to bool, so the method must exist, be unambiguous and
 * return bool.
 */
using System.Windows;

namespace Util.Extensions
{
    public static class WindowExtension
    {
        public static bool isValid(this Window window, string methodName)
        {
            return (bool) window.GetType().GetMethod(methodName).Invoke(window, new object[] { });
        }

        public static bool isValidWithParameter(this Window window, string methodName, object parameter)
        {
            return (bool) window.GetType().GetMethod(methodName).Invoke(window, new object[] { parameter });
        }

        public static void callWithParameter(this Window window, string methodName, object parameter)
        {
            window.GetType().GetMethod(methodName).Invoke(window, new object[] { parameter });
        }
    }
}
