namespace BLL
{
    /// <summary>
    /// One hardware rating (workstation, server, network) as BenchmarkBLL scores it and the
    /// benchmark screen draws it: a level from 0 to 3 per item with its tooltip, and the needle.
    /// The reading they are scored against is the shared Benchmark.
    /// </summary>
    public class BenchmarkGauge
    {
        public static Benchmark Benchmark { get; set; }

        public string Description { get; set; }

        public int Processador { get; set; }
        public string ProcessadorTooltip { get; set; }
        public int ProcessadorCore { get; set; }
        public string ProcessadorCoreTooltip { get; set; }
        public int Memoria { get; set; }
        public string MemoriaTooltip { get; set; }
        public int BancoVsMemoria { get; set; }
        public string BancoVsMemoriaTooltip { get; set; }
        public int ReleaseDate { get; set; }
        public string ReleaseDateTooltip { get; set; }
        public int Tamanho { get; set; }
        public string TamanhoTooltip { get; set; }
        public int Espaco { get; set; }
        public string EspacoTooltip { get; set; }
        public int Ssd { get; set; }
        public string SsdTooltip { get; set; }

        public int? Needle { get; set; }
        public int? Marker { get; set; }
        public int? Rangebar { get; set; }
    }
}
