using System.ComponentModel;

namespace Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.VendaPorPeriodoRelatorioEnumerators
{
    /// <summary>
    /// There is no zero member, so an unset value matches no defined ordering.
    /// </summary>
    public enum OrdemVendaPorPeriodoRelatorioEnumerators
    {
        /// <summary>
        /// ordenar Qtde na venda por periodo
        /// </summary>
        [Description("Ranking qtde")]
        Qtde = 1,
        /// <summary>
        /// ordenar Valor na venda por periodo
        /// </summary>
        [Description("Ranking valor")]
        Valor = 2
    }
}
