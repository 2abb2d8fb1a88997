/*
 * Rates the data returned by HardwareInfoBLL.getBenchmark against three threshold profiles and
 * returns one BenchmarkGauge per profile. Each profile method compares the same measurements with
 * its own three thresholds through evalCheck, builds a matching tooltip through evalTooltip, and
 * sums weighted evalGauge scores into Needle. The measurements are ProcessadorVelocidade,
 * ProcessadorCores, Memoria, Memoria against TamanhoBanco, ReleaseDate, the first drive's size and
 * free space, and TemSsd. Every profile method reads the static BenchmarkGauge.Benchmark, so it
 * must be assigned before any of them runs.
 */
using System.Linq;
using System.Collections.ObjectModel;
using Util.Extensions;
using System;

namespace BLL
{
    public static class BenchmarkBLL
    {
        /// <summary>
        /// Builds the gauges in the order evalEstacao, evalServidor, evalRede5Maq, which is also
        /// the order of the returned collection.
        /// </summary>
        public static ObservableCollection<BenchmarkGauge> getBenchmarkGauges()
        {
            ObservableCollection<BenchmarkGauge> gauges = new ObservableCollection<BenchmarkGauge>();

            // The eval methods below read this static property rather than taking a parameter, so
            // this assignment must come first. A later call replaces what every gauge sees through
            // it.
            BenchmarkGauge.Benchmark = HardwareInfoBLL.getBenchmark();

            gauges.Add(benchmarkGaugeEstacao());
            gauges.Add(benchmarkGaugeServidor());
            gauges.Add(benchmarkGaugeRede5Maq());

            return gauges;
        }

        static BenchmarkGauge benchmarkGaugeServidor()
        {
            BenchmarkGauge benchmarkGauge = new BenchmarkGauge();

            benchmarkGauge.Description = "Servidor";

            evalServidor(benchmarkGauge);

            return benchmarkGauge;
        }

        static BenchmarkGauge benchmarkGaugeEstacao()
        {
            BenchmarkGauge benchmarkGauge = new BenchmarkGauge();

            benchmarkGauge.Description = "Estação";

            evalEstacao(benchmarkGauge);

            return benchmarkGauge;
        }

        static BenchmarkGauge benchmarkGaugeRede5Maq()
        {
            BenchmarkGauge benchmarkGauge = new BenchmarkGauge();

            benchmarkGauge.Description = "Rede com 5 máquinas";

            evalRede5Maq(benchmarkGauge);

            return benchmarkGauge;
        }

        /// <summary>
        /// Returns a level from 0 to 3 by testing the highest threshold first, so thresholds are
        /// expected in ascending order. With value 2.2 and thresholds 2, 2.5 and 3 the result is 1.
        /// When all three thresholds are 0, any non-negative value gives 3.
        /// </summary>
        static int evalCheck(decimal value, decimal minimun, decimal recomended, decimal optimal)
        {
            int check = 0;
            if (value >= optimal)
                check = 3;
            else if (value >= recomended)
                check = 2;
            else if (value >= minimun)
                check = 1;
            return check;
        }

        /// <summary>
        /// Builds a four-line tooltip holding the current value and the three thresholds, each
        /// formatted with N0. Fractional figures such as 2.5 are therefore shown rounded to whole
        /// numbers, with the current culture's group separators.
        /// </summary>
        static string evalTooltip(decimal value, decimal minimun, decimal recomended, decimal optimal)
        {
            return "Atual: " + value.ToString("N0") + Environment.NewLine +
                   "Minimo: " + minimun.ToString("N0") + Environment.NewLine +
                   "Recomendado: " + recomended.ToString("N0") + Environment.NewLine +
                   "Ideal: " + optimal.ToString("N0");
        }

        /// <summary>
        /// Converts an evalCheck level into score points: 0 gives -3, 1 gives 0, 2 gives 7, 3 gives
        /// 10. Any other value falls through to 0, so an Ssd value of 4 counts neither for nor
        /// against the machine.
        /// </summary>
        static int evalGauge(int value)
        {
            int check = 0;
            if (value.Equals(0))
                check = -3;
            else if (value.Equals(1))
                check = 0;
            else if (value.Equals(2))
                check = 7;
            else if (value.Equals(3))
                check = 10;
            return check;
        }

        /// <summary>
        /// Strictest of the three profiles: most of its thresholds are higher than those in
        /// evalServidor, whose own thresholds are equal to or higher than those in evalEstacao.
        /// </summary>
        static void evalRede5Maq(BenchmarkGauge benchmarkGauge)
        {
            // Converted with the same bytesToBestSize(3) call used for Memoria and the drive
            // sizes, so the ratio thresholds below compare figures produced the same way.
            decimal tamBanco = BenchmarkGauge.Benchmark.TamanhoBanco.bytesToBestSize(3);

            benchmarkGauge.Processador = evalCheck(BenchmarkGauge.Benchmark.ProcessadorVelocidade, 2, 2.5M, 3);
            benchmarkGauge.ProcessadorTooltip = evalTooltip(BenchmarkGauge.Benchmark.ProcessadorVelocidade, 2, 2.5M, 3);

            benchmarkGauge.ProcessadorCore = evalCheck(BenchmarkGauge.Benchmark.ProcessadorCores, 4, 6, 8);
            benchmarkGauge.ProcessadorCoreTooltip = evalTooltip(BenchmarkGauge.Benchmark.ProcessadorCores, 4, 6, 8);

            benchmarkGauge.Memoria = evalCheck((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), 12, 16, 32);
            benchmarkGauge.MemoriaTooltip = evalTooltip((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), 12, 16, 32);

            // Memoria is rated against tamBanco. With tamBanco 10 the thresholds are 10, 12.5 and
            // 15, so a Memoria figure of 13 gives level 2. If tamBanco is 0, every threshold is 0
            // and the level is 3.
            benchmarkGauge.BancoVsMemoria = evalCheck((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), tamBanco * 1, tamBanco * 1.25M, tamBanco * 1.5M);
            benchmarkGauge.BancoVsMemoriaTooltip = evalTooltip((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), tamBanco * 1, tamBanco * 1.25M, tamBanco * 1.5M);

            // Age is rated as a negative year difference. A ReleaseDate two years before the
            // current year gives -2, which reaches the recommended value here for level 2. The
            // current year or a later one gives 3.
            benchmarkGauge.ReleaseDate = evalCheck(BenchmarkGauge.Benchmark.ReleaseDate.Year - DateTime.Now.Year, -3, -2, -1);
            // The tooltip shows absolute years rather than differences, deriving each threshold
            // year from the current date with AddYears.
            benchmarkGauge.ReleaseDateTooltip = evalTooltip(BenchmarkGauge.Benchmark.ReleaseDate.Year, DateTime.Now.AddYears(-3).Year, DateTime.Now.AddYears(-2).Year, DateTime.Now.AddYears(-1).Year);

            // Only the first entry of ListDriveInfo is rated, both for TotalSize here and for
            // TotalFreeSpace below.
            benchmarkGauge.Tamanho = evalCheck(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSize(3), 240, 420, 840);
            benchmarkGauge.TamanhoTooltip = evalTooltip(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSize(3), 240, 420, 840);

            // Free space is measured in multiples of tamBanco: three, four or five times it for
            // the three levels.
            benchmarkGauge.Espaco = evalCheck(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSize(3), tamBanco * 3, tamBanco * 4, tamBanco * 5);
            benchmarkGauge.EspacoTooltip = evalTooltip(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSize(3), tamBanco * 3, tamBanco * 4, tamBanco * 5);

            // Set to 3 when TemSsd is true, 0 when it is false, and 4 when it is null. In the null
            // case the tooltip asks to run as administrator.
            benchmarkGauge.Ssd = BenchmarkGauge.Benchmark.TemSsd.HasValue ? BenchmarkGauge.Benchmark.TemSsd.Value ? 3 : 0 : 4;
            benchmarkGauge.SsdTooltip = BenchmarkGauge.Benchmark.TemSsd.HasValue ? BenchmarkGauge.Benchmark.TemSsd.Value ? "SSD\r\nAltamente recomendado: SSD" : "Sem SSD\r\nAltamente recomendado: SSD" : "Não Reconhecido\r\nExecute como administrador";
            // Sums eight ratings, with Memoria and BancoVsMemoria counted twice, giving ten
            // weighted terms of -3 to 10 each. The total runs from -30 when every level is 0 to
            // 100 when every level is 3. An Ssd of 4 adds 0, which caps the total at 90.
            benchmarkGauge.Needle = evalGauge(benchmarkGauge.Processador) + evalGauge(benchmarkGauge.ProcessadorCore) + evalGauge(benchmarkGauge.ReleaseDate) + (2 * evalGauge(benchmarkGauge.Memoria)) + (2 * evalGauge(benchmarkGauge.BancoVsMemoria)) + evalGauge(benchmarkGauge.Tamanho) + evalGauge(benchmarkGauge.Espaco) + evalGauge(benchmarkGauge.Ssd);
        }

        /// <summary>
        /// Same structure as evalRede5Maq with lower thresholds. Its Tamanho and Espaco thresholds
        /// match evalEstacao.
        /// </summary>
        static void evalServidor(BenchmarkGauge benchmarkGauge)
        {
            decimal tamBanco = BenchmarkGauge.Benchmark.TamanhoBanco.bytesToBestSize(3);

            benchmarkGauge.Processador = evalCheck(BenchmarkGauge.Benchmark.ProcessadorVelocidade, 1.7M, 2, 2.5M);
            benchmarkGauge.ProcessadorTooltip = evalTooltip(BenchmarkGauge.Benchmark.ProcessadorVelocidade, 1.7M, 2, 2.5M);

            benchmarkGauge.ProcessadorCore = evalCheck(BenchmarkGauge.Benchmark.ProcessadorCores, 2, 3, 4);
            benchmarkGauge.ProcessadorCoreTooltip = evalTooltip(BenchmarkGauge.Benchmark.ProcessadorCores, 2, 3, 4);

            benchmarkGauge.Memoria = evalCheck((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), 8, 12, 16);
            benchmarkGauge.MemoriaTooltip = evalTooltip((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), 8, 12, 16);

            // With tamBanco 10 the thresholds are 5, 10 and 15, so Memoria may be half of tamBanco
            // and still reach level 1.
            benchmarkGauge.BancoVsMemoria = evalCheck((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), tamBanco * 0.5M, tamBanco * 1M, tamBanco * 1.5M);
            benchmarkGauge.BancoVsMemoriaTooltip = evalTooltip((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), tamBanco * 0.5M, tamBanco * 1M, tamBanco * 1.5M);

            // Accepts older hardware than evalRede5Maq: four years back reaches level 1, and two
            // years back reaches level 3.
            benchmarkGauge.ReleaseDate = evalCheck(BenchmarkGauge.Benchmark.ReleaseDate.Year - DateTime.Now.Year, -4, -3, -2);
            benchmarkGauge.ReleaseDateTooltip = evalTooltip(BenchmarkGauge.Benchmark.ReleaseDate.Year, DateTime.Now.AddYears(-4).Year, DateTime.Now.AddYears(-3).Year, DateTime.Now.AddYears(-2).Year);

            benchmarkGauge.Tamanho = evalCheck(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSize(3), 120, 240, 420);
            benchmarkGauge.TamanhoTooltip = evalTooltip(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSize(3), 120, 240, 420);

            benchmarkGauge.Espaco = evalCheck(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSize(3), tamBanco * 2, tamBanco * 3, tamBanco * 4);
            benchmarkGauge.EspacoTooltip = evalTooltip(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSize(3), tamBanco * 2, tamBanco * 3, tamBanco * 4);

            benchmarkGauge.Ssd = BenchmarkGauge.Benchmark.TemSsd.HasValue ? BenchmarkGauge.Benchmark.TemSsd.Value ? 3 : 0 : 4;
            benchmarkGauge.SsdTooltip = BenchmarkGauge.Benchmark.TemSsd.HasValue ? BenchmarkGauge.Benchmark.TemSsd.Value ? "SSD\r\nAltamente recomendado: SSD" : "Sem SSD\r\nAltamente recomendado: SSD" : "Não Reconhecido\r\nExecute como administrador";
            benchmarkGauge.Needle = evalGauge(benchmarkGauge.Processador) + evalGauge(benchmarkGauge.ProcessadorCore) + evalGauge(benchmarkGauge.ReleaseDate) + (2 * evalGauge(benchmarkGauge.Memoria)) + (2 * evalGauge(benchmarkGauge.BancoVsMemoria)) + evalGauge(benchmarkGauge.Tamanho) + evalGauge(benchmarkGauge.Espaco) + evalGauge(benchmarkGauge.Ssd);
        }

        /// <summary>
        /// Most lenient profile: one core already reaches level 1, and Memoria needs only a quarter
        /// of tamBanco for level 1.
        /// </summary>
        static void evalEstacao(BenchmarkGauge benchmarkGauge)
        {
            decimal tamBanco = BenchmarkGauge.Benchmark.TamanhoBanco.bytesToBestSize(3);

            benchmarkGauge.Processador = evalCheck(BenchmarkGauge.Benchmark.ProcessadorVelocidade, 1.5M, 1.7M, 2);
            benchmarkGauge.ProcessadorTooltip = evalTooltip(BenchmarkGauge.Benchmark.ProcessadorVelocidade, 1.5M, 1.7M, 2);

            benchmarkGauge.ProcessadorCore = evalCheck(BenchmarkGauge.Benchmark.ProcessadorCores, 1, 2, 3);
            benchmarkGauge.ProcessadorCoreTooltip = evalTooltip(BenchmarkGauge.Benchmark.ProcessadorCores, 1, 2, 3);

            benchmarkGauge.Memoria = evalCheck((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), 4, 8, 12);
            benchmarkGauge.MemoriaTooltip = evalTooltip((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), 4, 8, 12);

            // With tamBanco 10 the thresholds are 2.5, 5 and 10.
            benchmarkGauge.BancoVsMemoria = evalCheck((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), tamBanco * 0.25M, tamBanco * 0.5M, tamBanco * 1M);
            benchmarkGauge.BancoVsMemoriaTooltip = evalTooltip((decimal)BenchmarkGauge.Benchmark.Memoria.bytesToBestSize(3), tamBanco * 0.25M, tamBanco * 0.5M, tamBanco * 1M);

            // Five years back reaches level 1, and three years back reaches level 3.
            benchmarkGauge.ReleaseDate = evalCheck(BenchmarkGauge.Benchmark.ReleaseDate.Year - DateTime.Now.Year, -5, -4, -3);
            benchmarkGauge.ReleaseDateTooltip = evalTooltip(BenchmarkGauge.Benchmark.ReleaseDate.Year, DateTime.Now.AddYears(-5).Year, DateTime.Now.AddYears(-4).Year, DateTime.Now.AddYears(-3).Year);

            benchmarkGauge.Tamanho = evalCheck(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSize(3), 120, 240, 420);
            benchmarkGauge.TamanhoTooltip = evalTooltip(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalSize.bytesToBestSize(3), 120, 240, 420);

            benchmarkGauge.Espaco = evalCheck(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSize(3), tamBanco * 2, tamBanco * 3, tamBanco * 4);
            benchmarkGauge.EspacoTooltip = evalTooltip(BenchmarkGauge.Benchmark.ListDriveInfo.FirstOrDefault().TotalFreeSpace.bytesToBestSize(3), tamBanco * 2, tamBanco * 3, tamBanco * 4);

            benchmarkGauge.Ssd = BenchmarkGauge.Benchmark.TemSsd.HasValue ? BenchmarkGauge.Benchmark.TemSsd.Value ? 3 : 0 : 4;
            benchmarkGauge.SsdTooltip = BenchmarkGauge.Benchmark.TemSsd.HasValue ? BenchmarkGauge.Benchmark.TemSsd.Value ? "SSD\r\nAltamente recomendado: SSD" : "Sem SSD\r\nAltamente recomendado: SSD" : "Não Reconhecido\r\nExecute como administrador";
            // Uses the same weights as the other two profiles, so Needle values from all three
            // gauges share the -30 to 100 range.
            benchmarkGauge.Needle = evalGauge(benchmarkGauge.Processador) + evalGauge(benchmarkGauge.ProcessadorCore) + evalGauge(benchmarkGauge.ReleaseDate) + (2 * evalGauge(benchmarkGauge.Memoria)) + (2 * evalGauge(benchmarkGauge.BancoVsMemoria)) + evalGauge(benchmarkGauge.Tamanho) + evalGauge(benchmarkGauge.Espaco) + evalGauge(benchmarkGauge.Ssd);
        }
    }
}
