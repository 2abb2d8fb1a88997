using System;
using System.ComponentModel;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// An address of a person (customer, supplier, employee): the main one, a delivery or a
    /// billing address, told apart by Descricao.
    /// </summary>
    [Serializable]
    public class EnderecoPessoa
    {
        /// <summary>
        /// The kind of address, kept in Descricao as its description.
        /// </summary>
        public enum TIPO_ENDERECO
        {
            [Description("Entrega")]
            ENTREGA = 1,
            [Description("Entrega")] ENDERECO_ENTREGA = ENTREGA,
            [Description("Cobrança")]
            COBRANCA = 2,
            [Description("Cobrança")] BILLING = COBRANCA,
            [Description("Endereço CCM Pedido")]
            CLIENTE_ENDERECO_CCM_PEDIDO = 3
        }

        public Guid Ide { get; set; }
        public Guid Pessoa__Ide { get; set; }
        public string Descricao { get; set; }
        public string Logradouro { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public string Cep { get; set; }
        public string PontoReferencia { get; set; }
        public Cidades Cidades { get; set; }
        public Pais Pais { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public bool isTipoCobranca() => Descricao.Equals(TIPO_ENDERECO.COBRANCA.toStringDescription());

        public bool isNotTipoCobranca() => !isTipoCobranca();

        /// <summary>
        /// The address has what an electronic invoice needs: street, number, district, city and state.
        /// </summary>
        public bool isValidaEnderecoNFe() => Logradouro.isNotEmpty() && Numero.isNotEmpty() && Bairro.isNotEmpty() && Cidade.isNotEmpty() && Uf.isNotEmpty();

        public bool isNotValidaEnderecoNFe() => !isValidaEnderecoNFe();

        /// <summary>
        /// The address can go in an NFS-e's service taker block (whose elements are each
        /// optional): at least the street, and the state with its city (name or IBGE code).
        /// </summary>
        public bool isValidaEnderecoNFSe() => Logradouro.isNotEmpty() && Uf.isNotEmpty() && (Cidade.isNotEmpty() || (Cidades != null && Cidades.Cod_Cidade > 0));

        /// <summary>The street and number are given but not the district.</summary>
        public bool isLogradouroCompletoAndBairroIsEmpty() => Logradouro.isNotEmpty() && Numero.isNotEmpty() && Bairro.isEmpty();

        public EnderecoPessoa()
        {
            Cidades = new Cidades();
            Pais = new Pais();
            Ide = Guid.Empty;
            Pessoa__Ide = Guid.Empty;
            Descricao = string.Empty;
            Logradouro = string.Empty;
            Numero = string.Empty;
            Complemento = string.Empty;
            Bairro = string.Empty;
            Cidade = string.Empty;
            Uf = string.Empty;
            Cep = string.Empty;
            PontoReferencia = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }

        /// <summary>
        /// The address in one line for geocoding, as Cli_For.getEnderecoCompletoForDelivery gives
        /// the customer's: empty when the street is not filled in.
        /// </summary>
        public string getEnderecoCompleto => string.IsNullOrWhiteSpace(Logradouro) ? string.Empty :
            Logradouro.Trim() + (string.IsNullOrEmpty(Numero) ? string.Empty : " " + Numero.Trim()) + (string.IsNullOrEmpty(Bairro) ? string.Empty : " " + Bairro.Trim()) + (string.IsNullOrEmpty(Cidade) ? string.Empty : " " + Cidade.Trim()) + (string.IsNullOrEmpty(Uf) ? string.Empty : " " + Uf.Trim()) + (string.IsNullOrEmpty(Cep) ? string.Empty : " " + Cep.Trim()) + " BRASIL";
        /// <summary>Street and number, as the DANFE prints the delivery address ("Rua X, 10").</summary>
        public string getLogradouroAndNumero() => Numero.isNotEmpty() ? Logradouro + ", " + Numero : Logradouro;

        /// <summary>Street, number and complement, as the DANFE prints the customer address.</summary>
        public string getLogradouroCompleto() => Complemento.isNotEmpty() ? getLogradouroAndNumero() + " - " + Complemento : getLogradouroAndNumero();
    }
}
