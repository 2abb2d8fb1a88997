using System;
using System.ComponentModel;

namespace Entity.Reports
{
    /// <summary>
    /// Deliveries of one courier in a period: how many and their total value.
    /// </summary>
    [Serializable]
    public class Rel_Entregas_Resumido
    {
        /// <summary>
        /// Whether the period is read by day or by day and hour.
        /// </summary>
        public enum TIPO_DATA
        {
            [Description("Dia")]
            DIA = 0,
            [Description("Hora")]
            HORA = 1
        }

        public Funcionario Entregador { get; set; }
        public int QtdeEntrega { get; set; }
        public decimal Valor { get; set; }

        public Rel_Entregas_Resumido()
        {
            Entregador = new Funcionario();
        }
    }
}
