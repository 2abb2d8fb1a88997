/*
 * Lightweight search result with a Guid, a numeric code, a name and a CNPJ.
 */
using System;

namespace EntityDroid
{
    [Serializable]
    public class CliForDroidPesquisa
    {
        public Guid Ide { get; set; }
        public long Codigo { get; set; }
        public string Nome { get; set; }
        public string CNPJ { get; set; }

        public CliForDroidPesquisa() { this.Nome = this.CNPJ = string.Empty; }

        /// <summary>
        /// True only when Codigo is exactly 1; Ide and Nome play no part.
        /// </summary>
        public bool isConsumidorPadrao()
            => this.Codigo.Equals(1);
    }
}
