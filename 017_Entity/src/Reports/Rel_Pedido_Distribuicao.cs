/*
 * Flat report row holding product code and name, quantities, unit and total values, two mask
 * strings and Filial__Codigo.
 */
using System;

namespace Entity
{
    /// <summary>
    /// One product line of the order distribution report (Movimento.toRel_Pedido_Distribuicao).
    /// </summary>
    [Serializable]
    public class Rel_Pedido_Distribuicao
    {
        /// <summary>
        /// No constructor sets defaults, so the string fields start null and the numbers start at 0
        /// until assigned.
        /// </summary>
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public decimal Valor_Unit { get; set; }
        public decimal Valor_Total { get; set; }
        public decimal QtdeTotal { get; set; }
        public decimal Qtde { get; set; }
        public string MaskQtde { get; set; }
        public string MaskValor { get; set; }
        public int Filial__Codigo { get; set; }
    }
}
