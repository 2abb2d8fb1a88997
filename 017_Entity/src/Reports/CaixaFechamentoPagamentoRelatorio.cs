namespace Entity.Reports
{
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using Util;
    using Util.Extensions;
    using Entity;

    /// <summary>
    /// Row holder for the cash-closing payment report. All five parts start as empty instances, so
    /// a report binding to a nested member never meets a null parent.
    /// </summary>
    public class CaixaFechamentoPagamentoRelatorio
    {
        public Filial Filial { get; set; }
        public Caixa Caixa { get; set; }
        public Financeiro_Caixa FinanceiroCaixa { get; set; }
        public Financeiro_Caixa_Mov Caixa_Mov { get; set; }
        /// <summary>Per payment form, what was counted at the closing less what the movements gave.</summary>
        public Financeiro_Caixa Diferenca { get; set; }

        public CaixaFechamentoPagamentoRelatorio()
        {
            this.Filial = new Filial();
            this.Caixa = new Caixa();
            this.FinanceiroCaixa = new Financeiro_Caixa();
            this.Caixa_Mov = new Financeiro_Caixa_Mov();
            this.Diferenca = new Financeiro_Caixa();

        }

    }
}
