// Stand-in for DevExpress (DevExpress.Data and DevExpress.Data.Linq): summary and sorting enums, the
// custom summary event args, the grid's data controller (which reads the grid's rows) and the LINQ
// instant feedback source, holding values only.
using System;
using System.Linq;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum SummaryItemType { Sum, Min, Max, Count, Average, Custom, None }
    public enum SummaryType { Sum, Min, Max, Count, Average, Custom, None }
    public enum CustomSummaryProcess { Start, Calculate, Finalize }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public class DataController
    {
        readonly DevExpress.Xpf.Grid.DataControlBase owner;
        public DataController(DevExpress.Xpf.Grid.DataControlBase owner) { this.owner = owner; }
        /// <summary>
        /// Hands back the list source index unchanged; the DevExpress data controller maps it to a
        /// row handle that follows the grid's sorting, filtering and grouping.
        /// </summary>
        public int GetControllerRow(int listSourceRow) => listSourceRow;
        public object GetRowValue(int controllerRow, string fieldName) => owner.GetCellValue(controllerRow, fieldName);
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class CustomSummaryEventArgs : EventArgs
    {
        public CustomSummaryEventArgs(int rowHandle, object item, object fieldValue, CustomSummaryProcess summaryProcess, bool isTotalSummary) { RowHandle = rowHandle; Item = item; FieldValue = fieldValue; SummaryProcess = summaryProcess; IsTotalSummary = isTotalSummary; }
        public int RowHandle { get; }
        public object Row { get; set; }
        public object Item { get; }
        public object FieldValue { get; }
        public CustomSummaryProcess SummaryProcess { get; }
        public bool IsTotalSummary { get; }
        public bool IsGroupSummary => !IsTotalSummary;
        public object TotalValue { get; set; }
        public bool TotalValueReady { get; set; }
    }
}

namespace DevExpress.Data.Linq
{
    public class GetQueryableEventArgs : EventArgs
    {
        public IQueryable QueryableSource { get; set; }
        public string KeyExpression { get; set; }
        public object Tag { get; set; }
        public bool AreSourceRowsThreadSafe { get; set; }
    }

    public class LinqInstantFeedbackSource : IDisposable
    {
        public string KeyExpression { get; set; }
        public Type DesignTimeElementType { get; set; }
        public bool AreSourceRowsThreadSafe { get; set; }
        public event EventHandler<GetQueryableEventArgs> GetQueryable;
        public event EventHandler<GetQueryableEventArgs> DismissQueryable;
        /// <summary>
        /// Does nothing, and GetQueryable and DismissQueryable are never raised here, whereas the
        /// DevExpress source raises GetQueryable to get the query it loads rows from.
        /// </summary>
        public void Refresh() { }
        public void Dispose() { }
    }
}
