/*
 * Builds the start-screen cards that show how many records exist or are pending in each module.
 * Each count comes from its own BLL count method and is tagged with a card-type integer. The list
 * order is fixed, and the restaurant-tables card is optional.
 */
using Entity.Designer;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using Entity.Parameters.Reports.Comercial;
using Entity.Parameters.Reports.Financeiro;
using Util;
using Util.Collections;
using Util.Extensions;
using System.Collections.Generic;
using System.Data.Entity;
using BLL.Reports;

namespace BLL.Designer
{
    public class InicioCardViewBLL
    {
        /// <summary>
        /// Runs each count query in turn and returns a list of 11 cards, or 12 when restaurant
        /// tables are open. Nothing is cached between calls.
        /// </summary>
        public static List<InicioCardView> listPendenciaSistema()
        {
            List<InicioCardView> ListResult = new List<InicioCardView>();

            // The first two cards count registered clients and products. The cards after them
            // count open items such as sales, receivables, payables, registers, counts, transfers,
            // orders, production orders and service orders.
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.CLIENTES.toInt(), Total = Cli_ForBLL.countClienteCadastrado() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.PRODUTOS.toInt(), Total = ProdutoBLL.countProdutoCadastrado() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.VENDAS.toInt(), Total = MovimentoBLL.countTotalVendasEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.RECEBIVEIS.toInt(), Total = Financeiro_ContaBLL.countRecebiveisEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.CONTAPAGAR.toInt(), Total = Financeiro_ContaBLL.countContaPagarEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.CAIXAS.toInt(), Total = Financeiro_Caixa_MovBLL.countCaixasEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.CONTAGEM.toInt(), Total = MovimentoBLL.countContagemEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.TRANSFERENCIA.toInt(), Total = TransferenciaBLL.countTotalTransferenciaEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.PEDIDOS.toInt(), Total = RomaneioBLL.countRomaneioEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.ORDEMPRODUCAO.toInt(), Total = ProducaoBLL.countTotalOrdemProducaoEmAberto() });
            ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.ORDEMSERVICO.toInt(), Total = Movimento_OSBLL.countTotalOsEmAberto() });
            
            // The tables card is added only when the count is above zero. A branch with no open
            // tables gets no such card at all, rather than a card showing 0.
            int countMovMesas = Movimento_MesaBLL.countTotalMesasEmAberto();
            if (countMovMesas > 0)
                ListResult.Add(new InicioCardView() { TipoCardView = InicioCardView.TIPO_CARD.MESASRESTAURANTE.toInt(), Total = countMovMesas });

            return ListResult;
        }
    }
}
