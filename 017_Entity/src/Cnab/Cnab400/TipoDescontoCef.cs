/*
 * Discount kinds 0 to 6. Each Description opens with its own digit in quotes, so the value cast to
 * int and the label's leading digit agree.
 */
using System.ComponentModel;

namespace Entity.Cnab.Cnab400
{
    public enum TipoDescontoCef
    {
        // The names callers also use for these values.
        [Description("‘0’ = Sem Desconto")]
        Isento = SemDesconto,
        /// <summary>
        /// Isento above refers to this member before its declaration, which C# allows. Both are 0,
        /// the default of the type.
        /// </summary>
        [Description("‘0’ = Sem Desconto")]
        SemDesconto = 0,

        [Description("‘1’ = Valor Fixo até a data informada")]
        ValorFixo = 1,

        [Description("‘2’ = Percentual até a data informada")]
        PercentualFixo = 2,

        [Description("‘3’ = Valor por antecipação dia corrido")]
        ValorDiaCorrido = 3,

        [Description("‘4’ = Valor por antecipação dia útil")]
        ValorDiaUtil = 4,

        [Description("‘5’ = Percentual por antecipação dia corrido")]
        PercentualDiaCorrido = 5,

        [Description("‘6’ = Percentual por antecipação dia útil")]
        PercentualDiaUtil = 6
    }
}
