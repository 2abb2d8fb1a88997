/*
 * Console and log lines for a sync run with an external retail service. A run sends sales
 * movements and daily closings, handles resend requests, and checks accepted and rejected
 * promotions. Lines starting with "> " mark a step beginning, and lines starting with ">------ "
 * mark a step's result or failure. Errors come in pairs: the LOG_ form carries the prefix for the
 * log, and the ERROR_ form holds the same sentence without it.
 */
namespace ConstantManager.Messages
{
    public class ScanntechMessageConstant
    {
        public const string MOVIMENTOS_ENVIADOS = ">------ Movimentos enviadas para a Scanntech com sucesso!";

        public const string FECHAMENTOS_DIARIOS_ENVIADOS = ">------ Fechamentos diários enviados para a Scanntech com sucesso!";

        public const string SOLICITACAO_REENVIO_FECHAMENTOS_DIARIOS_EFETUADA = ">------ Finalizado processo de solicitação de reenvios de fechamentos de caixa!";
        
        /// <summary>
        /// "(ide)" and "(data)" are plain text, not {0} placeholders, so string.Format leaves them
        /// unchanged. Any real id or date has to be put in by string replacement or concatenation.
        /// </summary>
        public const string LOG_ERRO_ENVIO_MOVIMENTO = ">------ Erro: Falha no movimento (ide)";

        public const string ERROR_ERRO_ENVIO_MOVIMENTO = "Erro: Falha no movimento (ide)";

        public const string LOG_ERRO_ENVIO_FECHAMENTO_DIARIO = ">------ Erro: Falha no fechamento do dia (data)";

        public const string ERROR_ERRO_ENVIO_FECHAMENTO_DIARIO = "Erro: Falha no fechamento do dia (data)";

        public const string INICIANDO_ENVIO_MOVIMENTOS = "> Efetuando envio dos movimentos de venda.";

        public const string INICIANDO_ENVIO_FECHAMENTOS_DIARIOS = "> Efetuando envio dos fechamentos diários.";

        /// <summary>
        /// INICIO_DE_CYDARO and FINALIZACAO_DE_CYDARO bracket a whole run, with upload,
        /// resend requests and promotions as steps in between.
        /// </summary>
        public const string INICIO_DE_CYDARO = "> Iniciando processo de cydaro Scanntech";

        /// <summary>
        /// Upload covers both movements and cash closing data; INICIANDO_ENVIO_MOVIMENTOS and
        /// INICIANDO_ENVIO_FECHAMENTOS_DIARIOS describe those two sends.
        /// </summary>
        public const string INICIO_DE_UPLOAD = "> Iniciando processo de envio de movimentos e informações de fechamento de caixa.";

        /// <summary>
        /// Resend requests are checked separately for daily closings and for movements, and each
        /// has its own start, finished and error lines.
        /// </summary>
        public const string INICIO_DE_SOLICITACOES_REENVIO = "> Iniciando processo de solicitações de reenvio de informações.";

        /// <summary>
        /// The promotions step has one check for accepted promotions and one for rejected ones, and
        /// each check has a start line and a finished line.
        /// </summary>
        public const string INICIO_DE_PROMOCOES = "> Iniciando processo de promoções.";

        public const string INICIANDO_SOLICITACAO_REENVIO_FECHAMENTOS_DIARIOS = "> Verificando solicitações de reenvio de fechamentos diários.";

        public const string VERIFICANDO_PROMOCOES_ACEITAS = "> Verificando se há promoções aceitas no Clube de Promoções.";

        public const string VERIFICANDO_PROMOCOES_REJEITADAS = "> Verificando se há promoções rejeitadas no Clube de Promoções.";

        public const string LOG_ERRO_REENVIO_FECHAMENTO_DIARIO = ">------ Erro: Falha no reenvio do fechamento do dia (data)";

        public const string ERROR_ERRO_REENVIO_FECHAMENTO_DIARIO = "Erro: Falha no reenvio do fechamento do dia (data)";

        public const string INICIANDO_SOLICITACAO_REENVIO_MOVIMENTOS = "> Verificando solicitações de reenvio de movimentos.";

        public const string SOLICITACAO_REENVIO_MOVIMENTOS_EFETUADA = ">------ Finalizado processo de solicitação de reenvios de movimentos!";

        public const string VERIFICACAO_PROMOCOES_ACEITAS_EFETUADA = ">------ Finalizado processo de verificação de promoções aceitas!";

        public const string VERIFICACAO_PROMOCOES_REJEITADAS_EFETUADA = ">------ Finalizado processo de verificação de promoções rejeitadas!";

        public const string LOG_ERRO_REENVIO_MOVIMENTOS = ">------ Erro: Falha no reenvio dos movimentos do dia (data)";

        public const string ERROR_ERRO_REENVIO_MOVIMENTOS = "Erro: Falha no reenvio dos movimentos do dia (data)";

        public const string FINALIZACAO_DE_CYDARO = "> Processo de cydaro Scanntech finalizado";
    }
}
