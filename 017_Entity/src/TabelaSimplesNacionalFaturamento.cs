/*
 * Stores product and service amounts for one branch and date. It keeps a stored FaturamentoTotal
 * and also offers calcFaturamentoTotal, which is computed from the two parts.
 */
using System;
using Util;

namespace Entity
{
    [Serializable]
    public class TabelaSimplesNacionalFaturamento
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public int Filial__Codigo { get; set; }
        public decimal FaturamentoProduto { get; set; }
        public decimal FaturamentoServico { get; set; }
        public decimal FaturamentoTotal { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public TabelaSimplesNacionalFaturamento()
        {
            Ide = Guid.Empty;
            // The chained assignment gives both dates the same default value.
            Data = DataAlteracao = Tool.getDefaultDateTime();
            Filial__Codigo = Status = Id = 0;
            FaturamentoTotal = FaturamentoServico = FaturamentoProduto = default(decimal);

        }

        /// <summary>
        /// Recomputed on every read and independent of FaturamentoTotal. Example: 1000 plus 250
        /// gives 1250 even while FaturamentoTotal still holds 0.
        /// </summary>
        public Decimal calcFaturamentoTotal => FaturamentoProduto + FaturamentoServico;

    }
}
