/*
 * Row holder tying a product to its ClasseImpostoOperacao, ClasseImpostoOperacaoUf, Cest and Ncm
 * records. The constructor gives every part an empty instance, so nested members can be read
 * before a row is filled.
 */
namespace Entity.Reports
{
    using System;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using Util;

    public class ProdutoClasseImpostoOperacaoRelatorio
    {
        public Guid Ide { get; set; }
        public Produto Produto { get; set; }
        public ClasseImpostoOperacao ClasseImpostoOperacao { get; set; }
        public ClasseImpostoOperacaoUf ClasseImpostoOperacaoUf { get; set; }
        public Cest Cest { get; set; }
        public Ncm Ncm { get; set; }

        public ProdutoClasseImpostoOperacaoRelatorio()
        {
            this.Ide = new Guid();
            this.Produto = new Produto();
            this.ClasseImpostoOperacao = new ClasseImpostoOperacao();
            this.ClasseImpostoOperacaoUf = new ClasseImpostoOperacaoUf();
            this.Cest = new Cest();
            this.Ncm = new Ncm();
        }
    }
}
