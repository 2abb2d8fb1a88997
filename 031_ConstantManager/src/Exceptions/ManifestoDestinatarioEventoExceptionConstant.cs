/*
 * Holds messages for a recipient manifest event: an invalid access key and an expired deadline for
 * manifestation.
 */
namespace ConstantManager.Exceptions
{
    public class ManifestoDestinatarioEventoExceptionConstant
    {
        public const string CHAVE_INVALIDA = "Chave de acesso da nota inválida.";

        public const string PrazoExpirado = "Prazo para manifestação da nota expirado.";
    }
}
