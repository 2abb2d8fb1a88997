using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Partial stock release of a sale: its items filtered by state, follow-up movements generated
    /// from all or some items (each item then points at the movement it went to), an item split
    /// into two, and the related movements listed.
    /// </summary>
    public class MovimentoBaixaParcialBLL
    {
        public static List<Movimento_Produto> filterListProdutos(Movimento movimento, Movimento.FILTRO_ITENS filtro)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida;
            switch (filtro)
            {
                case Movimento.FILTRO_ITENS.EFETIVADOS: return itens.Where(i => i.Efetivado_Estoque).ToList();
                case Movimento.FILTRO_ITENS.NAO_EFETIVADOS: return itens.Where(i => !i.Efetivado_Estoque).ToList();
                case Movimento.FILTRO_ITENS.GERADO_MOVIMENTO: return itens.Where(i => i.hasMovimentoGerado).ToList();
                case Movimento.FILTRO_ITENS.NAO_GERADO_MOVIMENTO: return itens.Where(i => !i.hasMovimentoGerado).ToList();
                default: return itens;
            }
        }

        public static decimal calcTotaisByFiltro(Movimento movimento, Movimento.FILTRO_ITENS filtro) =>
            filterListProdutos(movimento, filtro).Sum(i => i.Valor_Total);

        public static Movimento gerarMovimentoTotal(Movimento movimento, Operacao operacao) =>
            gerarMovimento(movimento, operacao, movimento.ProdutosOnlyEntradaSaida);

        public static Movimento gerarMovimentoParcial(Movimento movimento, Operacao operacao, List<Guid> idesItens) =>
            gerarMovimento(movimento, operacao, movimento.ProdutosOnlyEntradaSaida.Where(i => idesItens.Contains(i.Ide)).ToList());

        /// <summary>
        /// The items not yet sent to another movement go to a new one of the given operation (its
        /// parent is this movement), without the fiscal documents of this one; both are saved in one transaction.
        /// </summary>
        private static Movimento gerarMovimento(Movimento origem, Operacao operacao, List<Movimento_Produto> itens)
        {
            if (operacao == null || operacao.Codigo.isZero()) throw new ExceptionFP("Operação para gerar o movimento não configurada.");
            if (origem.Ide.isEmpty()) throw new ExceptionFP("Grave a sequência antes de gerar o movimento.");
            itens = itens.Where(i => !i.hasMovimentoGerado).ToList();
            if (itens.Count.isZero()) throw new ExceptionFP("Nenhum item sem movimento gerado.");

            Movimento novo = (Movimento)origem.Clone();
            novo.Ide = Guid.NewGuid();
            novo.Id = 0;
            novo.Sequencia = 0;
            novo.Operacao = OperacaoBLL.get(operacao.Codigo);
            novo.MovimentoRelacionadoPai__Ide = origem.Ide;
            novo.resetAllEfetivadoValues();
            novo.Financeiro.Clear();
            MovimentoBLL.semDocumentosFiscais(novo);
            novo.Produtos = new List<Movimento_Produto>();
            foreach (Movimento_Produto item in itens)
                Movimento_ProdutoBLL.createMovProdWithRelacionados(item, origem, novo);
            novo.recalculeLinhas_Produtos();
            novo.calcTotais();

            try
            {
                DbHelper.instance.BeginTransaction();
                MovimentoBLL.save(novo);
                foreach (Movimento_Produto item in itens)
                {
                    item.MovimentoRelacionado__Ide = novo.Ide;
                    Movimento_ProdutoBLL.save(item, false);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                itens.ForEach(i => i.MovimentoRelacionado__Ide = Guid.Empty);
                throw;
            }
            return novo;
        }

        public static void validDesmembrarItem(Movimento movimento, Movimento_Produto item)
        {
            if (item.Ide.isEmpty()) throw new ExceptionFP("Selecione um item para desmembrar.");
            if (item.Efetivado_Estoque) throw new ExceptionFP("Item com estoque já efetivado não pode ser desmembrado.");
            if (item.hasMovimentoGerado) throw new ExceptionFP("Item já gerou movimento e não pode ser desmembrado.");
            if (item.Qtde <= 1) throw new ExceptionFP("Quantidade do item não permite desmembrar.");
        }

        /// <summary>Splits qtde off the item into a new line of the same movement, and saves it; a refused save leaves the lines as they were.</summary>
        public static void desmembrarItem(Movimento movimento, Movimento_Produto item, decimal qtde)
        {
            validDesmembrarItem(movimento, item);
            if (qtde <= 0 || qtde >= item.Qtde) throw new ExceptionFP("Quantidade a desmembrar deve ser maior que zero e menor que a do item.");

            var antes = MovimentoBLL.guardaLinhas(movimento, i => i.isEntradaOuSaida() || i.isIndustria());
            // The new line takes copies of the item's add-ons, combination and kit parts, which are per unit of it.
            Movimento_Produto novo = Movimento_ProdutoBLL.createMovProdWithRelacionados(item, movimento, movimento);
            novo.Movimento_Origem__Ide = item.Movimento_Origem__Ide;
            novo.Qtde = qtde;
            novo.recalculaValoresByNewQtde(qtde, item.Qtde);
            movimento.recalculeLinhas_Produtos();
            item.recalculaValoresByNewQtde(item.Qtde - qtde, item.Qtde);
            item.Qtde -= qtde;
            new Movimento_ProdutoBLL().calcularTotais(movimento: movimento, item: item, calcularTotalComDesconto: true, calcularValorTotalRateado: false, calcularDescontoViaRateado: false);
            new Movimento_ProdutoBLL().calcularTotais(movimento: movimento, item: novo, calcularTotalComDesconto: true, calcularValorTotalRateado: false, calcularDescontoViaRateado: false);
            if (item.getInsumos(movimento).Any()) Movimento_ProdutoBLL.genMovimentoProdutosByInsumos(movimento, novo, true);
            Movimento_ProdutoBLL.regeraInsumos(movimento, item);
            movimento.calcTotais();
            try
            {
                MovimentoBLL.saveTransaction(movimento);
            }
            catch
            {
                antes();
                movimento.calcTotais();
                throw;
            }
        }

        /// <summary>The movements generated from the items of this one.</summary>
        public static List<Movimento> listTodosMovimentosRelacionados(Guid ideMovimento) =>
            listMovimentosRelacionados(MovimentoBLL.get(ideMovimento, 0).Produtos.Select(i => i.MovimentoRelacionado__Ide).ToList());

        public static List<Movimento> listMovimentosRelacionados(List<Guid> ides) =>
            MovimentoBLL.listMovimentoByIdes(ides.Where(i => i.isNotEmpty()).Distinct().ToList());
    }
}
