using System.ComponentModel;

namespace ApiCcmPedido.Entities
{
    /// <summary>
    /// A change of an order's status; funcao names the service function.
    /// </summary>
    public class StatusPedido
    {
        public enum FUNCAO_STATUS_PEDIDO
        {
            [Description("prepararPedido")]
            PREPARACAO = 1
        }

        public string funcao { get; set; }
        public int pedido { get; set; }
    }

    /// <summary>
    /// A step of the delivery the customer follows (valor); sent with the function updateStatus.
    /// </summary>
    public class StatusAcompanhamento
    {
        public enum VALOR_STATUS
        {
            DESPACHO = 5,
            RECEBIDO = 6
        }

        public string funcao => "updateStatus";
        public int pedido { get; set; }
        public int valor { get; set; }
    }

    /// <summary>
    /// Tells the service the store is online; its reply carries the store's status in mensagem.
    /// </summary>
    public class Ping
    {
        public string funcao { get; set; }
        public string mensagem { get; set; }

        public Ping()
        {
            funcao = "activePing";
            mensagem = string.Empty;
        }
    }
}
