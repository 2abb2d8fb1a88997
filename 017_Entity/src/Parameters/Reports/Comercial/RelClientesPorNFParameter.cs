/*
 * Holds the filters for a clients-by-invoice report. Branch and period go into ReportBase, and
 * callers set the remaining filters after construction. listCodOperacao hands the chosen
 * operations to a query as their codes.
 */
using Entity.Collections;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelClientesPorNFParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]

        public ClassificacaoCollection Classificacao { get; set; }
        public Cli_For Cliente { get; set; }
        public List<Operacao> Operacao { get; set; }
        public ORDEM Ordem { get; set; }

        #endregion

        #region [ CONSTRUTOR ]
        
        public RelClientesPorNFParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.Classificacao = new ClassificacaoCollection();
            this.Cliente = new Cli_For();
            this.Operacao = new List<Operacao>();
            this.Ordem = ORDEM.CODIGO;
        }

        #endregion
        
        #region [ CUSTOM ]

        /// <summary>
        /// Projects Operacao to its Codigo values in list order, keeping duplicates. An empty
        /// Operacao gives an empty list. The result is a new list, so editing it leaves Operacao
        /// unchanged.
        /// </summary>
        public List<int> listCodOperacao()
        {
            return this.Operacao.Select(i => i.Codigo).ToList();
        }
        #endregion

        #region [ ENUM ]

        public enum ORDEM
        {
            CODIGO,
            NOME,
            TOTAL,
            SEQUENCIA
        }

        #endregion
    }
}
