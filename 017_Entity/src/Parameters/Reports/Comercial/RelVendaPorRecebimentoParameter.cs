/*
 * Filters the sales-by-payment reports by branch and period, cash register, seller, date type and
 * chosen operations. Each filter starts as a new empty object, and the date type starts at
 * DataViewer.
 */
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaPorRecebimentoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public Caixa Caixa { get; set; }
        public List<Operacao> Operacao { get; set; }
        public Funcionario Vendedor { get; set; }
        public TipoData TipoData { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public RelVendaPorRecebimentoParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.Caixa = new Caixa();
            this.Operacao = new List<Operacao>();
            this.Vendedor = new Funcionario();
            this.TipoData = TipoData.DataViewer;
        }
        #endregion

        #region [ CUSTOM ]
        /// <summary>
        /// Builds a new list of Codigo values in the order of Operacao, keeping duplicates. No
        /// operations yields an empty list.
        /// </summary>
        public List<int> listCodOperacao()
        {
            return this.Operacao.Select(i => i.Codigo).ToList();
        }
        #endregion
    }
}
