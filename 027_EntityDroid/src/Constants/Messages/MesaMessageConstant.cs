/*
 * A composite format for labelling a comanda by its number.
 */
namespace EntityDroid.Constants.Messages
{
    public class MesaMessageConstant
    {
        /// <summary>
        /// Filled with string.Format, so 12 gives "Comanda 12".
        /// </summary>
        public const string ComandaNumero = "Comanda {0}";
    }
}
