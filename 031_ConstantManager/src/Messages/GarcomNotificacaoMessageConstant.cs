/*
 * Holds the call marker text and the notice for a call marked as attended.
 */
namespace ConstantManager.Messages
{
    public class GarcomNotificacaoMessageConstant
    {
        public const string ChamadaGarcom = "CHAMOU";
        public const string ChamadoMarcadoComoAtendido = "Chamado marcado como atendido";
    }
}
