/*
 * Holds a single message stating that a field name is required.
 */
namespace ConstantManager.Exceptions {
    public class MovimentoOSConfigExceptionConstant {
        public const string NOME_CAMPO = "Nome do campo é obrigatório.";
    }
}
