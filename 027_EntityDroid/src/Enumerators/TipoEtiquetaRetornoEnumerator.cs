/*
 * Return label kind: price is 0 and weight is 1.
 */
namespace EntityDroid.Enumerators
{
    public enum TipoEtiquetaRetornoEnumerator
    {
        Preco = 0,
        Peso = 1
    }
}
