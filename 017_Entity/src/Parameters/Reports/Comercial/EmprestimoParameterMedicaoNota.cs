/*
 * Report filter carrying a single Guid, Ide, initialised to Guid.Empty; this constructor does not
 * assign ReportBase.
 */
using System;

namespace Entity.Parameters.Reports.Comercial
{
    public class EmprestimoParameterMedicaoNota : ParameterReportBase
    {
        #region Propriedades
        public Guid Ide { get; set; }
        #endregion

        public EmprestimoParameterMedicaoNota()
        {
            this.Ide = Guid.Empty;
        }
    }
}
