/*
 * Cash register settings: identity, code and name, then one Confere flag per payment kind and
 * three Bloquear flags tied to open tables, orders and deliveries, all plain booleans with no
 * behavior here.
 */
using System;

namespace EntityDroid
{
    public class CaixaDroid
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public bool ConfereDinheiro { get; set; }
        public bool ConfereCheque { get; set; }
        public bool ConfereCartao { get; set; }
        public bool ConfereBoleto { get; set; }
        public bool ConfereCarne { get; set; }
        public bool ConfereCarteira { get; set; }
        public bool ConferePix { get; set; }
        public bool ConfereContaBancaria { get; set; }
        public bool ConfereOutros { get; set; }
        public bool BloquearFechamentoMesaAberto { get; set; }
        public bool BloquearFechamentoPedidoAberto { get; set; }
        public bool BloquearFechamentoDeliveryAberto { get; set; }
    }
}
