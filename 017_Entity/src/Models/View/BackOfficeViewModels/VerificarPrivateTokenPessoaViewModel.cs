/*
 * Back-office token check result that adds an identifier and a CNPJ to the base status and
 * message.
 */
using System;

namespace Entity.Models.View.BackOfficeViewModels
{
    public class VerificarPrivateTokenPessoaViewModel : BaseApiBackOfficeViewModel
    {
        public Guid Ide { get; set; }
        public string Cnpj { get; set; }

        /// <summary>
        /// A fresh instance starts with an empty Guid and an empty, non-null CNPJ.
        /// </summary>
        public VerificarPrivateTokenPessoaViewModel()
        {
            Ide = Guid.Empty;
            Cnpj = string.Empty;
        }
    }
}
