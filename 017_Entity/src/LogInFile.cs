/*
 * Appends timestamped lines to a log.txt in the application's base directory, one line per
 * setMessage call. The static lastTime is shared across calls, so each line records the
 * milliseconds elapsed since the previous call. emptyFile truncates the file and starts that clock
 * on first use; calling it before setMessage keeps the first interval from being measured from the
 * initial 1900 value.
 */
using System;
using System.IO;
using Util.Extensions;

namespace Entity
{
    public class LogInFile
    {
        private static String caminho = AppDomain.CurrentDomain.BaseDirectory + "log.txt";
        private static DateTime lastTime = new DateTime(1900, 1, 1);

        public static void emptyFile()
        {
            // Only replaces lastTime while it still counts as the default date, so emptying the
            // file again later does not reset the interval clock.
            lastTime = lastTime.isDefaultDate() ? DateTime.Now : lastTime;
            verifyAndCreateFile();
            File.WriteAllText(caminho, string.Empty);
        }


        private static void verifyAndCreateFile()
        {
            // File.Create returns an open stream; disposing it at once releases the handle so the
            // following write can open the file.
            if (!File.Exists(caminho))
                File.Create(caminho).Dispose();
        }


        public static void setMessage(String message)
        {
            DateTime now = DateTime.Now;
            var diff = now - lastTime;
            lastTime = now;
            // Fields are separated by semicolons: local time to milliseconds, elapsed milliseconds
            // since the previous line, Unix epoch milliseconds in UTC, then the message. For
            // example, calls at 10:00:00.000 and 10:00:01.250 give 1250 as the second field.
            String msg = String.Format("{0};{1};{2};{3}{4}",
                now.ToString("dd/MM/yyyy HH:mm:ss:fff"),
                diff.TotalMilliseconds,
                (long) (now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds,
                message,
                Environment.NewLine);

            File.AppendAllText(caminho, msg);
        }
    }
}
