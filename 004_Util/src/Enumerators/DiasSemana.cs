using System;
using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// Week days as flags, one bit a day (Sunday first), so a setting can hold any set of days
    /// (the Bridge's Imendes sync days).
    /// </summary>
    [Flags]
    public enum DiasSemana
    {
        [Description("Domingo")]
        Domingo = 1,
        [Description("Segunda")]
        Segunda = 2,
        [Description("Terça")]
        Terca = 4,
        [Description("Quarta")]
        Quarta = 8,
        [Description("Quinta")]
        Quinta = 16,
        [Description("Sexta")]
        Sexta = 32,
        [Description("Sábado")]
        Sabado = 64,
        // The other names the callers use for the same days.
        DOMINGO = Domingo,
        SEGUNDA = Segunda,
        TERCA = Terca,
        QUARTA = Quarta,
        QUINTA = Quinta,
        SEXTA = Sexta,
        SABADO = Sabado,
        SegundaFeira = Segunda,
        TercaFeira = Terca,
        QuartaFeira = Quarta,
        QuintaFeira = Quinta,
        SextaFeira = Sexta
    }
}
