/*
 * Holds the Mercos cydaro texts: start and finish lines for modified and full runs, upload and
 * download phases, identifier-adjustment progress, a disabled notice, a missing-id error and the
 * API base URL. The "> " prefix marks progress lines, but several texts here go without it.
 */
namespace ConstantManager.Messages
{
    public class MercosMessageConstant
    {
        public const string INICIO_DE_CYDARO = "> Iniciando cydaro de registros modificados";
        public const string FINALIZACAO_DE_CYDARO = "> Finalizada cydaro de registros modificados";

        public const string INICIO_DE_CYDARO_MENSAGEM = "> Iniciando cydaro de todos os registros do Mercos.";
        public const string FINALIZACAO_DE_CYDARO_MENSAGEM = "> Finalizada cydaro de todos os registros do Mercos";
        public const string VERIFICANDO_DATA_ULTIMA_ATUALIZACAO = "Verificando última data de atualização...";
        public const string PROCESSO_CANCELADO = "====== Processo cancelado pelo usuário ======";

        public const string UPLOAD_TABELAS = "> Upload das tabelas...";
        public const string DOWNLOAD_TABELAS = "> Download das tabelas...";

        /// <summary>
        /// Both end with a space so the table name is appended directly.
        /// </summary>
        public const string INICIANDO_DOWNLOAD = "> Iniciando download da tabela ";
        public const string INICIANDO_UPLOAD = "> Iniciando upload da tabela ";

        public const string SYNC_MERCOS_DESATIVADO = "A cydaro do Mercos está desativada.";

        public const string EFETUANDO_AJUSTES_IDENTIFICADORES = "Efetuando os ajustes de identificadores.";
        public const string BUSCANDO_ITENS_PARA_AJUSTES = "Buscando itens para ajustes de identificadores.";
        public const string AJUSTANDO_IDENTIFICADOR = "Importando identificadores...";
        public const string PROCESSO_CONLUIDO = "Processo concluído!";

        /// <summary>
        /// A user-facing error, shown when the integration returns no Id Mercos, that asks the user
        /// to contact support.
        /// </summary>
        public const string IDMERCOS_NULO = "A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.";

        /// <summary>
        /// Ends with "/" so relative resource paths are appended without adding a separator.
        /// </summary>
        public const string UrlBaseMercos = "https://app.mercos.com/api/";
    }
}
