using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    /// <summary>
    /// Adds no members; filters come from RelVendasPorDescontoParameter.
    /// </summary>
    public class RelVendasPorProdutoComDescontoParameter : RelVendasPorDescontoParameter
    {
        #region [ CONSTRUTOR ]

        public RelVendasPorProdutoComDescontoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }

        #endregion
    }
}
