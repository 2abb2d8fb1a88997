/*
 * Describes a cash register about to be closed from the Droid client. It carries the register's
 * identifiers, one Confere flag per payment kind, and flags that block closing while tables,
 * orders or deliveries are open. There is no constructor, so every flag starts false, Ide starts
 * as Guid.Empty and Nome starts null until filled.
 */
using System;

namespace Entity.Models.View.DroidViewModels
{
    public class CaixaUsuarioLogadoFecharCaixaDroidViewModel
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

        /// <summary>
        /// Closing-block flags for open tables, orders and deliveries; this class only carries
        /// them, and the check that uses them lives elsewhere.
        /// </summary>
        public bool BloquearFechamentoMesaAberto { get; set; }
        public bool BloquearFechamentoPedidoAberto { get; set; }
        public bool BloquearFechamentoDeliveryAberto { get; set; }
    }
}
