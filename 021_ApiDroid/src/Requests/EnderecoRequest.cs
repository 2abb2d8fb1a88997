/*
 * Address request with two uses. For a postal-code lookup only Cep is set. As the nested address
 * inside client registration, every field is copied from an EnderecoDroid.
 */
using EntityDroid;

namespace ApiDroid.Requests
{
    public class EnderecoRequest : BaseEntity
    {
        public string Cep { get; set; }
        public string Logradouro { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Localidade { get; set; }
        public string Numero { get; set; }
        public string Referencia { get; set; }
        public string Uf { get; set; }

        /// <summary>
        /// Lookup by postal code only. Logradouro, Bairro and the other fields stay null.
        /// </summary>
        public static EnderecoRequest fillForGetEndereco(string cep) => new EnderecoRequest()
        {
            Cep = cep
        };

        /// <summary>
        /// Copies each field one to one. A null endereco throws here, which also stops
        /// ClienteRequest.fillCadastrarCliente.
        /// </summary>
        public static EnderecoRequest fillForCadastrarCliente(EnderecoDroid endereco) => new EnderecoRequest()
        {
            Cep = endereco.Cep,
            Logradouro = endereco.Logradouro,
            Complemento = endereco.Complemento,
            Bairro = endereco.Bairro,
            Localidade = endereco.Localidade,
            Numero = endereco.Numero,
            Referencia = endereco.Referencia,
            Uf = endereco.Uf,
        };
    }
}
