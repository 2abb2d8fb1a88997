/*
 * Commission report filter for clients; it adds nothing and passes all four arguments unchanged to
 * RelComissaoParameter.
 */
using Util.Collections;
using Util.Enumerators;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelComissaoClienteParameter : RelComissaoParameter
    {
        #region [ CONSTRUTOR ]
        public RelComissaoClienteParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, TipoData tipoData) : base(filial, dateRange, vendedor, tipoData) { }
        #endregion
    }
}
