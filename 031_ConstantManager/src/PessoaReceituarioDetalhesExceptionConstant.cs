/*
 * Holds the validation message shown when the eye field is missing.
 */
namespace ConstantManager
{
    public class PessoaReceituarioDetalhesExceptionConstant
    {
        public const string OLHO_OBRIGATORIO = "O olho é obrigatório.";
    }
}
