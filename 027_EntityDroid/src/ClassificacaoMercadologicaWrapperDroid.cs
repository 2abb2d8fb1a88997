/*
 * Wraps one row of a merchandise hierarchy: Tipo says which level the row is (class, subclass,
 * group, family, product or favorite), and the matching nested object carries its data. The
 * constructor creates every nested object and zeroes the price, so none of them is null on a new
 * instance whichever level is used.
 */
using EntityDroid.Util;
using Newtonsoft.Json;

namespace EntityDroid
{
    public class ClassificacaoMercadologicaWrapperDroid
    {
        public TIPO Tipo { get; set; }
        public string Nome { get; set; }
        public ClasseDroid Classe { get; set; }
        public SubclasseDroid Subclasse { get; set; }
        public GrupoDroid Grupo { get; set; }
        public FamiliaDroid Familia { get; set; }
        public ProdutoDroid Produto { get; set; }
        public decimal ProdutoPreco__Preco { get; set; }

        public ClassificacaoMercadologicaWrapperDroid()
        {
            this.Nome = string.Empty;
            this.Classe = new ClasseDroid();
            this.Subclasse = new SubclasseDroid();
            this.Grupo = new GrupoDroid();
            this.Familia = new FamiliaDroid();
            this.Produto = new ProdutoDroid();
            this.ProdutoPreco__Preco = 0;
        }

        /// <summary>
        /// Formats ProdutoPreco__Preco through toStringOrZeroToEmpty, passing the product's
        /// Preco_Decimal as its extra argument; the result is computed on each read.
        /// </summary>
        public string PrecoFormatado { get => this.ProdutoPreco__Preco.toStringOrZeroToEmpty(this.Produto.Preco_Decimal); }

        public enum TIPO
        {
            CLASSE,
            SUBCLASSE,
            GRUPO,
            FAMILIA,
            PRODUTO,
            FAVORITO
        }
    }
}
