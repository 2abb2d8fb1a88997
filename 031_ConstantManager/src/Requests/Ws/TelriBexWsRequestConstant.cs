/*
 * Holds the importarPedido query template: order number, people count, associated table and
 * employee id, beside the token and droidVersion placeholders.
 */
namespace ConstantManager.Requests.Ws
{
    public class TelriBexWsRequestConstant : WsRequestConstantBase
    {
        public const string ImportarPedidoUriTemplate = "importarPedido?token={token}&droidVersion={droidVersion}&numeroPedido={numeroPedido}&qtdePessoas={qtdePessoas}&numeroMesaAssociada={numeroMesaAssociada}&ideFuncionario={ideFuncionario}";
    }
}
