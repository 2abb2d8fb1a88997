/*
 * Maps a MesaRequest to the query parameters of the table request types that ProviderFactory
 * routes here. Four of the six methods send numeroMesa, either alone or followed by one more key.
 * The other two send only ideMesaAssociada or only filtroTipoMesa. Each needs a MesaRequest, since
 * the as cast gives null otherwise and the first property read throws.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class MesaProviderParameter
    {
        public static void addListComandasAssociadasParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MesaRequest request = entity as MesaRequest;
            Api.addUriParameter(requestUri, "ideMesaAssociada", request.IdeMesaAssociada.ToString());
        }

        /// <summary>
        /// ProviderFactory uses this for both GET_MESA_BY_NUMERO and AbrirMesaComanda, so changing
        /// it changes both queries.
        /// </summary>
        public static void addGetMesaByNumeroParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MesaRequest request = entity as MesaRequest;
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
        }

        /// <summary>
        /// This is reached from the ConfirmarChamadaGarcom request type. It sends numeroMesa before
        /// ideFuncionario.
        /// </summary>
        public static void addCloseSolicitacaoAtendimentoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MesaRequest request = entity as MesaRequest;

            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
        }

        public static void addInformarApelidoComandaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MesaRequest request = entity as MesaRequest;

            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            // ApelidoComanda goes out as apelidoComanda, after numeroMesa.
            Api.addUriParameter(requestUri, "apelidoComanda", request.ApelidoComanda.ToString());
        }

        /// <summary>
        /// This sends the same single numeroMesa key as addGetMesaByNumeroParameters but serves
        /// FecharMesaComanda.
        /// </summary>
        public static void addFecharMesaComandaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MesaRequest request = entity as MesaRequest;

            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
        }

        public static void addListMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MesaRequest request = entity as MesaRequest;
            Api.addUriParameter(requestUri, "filtroTipoMesa", request.FiltroTipoMesa.ToString());
        }
    }
}
