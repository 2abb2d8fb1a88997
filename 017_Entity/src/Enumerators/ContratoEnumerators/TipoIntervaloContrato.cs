using System.ComponentModel;

namespace Entity.Enumerators.ContratoEnumerators
{
    /// <summary>
    /// The unit of a contract's interval between receivables.
    /// </summary>
    public enum TipoIntervaloContrato
    {
        [Description("Dia")]
        Dia = 0,
        [Description("Mês")]
        Mes = 1
    }
}
