using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Unmarks every order of the delivery monitor.
        /// </summary>
        public static void clearSelectedForDelivery(List<Movimento> pedidos) => pedidos.ForEach(i => i.SelectedForDelivery = false);

        /// <summary>
        /// Sends the items of each order to the print areas of its products (the kitchen tickets
        /// of an accepted delivery order), each area its own items, as a table's send does; an
        /// order listed without its items is read again.
        /// </summary>
        public static void printMovimentosAreaImpressao(List<Movimento> pedidos)
        {
            foreach (Movimento pedido in pedidos)
            {
                Movimento movimento = pedido.Produtos.Any() ? pedido : get(pedido.Ide);
                imprimeMovimentoNasAreasDeImpressaoAndLancaKds(movimento, areasDoTerminal());
            }
        }

        /// <summary>
        /// A ticket or DAV is printed from a saved document that has items.
        /// </summary>
        public static void validPrintTicketOrDav(Movimento movimento)
        {
            if (movimento == null || movimento.Ide.isEmpty())
                throw new ExceptionFP("Grave o movimento antes de imprimir.");
            if (!movimento.Produtos.Any())
                throw new ExceptionFP("O movimento não tem produtos para imprimir.");
        }

        /// <summary>
        /// Prints the customer's credit receipt when the sale left change as credit.
        /// </summary>
        public static void checkPrintComprovanteCreditoCliente(Movimento movimento, Financeiro_Caixa_Mov movCaixa = null)
        {
            if (movimento.getTotalTrocoEmCredito() > 0)
                TicketBLL.printTermica_ComprovanteCreditoCliente(movimento, movCaixa);
        }

        /// <summary>
        /// Builds a preview list for delivery label layouts, as ProdutoBLL.produtosMocados does for
        /// product labels: every element is the same sample order.
        /// </summary>
        public static List<Movimento> movimentosMocados(int length)
        {
            var movimento = new Movimento
            {
                Sequencia = 1,
                Data = new DateTime(2021, 1, 1),
                Total_Final = 100.00M,
                Observacao = "Pedido de teste para etiquetas",
                Cli_For = new Cli_For { Codigo = 1, Nome = "Cliente Exemplo", Endereco = "Rua Exemplo", Numero = "100", Bairro = "Centro", Cidade = "Cidade Exemplo", UF = "RJ", CEP = "00000-000", Fone1 = "30000000" }
            };
            var movimentos = new List<Movimento>();
            for (int i = 0; i < length; i++)
                movimentos.Add(movimento);
            return movimentos;
        }
    }
}
