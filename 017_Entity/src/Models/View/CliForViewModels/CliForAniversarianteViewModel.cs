using Util.Extensions;
using System;

namespace Entity.Models.View.CliForViewModels
{
    /// <summary>
    /// Row of a birthday listing for clients, suppliers or both, keyed by Ide.
    /// </summary>
    public class CliForAniversarianteViewModel
    {
        /// <summary>
        /// Ide do cliente, chave unica
        /// </summary>
        public Guid Ide { get; set; }
        /// <summary>
        /// Nome do cliente
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// Data de nascimento do cliente
        /// </summary>
        public DateTime Nascimento { get; set; }
        /// <summary>
        /// Tipo de registro: cliente, fornecedor ou ambos
        /// </summary>
        public string Tipo { get; set; }
        /// <summary>
        /// Código do cliente
        /// </summary>
        public long Codigo { get; set; }
    }
}
