/*
 * Looks up an address by postal code for the Android client. The token is validated first, and the
 * address from EnderecoBLL.getEnderecoByCep is then placed on a response that carries the same
 * token.
 */
using ApiWs;
using ApiWs.Responses;
using BLL.BuscaCep;
using Util.Exceptions;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using Util;
using Util.Extensions;
using System.Net.Http;
using ConstantManager;
using System.Windows.Forms;
using ApiScanntech;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL.WS
{
    public class EnderecoWsBLL
    {
        public static EnderecoResponseWs getEndereco(ParameterWS paramWs, string cep)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWs);
            EnderecoResponseWs retorno = new EnderecoResponseWs(paramWs.Token);

            // The cep is passed on as received; no format check is made at this level.
            retorno.Endereco = EnderecoBLL.getEnderecoByCep(cep);
            return retorno;
        }
    }
}
