using System.ComponentModel;

namespace Entity.Enumerators.PdvEnumerators
{
    /// <summary>
    /// indica em qual tela do pdv o programa deve abrir
    /// </summary>
    public enum ModoPdvEnumerator
    {
        // The names callers also use for these values.
        [System.ComponentModel.Description("PDV")]
        PDV_SIMPLIFICADO = Pdv,
        /// <summary>
        /// Values 1 and 2 are not defined, so a stored value of 1 or 2 matches no member.
        /// </summary>
        [Description("PDV")]
        Pdv = 0,
        [Description("Autoatendimento")]
        Autoatendimento = 3,
        [System.ComponentModel.Description("Autoatendimento")] AutoAtendimento = Autoatendimento,
        [System.ComponentModel.Description("Autoatendimento")] AUTOATENDIMENTO = Autoatendimento
    }
}
