/*
 * Holds the filters and sort key for a purchase performance report over one branch and date range.
 * The constructor wraps the branch and range into ReportBase and gives all seven other settings a
 * starting value: empty instances for the object filters, 0, false, ENTRADA or CODIGO for the
 * rest. Callers then change only what the user picked.
 */
using System;
using Util.Collections;
using System.ComponentModel;
using Entity.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelDesempenhoDeComprasParameter : ParameterReportBase
    {
        /// <summary>
        /// Values are implicit, so CODIGO is 0 and the rest count up in declaration order to
        /// TOTAL_VENDA at 7; each Description carries the label text.
        /// </summary>
        public enum ORDENACAO
        {
            [Description("Código")]
            CODIGO, [Description("Lucro")]LUCRO, [Description("Nome")]NOME, [Description("Qtde Compra")]QTDE_COMPRA,
            [Description("Qtde Venda")]QTDE_VENDA, [Description("Qtde Estoque")]QTDE_ESTOQUE, [Description("Total de Custo")]TOTAL_CUSTO,
            [Description("Total de Venda")]TOTAL_VENDA
        }

        /// <summary>
        /// ENTRADA is 0, so it is both the constructor's choice and default(TIPO_DATA).
        /// </summary>
        public enum TIPO_DATA
        {
            [Description("Entradas")] ENTRADA, [Description("Emissão da nota")] EMISSAO, [Description("Recebimento da nota")] RECEBIMENTO
        }

        public Int32 Sequencia { get; set; }
        public Cli_For Fornecedor { get; set; }
        public TIPO_DATA TipoDeData { get; set; }
        public ClassificacaoCollection Classificacao { get; set; }
        public Boolean ShowProdutosSemSaidas { get; set; }
        public ORDENACAO Ordem { get; set; }
        public Produto Produto { get; set; }

        public RelDesempenhoDeComprasParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.Sequencia = 0;
            // Fornecedor, Classificacao and Produto start as new instances rather than null, so
            // their members can be read before a caller sets them.
            this.Fornecedor = new Cli_For();
            this.TipoDeData = TIPO_DATA.ENTRADA;
            this.Classificacao = new ClassificacaoCollection();
            this.ShowProdutosSemSaidas = false;
            this.Ordem = ORDENACAO.CODIGO;
            this.Produto = new Produto();
        }
    }
}
