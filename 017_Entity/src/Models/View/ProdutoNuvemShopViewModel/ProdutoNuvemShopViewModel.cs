/*
 * Product state for NuvemShop synchronization: the local product id, the NuvemShop ids for
 * product, parent, variation and image, price, stock, size and weight, descriptive text, related
 * entity objects and three variation type slots. The constructor gives every list and related
 * object a fresh instance and most numbers and strings an empty value, so a new instance can be
 * filled field by field without null checks. Four methods classify the product by comparing
 * ProdutoTipo with enumerator descriptions.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace Entity.Models.View.ProdutoNuvemShopViewModel
{
    public class ProdutoNuvemShopViewModel
    {

        /// <summary>
        /// Field initializers run before the constructor body, which assigns these three fields
        /// again with new instances.
        /// </summary>
        public ProdutoVariacao ProdutoVariacao = new ProdutoVariacao();
        public List<String> TiposVariacao = new List<String>();
        public List<String> Variacoes = new List<String>();
        
        public Guid ProdutoIde { get; set; }
        public long IdProdutoPaiNuvemShop { get; set; }
        public long IdNuvemShop { get; set; }
        public long IdVariacaoNuvemShop { get; set; }
        public long IdImagemNuvemShop { get; set; }
        public bool ControlaEstoque { get; set; }
        public decimal Preco { get; set; }
        public decimal Estoque { get; set; }
        public decimal Peso { get; set; }
        public decimal Largura { get; set; }
        public decimal Altura { get; set; }
        public decimal Profundidade { get; set; }
        public string CodigoPrincipal { get; set; }
        public string CodigoDeBarras { get; set; }
        public string ProdutoTipo { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public List<int> ListClassificacaoMercadologica { get; set; }
        public String MarcaNome { get; set; }
        public TipoVariacao TipoVariacao1 { get; set; }
        public TipoVariacao TipoVariacao2 { get; set; }
        public TipoVariacao TipoVariacao3 { get; set; }
        public Estoque_Atual EstoqueAtual { get; set; }
        public Marca Marca { get; set; }        
        public ProdutoPreco ProdutoPreco { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public Guid Foto__RelacionadoIde { get; set; }
        public List<Foto> Fotos { get; set; }
        public ProdutoNuvemShopViewModel()
        {
            this.ProdutoIde = Guid.Empty;
            this.IdProdutoPaiNuvemShop = 0;
            this.IdNuvemShop = 0;
            this.IdVariacaoNuvemShop = 0;
            this.IdImagemNuvemShop = 0;
            this.ControlaEstoque = false;
            this.Preco = 0.0m;
            this.Estoque = 0.0m;
            this.Peso = 0.0m;
            this.Largura = 0.0m;
            this.Altura = 0.0m;
            this.Profundidade = 0.0m;
            this.CodigoPrincipal = string.Empty;
            this.CodigoDeBarras = string.Empty;
            this.Nome = string.Empty;
            this.Descricao = string.Empty;
            this.ListClassificacaoMercadologica = new List<int>();
            this.TiposVariacao = new List<string>();
            this.Variacoes = new List<string>();
            this.TipoVariacao1 = new TipoVariacao();
            this.TipoVariacao2 = new TipoVariacao();
            this.TipoVariacao3 = new TipoVariacao();
            this.EstoqueAtual = new Estoque_Atual();
            this.Marca = new Marca();
            // MarcaNome copies Nome from the new Marca once; assigning another Marca later leaves
            // MarcaNome as it was.
            this.MarcaNome = this.Marca.Nome;
            this.ProdutoPreco = new ProdutoPreco();
            this.ClassificacaoMercadologica = new Classificacao_Mercadologica();
            this.Fotos = new List<Foto>();
            this.Foto__RelacionadoIde = Guid.Empty;
            this.ProdutoVariacao = new ProdutoVariacao();
            // An empty ProdutoTipo lets the type checks below call Equals without throwing;
            // setting it to null makes them throw NullReferenceException.
            this.ProdutoTipo = string.Empty;
            this.TiposVariacao = new List<string>();
            this.Variacoes = new List<string>();
            // SincronizarNuvemShop is declared at the end of the class and starts false.
            this.SincronizarNuvemShop = false;
        }

        public bool isProdutoVariantNuvemShop()
        {
            // This is an exact, case-sensitive match against the Variante description, and
            // isNotProdutoVarianteNuvemShop is its plain negation.
            return this.ProdutoTipo.Equals(Produto.TIPO.Variante.toStringDescription());
        } //isProdutoVariantNuvemShop

        public bool isNotProdutoVarianteNuvemShop()
        {
            return !this.isProdutoVariantNuvemShop();
        } //isNotProdutoVarianteNuvemShop

        public bool isProdutoGrade()
        {
            // Same comparison against the GRADE description, negated by isNotProdutoGrade.
            return ProdutoTipo.Equals(Produto.TIPO.GRADE.toStringDescription());
        } //isProdutoGrade
        public bool isNotProdutoGrade()
        {
            return !this.isProdutoGrade();
        } //isNotProdutoGrade

        public bool SincronizarNuvemShop { get; set; }
    }
}
