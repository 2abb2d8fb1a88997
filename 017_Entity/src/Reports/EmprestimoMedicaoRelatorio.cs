/*
 * Row holder for a summary line: date, sequence, person code and name, value, pending total and
 * product text, plus the client, movement, movement product and loan parts. The constructor sets
 * strings to empty, numbers to 0, Data to Tool.getDefaultDateTime() and the four parts to empty
 * instances. Produto and DataEmissao are read through those parts.
 */
namespace Entity.Reports
{
    using System;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using Util;

    public class EmprestimoMedicaoRelatorio
    {
        public DateTime Data { get; set; }
        public Int32 Sequencia { get; set; }
        public Int64 Pessoa__Codigo { get; set; }
        public String Pessoa__Nome { get; set; }
        public Decimal Valor { get; set; }
        /// <summary>
        /// Joins code and name with " - ", so code 15 and name N give "15 - N"; the defaults give
        /// "0 - ".
        /// </summary>
        public String PessoaCodigoNome { get { return String.Format("{0} - {1}", this.Pessoa__Codigo, this.Pessoa__Nome); } }
        public Cli_For ClienteEmprestimo { get; set; }
        public Movimento Movimento { get; set; }
        public Movimento_Produto MovimentoProduto { get; set; }
        public MovimentoEmprestimo MovimentoEmprestimo { get; set; }
        public String CodigoProduto { get; set; }
        public String DescricaoProduto { get; set; }
        public Decimal TotalPendente { get; set; }

        public EmprestimoMedicaoRelatorio() {
            this.Data = Tool.getDefaultDateTime();
            this.Sequencia = 0;
            this.Pessoa__Codigo = 0;
            this.Pessoa__Nome = String.Empty;
            this.Valor = 0;
            this.ClienteEmprestimo = new Cli_For();
            this.Movimento = new Movimento();
            this.MovimentoProduto = new Movimento_Produto();
            this.MovimentoEmprestimo = new MovimentoEmprestimo();
            this.CodigoProduto = String.Empty;
            this.DescricaoProduto = String.Empty;
            this.TotalPendente = 0;
        }

        public Produto Produto
        {
            get { return MovimentoProduto.Produto; }
        }

        /// <summary>
        /// Taken from Movimento.Data with the time dropped, not from MovimentoEmprestimo.
        /// </summary>
        public DateTime DataEmissao
        {
            get { return Movimento.Data.Date; }
        }

    }
}
