using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Week days numbered as SQL Server's DATEPART(WEEKDAY) gives them (Sunday 1).
    /// </summary>
    public enum DiasSemanaSql
    {
        [Description("Todos")]
        todos = 0,
        [Description("Domingo")]
        Domingo = 1,
        [Description("Segunda")]
        Segunda = 2,
        [Description("Terça")]
        Terca = 3,
        [Description("Quarta")]
        Quarta = 4,
        [Description("Quinta")]
        Quinta = 5,
        [Description("Sexta")]
        Sexta = 6,
        [Description("Sábado")]
        Sabado = 7
    }
}
