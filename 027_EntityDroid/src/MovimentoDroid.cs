/*
 * Sale movement: a list of product lines plus customer, seller, table data and stored totals. The
 * two filtered properties pick lines by their Tipo string, and getTotal_Comissao and getTotais
 * build on the entry and exit filter, so cancelled lines drop out of every computed total.
 * getTotais turns those sums and the stored fields into labelled display rows, and
 * getDescricaoTipoMesa builds the caption for the movement's table or order.
 */
using EntityDroid.Models.ViewModels;
using EntityDroid.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityDroid
{
    public class MovimentoDroid
    {
        public Guid Ide { get; set; }
        public int Sequencia { get; set; }
        public List<MovimentoProdutoDroid> Produtos { get; set; }
        public CliForDroidPesquisa Cli_For { get; set; }
        public FuncionarioDroid Vendedor { get; set; }
        public MovimentoMesaDroid Movimento_Mesa { get; set; }
        public decimal Valor_Outro { get; set; }
        public decimal Valor_Frete { get; set; }
        public decimal Total_Final { get; set; }
        public decimal getTotalPorPessoaGourmet { get; set; }
        public decimal getTotalDescontoAndPromocao { get; set; }
        public decimal getTotalAcrescimosDroid { get; set; }
        public decimal RecebidoTotalWithoutTroco { get; set; }
        public decimal getValorRestanteVenda { get; set; }
        public decimal getTotalPago { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public MovimentoNfeBuscaVendaDroidViewModel Nfce { get; set; }

        /// <summary>
        /// Creates the product list and every nested object so the filters and getTotais can run on
        /// a new instance.
        /// </summary>
        public MovimentoDroid()
        {
            this.Produtos = new List<MovimentoProdutoDroid>();
            this.Cli_For = new CliForDroidPesquisa();
            this.Vendedor = new FuncionarioDroid();
            this.Movimento_Mesa = new MovimentoMesaDroid();
            this.Nfce = new MovimentoNfeBuscaVendaDroidViewModel();
        }

        /// <summary>
        /// Builds a new list on each read by comparing Tipo with the ENTRADA and SAIDA
        /// descriptions; any other kind, such as CANCELADO, is left out.
        /// </summary>
        public List<MovimentoProdutoDroid> ProdutosOnlyEntradaSaida
        {
            get { return this.Produtos.Where(i => i.Tipo.Equals(MovimentoProdutoDroid.TIPO.ENTRADA.toStringDescription()) || i.Tipo.Equals(MovimentoProdutoDroid.TIPO.SAIDA.toStringDescription())).ToList(); }
        }

        /// <summary>
        /// Unlike the filter above, cancelled lines stay and ENTRADA lines are dropped, and the
        /// result is sorted by Linha.
        /// </summary>
        public List<MovimentoProdutoDroid> ProdutosOnlySaidaToGourmet
        {
            get { return this.Produtos.Where(i => i.Tipo.Equals(MovimentoProdutoDroid.TIPO.SAIDA.toStringDescription()) || i.Tipo.Equals(MovimentoProdutoDroid.TIPO.CANCELADO.toStringDescription())).OrderBy(i => i.Linha).ToList(); }
        }

        /// <summary>
        /// Summed from the filtered lines on each read; the private setter discards any value
        /// assigned.
        /// </summary>
        public decimal getTotal_Comissao
        {
            get { return this.ProdutosOnlyEntradaSaida.Sum(i => i.Comissao); }
            private set { }
        }

        /// <summary>
        /// Each computed figure re-filters Produtos, so it reflects the list at call time; couvert
        /// is a subset of the product total, not added to it. Example: two SAIDA lines of 10,00 and
        /// 5,00, the second a couvert, give 2 products, 15,00 in products and 5,00 in couvert.
        /// </summary>
        public List<TotaisMovimentoDroid> getTotais()
        {
            var Qtde_Produtos = this.ProdutosOnlyEntradaSaida.Count;
            var Total_Produtos = this.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Total);
            var Total_Comissao = this.getTotal_Comissao;
            var Total_Desconto = this.ProdutosOnlyEntradaSaida.Sum(i => i.Desc_Valor);
            var Total_DescPromocao = this.ProdutosOnlyEntradaSaida.Sum(i => i.Valor_Promocao);
            var Valor_Couvert = this.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Produto_Couvert).Sum(i => i.Valor_Total);

            // Values use "n2" under the current culture, so separators follow the device locale,
            // while people count uses "f0"; the acréscimos row shows Valor_Outro, and the
            // per-person and final rows show stored fields rather than anything computed here.
            List<TotaisMovimentoDroid> itens = new List<TotaisMovimentoDroid>()
            {
                new TotaisMovimentoDroid() { Descricao = "Qtde de produtos", Valor = Qtde_Produtos.ToString() },
                new TotaisMovimentoDroid() { Descricao = "Valor total de produtos", Valor = Total_Produtos.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor total de comissões", Valor = Total_Comissao.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor total de couvert", Valor = Valor_Couvert.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor total de descontos", Valor = Total_Desconto.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor total desconto promoção", Valor = Total_DescPromocao.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor total de acréscimos", Valor = this.Valor_Outro.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Pessoas na mesa", Valor = this.Movimento_Mesa.Qtde_Pessoas.ToString("f0") },
                new TotaisMovimentoDroid() { Descricao = "Taxa de entrega", Valor = this.Valor_Frete.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor por pessoa", Valor = this.getTotalPorPessoaGourmet.ToString("n2") },
                new TotaisMovimentoDroid() { Descricao = "Valor final", Valor = this.Total_Final.ToString("n2") },
            };
            return itens;
        }

        /// <summary>
        /// Zero gives the PEDIDO description followed by Sequencia; any other number uses the
        /// description of Movimento_Mesa.Mesa.Tipo with numeroMesa, e.g. Tipo 2 and 15 give the
        /// COMANDA description followed by 15.
        /// </summary>
        public string getDescricaoTipoMesa(int numeroMesa)
        {
            if (numeroMesa.isZero())
                return string.Format("{0} {1}", MesaDroid.TIPO_MESA.PEDIDO.toStringDescription() , this.Sequencia);
            return string.Format("{0} {1}", ((MesaDroid.TIPO_MESA)this.Movimento_Mesa.Mesa.Tipo).toStringDescription(), numeroMesa);
        }
    }
}
