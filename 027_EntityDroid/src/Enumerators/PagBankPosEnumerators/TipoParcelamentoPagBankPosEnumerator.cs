/*
 * Installment type for the terminal: cash, seller-financed or buyer-financed, values 1 to 3.
 */
namespace EntityDroid.Enumerators.PagBankPosEnumerators
{
    public enum TipoParcelamentoPagBankPosEnumerator
    {
        Vista = 1,
        Vendedor = 2,
        Comprador = 3
    }
}
