/*
 * NFC-e status from 0 to 6 with Portuguese display texts; None is the default 0 value and has an
 * empty Description.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.MovimentoNfeEnumerators
{
    public enum SituacaoNfeEnumerator
    {
        [Description("")]
        None = 0,
        [Description("Cancelada")]
        Cancelada = 1,
        [Description("Inutilizada")]
        Inutilizada = 2,
        [Description("Autorizada")]
        Autorizada = 3,
        [Description("Contingência")]
        Contingencia = 4,
        [Description("Pendente")]
        Pendente = 5,
        [Description("Denegada")]
        Denegada = 6
    }
}
