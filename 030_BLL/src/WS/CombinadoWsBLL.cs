/*
 * Lists the combo items of a product for a device, priced with the Ide of the Gourmet's
 * TabelaPadraoObj, the object form that atrelaClienteComanda assigns.
 */
using ApiWs.Responses;
using Entity;
using System;

namespace BLL.WS
{
    public class CombinadoWsBLL
    {
        public static CombinadoResponseWs listCombinadosByProdutoWs(ParameterWS parameterWs, Guid ide, bool combinadoHideAndKit)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);
            CombinadoResponseWs response = new CombinadoResponseWs(parameterWs.Token);

            response.Combinados = Classificacao_MercadologicaBLL.listByProduto(ide, Login.get.Gourmet.TabelaPadraoObj.Ide, combinadoHideAndKit);
            return response;
        }
    }
}
