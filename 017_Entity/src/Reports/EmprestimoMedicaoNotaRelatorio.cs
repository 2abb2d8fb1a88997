/*
 * Row holder joining Cli_For, Movimento, Movimento_Produto, MovimentoEmprestimo,
 * MovimentoEmprestimoAcerto, MedicaoItem and Filial for one note line. The constructor fills all
 * seven parts with empty instances, and the read-only properties pass single values through from
 * them. Most come from MovimentoEmprestimo, Produto comes from MovimentoProduto, and DataAcerto
 * comes from MovimentoEmprestimoAcerto. DataInicial and DataFinal drop the time of day, while
 * DataAcerto, DataVencimento and DataEmissao keep it.
 */
namespace Entity.Reports
{
    using System;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using Util;
    public class EmprestimoMedicaoNotaRelatorio
    {
        public Cli_For ClienteEmprestimo { get; set; }
        public Movimento Movimento { get; set; }
        public Movimento_Produto MovimentoProduto { get; set; }
        public MovimentoEmprestimo MovimentoEmprestimo { get;set; }
        public MovimentoEmprestimoAcerto MovimentoEmprestimoAcerto { get; set; }
        public MedicaoItem MedicaoItem { get; set; }
        public Filial Filial { get; set; }

        public EmprestimoMedicaoNotaRelatorio() {
            this.ClienteEmprestimo = new Cli_For();
            this.Movimento = new Movimento();
            this.MovimentoProduto = new Movimento_Produto();
            this.MovimentoEmprestimo = new MovimentoEmprestimo();
            this.MovimentoEmprestimoAcerto = new MovimentoEmprestimoAcerto();
            this.MedicaoItem = new MedicaoItem();
            this.Filial = new Filial();
        }

        /// <summary>
        /// Reads through MovimentoProduto, so setting that part to null makes this getter throw;
        /// the same holds for every pass-through below and its source part.
        /// </summary>
        public Produto Produto
        {
            get { return MovimentoProduto.Produto; }
        }

        public Int32 Sequencia
        {
            get { return MovimentoEmprestimo.Sequencia; }
        }

        /// <summary>
        /// .Date drops the time, so 10:30 on a day returns midnight of that day and two starts on
        /// the same day compare equal.
        /// </summary>
        public DateTime DataInicial
        {
            get { return MovimentoEmprestimo.DataInicial.Date; }
        }

        public DateTime DataFinal
        {
            get { return MovimentoEmprestimo.DataFinal.Date; }
        }

        public String Obra
        {
            get { return MovimentoEmprestimo.Obra; }
        }

        public String Observacao
        {
            get { return MovimentoEmprestimo.Observacao; }
        }

        public Decimal TotalFinal
        {
            get { return MovimentoEmprestimo.TotalFinal; }
        }

        public Decimal Desconto
        {
            get { return MovimentoEmprestimo.Desconto; }
        }

        public Decimal OutroValor
        {
            get { return MovimentoEmprestimo.OutroValor; }
        }

        public bool AVista
        {
            get { return MovimentoEmprestimo.AVista; }
        }

        /// <summary>
        /// Taken from the settlement part, not from MovimentoEmprestimo, and keeps its time of day.
        /// </summary>
        public DateTime DataAcerto
        {
            get { return MovimentoEmprestimoAcerto.DataAcerto; }
        }

        public DateTime DataVencimento
        {
            get { return MovimentoEmprestimo.DataVencimento; }
        }

        /// <summary>
        /// Unlike EmprestimoMedicaoRelatorio.DataEmissao, this comes from MovimentoEmprestimo and
        /// keeps the time.
        /// </summary>
        public DateTime DataEmissao
        {
            get { return MovimentoEmprestimo.DataEmissao; }
        }
    }
}
