/*
 * Stores one table row keyed by Anexo, with lower and upper limits, a rate and a ValorReduzir
 * amount. The class holds the values only; nothing here chooses a row or calculates with them.
 */
using System;
using Util;

namespace Entity
{
    [Serializable]
    public class TabelaSimplesNacional
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Anexo  { get; set; }
        public Decimal LimiteInferior  { get; set; }
        public Decimal LimiteSuperior  { get; set; }
        public Decimal AliquotaNormal  { get; set; }
        public Decimal ValorReduzir  { get; set; }
        public DateTime DataAlteracao  { get; set; }
        public int Status { get; set; }

        public TabelaSimplesNacional()
        {
            Ide = Guid.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            // The chained assignment sets all three to 0. Anexo 0 matches no member of
            // ANEXO_SIMPLES_NACIONAL.
            Anexo = Status = Id = 0;
            LimiteInferior = LimiteSuperior = AliquotaNormal = ValorReduzir = default(decimal);

        }

        /// <summary>
        /// Values 1 to 5. Anexo is stored as a plain int, so it is not limited to these.
        /// </summary>
        public enum ANEXO_SIMPLES_NACIONAL
        {
            ANEXO_I = 1,
            ANEXO_II = 2,
            ANEXO_III = 3,
            ANEXO_IV = 4,
            ANEXO_V = 5,
        }

    }
}
