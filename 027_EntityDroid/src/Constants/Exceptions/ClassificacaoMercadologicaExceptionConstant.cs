/*
 * Holds the error text shown when the screen's display settings cannot be set.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class ClassificacaoMercadologicaExceptionConstant
    {
        public const string ErroExibicaoTela = "Não foi possível definir as configurações de exibição da tela.";
    }
}
