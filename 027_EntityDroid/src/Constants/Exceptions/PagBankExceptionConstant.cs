/*
 * Error texts for an invalid terminal activation code and for an activation timeout.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class PagBankExceptionConstant
    {
        public const string CodigoAtivacaoInvalido = "Código inválido";
        public const string TimeOutAtivacao = "A ativação do terminal excedeu 60 segundos";
    }
}
