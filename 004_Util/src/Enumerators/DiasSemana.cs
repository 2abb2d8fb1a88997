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
        [System.ComponentModel.Description("Domingo")] DOMINGO = Domingo,
        [System.ComponentModel.Description("Segunda")] SEGUNDA = Segunda,
        [System.ComponentModel.Description("Terça")] TERCA = Terca,
        [System.ComponentModel.Description("Quarta")] QUARTA = Quarta,
        [System.ComponentModel.Description("Quinta")] QUINTA = Quinta,
        [System.ComponentModel.Description("Sexta")] SEXTA = Sexta,
        [System.ComponentModel.Description("Sábado")] SABADO = Sabado,
        [System.ComponentModel.Description("Segunda")] SegundaFeira = Segunda,
        [System.ComponentModel.Description("Terça")] TercaFeira = Terca,
        [System.ComponentModel.Description("Quarta")] QuartaFeira = Quarta,
        [System.ComponentModel.Description("Quinta")] QuintaFeira = Quinta,
        [System.ComponentModel.Description("Sexta")] SextaFeira = Sexta
    }
}
