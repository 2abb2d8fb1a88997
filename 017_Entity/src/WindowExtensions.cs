using System.Reflection;
using System.Windows;

namespace Entity
{
    /// <summary>
    /// Where a window actually stands on the screen.
    /// </summary>
    public static class WindowExtensions
    {
        /// <summary>
        /// The top-left corner of the window. Left and Top keep the restored position while a
        /// window is maximized, so WPF's actual position fields are read then.
        /// </summary>
        public static Point GetPosition(this Window window)
        {
            if (window.WindowState != WindowState.Maximized)
                return new Point(window.Left, window.Top);
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var left = typeof(Window).GetField("_actualLeft", flags)?.GetValue(window);
            var top = typeof(Window).GetField("_actualTop", flags)?.GetValue(window);
            return new Point(left is double l ? l : window.Left, top is double t ? t : window.Top);
        }
    }
}
