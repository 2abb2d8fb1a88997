/*
 * Error texts for when no terminal model is found or a model lacks an administrative menu.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class PosExceptionConstant
    {
        public const string ModeloTefNaoEncontrado = "Modelo POS não encontrado";
        public const string ModeloPosNaoPossuiMenuAdministrativo = "Modelo POS não possui menu administrativo";
    }
}
