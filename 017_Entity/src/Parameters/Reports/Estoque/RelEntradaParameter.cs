/*
 * Gathers the filters for an entries report: branch and date range in ReportBase, plus supplier,
 * operation, price table, product, sort order, sequence text and a date kind from
 * RelEntradas.TIPO_DATA. The constructor stores the passed objects as given and creates only
 * Classificacao and Funcionario itself. The detailed and summarized parameter types reuse this
 * constructor unchanged.
 */
using Entity.Collections;
using Entity.Reports;
using System;
using System.ComponentModel;
using Util.Collections;

namespace Entity.Parameters.Reports.Estoque
{
    public class RelEntradaParameter : ParameterReportBase
    {
        /// <summary>
        /// Three names are aliases sharing a number with another member: POR_DATA equals
        /// DATA_LANCAMENTO (4), POR_DATA_EMISSAO equals DATA_NOTA (5) and POR_FORNECEDOR equals
        /// FORNECEDOR (6). A stored 4 therefore reads back under either name, and a switch cannot
        /// list both names of a pair as separate cases.
        /// </summary>
        public enum ORDENACAO
        {
            // The names callers also use for these values; the other supplier orders have their own.
            [Description("Data de lançamento")]
            POR_DATA = DATA_LANCAMENTO,
            [Description("Data da nota")]
            POR_DATA_EMISSAO = DATA_NOTA,
            [Description("Fornecedor")]
            POR_FORNECEDOR = FORNECEDOR,
            /// <summary>
            /// Values 7 to 9 follow the plain orders 1 to 6. No member is 0, so default(ORDENACAO)
            /// matches no named value.
            /// </summary>
            [Description("Código do fornecedor")]
            POR_FORNECEDOR_COD = 7,
            [Description("Fornecedor e nome do produto")]
            POR_FORNECEDOR_ORD_NOME_PRODUTO = 8,
            [Description("Fornecedor e recebimento")]
            POR_FORNECEDOR_RECEBIMENTO = 9,
            [Description("Código")]
            CODIGO = 1,
            [Description("Item")]
            ITEM = 2,
            [Description("Nome")]
            NOME = 3,
            [Description("Data de lançamento")]
            DATA_LANCAMENTO = 4,
            [Description("Data da nota")]
            DATA_NOTA = 5,
            [Description("Fornecedor")]
            FORNECEDOR = 6,
            
        }

        public Cli_For Fornecedor { get; set; }
        public Operacao Operacao { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        public Produto Produto { get; set; }
        public ORDENACAO OrderBy { get; set; }
        public String Sequencia { get; set; }
        public RelEntradas.TIPO_DATA TipoData { get; set; }
        public ClassificacaoCollection Classificacao { get; set; }
        public Funcionario Funcionario { get; set; }


        public RelEntradaParameter(Filial filial, DateRangeVr dateRange, Cli_For fornecedor, Operacao operacao, TabelaPreco tabelaPreco, Produto produto, ORDENACAO orderBy, String sequencia, RelEntradas.TIPO_DATA tipoData)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.Classificacao = new ClassificacaoCollection();
            // These four are kept exactly as passed, so a null argument stays null here, unlike
            // Classificacao and Funcionario, which are always new instances.
            this.Fornecedor = fornecedor;
            this.Operacao = operacao;
            this.TabelaPreco = tabelaPreco;
            this.Produto = produto;
            this.OrderBy = orderBy;
            this.Sequencia = sequencia;
            this.TipoData = tipoData;
            this.Funcionario = new Funcionario();
        }
    }
}
