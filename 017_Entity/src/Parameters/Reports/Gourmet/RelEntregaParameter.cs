namespace Entity.Parameters.Reports.Gourmet
{
    /// <summary>
    /// Delivery report filters, for the logged-in branch (the branch the delivery query reads).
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
            ReportBase = new Collections.ReportBaseColletion(Login.get.Filial, dateRange);
            // TipoData 0 is the starting date kind.
            TipoData = 0;
        }
    }
}
