/*
 * Serializable party record with name, CNPJ, registration, phone and birth date all kept as
 * strings, plus a nested EnderecoDroid address.
 */
using EntityDroid.Util;
using System;
using EntityDroid.Enumerators.ClienteEnumerators;

namespace EntityDroid
{
    [Serializable]
    public class CliForDroid
    {
        public Guid Ide { get; set; }
        public long ClienteCodigo { get; set; }
        public string Nome { get; set; }
        public string CNPJ { get; set; }
        public string FisicaJuridica { get; set; }
        public string Inscricao { get; set; }
        public string TipoIe { get; set; }
        public string Telefone { get; set; }
        public string Nascimento { get; set; }
        public EnderecoDroid Endereco { get; set; }

        public CliForDroid()
        {
            // Leaves no string and no address null; FisicaJuridica and TipoIe start from enum text
            // (Fisica and None) taken through toString rather than description text.
            this.Nome = this.CNPJ = this.Inscricao = this.Telefone = this.Nascimento = string.Empty;
            this.FisicaJuridica = Enumerators.TipoFisicaJuridicaEnumerator.Fisica.toString();
            this.TipoIe = TipoIeEnumerator.None.toString();
            this.Endereco = new EnderecoDroid();
        }
    }
}
