/*
 * Names the kinds of freight-payment components; each value matches the code at the start of its
 * label, and 99 covers anything else.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TransporteEnumerators
{
    public enum TipoComponentePagamentoFreteEnumerator
    {
        [Description("")]
        None = 0,
        [Description("01 - Vale pedágio")]
        ValePedagio = 1,
        [Description("02 - Impostos, taxas e contribuições")]
        ImpostosTaxasContribuicoes = 2,
        [Description("03 - Despesas (bancárias, meios de pagamento, outras)")]
        Despesas = 3,
        [Description("99 - Outros")]
        Outros = 99,
        /// <summary>
        /// Selecione is a second name for 0.
        /// </summary>
        [System.ComponentModel.Description("")] Selecione = None
    }
}
