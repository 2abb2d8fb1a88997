using System.ComponentModel;

namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// What the presumed credit is worked out on (the DFe library holds the same codes).
    /// </summary>
    public enum BaseCalculoCreditoPresumidoEnumerator
    {
        [Description("")]
        None = 0,

        [Description("1 - Valor ICMS")]
        ValorIcms = 1,

        [Description("2 - Base ICMS")]
        BaseIcms = 2
    }
}
