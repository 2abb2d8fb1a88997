/*
 * Window opening modes. Maximizado is 0, so an unset value means maximized, and Maximizada is only
 * its second name.
 */
using System.ComponentModel;

namespace Entity.Enumerators.PdvEnumerators
{
    public enum ModoAbertura
    {
        [Description("Maximizado")]
        Maximizado = 0,
        [Description("Em janela")]
        Normal = 1,
        [Description("Incorporado")]
        Incorporado = 2,
        [Description("Autodesligamento")]
        Autodesligamento = 3,
        // The names callers also use for these values.
        [System.ComponentModel.Description("Maximizado")] Maximizada = Maximizado
    }
}
