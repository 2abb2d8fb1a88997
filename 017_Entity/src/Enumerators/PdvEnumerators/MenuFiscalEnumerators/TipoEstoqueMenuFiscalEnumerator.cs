using System.ComponentModel;

namespace Entity.Enumerators.PdvEnumerators.MenuFiscalEnumerators
{
    /// <summary>
    /// Stock report scope in the fiscal menu; None = 0 means no choice.
    /// </summary>
    public enum TipoEstoqueMenuFiscalEnumerator
    {
        [Description("")]
        None = 0,
        [Description("Estoque total")]
        EstoqueTotal = 1,
        [Description("Estoque parcial")]
        EstoqueParcial = 2,
        // The names the SPED and menu fiscal code uses for the same values.
        [Description("Estoque parcial")]
        LoadStockFilterProduct_Class = EstoqueParcial,
        [System.ComponentModel.Description("Estoque parcial")] Parcial = EstoqueParcial
    }
}
