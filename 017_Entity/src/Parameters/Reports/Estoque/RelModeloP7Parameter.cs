/*
 * Collects the options for a stock listing at one date: branch, price table, a list of
 * ClasseImposto, flags for negative, zeroed and inactive products, an int sort code,
 * classification filters, and the Livro and FolhaInicial numbers. It sets no ReportBase, so every
 * value lives in its own property. Only the last four constructor arguments are optional, and only
 * the two classification arguments get a replacement when null.
 */
using System;
using System.Collections.Generic;
using Entity.Collections;

namespace Entity.Parameters.Reports.Estoque
{
   public class RelModeloP7Parameter : ParameterReportBase 
    {
        public Filial Filial { get; set; }
        public DateTime Data { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        public Boolean EstoqueNegativo { get; set; }
        public Boolean ProdutosZerados { get; set; }
        public Boolean NaoIncluirProdutosInativos { get; set; }
        /// <summary>
        /// OrderBy is a plain int rather than ORDEM, so any number is accepted; only 1 to 3 match a
        /// named ORDEM member.
        /// </summary>
        public int OrderBy { get; set; }
        public List<ClasseImposto> ListClasseImposto { get; set; }
        public ClassificacaoCollection ClassificacaoCollection { get; set; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }
        public int Livro { get; set; }
        public int FolhaInicial { get; set; }

        /// <summary>
        /// Codigo is an alias of CODIGO, so both names give 2.
        /// </summary>
        public enum ORDEM
        {
            QTDE = 1, CODIGO = 2, NOME = 3,
            Codigo = CODIGO
        }

        public RelModeloP7Parameter(Filial filial, DateTime data, TabelaPreco tabelaPreco, List<ClasseImposto> listClasseImposto, bool estoqueNegativo, bool produtosZerados, int orderBy, bool naoIncluirProdutosInativos, ClassificacaoCollection classificacaoCollection = null, Classificacao_Mercadologica classificacaoMercadologica = null, int livro = 0, int folhaInicial = 1) {
            this.Filial = filial;
            this.Data = data;
            this.TabelaPreco = tabelaPreco;
            this.EstoqueNegativo = estoqueNegativo;
            this.ProdutosZerados = produtosZerados;
            this.NaoIncluirProdutosInativos = naoIncluirProdutosInativos;
            this.OrderBy = orderBy;
            this.ListClasseImposto = listClasseImposto;
            // A null or omitted argument becomes an empty instance, so these two are never null
            // after construction. ListClasseImposto and TabelaPreco get no such replacement.
            this.ClassificacaoCollection = classificacaoCollection ?? new ClassificacaoCollection();
            this.ClassificacaoMercadologica = classificacaoMercadologica ?? new Classificacao_Mercadologica();
            // When the arguments are omitted, Livro is 0 and FolhaInicial is 1.
            this.Livro = livro;
            this.FolhaInicial = folhaInicial;
        }

    }
}
