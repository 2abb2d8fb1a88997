using System;
using System.Collections.Generic;
using System.IO;

namespace BLL
{
    /// <summary>
    /// One reading of this machine's hardware (HardwareInfoBLL.getBenchmark): processor name,
    /// cores and speed in GHz, memory and database size in bytes, the processor's release date,
    /// the fixed drives and whether the system drive is an SSD (null when it could not be read).
    /// </summary>
    public class Benchmark
    {
        public string Processador { get; set; }
        public int ProcessadorCores { get; set; }
        public decimal ProcessadorVelocidade { get; set; }
        public long Memoria { get; set; }
        public long TamanhoBanco { get; set; }
        public DateTime ReleaseDate { get; set; }
        public List<DriveInfo> ListDriveInfo { get; set; } = new List<DriveInfo>();
        public bool? TemSsd { get; set; }
    }
}
