/*
 * Marks whether installments are fixed or variable, with values 0 and 1.
 */
namespace EntityDroid.Enumerators
{
    public enum ComportamentoParcelaEnumerator
    {
        Fixa = 0,
        Variavel = 1
    }
}
