using ApiStonePos.Enums;
using Entity;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace ApiStonePos.Request
{
    /// <summary>
    /// An order for the POS device: the customer, the items and the device and payment type that
    /// will take it; it stays open until closed.
    /// </summary>
    public class CriaPedidoRequest
    {
        public bool closed { get; set; }
        public CustomerStonePosRequest customer { get; set; }
        public List<ItemStonePosRequest> items { get; set; }
        public PoiPaymentSettingsRequest poi_payment_settings { get; set; }

        public CriaPedidoRequest(Movimento_Financeiro financeiro, Cli_For cliente)
        {
            closed = false;
            customer = new CustomerStonePosRequest { name = cliente.Nome, email = cliente.Email, document = new string((cliente.CNPJ ?? string.Empty).Where(char.IsDigit).ToArray()) };
            items = new List<ItemStonePosRequest>();
            poi_payment_settings = new PoiPaymentSettingsRequest();
        }
    }

    public class CustomerStonePosRequest
    {
        public string name { get; set; }
        public string email { get; set; }
        public string document { get; set; }
    }

    /// <summary>
    /// amount is in cents.
    /// </summary>
    public class ItemStonePosRequest
    {
        public int amount { get; set; }
        public string description { get; set; }
        public string quantity { get; set; }
    }

    public class PoiPaymentSettingsRequest
    {
        public bool visible { get; set; }
        public List<string> devices_serial_number { get; set; }
        public PaymentSetupRequest payment_setup { get; set; }

        public PoiPaymentSettingsRequest()
        {
            visible = true;
            devices_serial_number = new List<string>();
            payment_setup = new PaymentSetupRequest();
        }
    }

    public class PaymentSetupRequest
    {
        public string type { get; set; }
    }

    /// <summary>
    /// Closes an order: paid, canceled or failed.
    /// </summary>
    public class FechamentoPedidoRequest
    {
        public string status { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string PosIdOrder { get; set; }

        public FechamentoPedidoRequest(StatusPedidoStoneEnumerator status, string posIdOrder)
        {
            this.status = status.toStringDescription();
            PosIdOrder = posIdOrder;
        }
    }

    /// <summary>
    /// Which order's payments to read, for the store's CNPJ.
    /// </summary>
    public class VerificaPagamentoPedidoRequest
    {
        public string PosIdOrder { get; set; }
        public string CompanyId { get; set; }
    }
}
