/*
 * Options for the base a presumed credit is computed on; each Description is the label with its
 * code, and None has an empty label.
 */
using System.ComponentModel;

namespace DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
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
