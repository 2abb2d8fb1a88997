/*
 * Gathers the messages for creating, saving, exporting and deleting custom reports. They cover
 * required fields, duplicate names, risky SQL commands and missing parameters.
 */
namespace ConstantManager.Exceptions
{
    public class CustomReportExceptionConstant
    {
        public const string NOME_OBRIGATORIO = "O nome do relatório é obrigatório.";

        public const string COMANDO_OBRIGATORIO = "O comando para o relatório é obrigatório.";

        public const string NOME_EXISTENTE = "O nome do relatório já está sendo utilizado.";

        public const string REPORT_OBRIGATORIO = "O report do relatório é obrigatório.";

        /// <summary>
        /// The text names none of the offending commands and has no slot for them, so any detail
        /// about what was found has to be shown separately.
        /// </summary>
        public const string COMANDOS_PROIBIDOS = "Existem comandos com potencial malicioso para o banco de dados.";

        /// <summary>
        /// This asks the user to load grid data before opening the report designer. It also covers
        /// editing an existing design, not only creating one.
        /// </summary>
        public const string DADOS_OBRIGATORIOS = "Carregue dados para a grid antes de criar/editar o design do relatório.";

        public const string GRAVAR_ANTES_EXPORTACAO = "Grave o relatório antes de exportar.";

        public const string PARAMETROS_OBRIGATORIOS = "Há parâmetros obrigatórios que não foram informados.";

        public const string SELECIONAR_RELATORIO = "Selecione um relatório.";

        public const string EXCLUSAO_RELATORIO_FAFORITO = "Não é possível remover o relatório pois o mesmo está marcado como favorito.";
    }
}
