using System.ComponentModel;

namespace Entity.Enumerators.ContratoEnumerators
{
    /// <summary>
    /// The unit of a contract's interval between receivables; the descriptions are the contract
    /// screen's interval items.
    /// </summary>
    public enum TipoIntervaloContrato
    {
        [Description("1 - Dias")]
        Dia = 0,
        [Description("2 - Mensal")]
        Mes = 1
    }
}
