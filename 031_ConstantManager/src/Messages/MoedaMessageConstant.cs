/*
 * Holds the default currency as the ISO 4217 code for the Brazilian real.
 */
namespace ConstantManager.Messages
{
    public class MoedaMessageConstant
    {
        public const string CURRENCY_DEFAULT = "BRL";
    }
}
