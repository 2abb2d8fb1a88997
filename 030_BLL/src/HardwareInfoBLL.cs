using DALCore.Databases;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.Sockets;
using Util;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Reads this machine's hardware and system for the machine register and the benchmark
    /// screen, from Windows' management data (WMI). A value WMI can't give (another system, no
    /// rights) comes back empty, zero or, for the SSD, null.
    /// </summary>
    public class HardwareInfoBLL
    {
        static object wmi(string className, string property, string scope = @"root\cimv2")
        {
            try
            {
                using (var searcher = new ManagementObjectSearcher(scope, $"SELECT {property} FROM {className}"))
                    return searcher.Get().Cast<ManagementBaseObject>().Select(i => i[property]).FirstOrDefault(i => i != null);
            }
            catch
            {
                return null;
            }
        }

        public static string getCpu() => (wmi("Win32_Processor", "Name")?.ToString() ?? Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty).Trim();

        /// <summary>
        /// Bytes of memory installed.
        /// </summary>
        public static long getPhysicalMemory() => Convert.ToInt64(wmi("Win32_ComputerSystem", "TotalPhysicalMemory") ?? 0L);

        /// <summary>
        /// Bytes the current database takes (data and log files; SQL Server counts 8 KB pages).
        /// </summary>
        public static long DbSize() => Convert.ToInt64(DataWorker.db.executeScalar("SELECT SUM(CAST(size AS BIGINT)) * 8192 FROM sys.database_files") ?? 0L);

        /// <summary>
        /// Whether a physical disk is a solid-state one (media type 4); null when the storage
        /// data can't be read, which needs administrator rights.
        /// </summary>
        public static bool? hasSSD()
        {
            var mediaType = wmi("MSFT_PhysicalDisk", "MediaType", @"root\Microsoft\Windows\Storage");
            return mediaType == null ? (bool?)null : Convert.ToInt32(mediaType).Equals(4);
        }

        public static string getVersionOs() => wmi("Win32_OperatingSystem", "Caption")?.ToString() ?? Environment.OSVersion.ToString();

        public static DateTime getWindowsInstallationDateTime()
        {
            var installDate = wmi("Win32_OperatingSystem", "InstallDate");
            return installDate == null ? Tool.getDefaultDateTime() : ManagementDateTimeConverter.ToDateTime(installDate.ToString());
        }

        public static string getLocalIPAddress() => Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(i => i.AddressFamily.Equals(AddressFamily.InterNetwork))?.ToString() ?? string.Empty;

        static DriveInfo[] listFixedDrives() => DriveInfo.GetDrives().Where(i => i.IsReady && i.DriveType.Equals(DriveType.Fixed)).ToArray();

        /// <summary>
        /// Free bytes on the first fixed drive (the system's).
        /// </summary>
        public static long getTotalFreeSpaceDisk() => listFixedDrives().FirstOrDefault()?.TotalFreeSpace ?? 0L;

        /// <summary>
        /// One reading for the benchmark: the BIOS date stands for the machine's age, the clock
        /// speed is in GHz.
        /// </summary>
        public static Benchmark getBenchmark()
        {
            var releaseDate = wmi("Win32_BIOS", "ReleaseDate");
            return new Benchmark
            {
                Processador = getCpu(),
                ProcessadorCores = Convert.ToInt32(wmi("Win32_Processor", "NumberOfCores") ?? Environment.ProcessorCount),
                ProcessadorVelocidade = Convert.ToDecimal(wmi("Win32_Processor", "MaxClockSpeed") ?? 0) / 1000m,
                Memoria = getPhysicalMemory(),
                TamanhoBanco = DbSize(),
                ReleaseDate = releaseDate == null ? Tool.getDefaultDateTime() : ManagementDateTimeConverter.ToDateTime(releaseDate.ToString()),
                ListDriveInfo = listFixedDrives().ToList(),
                TemSsd = hasSSD()
            };
        }
    }
}
