using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators.DestaxaEnumerators
{
    /// <summary>
    /// enum para facilitar atribuição do tipo de coleta para coleta de dados adicionais
    /// </summary>
    public enum TipoColetaDestaxaEnumerator
    {
        /// <summary>
        /// The description is the one-character collection type code; "*" means the input must be
        /// masked.
        /// </summary>
        [Description("")]
        None = 0,
        [Description("*")]
        Confidencial = 1,
        [Description("A")]
        Alfabetica = 2,
        [Description("D")]
        DataHora = 3,
        [Description("N")]
        Numerica = 4,
        [Description("X")]
        Alfanumerica = 5
    }
}
