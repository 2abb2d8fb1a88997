/*
 * Messages for exporting fiscal XML: a search needs a document model and series, the branch needs
 * an accounting e-mail, and sending by link needs a link. A run is refused while another XML bot
 * run is in progress.
 */
namespace ConstantManager.Exceptions
{
    public class ExportXmlExceptionConstant
    {
        public const string BuscaPorPeriodoSomenteComModeloDefinido = "Escolha um modelo de documento fiscal para busca por numeração!";

        public const string SerieDocumentoInvalido = "Informe a série do documento fiscal!";

        public const string EmailContabilidadeVazio = "Informe um e-mail da contabilidade no cadastro da Filial";

        public const string LinkNaoConfigurado = "Está configurado na filial para enviar e-mail por link, mas não tem link configurado";
        
        public const string CydaroExecucao = "Uma cydaro do bot xml já está em execução no momento";
    }
}
