// Stand-in for DevExpress (DevExpress.Xpf.Data): the virtual (infinite) data sources that ask the
// code for pages of rows through FetchRows. They hold their settings and handlers; nothing here raises
// the events.
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Data
{
    public class SortDefinition
    {
        public SortDefinition(string propertyName, ListSortDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; }
        public ListSortDirection Direction { get; }
    }

    public class FetchRowsResult
    {
        public FetchRowsResult(object[] rows, bool hasMoreRows = false, object nextSkipToken = null) { Rows = rows; HasMoreRows = hasMoreRows; NextSkipToken = nextSkipToken; }
        public object[] Rows { get; }
        public bool HasMoreRows { get; }
        public object NextSkipToken { get; }
        public static implicit operator FetchRowsResult(object[] rows) => new FetchRowsResult(rows);
    }

    public abstract class FetchEventArgsBase : EventArgs
    {
        protected FetchEventArgsBase(object source, int skip, int take, SortDefinition[] sortOrder, CriteriaOperator filter) { Source = source; Skip = skip; Take = take; SortOrder = sortOrder ?? new SortDefinition[0]; Filter = filter; }
        public object Source { get; }
        public int Skip { get; }
        public int? Take { get; }
        public object SkipToken { get; set; }
        public SortDefinition[] SortOrder { get; }
        public CriteriaOperator Filter { get; }
    }

    public class FetchRowsEventArgs : FetchEventArgsBase
    {
        public FetchRowsEventArgs(object source, int skip, int take, SortDefinition[] sortOrder, CriteriaOperator filter) : base(source, skip, take, sortOrder, filter) { }
        public object[] Result { get; set; }
        public bool HasMoreRows { get; set; }
    }

    public class FetchRowsAsyncEventArgs : FetchEventArgsBase
    {
        public FetchRowsAsyncEventArgs(object source, int skip, int take, SortDefinition[] sortOrder, CriteriaOperator filter) : base(source, skip, take, sortOrder, filter) { }
        public Task<FetchRowsResult> Result { get; set; }
    }

    public class SummaryDefinition
    {
        public SummaryDefinition(string propertyName, DevExpress.Data.SummaryType summaryType) { PropertyName = propertyName; SummaryType = summaryType; }
        public string PropertyName { get; }
        public DevExpress.Data.SummaryType SummaryType { get; }
    }

    public class GetSummariesEventArgs : EventArgs
    {
        public GetSummariesEventArgs(SummaryDefinition[] summaries, CriteriaOperator filter) { Summaries = summaries; Filter = filter; }
        public SummaryDefinition[] Summaries { get; }
        public CriteriaOperator Filter { get; }
        public object[] Result { get; set; }
    }

    public class GetSummariesAsyncEventArgs : EventArgs
    {
        public GetSummariesAsyncEventArgs(SummaryDefinition[] summaries, CriteriaOperator filter) { Summaries = summaries; Filter = filter; }
        public SummaryDefinition[] Summaries { get; }
        public CriteriaOperator Filter { get; }
        public Task<object[]> Result { get; set; }
    }

    public class GetUniqueValuesEventArgs : EventArgs
    {
        public GetUniqueValuesEventArgs(string propertyName, CriteriaOperator filter) { PropertyName = propertyName; Filter = filter; }
        public string PropertyName { get; }
        public CriteriaOperator Filter { get; }
        public object[] Result { get; set; }
    }

    public enum FetchMode { Default, Append }
    public delegate void FetchRowsHandler(object sender, FetchRowsEventArgs e);

    public abstract class VirtualSourceBase : IDisposable
    {
        public string KeyProperty { get; set; }
        public Type ElementType { get; set; }
        public bool AreSourceRowsThreadSafe { get; set; }
        /// <summary>
        /// RefreshRows and UpdateSummaries do nothing here, where DevExpress reloads the rows or
        /// summaries.
        /// </summary>
        public void RefreshRows() { }
        public void UpdateSummaries() { }
        public void Dispose() { }
    }

    public class InfiniteSource : VirtualSourceBase
    {
        public InfiniteSource() { }
        public InfiniteSource(FetchRowsHandler fetchRows) { FetchRows += (s, e) => fetchRows(s, e); }
        /// <summary>
        /// Neither this class nor InfiniteAsyncSource raises its events, so no rows, summaries or
        /// unique values are ever requested. DevExpress calls these handlers as the grid needs
        /// pages of rows, totals or filter values.
        /// </summary>
        public event EventHandler<FetchRowsEventArgs> FetchRows;
        public event EventHandler<GetSummariesEventArgs> GetTotalSummaries;
        public event EventHandler<GetUniqueValuesEventArgs> GetUniqueValues;
    }

    public class InfiniteAsyncSource : VirtualSourceBase
    {
        public FetchMode FetchMode { get; set; }
        public int Count => 0;
        public event EventHandler Unloaded;
        public event EventHandler<FetchRowsAsyncEventArgs> FetchRows;
        public event EventHandler<GetSummariesAsyncEventArgs> GetTotalSummaries;
    }
}
