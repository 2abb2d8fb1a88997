/*
 * Holds the validation messages for label reports: a required and unique name, a required report
 * file and a required label type.
 */
namespace ConstantManager.Exceptions
{
    public class EtiquetaReportExceptionConstant
    {
        public const string NOME_OBRIGATORIO = "O nome da etiqueta é obrigatório";
        public const string NOME_JA_EXISTENTE = "Já existe outra etiqueta com este nome";
        public const string ARQUIVO_NECESSARIO = "Selecione um report para a etiqueta";
        public const string TIPO_OBRIGATORIO = "Tipo de etiqueta é obrigatório";
    }
}
