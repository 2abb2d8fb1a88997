namespace Entity.Parameters.Reports.Gourmet
{
    /// <summary>
    /// Delivery report filters. ReportBase is never set here, so the inherited checks fail unless a
    /// caller sets it.
    /// </summary>
    public class RelEntregaParameter : ParameterReportBase
    {
        #region Propriedades
        public Util.Collections.DateRangeVr DateRange { get; set; }
        public int TipoData { get; set; }
        #endregion

        public RelEntregaParameter(Util.Collections.DateRangeVr dateRange)
        {
            DateRange = dateRange;
            // TipoData 0 is the starting date kind.
            TipoData = 0;
        }
    }
}
