/*
 * Holds operating-hours texts: a not-found notice, saved, updated and removed confirmations,
 * selection prompts for module and weekday, and a bulk deletion notice. All are const, and none
 * has a format slot.
 */
namespace ConstantManager.Messages
{
    public class HorarioFuncionamentoMessageConstant
    {
        public const string HorarioFuncionamentoNaoLocalizado = "Não foi possível localizar o horário de funcionamento.";
        public const string Removido = "Horário de funcionamento removido.";
        public const string Salvo = "Horário de funcionamento salvo.";
        public const string Atualizado = "Horário de funcionamento atualizado.";
        public const string SelecioneModulo = "Selecione um módulo.";
        public const string SelecioneDiaSemana = "Selecione um dia da semana.";
        public const string ExcluidoHorariosFuncionamento = "Horarios de funcionamento deletados com sucesso.";
    }
}
