using Entity.Collections;
using System.ComponentModel;
namespace Entity.Parameters.Reports.Estoque {
    using System.ComponentModel;
    using Util.Collections;

    public class RelTransferenciasParameter : ParameterReportBase {
        /// <summary>
        /// Each Description holds the member's own number written as text, so that text can be used
        /// wherever the code is needed as a string.
        /// </summary>
        public enum STATUS_TRANSFERENCIA { 
            [Description("0")]
            TODOS = 0,
            [Description("1")]
            EFETIVADAS = 1,
            [Description("2")]
            NaoEfetivada = 2,
            [Description("3")]
            Desefetivada = 3
        }
        public STATUS_TRANSFERENCIA Status { get; set; }
        public Filial FilialOrigem { get; set; }
        public Filial FilialDestino { get; set; }

        public RelTransferenciasParameter(Filial filialOrigem, DateRangeVr dateRange) {
            this.ReportBase = new ReportBaseColletion(filialOrigem, dateRange);
            this.FilialOrigem = filialOrigem;
            this.FilialDestino = new Filial();
            this.Status = STATUS_TRANSFERENCIA.TODOS;
        }
    }
}
