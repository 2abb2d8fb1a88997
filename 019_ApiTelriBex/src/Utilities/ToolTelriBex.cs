/*
 * Writes request logs for Api: the two-argument overload serves requestGet, and the three-argument
 * one also records the request body for makeRequest. Both return at once unless
 * Entity.Login.get.VerboseMode is set. Both swallow every exception, so a logging problem never
 * reaches the caller or changes an HTTP result.
 */
using System;
using System.IO;
using Util;

namespace ApiTelriBex.Utilities
{
    /// <summary>
    /// Appends one entry per call to a daily file named yyyyMMdd.txt under log\TelriBex in the
    /// application folder. Writes only while VerboseMode is on.
    /// </summary>
    public class ToolTelriBex
    {
        public static void saveLogRequest(string url, string request, string response)
        {
            if (!Entity.Login.get.VerboseMode)
                return;

            try
            {
                // Path joined with backslashes under the application base folder;
                // Tool.createDirectory is called before every write.
                var path = AppDomain.CurrentDomain.BaseDirectory + @"\log\TelriBex";
                Tool.createDirectory(path);

                // FileMode.Append creates the day's file when it is missing and writes at its end.
                // The entry's timestamp is DateTime.Now in the current culture's format.
                using (var memoryStream = File.Open(path + @"\" + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt", FileMode.Append))
                {
                    using (var streamWriter = new StreamWriter(memoryStream))
                    {
                        streamWriter.WriteLine(string.Format("DATA: {0}{1}URL: {2}{3}REQUEST: {4}{5}RESPONSE: {6}{7}",
                            DateTime.Now, Environment.NewLine, url, Environment.NewLine, request, Environment.NewLine, response, Environment.NewLine));
                    }
                }
            }
            catch
            {
            }
        }

        public static void saveLogRequest(string url, string response)
        {
            if (!Entity.Login.get.VerboseMode)
                return;

            try
            {
                // Same folder and daily file as the three-argument overload, so both kinds of
                // entry share one log.
                var path = AppDomain.CurrentDomain.BaseDirectory + @"\log\TelriBex";
                Tool.createDirectory(path);

                using (var memoryStream = File.Open(path + @"\" + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt", FileMode.Append))
                {
                    using (var streamWriter = new StreamWriter(memoryStream))
                    {
                        streamWriter.WriteLine(string.Format("DATA: {0}{1}URL: {2}{3}RESPONSE: {4}{5}",
                            DateTime.Now, Environment.NewLine, url, Environment.NewLine, response, Environment.NewLine));
                    }
                }
            }
            catch
            {
            }
        }
    }
}
