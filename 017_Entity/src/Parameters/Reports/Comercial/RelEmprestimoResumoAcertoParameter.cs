/*
 * Loan settlement summary filter: the RelEmprestimoParameter filters plus an Ide, which the
 * constructor sets to Guid.Empty until a caller assigns one.
 */
using System;
using Util.Collections;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelEmprestimoResumoAcertoParameter : RelEmprestimoParameter
    {
        #region [ PROPRIEDADES ]
        public Guid Ide { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public RelEmprestimoResumoAcertoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
            this.Ide = Guid.Empty;
        }
        #endregion
    }
}
