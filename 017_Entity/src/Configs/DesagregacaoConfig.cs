/*
 * Holds default operation codes for three steps, client and supplier Guids, scale options and a
 * price table Guid, all starting at zero, false or Guid.Empty.
 */
using System;

namespace Entity.Configs
{
    public class DesagregacaoConfig
    {
        public int OperacaoPadraoDesagregacao { get; set; }
        public int OperacaoPadraoProdutoFinal { get; set; }
        public int OperacaoPadraoPerdas { get; set; }
        public Guid Cliente { get; set; }
        public Guid Fornecedor { get; set; }
        public bool UtilizaBalanca { get; set; }
        public int BalancaDigitos { get; set; }
        public int BalancaEtiquetaRetorno { get; set; }
        public Guid TabelaPreco { get; set; }
        public string TELA = "DESAGREGACAO_CONFIG";

        public DesagregacaoConfig()
        {
            this.OperacaoPadraoProdutoFinal = this.OperacaoPadraoPerdas = this.OperacaoPadraoDesagregacao = 0;
            // The chained assignment sets Fornecedor to Guid.Empty first and then gives Cliente
            // the same value.
            this.Cliente =
            this.Fornecedor = Guid.Empty;
            this.UtilizaBalanca = false;
            this.BalancaDigitos = 0;
            this.BalancaEtiquetaRetorno = 0;
            this.TabelaPreco = Guid.Empty;
        }
    }
}
