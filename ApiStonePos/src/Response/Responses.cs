using Newtonsoft.Json;

namespace ApiStonePos.Response
{
    /// <summary>
    /// The order created for the POS; its id is kept to close and check it.
    /// </summary>
    public class CriaPedidoResponse
    {
        public string id { get; set; }
        public string status { get; set; }
    }

    /// <summary>
    /// A payment event the POS reported for the order (type order.paid, order.canceled, ...).
    /// </summary>
    public class VerificaPagamentoPedidoResponse
    {
        public const string PAGO = "order.paid";
        public const string CANCELADO = "order.canceled";

        public string type { get; set; }
        public VerificaPagamentoPedidoData data { get; set; }

        public VerificaPagamentoPedidoResponse()
        {
            type = string.Empty;
            data = new VerificaPagamentoPedidoData();
        }

        public bool isPago() => type.Equals(PAGO);

        public bool isCancelado() => type.Equals(CANCELADO);

        public string ToJson() => JsonConvert.SerializeObject(this);
    }

    public class VerificaPagamentoPedidoData
    {
        public VerificaPagamentoPedidoMetadata metadata { get; set; }
    }

    public class VerificaPagamentoPedidoMetadata
    {
        public string authorization_code { get; set; }
    }
}
