/*
 * Sets whether the installments of a term payment may be paid early, numbered 0 to 2 as the
 * leading digits of the labels show.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TransporteEnumerators
{

    public enum TipoPermissaoAntecipacaoPagamentoPrazoEnumerator
    {
        [Description("0 - Não permite antecipar")]
        NaoPermiteAntecipar = 0,
        [Description("1 - Permite antecipar parcelas")]
        PermiteAnteciparParcelas = 1,
        [Description("2 - Permite antecipar parcelas mediante confirmação")]
        PermiteAnteciparParcelasMedianteConfirmacao = 2,
        /// <summary>
        /// These three are aliases of the values above, with the same labels; a switch can list
        /// only one name per value.
        /// </summary>
        [Description("0 - Não permite antecipar")] Nenhuma = NaoPermiteAntecipar,
        [Description("1 - Permite antecipar parcelas")] ANTECIPACAO = PermiteAnteciparParcelas,
        [Description("2 - Permite antecipar parcelas mediante confirmação")] VALOR_TOTAL = PermiteAnteciparParcelasMedianteConfirmacao
    }
}
