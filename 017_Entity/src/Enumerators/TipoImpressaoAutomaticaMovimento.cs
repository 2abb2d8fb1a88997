/*
 * Automatic print choice for a movement, as plain codes 1 to 6 rather than bits. For example,
 * TicketNfce is 5, not Ticket | Nfce, which is 3.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum TipoImpressaoAutomaticaMovimento
    {
        [Description("Não imprimir")]
        NaoImprimir = 1,

        [Description("Ticket")]
        Ticket = 2,

        [Description("NFCe")]
        Nfce = 3,

        [Description("CFe")]
        Cfe = 4,

        [Description("Ticket + NFCe")]
        TicketNfce = 5,

        [Description("Ticket + CFe")]
        TicketCfe = 6,
        [System.ComponentModel.Description("NFCe")] Automatica = Nfce,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("CFe")] APOS_INTEGRAR = Cfe,
        [System.ComponentModel.Description("NFCe")] APOS_CONFIRMAR_PDV = Nfce,
        // The names the Gourmet's callers use
        [System.ComponentModel.Description("CFe")] MAXI_PRINT_NFCE_MAXI_65 = Cfe,
        /// <summary>
        /// The alias names do not tell the value: MAXI_PRINT_NFCE_MAXI_65 above is 4, CFe, and
        /// CFE_SAT_59 below is 3, NFCe. The right-hand member is what counts.
        /// </summary>
        [System.ComponentModel.Description("Ticket + CFe")] MAXI_PRINT_NFCE_MAXI_69 = TicketCfe,
        [System.ComponentModel.Description("Ticket")] NFCE_69 = Ticket,
        [System.ComponentModel.Description("Ticket + NFCe")] NFCE_SAT_NFCE_69 = TicketNfce,
        [System.ComponentModel.Description("NFCe")] CFE_SAT_59 = Nfce
    }
}
