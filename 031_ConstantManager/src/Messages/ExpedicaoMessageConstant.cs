/*
 * Confirmation prompts, dialog captions and success notices for shipping. The restart,
 * quick-shipping and finish questions are paired with short confirm titles, followed by the import
 * and note-saved notices.
 */
namespace ConstantManager.Messages
{
    public static class ExpedicaoMessageConstant
    {
        public const string DesejaReiniciarAExpedicao = "Tem certeza que deseja reiniciar a expedição?";
        public const string DesejaRealizarExpedicaoRapida = "Deseja realizar a expedição rápida?";
        public const string ConfirmarExpedicaoRapida = "Confirmar expedição rápida";
        public const string DesejaFinalizarAExpedicao = "Deseja finalizar a expedição?";
        public const string ConfirmarFinalizacao = "Confirmar finalização";
        public const string ImportadoColetor = "Importado com sucesso";
        public const string ObsSalva = "Observação salva com sucesso";
    }
}
