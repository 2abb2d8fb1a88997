/*
 * Holds the figures for a results report: per-product result rows, overall totals, and a
 * three-level tree of account totals. DreRelatorio stores TotalVenda, TotalCusto and TotalDespesa
 * and derives the rest in getters: TotalBruto, TotalLiquido and percentages taken against
 * TotalVenda. PlanoConta3 holds the top nodes, each with DreRelatorioPlanoConta2 children in
 * Filhos, which in turn hold DreRelatorioPlanoConta1 leaves.
 */
namespace Entity.Reports
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Util;
    using Util.Extensions;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;

    public class DreRelatorioResultado
    {
        public Guid ProdutoIde { get; set; }
        public String TipoOperacao { get; set; }
        public Decimal Qtde { get; set; }
        public Decimal TotalVenda { get; set; }
        public Decimal TotalCusto { get; set; }

        /// <summary>
        /// Qtde is not assigned here and keeps the decimal default 0.
        /// </summary>
        public DreRelatorioResultado()
        {
            this.ProdutoIde = Guid.Empty;
            this.TipoOperacao = String.Empty;
            this.TotalVenda = 0;
            this.TotalCusto = 0;
        }
    }


    public class DreRelatorio
    {
        public Decimal TotalVenda { get; set; }
        public Decimal TotalCusto { get; set; }
        public Decimal TotalDespesa { get; set; }

        public List<DreRelatorioPlanoConta3> PlanoConta3 { get; set; }
        public List<CentroCusto> CentroCusto { get; set; }


        public DreRelatorio()
        {
            this.TotalVenda = 0;
            this.TotalCusto = 0;
            this.TotalDespesa = 0;
            this.PlanoConta3 = new List<DreRelatorioPlanoConta3>();
            this.CentroCusto = new List<CentroCusto>();
        }

        /// <summary>
        /// Computed by getPercentual_Do_Valor on TotalVenda; zero sales return 0 without calling
        /// it, and the other three percentages follow the same rule.
        /// </summary>
        public Decimal PercentualCusto
        {
            get { return TotalVenda.isNotZero() ? TotalVenda.getPercentual_Do_Valor(TotalCusto) : 0; }
        }

        /// <summary>
        /// Adds cost to sales, so a gross result below sales needs TotalCusto stored negative. For
        /// example, 1000 and -600 give 400; with TotalDespesa 150, TotalLiquido is 250.
        /// </summary>
        public Decimal TotalBruto
        {
            get { return TotalVenda + TotalCusto; }
        }

        public Decimal TotalLiquido
        {
            get { return TotalBruto - TotalDespesa; }
        }

        public Decimal PercentualLucroBruto
        {
            get { return TotalVenda.isNotZero() ? TotalVenda.getPercentual_Do_Valor(TotalBruto) : 0; }
        }

        public Decimal PercentualDespesa
        {
            get { return TotalVenda.isNotZero() ? TotalVenda.getPercentual_Do_Valor(TotalDespesa) : 0; }
        }

        public Decimal PercentualLucroLiquido
        {
            get { return TotalVenda.isNotZero() ? TotalVenda.getPercentual_Do_Valor(TotalLiquido) : 0; }
        }

        /// <summary>
        /// Flattens the second-level nodes of every top node into a new list on each read. Every
        /// PlanoConta3 entry needs a non-null Filhos, which has no constructor default here.
        /// </summary>
        public List<DreRelatorioPlanoConta2> ContasGrafico
        {
            get { return this.PlanoConta3.SelectMany(i => i.Filhos).ToList(); }
        }
    }

    /// <summary>
    /// The leaf level of the account tree; it has no Filhos.
    /// </summary>
    public class DreRelatorioPlanoConta1
    {
        public PlanoConta1 PlanoConta1 { get; set; }
        public Decimal Total { get; set; }
        public Decimal Perc { get; set; }
    }

    public class DreRelatorioPlanoConta2
    {
        public PlanoConta2 PlanoConta2 { get; set; }
        public Decimal Total { get; set; }
        public Decimal Perc { get; set; }
        public List<DreRelatorioPlanoConta1> Filhos { get; set; }
    }

    public class DreRelatorioPlanoConta3
    {
        public PlanoConta3 PlanoConta3 { get; set; }
        public Decimal Total { get; set; }
        public Decimal Perc { get; set; }
        public List<DreRelatorioPlanoConta2> Filhos { get; set; }
    }
}
