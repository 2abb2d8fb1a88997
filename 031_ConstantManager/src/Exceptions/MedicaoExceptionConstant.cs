/*
 * Holds the measurement validation messages. Quantities, days and values must be above zero, the
 * loan and product movements are required, and start and end dates are required.
 */
namespace ConstantManager.Exceptions
{
    public class MedicaoExceptionConstant
    {
        public const string QuantidadeMaiorQueZero = "Quantidade precisa ser maior que zero.";

        public const string DiasMaiorQueZero = "Quantidade de dias precisa ser maior que zero.";

        public const string MovimentoEmprestimoIde = "Movimento emprestimo precisa ser informado.";

        public const string MovimentoProdutoIde = "Movimento produto precisa ser informado.";

        public const string ValorUnitarioMaiorQueZero = "Valor unitário precisa ser maior que zero.";

        public const string ValorTotalMaiorQueZero = "Valor total precisa ser maior que zero.";

        /// <summary>
        /// The two date texts are separate constants. A check can report a missing start date and a
        /// missing end date on their own.
        /// </summary>
        public const string DataInicialObrigatorio = "Data inicial obrigatória.";

        public const string DataFinalObrigatorio = "Data final obrigatória.";
    }
}
