using System.ComponentModel;

namespace Entity.Enumerators.PdvEnumerators.MenuFiscalEnumerators
{
    /// <summary>
    /// Options of the fiscal menu DAV control report; None = 0 means no option chosen.
    /// </summary>
    public enum ControleDavMenuFiscalEnumerator
    {
        [Description("")]
        None = 0,
        [Description("DAV em aberto")]
        DavAberto = 1,
        [Description("DAV sem associação de DF-e")]
        DavSemDfe = 2,
        // The names the SPED and menu fiscal code uses for the same values.
        [Description("DAV em aberto")]
        Pendente = DavAberto,
        [Description("DAV sem associação de DF-e")]
        NotaFiscal = DavSemDfe,
    }
}
