/*
 * Holds profitability analysis messages: the sale is already finalized and cannot be edited, and a
 * markup or a margin is required.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoAnaliseLucratividadeExceptionConstant
    {
        public const string VendaJaEfetivada = "Venda já efetivada, não é possivel alterá-la!";
        public const string MarkupObrigatorio =  "Obrigatório informar um markup";

        public const string MargemObrigatorio = "Obrigatório informar uma margem";
    }
}
