/*
 * Holds report filter messages. The bound 98 for class A is part of the literal text, class B must
 * not be below A, and a table and an operation are required.
 */
namespace ConstantManager.Exceptions
{
    public class RelatorioExceptionConstant
    {
        public const string A_SUPERIOR = "Classificação A não pode ser superior a 98";
        public const string B_MENOR_A = "Classificação B não pode ser menor que A";
        public const string TABELA_OBRIGATORIO = "Tabela é obrigatório";
        public const string SelecioneOperacao = "Selecione ao menos uma operação";
    }
}
