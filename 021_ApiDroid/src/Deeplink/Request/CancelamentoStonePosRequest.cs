/*
 * Builds the cancel request for a recorded financial movement: amount comes from its Valor, and
 * atk comes from the PosIdOrder of its TEF movement.
 */
using EntityDroid;
using EntityDroid.Util;

namespace ApiDroid.Deeplink.Request
{
    public class CancelamentoStonePosRequest
    {
        public string amount { get; set; }
        public string atk { get; set; }
        public bool editable_amount { get => false;  }
        public string returnscheme { get => "melletiagourmetdroid"; }

        public CancelamentoStonePosRequest(MovimentoFinanceiroDroid financeiro)
        {
            amount = financeiro.Valor.convertDecimalToBaseInt().ToString();
            // This reads through Movimento_TEF, so a movement whose Movimento_TEF is null throws
            // here.
            atk = financeiro.Movimento_TEF.PosIdOrder;
        }
    }
}
