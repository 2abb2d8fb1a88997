/*
 * Fills the PrintMessagemCozinha query from an AreaImpressaoRequest by passing mensagem,
 * numeroMesa, ideArea and ideFuncionario to Api.addUriParameter in that order.
 */
using ApiDroid.Requests;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class AreaImpressaoProviderParameter
    {
        public static void addPrintMensagemCozinhaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            AreaImpressaoRequest request = entity as AreaImpressaoRequest;

            // The property MensagemCozinha goes out under the shorter key mensagem, so the key and
            // property names differ.
            Api.addUriParameter(requestUri, "mensagem", request.MensagemCozinha.ToString());
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "ideArea", request.IdeArea.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
        }
    }
}
