/*
 * Base filter for the discount sales reports: branch and period in ReportBase, plus chosen
 * operations, seller, cashier and cancellation reason. Each of these starts as a new empty object
 * or list.
 */
using System.Collections.Generic;
using System.Linq;
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendasPorDescontoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public List<Operacao> Operacao { get; set; }
        public Funcionario Vendedor { get; set; }
        public Funcionario Operador__Caixa { get; set; }
        public MotivoCancelamento Motivo { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public RelVendasPorDescontoParameter(Filial filial, DateRangeVr dateRange)
        {
            this.ReportBase = new Collections.ReportBaseColletion(filial, dateRange);
            this.Operacao = new List<Operacao>();
            this.Vendedor = new Funcionario();
            this.Operador__Caixa = new Funcionario();
            this.Motivo = new MotivoCancelamento();
        }
        #endregion

        #region [ CUSTOM ]
        /// <summary>
        /// Returns the Codigo of each chosen operation in a new list, in the same order with
        /// duplicates kept. It is empty when Operacao is empty.
        /// </summary>
        public List<int> listCodOperacao()
        {
            return this.Operacao.Select(i => i.Codigo).ToList();
        }
        #endregion
    }
}
