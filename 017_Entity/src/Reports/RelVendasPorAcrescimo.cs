/*
 * Describes one surcharged sale item for a report: branch and seller codes, the seller's name, the
 * product, the movement's sequence and date, and the value before and after the surcharge.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A sold item with a surcharge: its movement, seller, values and the reason given.
    /// </summary>
    [Serializable]
    public class RelVendasPorAcrescimo
    {
        public int Filial__Codigo { get; set; }
        public int Vendedor__Codigo { get; set; }
        public string Vendedor__Nome { get; set; }
        public Produto Produto { get; set; }
        public int Sequencia { get; set; }
        public DateTime Data { get; set; }
        public decimal ValorNormal { get; set; }
        public decimal ValorAcrescimo { get; set; }
        public decimal ValorFinal { get; set; }
        /// <summary>
        /// The reason is typed as MotivoCancelamento, the same type RelVendasPorDesconto uses for
        /// its reason.
        /// </summary>
        public MotivoCancelamento Motivo { get; set; }

        public RelVendasPorAcrescimo()
        {
            Vendedor__Nome = string.Empty;
            Produto = new Produto();
            Data = Tool.getDefaultDateTime();
            Motivo = new MotivoCancelamento();
        }
    }
}
