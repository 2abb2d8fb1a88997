/*
 * Sex codes, where 0 means not informed.
 */
using System.ComponentModel;

namespace Util.Enumerators
{
    /// <summary>
    /// A person's sex; 0 is not informed.
    /// </summary>
    public enum Sexo
    {
        [Description("Não informado")]
        NaoInformado = 0,
        /// <summary>
        /// None and Indefinido are other names for 0; Enum&lt;T&gt;.toItemCombobox keeps one entry
        /// per value.
        /// </summary>
        [Description("Não informado")] None = NaoInformado,
        [Description("Não informado")] Indefinido = NaoInformado,
        [Description("Masculino")]
        Masculino = 1,
        [Description("Feminino")]
        Feminino = 2
    }
}
