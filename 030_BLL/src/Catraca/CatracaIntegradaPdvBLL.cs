/*
 * Turns blocking or releasing a tab into SolidTicketGate file creation, but only for valid tabs
 * and only when the login configuration selects that turnstile model; any other model does
 * nothing.
 */
using BLL.Catraca.SolidTicketGate;
using Entity;
using Entity.Enumerators.CatracaEnumerators;
using Util.Extensions;

namespace BLL.Catraca
{
    public class CatracaIntegradaPdvBLL
    {
        public static void bloqueiaComanda(Mesa comanda)
        {
            if (isNotValid(comanda))
                return;

            if (Login.get.getModeloCatracaIntegrada().Equals(MarcaCatracaIntegradaPdvEnumerator.SolidTicketGate.toInt()))
                SolidTicketGateBLL.createFileComandaComConsumo(comanda);
        }

        public static void liberaComanda(Mesa comanda)
        {
            if (isNotValid(comanda))
                return;

            if (Login.get.getModeloCatracaIntegrada().Equals(MarcaCatracaIntegradaPdvEnumerator.SolidTicketGate.toInt()))
                SolidTicketGateBLL.createFileComandaLiberada(comanda);
        }

        /// <summary>
        /// A tab is valid only when its Ide is not empty and the Mesa is a comanda; both public
        /// methods return silently otherwise.
        /// </summary>
        private static bool isNotValid(Mesa comanda) => comanda.Ide.isEmpty() || comanda.isNotComanda();
    }
}
