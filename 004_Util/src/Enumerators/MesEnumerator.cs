/*
 * Months numbered 1 to 12 as DateTime.Month gives them, so a month number casts straight to its
 * member. Each Description holds the Portuguese name, accented where the member name is not.
 */
using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// The months of the year, numbered as DateTime.Month.
    /// </summary>
    public enum MesEnumerator
    {
        [Description("Janeiro")] Janeiro = 1,
        [Description("Fevereiro")] Fevereiro = 2,
        [Description("Março")] Marco = 3,
        [Description("Abril")] Abril = 4,
        [Description("Maio")] Maio = 5,
        [Description("Junho")] Junho = 6,
        [Description("Julho")] Julho = 7,
        [Description("Agosto")] Agosto = 8,
        [Description("Setembro")] Setembro = 9,
        [Description("Outubro")] Outubro = 10,
        [Description("Novembro")] Novembro = 11,
        [Description("Dezembro")] Dezembro = 12
    }
}
