/*
 * Abstract base for report filters: subclasses assign ReportBase, and the virtual validators and
 * the branch label all read through it, so it must be set before any of them runs.
 */
using System;

using Util.Extensions;

namespace Entity.Parameters.Reports
{
    [Serializable]
    public abstract class ParameterReportBase
    {
        public Collections.ReportBaseColletion ReportBase { get; set; }

        public virtual void isValid()
        {
            this.ReportBase.isValid();
        }
        public virtual void isValidOnlyFilial()
        {
            this.ReportBase.isValidOnlyFilial();
        }
        public virtual void isValidOnlyDate()
        {
            this.ReportBase.isValidOnlyDate();
        }

        public string getNomeFormatadoIfAnyFilialSelectedParaReport() => this.ReportBase.Filial.Codigo.isZero() ?
            "Todos (as)" : string.Format("{0} - {1}", this.ReportBase.Filial.Codigo, this.ReportBase.Filial.Nome);
    }
}
