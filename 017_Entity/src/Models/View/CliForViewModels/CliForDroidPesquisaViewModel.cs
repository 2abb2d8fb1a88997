/*
 * Holds a short client lookup result with Ide, code, name and CNPJ. Its defaults are Guid.Empty,
 * zero and empty strings, never null.
 */
using System;
using static Entity.Enumerators.DfeEnumerators;

namespace Entity.Models.View.CliForViewModels
{
    public class CliForDroidPesquisaViewModel
    {
        public Guid Ide { get; set; }
        public long Codigo { get; set; }
        public string Nome { get; set; }
        public string CNPJ { get; set; }
        public CliForDroidPesquisaViewModel()
        {
            this.Ide = Guid.Empty;
            this.Codigo = 0;
            this.Nome = this.CNPJ = string.Empty;
        }
    }
}
