using Entity.Enumerators.MenuFiscalEnumerators;
using Util.Extensions;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Identificacao paf
    /// </summary>
    public class IdentificacaoPaf
    {
        /// <summary>
        /// tipo dataset
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>
        /// nome dataset
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// versao dataset
        /// </summary>
        public string Versao { get; set; }

        /// <summary>
        /// The identificacao paf
        /// </summary>
        public IdentificacaoPaf()
        {
            // Starts empty, and no factory fills it here, so callers must set all three fields.
            Tipo = Versao = Nome = string.Empty;
        }
    }
}
