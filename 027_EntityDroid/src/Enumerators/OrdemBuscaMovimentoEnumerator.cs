/*
 * Sort order for movement searches; None is 0 with empty text, and SerieNfce shows as
 * "NFC-e/CF-e".
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators
{
    public enum OrdemBuscaMovimentoEnumerator
    {
        [Description("")]
        None = 0, 
        [Description("Data")]
        Data = 1,
        [Description("Sequência")]
        Sequencia = 2,
        [Description("NFC-e/CF-e")]
        SerieNfce = 3
    }
}
