/*
 * Validation texts for analytics records: a badly formatted date, an invalid view count and an
 * invalid screen code.
 */
namespace ConstantManager.Exceptions
{
    public class AnalyticsExceptionConstant
    {
        public const string DataForaDoFormato = "Data fora do padrão";

        public const string ViewsInvalido = "Quantidade de views inválida";

        public const string TelaInvalida = "Código da tela inválido";
    }
}
