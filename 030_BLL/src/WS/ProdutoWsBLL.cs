/*
 * Answers the product calls of the mobile apps. The waiter search checks the token, then lists
 * products by name priced by the Gourmet default table; the two sync calls hand the input model to
 * ProdutoBLL, one returning only the total.
 */
using ApiWs.InputModel;
using ApiWs.Responses;
using ApiWs.ViewModel;
using Entity;
using System.Collections.Generic;

namespace BLL.WS
{
    public class ProdutoWsBLL
    {
        /// <summary>
        /// The waiter app's product search, priced by the Gourmet default price table.
        /// </summary>
        public static ProdutoResponseWs listProdutoBySearchNomeWS(ParameterWS paramWS, string nome)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            // Getting the default table throws when it is missing, so no search runs without a
            // price table.
            return new ProdutoResponseWs(paramWS.Token)
            {
                produtos = ProdutoBLL.listProdutoDefaultByNome(nome, TabelaPrecoWsBLL.getAndValidTabelaPrecoPadraoGourmet().Ide)
            };
        }

        public static ProdutoSyncForMobileCountViewModel countSyncForMobile(ProdutoSettingSyncForMobileInputModel inputModel) =>
            new ProdutoSyncForMobileCountViewModel { Total = ProdutoBLL.countSyncForMobile(inputModel) };

        public static List<ProdutoSyncForMobileViewModel> syncProdutosForMobile(ProdutoSettingSyncForMobileInputModel inputModel) =>
            ProdutoBLL.syncProdutosForMobile(inputModel);
    }
}
