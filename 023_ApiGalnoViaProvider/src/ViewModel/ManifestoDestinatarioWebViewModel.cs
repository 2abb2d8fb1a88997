/*
 * Holds one received fiscal record as flat properties: identifiers, issuer data, amounts, dates,
 * status codes and the raw XML texts. The class has no logic; Situacao and SituacaoManifesto are
 * separate ints that the mapping sets independently.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ManifestoDestinatario as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ManifestoDestinatarioWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int TipoAmbiente { get; set; }
        public string Nsu { get; set; }
        /// <summary>
        /// Nsu and ChaveAcesso are strings, so long digit sequences and leading zeros pass through
        /// unchanged.
        /// </summary>
        public string ChaveAcesso { get; set; }
        public string Cnpj { get; set; }
        public string Nome { get; set; }
        public string Inscricao { get; set; }
        public DateTime DataEmissao { get; set; }
        public int TipoOperacao { get; set; }
        public decimal ValorNf { get; set; }
        public string DigestValue { get; set; }
        public DateTime DataAutorizacao { get; set; }
        public DateTime DataCancelamento { get; set; }
        public int Situacao { get; set; }
        public int SituacaoManifesto { get; set; }
        /// <summary>
        /// XmlAutorizacao, XmlCancelamento and XmlDocumento each hold a whole XML text as one
        /// string; nothing here parses or checks it.
        /// </summary>
        public string XmlAutorizacao { get; set; }
        public string XmlCancelamento { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int Filial__Codigo { get; set; }
        public string XmlDocumento { get; set; }
        public bool GeradoEntrada { get; set; }
        public string DadoIntegracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}
