/*
 * Holds the Portuguese message for an integer range whose start exceeds its end.
 */
namespace Util.Constants
{
    public class IntRangeConstant
    {
        public const string START_UPPER_END_INT = "Valor inicial maior que o valor final.";
    }
}
