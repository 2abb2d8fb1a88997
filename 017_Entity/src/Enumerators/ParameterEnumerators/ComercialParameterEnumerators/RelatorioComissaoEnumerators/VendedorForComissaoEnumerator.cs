/*
 * Seller filter for commission reports with three real choices: Vendedor1 (1), Vendedor2 (2) and
 * Ambos (3). Every other member repeats 1 or 2 under another name, with the same Description.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators
{
    /// <summary>
    /// armazena as filtro de apenas vendedor1 ou vendedor2
    /// </summary>
    public enum VendedorForComissaoEnumerator
    {
        // The names callers also use for these values.
        [Description("Apenas vendedor 1")]
        Venda = Vendedor1,
        [Description("Apenas vendedor 2")]
        Fatura = Vendedor2,
        [Description("Apenas vendedor 2")]
        SECUNDARIO = Vendedor2,
        [Description("Apenas vendedor 2")]
        U_VEND2 = Vendedor2,
        [Description("Apenas vendedor 1")]
        U_VENDEDORES = Vendedor1,
        [Description("Apenas vendedor 1")]
        COMITENTE = Vendedor1,
        [Description("")]
        None = 0,
        [Description("Apenas vendedor 1")]
        Vendedor1 = 1,
        [Description("Apenas vendedor 2")]
        Vendedor2 = 2,
        /// <summary>
        /// Ambos is 3, which equals Vendedor1 | Vendedor2 bitwise, though the enum carries no Flags
        /// attribute.
        /// </summary>
        [Description("Ambos vendedores")]
        Ambos = 3,
        [System.ComponentModel.Description("Apenas vendedor 1")] Vendedor_da_venda = Vendedor1
    }
}
