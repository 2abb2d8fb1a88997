/*
 * Messages confirming that a movement was made effective or reversed.
 */
namespace EntityDroid.Constants.Messages
{
    public class MovimentoMessageConstant
    {
        public const string EfetivadoComSucesso = "Movimento efetivado com sucesso!";
        public const string MovimentoDesefetivado = "Movimento desefetivado!";
    }
}
