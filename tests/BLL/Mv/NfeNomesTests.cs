using System;
using System.IO;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// NF-e jobs that match enum names with text kept elsewhere, on the SQL Server stand-in: the
    /// web service rows the upgrades write, the XML export's folder per model, the watermark of a
    /// denied note.
    /// </summary>
    [Collection("ArqID.txt")]
    public class NfeNomesTests
    {
        [Fact]
        public void nfe_jobs_find_the_text_their_enum_names_stand_for()
        {
            Core.CoreLogin.entrar(true);
            // The branch's web services window reads the download URL the upgrade stored under
            // 'DownloadNFe' (Update.upVersion470).
            string uf = "T" + Livre.codigo("NFe_WebServices.UF", 1000, 8999, "T");
            NfeWebServiceBLL.save(new NFe_WebService { UF = uf, Ambiente = 1, Servico = "DownloadNFe", Versao = 3.1m, URL = "https://nfe.example/NFeDistribuicaoDFe.asmx" });
            Assert.Equal("https://nfe.example/NFeDistribuicaoDFe.asmx", NfeWebServiceBLL.get(uf, 1, NFe_WebService.Servico_ID.DownloadNFe).URL);

            // The XML export puts each model's files in a folder named after it.
            string pasta = Path.Combine(Path.GetTempPath(), "xml-" + Guid.NewGuid().ToString("N"));
            Assert.EndsWith(@"\NFe\", Movimento_NFeBLL.createDirectoryExportXML(Movimento_NFe.MODELO.NFe, pasta, false, DateTime.Today));
            Assert.EndsWith(@"\NFCe\", Movimento_NFeBLL.createDirectoryExportXML(Movimento_NFe.MODELO.NFCe, pasta, false, DateTime.Today));

            // A denied note's preview is marked as denied.
            var negada = new Movimento_NFe { Modelo = Movimento_NFe.MODELO.NFe.toInt(), Codigo_Status = 302, Descricao_Status = "Uso Denegado: Irregularidade fiscal do destinatario" };
            Assert.Equal("NF-e Denegada", EtiquetaBLL.CriarMarcaDagua(negada.getNFe_Situacao).Text);
        }
    }
}
