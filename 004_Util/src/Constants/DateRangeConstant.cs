/*
 * Holds the Portuguese validation messages for date periods: an invalid start or end date, a start
 * after the end, a span shorter than one day, a period already added and reaching the period
 * limit.
 */
namespace Util.Constants
{
    public class DateRangeConstant
    {
        public const string START_DATE_INVALIDA = "Data inicial inválida.";
        public const string END_DATE_INVALIDA = "Data final inválida.";
        public const string START_UPPER_END_DATE = "Data inicial maior que a data final.";
        public const string IntervaloMinimoUmDia = "O intervalo do período deve ser, no mínimo, de um dia.";
        public const string PeriodoAdicionado = "Período já adicionado.";
        public const string MaximoAtingido = "Não é possível adicionar mais períodos.";
    }
}
