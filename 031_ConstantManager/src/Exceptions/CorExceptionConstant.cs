/*
 * Holds the Portuguese messages for color registration rules as public const strings, read through
 * the class name.
 */
namespace ConstantManager.Exceptions
{
    public class CorExceptionConstant
    {
        public const string CODIGO_OBRIGATORIO = "Código é obrigatório.";
        public const string VALIDACAO_CODIGO = "Código deve ser entre 1 e 9999.";
        public const string NOME_OBRIGATORIO = "Nome é obrigatório.";
        /// <summary>
        /// Color 9999 appears as a literal here and in COR_APAGADA, so both texts must change
        /// together if that code changes.
        /// </summary>
        public const string COR_ALTERACAO = "A Cor 9999 não pode ser alterada.";
        public const string COR_APAGADA = "A Cor 9999 não pode ser apagada.";
        public const string COR_RELACIOANDA = "Não é possível apagar a Cor, pois existe grade de produto relacionado";
        public const string SELECIONE_REGISTRO = "Selecione um registro.";
        public const string CodigoInvalido = "O código da cor é inválido";
    }
}
