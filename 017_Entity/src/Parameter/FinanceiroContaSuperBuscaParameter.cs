/*
 * Base search filter for financial accounts, holding the fields the payable and receivable filters
 * share: description, due-date range, client, branch, chart-of-accounts entry, cash box, situation
 * and type lists, ordering and paging. Its constructor is protected, so only derived classes
 * create it.
 */
using System.Collections.Generic;
using Util;
using Util.Collections;

namespace Entity.Parameter
{
    public class FinanceiroContaSuperBuscaParameter
    {
        public string Descricao { get; set; }
        public DateRangeVr DataVencimento { get; set; }
        public Cli_For Cliente = new Cli_For();
        public Filial Filial = new Filial();
        public PlanoConta1 PlanoConta = new PlanoConta1();
        public Caixa Caixa = new Caixa();
        public List<string> ListSituacao { get; set; }
        public List<string> ListTipo { get; set; }
        public string CustomOrderBy { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }

        protected FinanceiroContaSuperBuscaParameter()
        {
            // These replace the instances the field initializers just created, so every object
            // ends up with its own fresh members; Skip and Take both start at 0.
            this.Cliente    = new Cli_For();
            this.Filial     = new Filial();
            this.PlanoConta = new PlanoConta1();
            this.Caixa      = new Caixa();
            this.Descricao  = this.CustomOrderBy = string.Empty;
            this.DataVencimento     = new DateRangeVr();
            this.ListSituacao       = new List<string>();
            this.ListTipo           = new List<string>();
            this.Skip               = this.Take = 0;
        }
    }
}
