/*
 * Plain filial identity, address and contact data with no constructor, so every string starts null
 * until set.
 */
using System;

namespace Entity.Models.View.FilialViewModels
{
    public class FilialDownladSerialViewModel
    {
        public Guid Ide { get; set; }

        public string Nome { get; set; }

        public string Fantasia { get; set; }

        /// <summary>
        /// Cnpj and Ie are kept exactly as given; nothing here formats or checks them.
        /// </summary>
        public string Cnpj { get; set; }

        public string Ie { get; set; }

        public string Endereco { get; set; }

        public string Numero { get; set; }

        public string Complemento { get; set; }

        public string Bairro { get; set; }

        public string Cidade { get; set; }

        public string Uf { get; set; }

        public string Cep { get; set; }

        public string Email { get; set; }

        public string Fone1 { get; set; }

        public string Fone2 { get; set; }

        public string Celular { get; set; }
    }
}
