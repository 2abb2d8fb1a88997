/*
 * Builds the LIST_GARCONS query and the employee check queries from a FuncionarioRequest. The
 * three check methods each send the request's Ide under the key funcionarioIde. ProviderFactory
 * reuses the last of them for PermiteReceberVendas.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class FuncionarioProviderParameter
    {
        public static void addListGarconsParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FuncionarioRequest request = entity as FuncionarioRequest;
            // Sends macAddress and then hostName; no employee id is part of this query.
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        public static void addCheckPermissaoToCancelFinanceiro(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FuncionarioRequest request = entity as FuncionarioRequest;
            // The property is Ide but the key is funcionarioIde. The two methods below use the
            // same mapping.
            Api.addUriParameter(requestUri, "funcionarioIde", request.Ide.ToString());
        }

        public static void addVerificaCaixaIsAberto(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FuncionarioRequest request = entity as FuncionarioRequest;
            Api.addUriParameter(requestUri, "funcionarioIde", request.Ide.ToString());
        }
        public static void addPermiteAcessarMenuAdministrativo(StringBuilder requestUri, ModelBaseDroid entity)
        {
            FuncionarioRequest request = entity as FuncionarioRequest;
            Api.addUriParameter(requestUri, "funcionarioIde", request.Ide.ToString());
        }
    }
}
