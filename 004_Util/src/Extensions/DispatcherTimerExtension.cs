/*
 * Restarts a WPF DispatcherTimer by stopping and starting it, so its Interval counts again from
 * the moment of the call.
 */
using System;
using System.Windows.Threading;

namespace Util.Extensions
{
    public static class DispatcherTimerExtension
    {
        public static void restart(this DispatcherTimer timer)
        {
            try
            {
                timer.Stop();
                timer.Start();

            }
            catch (Exception) { throw; }
        }
    }
}
