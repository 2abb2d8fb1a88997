/*
 * Table record whose integer Tipo maps onto TIPO_MESA (1 mesa, 2 comanda, 3 pedido). The helper
 * methods classify the record from Tipo and Ide, and test the reservation and waiter-call dates
 * against a default date to tell whether they are set.
 */
using EntityDroid.Util;
using System;
using System.ComponentModel;

namespace EntityDroid
{
    [Serializable]
    public class MesaDroid
    {
        public Guid Ide { get; set; }
        public int Numero { get; set; }
        public int Lugares { get; set; }
        public DateTime ReservaData { get; set; }
        public int Tipo { get; set; }
        public DateTime GarcomNotificacaoData { get; set; }
        public bool AbertaSemProduto { get; set; }
        public string ApelidoComanda { get; set; }

        public MesaDroid()
        {
            this.Ide = Guid.Empty;
            this.Numero = 0;
            this.Lugares = 0;
            // Both dates start at Tool.getDefaultDateTime(), and isReservada tests ReservaData
            // against the default through isNotDefaultDate.
            this.ReservaData = Tool.getDefaultDateTime();
            this.Tipo = 0;
            this.GarcomNotificacaoData = Tool.getDefaultDateTime();
            this.AbertaSemProduto = false;
            this.ApelidoComanda = string.Empty;
        }

        /// <summary>
        /// Casts Tipo to the enum; a value outside 1 to 3, such as the constructor's 0, has no
        /// matching member, so the text then depends on how toStringDescription handles it.
        /// </summary>
        public string getDescricaoMesa()
            => ((TIPO_MESA)this.Tipo).toStringDescription();
        public bool isMesa()
            => this.Tipo.Equals(1);
        public bool isNotPedido()
            => !this.isPedido();
        /// <summary>
        /// An Ide for which isEmpty holds makes this true whatever Tipo is, so a new instance (Ide
        /// empty, Tipo 0) is a pedido and not a mesa; Tipo 3 is a pedido even with an Ide set.
        /// </summary>
        public bool isPedido()
            => this.Ide.isEmpty() || this.Tipo.Equals(3);
        public bool isComanda()
            => this.Tipo.Equals(TIPO_MESA.COMANDA.toInt());
        public bool isReservada()
            => this.ReservaData.isNotDefaultDate();
        /// <summary>
        /// Compares GarcomNotificacaoData with a literal DateTime built here instead of going
        /// through isNotDefaultDate as isReservada does.
        /// </summary>
        public bool isChamandoGarcom()
            => !this.GarcomNotificacaoData.Equals(new DateTime(1900, 01, 01));
        public enum TIPO_MESA
        {
            [Description("Mesa")]
            MESA = 1,
            [Description("Comanda")]
            COMANDA = 2,
            [Description("Pedido")]
            PEDIDO = 3
        }
    }
}
