/*
 * Holds the NF-e report filters: branch and period in ReportBase, movement type, document model,
 * status, date type, numbering range, series and paging state. The two description methods turn
 * the model and the movement type into header text. The property-style filters at the end read and
 * write the same ReportBase and ModeloDfe, so a value set through them is the one the rest of the
 * filter sees. Status is a plain int, holding numbers such as the STATUS_NFE values.
 */
using System.ComponentModel;
using Entity.Collections;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelNfeParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
        public Movimento.TIPO_MOVIMENTO TipoMovimento { get; set; }
        public Movimento_NFe.MODELO ModeloDfe { get; set; }
        public int Status { get; set; }
        public Movimento_NFe.TIPO_DATA_RELATORIO TipoData { get; set; }
        public string OrderBy { get; set; }
        public bool ForBot { get; set; }
        public System.Collections.Generic.IEnumerable<Movimento> Source { get; set; }
        public bool SkipValidacao { get; set; }
        public IntRangeVr NumeroRange { get; set; }
        public int Serie { get; set; }
        public bool ForBotIntegracao { get; set; }
        public int CurrentPage { get; set; }
        #endregion

        #region [ CONSTRUTOR ]
        public RelNfeParameter(Filial filial, DateRangeVr dateRange, Movimento.TIPO_MOVIMENTO tipo, Movimento_NFe.MODELO modelo, int status, Movimento_NFe.TIPO_DATA_RELATORIO tipoData)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.TipoMovimento = tipo;
            this.ModeloDfe = modelo;
            this.Status = status;
            this.TipoData = tipoData;
            this.OrderBy = string.Empty;
            // Assignment runs right to left, so ForBotIntegracao, then ForBot, then SkipValidacao
            // all end up false.
            this.SkipValidacao = this.ForBotIntegracao = this.ForBot = false;
            this.NumeroRange = new IntRangeVr();
            // Serie starts at -1 and NumeroRange as a new empty range. Both keep these values
            // unless a caller sets them.
            this.Serie = -1;
            this.CurrentPage = 0;
        }
        #endregion

        #region [ CUSTOM ]
        /// <summary>
        /// Reads the text for ModeloDfe through the toStringDescription extension.
        /// </summary>
        public string getModeloDescription()
        {
            return this.ModeloDfe.toStringDescription();
        }

        /// <summary>
        /// Maps the four movement types to Portuguese plural labels; for example, SAIDA gives
        /// "Saídas". Any other type gives an empty string.
        /// </summary>
        public string getTipoMovimentoDescription()
        {
            if (TipoMovimento.Equals(Movimento.TIPO_MOVIMENTO.SAIDA))
                return "Saídas";
            else if (TipoMovimento.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA))
                return "Entradas";
            else if (TipoMovimento.Equals(Movimento.TIPO_MOVIMENTO.AjusteOuComplementarEntrada))
                return "Ajuste/Complementar Entradas";
            else if (TipoMovimento.Equals(Movimento.TIPO_MOVIMENTO.AjusteOuComplementarSaida))
                return "Ajuste/Complementar Saídas";
            else
                return string.Empty;
        }
        #endregion

        #region [ ENUM ]
        /// <summary>
        /// The alias names take their values from DATA and NUM_NFE below, so DATA_MOVIMENTO is 0
        /// and both Numero and SERIE_NUMERO_NOTA are 1. Each alias repeats its target's
        /// Description, so the text matches whichever name a value shows up as.
        /// </summary>
        public enum ORDERBY
        {
            // The names callers also use for these values.
            [Description("Data")]
            DATA_MOVIMENTO = DATA,
            [Description("Número NFe")]
            Numero = NUM_NFE,
            [Description("Número NFe")]
            SERIE_NUMERO_NOTA = NUM_NFE,
            [Description("Data")]
            DATA = 0x00,
            [Description("Número NFe")]         
            NUM_NFE = 0x01,
        }

        /// <summary>
        /// Aliases point to members declared later; for example, TODAS is NONE (0), CONTINGENCIA is
        /// CONTIGENCIA (4) and REJEITADAS is REJEITADA (1001). Enum members with equal numbers
        /// compare equal. So a Status of 1 matches both AUTORIZADAS and CANCELADA, and 2 matches
        /// both CANCELADAS and INUTILIZADA.
        /// </summary>
        public enum STATUS_NFE
        {
            // The names callers also use for these values.
            // TODAS, AUTORIZADAS and CANCELADAS are the values the NF-e report window sends (0, 1, 2).
            ACEITAS = AUTORIZADAS,
            AUTORIZADAS = 1,
            CANCELADAS = 2,
            CONTINGENCIA = CONTIGENCIA,
            DENEGADA = Denegada,
            DENEGADAS = Denegada,
            INUTILIZADAS = 1002,
            TODAS = NONE,
            ENCERRADA = 1000,
            REJEITADA = 1001,
            REJEITADAS = REJEITADA,
            NONE = 0x00,
            CANCELADA =  0x01,
            INUTILIZADA = 0x02,
            AUTORIZADA = 0x03,
            CONTIGENCIA = 0x04,
            PENDENTE = 0x05,
            Denegada = 0x06,
        }
        #endregion

        #region [ FILTROS POR PROPRIEDADE ]
        /// <summary>The branch and period of ReportBase, for screens that fill the filter property by property.</summary>
        public Filial Filial { get => ReportBase.Filial; set => ReportBase.Filial = value; }
        /// <summary>
        /// DataRange, like Filial above, goes straight to ReportBase. It therefore needs ReportBase
        /// to be non-null, which the constructor sets up.
        /// </summary>
        public DateRangeVr DataRange { get => ReportBase.DateRange; set => ReportBase.DateRange = value; }
        /// <summary>The document model as its number (55, 65, 59...).</summary>
        public int Modelo { get => (int)ModeloDfe; set => ModeloDfe = (Movimento_NFe.MODELO)value; }
        #endregion
    }
}
