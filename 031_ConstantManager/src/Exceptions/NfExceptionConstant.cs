/*
 * Messages for invoice emission errors: missing or unusable digital certificates, no reply from
 * the tax authority, and return XML that is absent or lacks a status tag.
 */
namespace ConstantManager.Exceptions
{
    public class NfExceptionConstant
    {
         public const string CertificadoInvalido = "Não foi encontrado um certificado válido!";

        public const string COMUNICACAO_SEFAZ = "Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.";
        /// <summary>
        /// Unlike the other messages here, this text is in English and matches the .NET Framework
        /// wording for a failed SSL/TLS channel.
        /// </summary>
        public const string REQUEST_ABORTED = "The request was aborted: Could not create SSL/TLS secure channel.";
        public const string TAG_STATUS = "Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!";

        public const string ADICIONAR_QRCODE = "Problema ao adicionar tag QRCode";
        public const string ACESSO_CERT_DIGTAL = "Problema ao acessar o certificado digital";
        public const string CERT_INEXISTENTE = "Certificado inexistente.";

        public const string TIPO_NF_NAO_IDENTIFICADO = "Não foi possível identificar o modelo de Nota Fiscal.";

        public const string XML_RETORNO_INVALIDO =
            "Erro ao recuperar dados, não foi encontrado o XML de retorno!";  
    }
}
