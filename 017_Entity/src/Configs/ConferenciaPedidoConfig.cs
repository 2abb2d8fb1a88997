/*
 * Holds the order-conferencing settings: a tax calculation type stored as an int and three
 * difference margins. Each margin defaults to 10.
 */
using Util.Extensions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Util.Enumerators;
using Entity.Enumerators;

namespace Entity.Configs
{
    public class ConferenciaPedidoConfig
    {
        public int TipoCalculoImposto { get; set; }

        public decimal MargemQtdeDif { get; set; }
        public decimal MargemValorDif { get; set; }
        public decimal MargemFracionadoDif { get; set; }

        public string TELA = "CONFERENCIA_PEDIDO_CONFIG";

        public enum Imposto
        {
            // The names callers also use for these values.
            [Description("Com Imposto")]
            COM_IMPOSTO = ComImposto,
            [Description("Com Imposto")]
            ComImposto = 0,
            [Description("Sem Imposto")]
            SemImposto = 1
        }

        public ConferenciaPedidoConfig()
        {
            TipoCalculoImposto = 0;
            MargemFracionadoDif = MargemValorDif = MargemQtdeDif = 10;
        }
    }
}
