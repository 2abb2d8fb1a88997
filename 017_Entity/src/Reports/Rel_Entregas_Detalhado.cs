/*
 * Row of the detailed delivery report, bringing together four entity objects that the report reads
 * side by side.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A delivery with its movement, customer and courier.
    /// </summary>
    [Serializable]
    public class Rel_Entregas_Detalhado
    {
        public Movimento Movimento { get; set; }
        public Cli_For Cliente { get; set; }
        public Delivery Delivery { get; set; }
        public Funcionario Entregador { get; set; }

        /// <summary>
        /// Creates every part, so a new row starts with no null Movimento, Cliente, Delivery or
        /// Entregador.
        /// </summary>
        public Rel_Entregas_Detalhado()
        {
            Movimento = new Movimento();
            Cliente = new Cli_For();
            Delivery = new Delivery();
            Entregador = new Funcionario();
        }
    }
}
