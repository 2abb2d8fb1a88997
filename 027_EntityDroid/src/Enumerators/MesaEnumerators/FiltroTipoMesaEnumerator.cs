/*
 * Filter choice for tables, comandas or both, numbered 1 to 3.
 */
namespace EntityDroid.Enumerators.MesaEnumerators
{
    public enum FiltroTipoMesaEnumerator
    {
        Mesa = 1,
        Comanda = 2,
        MesaComanda = 3
    }
}
