/*
 * Returns the add-ons offered for a product to a device, together with the Gourmet setting that
 * controls whether prices are shown.
 */
using ApiWs.Responses;
using Entity;
using Util.Extensions;
using Util.Exceptions;
using System.Linq;

namespace BLL.WS
{
    public class AdicionalWsBLL
    {
        public static AdicionalResponseWs listAdicionaisByProdutoWS(ParameterWS paramWS, string codProduto)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            AdicionalResponseWs response = new AdicionalResponseWs(paramWS.Token);
            Produto produto = ProdutoBLL.getOnlyProduto(codProduto);
            // An empty Codigo on the returned product means no product was found, and the request
            // fails with this message.
            if (produto.Codigo.isEmpty()) throw new ExceptionFP("Não foi possível identificar o produto selecionado.");

            response.Adicionais = AdicionalBLL.getListAdicionaisToGourmet(produto).ToList();
            response.PermiteVisualizarPreco = Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles;
            return response;
        }

    }
}
