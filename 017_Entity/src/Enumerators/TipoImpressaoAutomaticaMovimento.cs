using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>
    /// Automatic printing for a sale. The combined members TicketNfce = 5 and TicketCfe = 6 are
    /// separate values, not bit sums of Ticket with Nfce or Cfe.
    /// </summary>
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
        APOS_INTEGRAR = 7,
        APOS_CONFIRMAR_PDV = 8,
        // The names the Gourmet's callers use
        MAXI_PRINT_NFCE_MAXI_65 = 7,
        MAXI_PRINT_NFCE_MAXI_69 = 8,
        NFCE_69 = 9,
        NFCE_SAT_NFCE_69 = 10,
        [System.ComponentModel.Description("CFe")] CFE_SAT_59 = Cfe
    }
}
