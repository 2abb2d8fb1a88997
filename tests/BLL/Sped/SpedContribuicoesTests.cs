using System.ComponentModel;
using System.IO;
using System.Linq;
using BLL.Sped;
using Entity;
using Entity.Enumerators.SintegraSpedEnumerators;
using Tests.DAL;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Sped
{
    /// <summary>
    /// The SPED EFD Contribuições job as the SPED program runs it: gerarSPED over the month of
    /// SpedSintegraDados on the SQL Server stand-in.
    /// </summary>
    public class SpedContribuicoesTests
    {
        [Fact]
        public void record_0100_holds_the_accountants_phone_as_typed_and_an_empty_fax()
        {
            ArqIDLocal.write();
            var d = new SpedSintegraDados();
            Login.get.Filial = d.Filial;
            Login.get.FiltroEntradasSpedSintegra = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao;
            Login.get.FiltroSaidasSpedSintegra = FiltroDataSaidaSpedSintegraEnumerator.Gravacao;
            var pasta = Path.Combine(Path.GetTempPath(), "spedpc" + d.Filial.Codigo);
            SpedBLL.errorHistory.Clear();

            SpedBLL.gerarSPED(pasta, new DateRangeVr(SpedSintegraDados.Inicio, SpedSintegraDados.Fim), (int)SpedBLL.MODELO_SPED.EFD_CONTRIBUICOES, false, SpedSintegraDados.Fim, 1,
                new BackgroundWorker { WorkerReportsProgress = true }, false);

            // The program writes caminho + "\SPED_Contribuicoes_...": beside the folder, under Mono.
            var arquivo = Directory.GetFiles(Path.GetDirectoryName(pasta), Path.GetFileName(pasta) + "\\SPED_Contribuicoes_*").Single();
            Assert.Equal("|0100|MARIA CONTADORA|12345678909|SC012345||88000100|RUA C|1||CENTRO|4833330000||maria@contab.com|4205407|",
                File.ReadAllLines(arquivo, System.Text.Encoding.Default).Single(l => l.StartsWith("|0100|")));
        }
    }
}
