/*
 * Rounding modes passed as tipoArredondamento. Abnt, value 4, is used by Irrf, ImpostoSeletivo and
 * calcSomaPercEspecValor, and 3 is unassigned.
 */
using System.ComponentModel;

namespace DFe.Util.Enumerators
{
    enum TipoArredondamento
    {
        [Description("Padrão")]
        Padrao = 0,

        [Description("Arredondar para cima")]
        ParaCima = 1,

        [Description("Arredondar para baixo")]
        ParaBaixoOuTruncar = 2,

        [Description("Regra ABNT")]
        Abnt = 4,
    }
}
