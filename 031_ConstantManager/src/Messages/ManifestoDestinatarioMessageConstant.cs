/*
 * Holds progress texts for importing recipient manifests by NSU, plus FORMATO_NSU, a 15-zero
 * custom numeric format that pads with leading zeros, so 123 becomes "000000000000123".
 */
namespace ConstantManager.Messages
{
    public class ManifestoDestinatarioMessageConstant
    {
        public const string FORMATO_NSU = "000000000000000";
        public const string VERIFICANDO_ULTIMO_NSU = "Verificando último NSU sincronizado...";
        public const string RETORNANDO_ULTIMOS_MANIFESTOS = "Retornando últimos manifestos...";
        public const string IMPORTANDO_DOCUMENTOS = "Importando documentos. NSU inicial:";
        public const string FINALIZANDO_IMPORTACAO_MANISFETOS = "Finalizando processo de importação dos manifestos...";
        public const string ENVIANDO_CIENCIA_OPERACAO = "Enviando ciência das operações dos manifestos";
        public const string EFETUANDO_DOWNLOAD_XML = "Efetuando o download dos arquivos XML";
    }
}
