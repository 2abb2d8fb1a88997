/*
 * Sintegra settings: a default path, an operation, a nature of operation, a UF, date and purpose
 * filters, and an ICMS entry flag.
 */
using Util.Extensions;

namespace Entity.Configs
{
    public class Sintegra_Config
    {
        public string CaminhoPadrao { get; set; }
        public int OperacaoPadrao { get; set; }
        public int NaturezaOperacao { get; set; }
        public string Uf { get; set; }
        public int FiltroDataEntrada { get; set; }
        public int FiltroDataSaida { get; set; }
        public int FiltroFinalidade { get; set; }
        public bool NaoDestacarIcmsEntrada { get; set; }
        public string TELA = "SINTEGRA_CONFIG";
        public Sintegra_Config()
        {
            this.CaminhoPadrao = this.Uf = string.Empty;
            this.NaturezaOperacao = this.FiltroFinalidade = this.OperacaoPadrao = 0;
            // The date filters get the same defaults as SPED_Config, Gravacao for entries and
            // AutorizacaoRecebimento for exits, stored as integers through toInt.
            this.FiltroDataEntrada = Movimento.FiltroDataEntradaSpedSintegraEnumerator.Gravacao.toInt();
            this.FiltroDataSaida = Movimento.FiltroDataEntradaSpedSintegraEnumerator.AutorizacaoRecebimento.toInt();
            this.NaoDestacarIcmsEntrada = false;
        }
    }
}
