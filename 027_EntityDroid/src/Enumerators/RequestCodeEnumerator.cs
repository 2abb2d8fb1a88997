/*
 * Request codes 1001 to 1003 that tell apart results from three screens.
 */
namespace EntityDroid.Enumerators
{
    public enum RequestCodeEnumerator
    {
        InformarClienteActivity = 1001,
        BuscaMovimentoFiltro = 1002,
        InformarApelidoComanda = 1003
    }
}
