/*
 * Holds messages for required cancellation and discount reasons, a required observation, and a
 * cancellation reason that cannot be deleted while a cancelled product uses it.
 */
namespace ConstantManager.Exceptions
{
    public class MotivoCancelamentoExceptionConstant
    {
        /// <summary>
        /// Observação obrigatória
        /// </summary>
        public const string OBS_OBRIGATORIO = "O campo de observação é obrigatório.";

        /// <summary>
        /// motivo obrigatório
        /// </summary>
        public const string MOTIVO_OBRIGATORIO = "É obrigatório selecionar o motivo do cancelamento.";
        /// <summary>
        /// The Gourmet variant asks for an observation rather than a selected reason.
        /// </summary>
        public const string MOTIVO_OBRIGATORIO_GOURMET = "É obrigatório inserir uma observação para o cancelamento.";

        /// <summary>
        /// Deletar Motivo de Cancelamento
        /// </summary>
        public const string DELETAR_MOTIVO_CANCELAMENTO = "Não é possível deletar esse motivo de cancelamento, pois ele está relacionado a produto que foi cancelado.";
        public const string MotivoDesconto = "É obrigatório selecionar o motivo do desconto.";
    }
}
