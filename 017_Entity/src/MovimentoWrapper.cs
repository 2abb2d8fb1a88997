using System;
using System.ComponentModel;

namespace Entity
{
    /// <summary>
    /// A movement as the lists show it: its fields read through from Mov.
    /// </summary>
    [Serializable]
    public class MovimentoWrapper
    {
        /// <summary>
        /// Where the order is consumed: at a table, by delivery or at the counter.
        /// </summary>
        public enum MODO_CONSUMO
        {
            [Description("Mesa")]
            MESA,
            [Description("Delivery")]
            DELIVERY,
            [Description("Balcão")]
            BALCAO
        }

        public Movimento Mov { get; set; }

        public MovimentoWrapper()
        {
            Mov = new Movimento();
        }

        public string getSituacaoMovimento => Mov.getSituacaoMovimento;
        public string xPed { get { return Mov.xPed; } set { Mov.xPed = value; } }
        public string getFormaPagamentoDescricao => Mov.getFormaPagamentoDescricao;
    }
}
