/*
 * Holds one Partner record as auto-properties with no logic. The address and contact members are
 * plain strings with no format checks, so CEP, CNPJ and Fone1 keep whatever text is mapped in.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Partner as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PartnerWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }
        public string CEP { get; set; }
        public string CNPJ { get; set; }
        public string Fone1 { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Logo is a byte array that is null until set; this class neither copies nor checks it.
        /// </summary>
        public byte[] Logo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool BloquearBoleto { get; set; }
        public bool SaveWeb { get; set; }
        public bool OcultarBanner { get; set; }
        public bool AtivarMeuBanner { get; set; }
    }
}
