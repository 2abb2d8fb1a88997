/*
 * Holds one MovimentoNfe record as a flat set of auto-properties with no behaviour, so whatever
 * fills or reads it decides what each value means. Several states sit side by side, each with its
 * own flag, date and XML strings: Cancelado with DataCancelamento and XmlCanc, Inutilizada with
 * DataInutilizada, and Encerrado with DataEncerramento. Nothing here stops a flag and its date
 * from disagreeing. The Xml-prefixed and Protocolo-prefixed members are strings and may be null.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// MovimentoNfe as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MovimentoNfeWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public string ChaveAcesso { get; set; }
        public int Filial { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Sequencia { get; set; }
        public int TipoDocumento { get; set; }
        public int TipoEmissao { get; set; }
        public int Modelo { get; set; }
        public int Serie { get; set; }
        public int NumeroNota { get; set; }
        public string Lote { get; set; }
        public DateTime DataEmissao { get; set; }
        public string NumeroRecibo { get; set; }
        public int TipoAmbiente { get; set; }
        public string ProtocoloAutorizacao { get; set; }
        public string ProtocoloDenegado { get; set; }
        public int CodigoStatus { get; set; }
        public string DescricaoStatus { get; set; }
        public int Exportada { get; set; }
        public bool Email_Enviado { get; set; }
        public string XmlDocumento { get; set; }
        public string XmlAutorizacao { get; set; }
        public string XmlRecibo { get; set; }
        /// <summary>
        /// DataAutorizacao and DataSaida are non-nullable, so an unset value reads as
        /// DateTime.MinValue. Data_Saida_Branco is a separate bool beside DataSaida, and this class
        /// does not tie the two together.
        /// </summary>
        public DateTime DataAutorizacao { get; set; }
        public DateTime DataSaida { get; set; }
        public bool Data_Saida_Branco { get; set; }
        public string DigestValue { get; set; }
        public bool Cancelado { get; set; }
        public DateTime DataCancelamento { get; set; }
        /// <summary>
        /// HoraCancelamento is a string while DataCancelamento is a DateTime; the two are held
        /// separately and nothing here converts between them.
        /// </summary>
        public string HoraCancelamento { get; set; }
        public string ProtocoloCancelamento { get; set; }
        public string XmlCanc { get; set; }
        public string XmlRetornoCanc { get; set; }
        public int Finalidade { get; set; }
        public bool Inutilizada { get; set; }
        public DateTime DataInutilizada { get; set; }
        public string ProtocoloInutilizada { get; set; }
        public string XmlInutilizada { get; set; }
        public string XmlRetornoInutilizada { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int LiberarMovimento { get; set; }
        public string SaveMachineName { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string MachineNameAlteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public int UltimaSequenciaEvento { get; set; }
        public bool Encerrado { get; set; }
        public DateTime DataEncerramento { get; set; }
        public string ProtocoloEncerramento { get; set; }
        public string XMLEncerramento { get; set; }
        public string XMLRetornoEncerramento { get; set; }
        /// <summary>
        /// The cancellation members (NumeroSerieSatCancelamento, ChaveAcessoCancelamento,
        /// DigestValueCFeCancelamento and AssinaturaQRCodeCupomCancelado) sit beside their emission
        /// counterparts as separate members, so both sets can be held at once.
        /// </summary>
        public int NumeroCupomCancelamento { get; set; }
        public int NumeroSerieSatEmissao { get; set; }
        public int NumeroSerieSatCancelamento { get; set; }
        public string ChaveAcessoCancelamento { get; set; }
        public string DigestValueCFeCancelamento { get; set; }
        public string AssinaturaQRCodeCupom { get; set; }
        public string AssinaturaQRCodeCupomCancelado { get; set; }
        public Guid TokenBridge { get; set; }
        public bool PendenteMultiNf { get; set; }
        /// <summary>
        /// cMsg and xMsg keep their lower-case names; because members map by name, renaming them
        /// would break that mapping.
        /// </summary>
        public int cMsg { get; set; }
        public string xMsg { get; set; }
        public Guid NfseProtocolo { get; set; }
        public string NfseId { get; set; }
        public string RpsTipo { get; set; }
        public string RpsSerie { get; set; }
        public int RpsLote { get; set; }
        public int RpsNumero { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        public DateTime ImpressoData { get; set; }
        public string DadoIntegracao { get; set; }
        public int NfseDps { get; set; }
    }
}
