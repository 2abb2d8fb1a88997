/*
 * SPED settings: a default path and operation, an IPI taxpayer classification, date filters for
 * entries and exits, text settings for CFOP and the ICMS, PIS, COFINS, IPI and ISS CSTs, and two
 * credit flags.
 */
using Util.Extensions;

namespace Entity.Configs
{
    public class SPED_Config
    {

        public string CaminhoPadrao { get; set; }
        public int OperacaoPadrao { get; set; }
        public int ClassificacaoContribuinteIpi { get; set; }
        public int FiltroDataEntrada { get; set; }
        public int FiltroDataSaida { get; set; }
        public string ConfiguracaoDeCfop { get; set; }
        public string ConfiguracaoDeIcmsCst { get; set; }
        public string ConfiguracaoDePisCst { get; set; }
        public string ConfiguracaoDeCofinsCst { get; set; }
        public string ConfiguracaoDeIpiCst { get; set; }
        public string ConfiguracaoDeIssCst { get; set; }

        public bool ApropriarCreditoIcmsSt { get; set; }
        public bool ApropriarCreditoIpi { get; set; }
        public string TELA = "SPED_CONFIG";
        public SPED_Config()
        {
            this.CaminhoPadrao = string.Empty;
            this.OperacaoPadrao = 0;
            this.ClassificacaoContribuinteIpi = 9;
            // Both date filters store the integer of a FiltroDataEntradaSpedSintegraEnumerator
            // member through toInt: Gravacao for entries and AutorizacaoRecebimento for exits.
            this.FiltroDataEntrada = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao.toInt();
            this.FiltroDataSaida = Movimento.FiltroDataEntradaSpedSintegraEnumerator.AutorizacaoRecebimento.toInt();
            this.ConfiguracaoDeCfop =string.Empty;
            this.ConfiguracaoDeIcmsCst = string.Empty;
            this.ConfiguracaoDePisCst =string.Empty;
            this.ConfiguracaoDeCofinsCst = string.Empty;
            this.ConfiguracaoDeIpiCst = string.Empty;
            this.ConfiguracaoDeIssCst = string.Empty;
            // Both credit flags start true; the CFOP and CST texts above start empty rather than
            // null.
            this.ApropriarCreditoIcmsSt = true;
            this.ApropriarCreditoIpi = true;
    }
    }
}
