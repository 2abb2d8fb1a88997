/*
 * Holds one product line of a movement for the per-product movements report, with the product code
 * and name and the seller's nickname kept as plain fields, not nested objects.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product of a movement in the movements by product report.
    /// </summary>
    [Serializable]
    public class RelMovimentoPorProduto
    {
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        /// <summary>
        /// Efetivado and Desefetivado are two separate flags, so a row can have both set or
        /// neither.
        /// </summary>
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public string Vendedor__Apelido { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public RelMovimentoPorProduto()
        {
            Data = Tool.getDefaultDateTime();
            Produto__Codigo = string.Empty;
            Produto__Nome = string.Empty;
            Vendedor__Apelido = string.Empty;
        }
    }
}
