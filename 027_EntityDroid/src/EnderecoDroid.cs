/*
 * Serializable address with every part, including Numero and Cep, kept as a string; the chained
 * assignment in the constructor sets each one to empty, so a new address has no null fields.
 */
using System;

namespace EntityDroid
{
    [Serializable]
    public class EnderecoDroid
    {
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Localidade { get; set; }
        public string Numero { get; set; }
        public string Referencia { get; set; }
        public string Uf { get; set; }

        public EnderecoDroid()
        {
            this.Cep = this.Logradouro = this.Complemento = this.Bairro = this.Localidade = this.Numero = this.Referencia = this.Uf = string.Empty;
        }
    }
}
