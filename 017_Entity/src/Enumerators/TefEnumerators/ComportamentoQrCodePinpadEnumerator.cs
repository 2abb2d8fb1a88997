/*
 * Where a TEF QR code is shown. Menu and Pergunta both equal Pinpad (2), and None (0) is the unset
 * default.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators
{
    public enum ComportamentoQrCodePinpadEnumerator
    {
        // The names callers also use for these values.
        [Description("Mostrar no pinpad")]
        Menu = Pinpad,
        [Description("Mostrar no pinpad")]
        Pergunta = Pinpad,
        [Description("")]
        None = 0,
        [Description("Mostrar na tela")]
        Tela = 1,
        [Description("Mostrar no pinpad")]
        Pinpad = 2
    }
}
