/*
 * Describes one discounted sale item for a report, holding the movement, product, seller, cash
 * operator and reason as whole objects alongside flattened fields such as branch code, sequence,
 * date and operation.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A sold item with a discount: its movement, values and the reason given.
    /// </summary>
    [Serializable]
    public class RelVendasPorDesconto
    {
        public int Filial__Codigo { get; set; }
        public int Sequencia { get; set; }
        public decimal ValorNormal { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorFinal { get; set; }
        public string Tipo_Operacao { get; set; }
        public DateTime Data { get; set; }
        public string Movimento_Produto__Tipo { get; set; }
        /// <summary>
        /// Efetivado and Desefetivado are separate flags, not one state, so both or neither may be
        /// set.
        /// </summary>
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public int Operacao__Codigo { get; set; }
        public Movimento Movimento { get; set; }
        public Produto Produto { get; set; }
        /// <summary>
        /// Vendedor and Operador_Caixa share the Funcionario type; the constructor gives each its
        /// own new instance.
        /// </summary>
        public Funcionario Vendedor { get; set; }
        public Funcionario Operador_Caixa { get; set; }
        public MotivoCancelamento Motivo { get; set; }

        public RelVendasPorDesconto()
        {
            Tipo_Operacao = string.Empty;
            Data = Tool.getDefaultDateTime();
            Movimento_Produto__Tipo = string.Empty;
            Movimento = new Movimento();
            Produto = new Produto();
            Vendedor = new Funcionario();
            Operador_Caixa = new Funcionario();
            Motivo = new MotivoCancelamento();
        }
    }
}
