/*
 * Lock flag whose Description repeats its number as text, "0" or "1".
 */
namespace Entity.Enumerators.OutroEnumerators
{
    public enum TravaPedidoCcm
    {
        [System.ComponentModel.Description("0")]
        NaoTravado = 0,
        [System.ComponentModel.Description("1")]
        Travado = 1,
    }
}
