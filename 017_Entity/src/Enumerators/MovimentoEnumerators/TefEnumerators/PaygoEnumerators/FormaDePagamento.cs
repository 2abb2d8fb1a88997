/*
 * Payment forms valued 1, 2, 4 and 8, one bit each.
 */
namespace Entity.Enumerators.MovimentoEnumerators.TefEnumerators.PaygoEnumerators
{
    public enum FormaDePagamento
    {
        Cartao = 1,
        Dinheiro = 2,
        Cheque = 4,
        CarteiraDigital = 8,
    }
}
