// Stand-in for DevExpress (DevExpress.Xpf.Grid): the data grid and tree list controls. They hold their
// items source, columns, view and selection; row handles are list indexes of the items source. No
// rendering, sorting, grouping or filtering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Data.Filtering;

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode { None, AddNew, KeepOld, RemoveOld }
    public enum MultiSelectMode { None, Row, Cell, MultipleRow }
    public enum DataControlSelectionMode { None, Row, Cell, MultipleRow }

    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public class GridSummaryItemCollection : ObservableCollection<GridSummaryItem> { }
    public class GridControlBandCollection : ObservableCollection<GridControlBand> { }

    [ContentProperty(nameof(Columns))]
    public abstract class DataControlBase : Control
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = -2147483647;
        public const int AutoFilterRowHandle = -2147483646;

        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<DataControlBase, object>(nameof(ItemsSource));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<DataControlBase, object>(nameof(SelectedItem));
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public static readonly DependencyProperty CurrentItemProperty = Dp.R<DataControlBase, object>(nameof(CurrentItem));
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public static readonly DependencyProperty CurrentColumnProperty = Dp.R<DataControlBase, GridColumn>(nameof(CurrentColumn));
        public GridColumn CurrentColumn { get => (GridColumn)GetValue(CurrentColumnProperty); set => SetValue(CurrentColumnProperty, value); }
        public static readonly DependencyProperty SelectionModeProperty = Dp.R<DataControlBase, MultiSelectMode>(nameof(SelectionMode));
        public MultiSelectMode SelectionMode { get => (MultiSelectMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public static readonly DependencyProperty AutoGenerateColumnsProperty = Dp.R<DataControlBase, AutoGenerateColumnsMode>(nameof(AutoGenerateColumns));
        public AutoGenerateColumnsMode AutoGenerateColumns { get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsProperty); set => SetValue(AutoGenerateColumnsProperty, value); }
        public static readonly DependencyProperty ShowBorderProperty = Dp.R<DataControlBase, bool>(nameof(ShowBorder), true);
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public static readonly DependencyProperty ShowLoadingPanelProperty = Dp.R<DataControlBase, bool>(nameof(ShowLoadingPanel));
        public bool ShowLoadingPanel { get => (bool)GetValue(ShowLoadingPanelProperty); set => SetValue(ShowLoadingPanelProperty, value); }
        public static readonly DependencyProperty FilterStringProperty = Dp.R<DataControlBase, string>(nameof(FilterString));
        public string FilterString { get => (string)GetValue(FilterStringProperty); set => SetValue(FilterStringProperty, value); }
        public static readonly DependencyProperty FilterCriteriaProperty = Dp.R<DataControlBase, CriteriaOperator>(nameof(FilterCriteria));
        public CriteriaOperator FilterCriteria { get => (CriteriaOperator)GetValue(FilterCriteriaProperty); set => SetValue(FilterCriteriaProperty, value); }
        public static readonly DependencyProperty DetailDescriptorProperty = Dp.R<DataControlBase, DetailDescriptorBase>(nameof(DetailDescriptor));
        public DetailDescriptorBase DetailDescriptor { get => (DetailDescriptorBase)GetValue(DetailDescriptorProperty); set => SetValue(DetailDescriptorProperty, value); }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridSummaryItemCollection TotalSummary { get; } = new GridSummaryItemCollection();
        public GridControlBandCollection Bands { get; } = new GridControlBandCollection();
        public ObservableCollection<object> SelectedItems { get; set; } = new ObservableCollection<object>();

        public static readonly DependencyProperty DefaultSortingProperty = Dp.R<DataControlBase, string>(nameof(DefaultSorting));
        public string DefaultSorting { get => (string)GetValue(DefaultSortingProperty); set => SetValue(DefaultSortingProperty, value); }
        public DevExpress.Data.DataController DataController => new DevExpress.Data.DataController(this);
        /// <summary>
        /// Nothing in this stub raises these events. Setting CurrentItem, SelectedItem or
        /// ItemsSource changes only the property, and changing SelectedItems raises no
        /// SelectionChanged. DevExpress raises each of these when that state changes.
        /// </summary>
        public event CurrentItemChangedEventHandler CurrentItemChanged;
        public event SelectedItemChangedEventHandler SelectedItemChanged;
        public event GridSelectionChangedEventHandler SelectionChanged;
        public event RoutedEventHandler AsyncOperationStarted;
        public event RoutedEventHandler AsyncOperationCompleted;
        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        IList Rows => ItemsSource as IList ?? (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? (IList)new object[0];

        public int VisibleRowCount => Rows.Count;
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < Rows.Count;
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? Rows[rowHandle] : null;
        public object GetFocusedRow() => CurrentItem;
        /// <summary>
        /// With no sorting, grouping or filtering here, these four mappings return their argument
        /// unchanged, so row handle, list index and visible index are all the same number. In
        /// DevExpress they differ once rows are sorted, grouped or filtered.
        /// </summary>
        public int GetRowHandleByListIndex(int listIndex) => listIndex;
        public int GetListIndexByRowHandle(int rowHandle) => rowHandle;
        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;
        public int GetRowVisibleIndexByHandle(int rowHandle) => rowHandle;
        /// <summary>
        /// This always returns InvalidRowHandle and never searches the rows. The DevExpress grid
        /// returns the handle of the first row whose field equals the value.
        /// </summary>
        public int FindRowByValue(string fieldName, object value) => InvalidRowHandle;
        public object GetCellValue(int rowHandle, string fieldName) => CellProperty(rowHandle, fieldName)?.GetValue(GetRow(rowHandle));
        public object GetCellValue(int rowHandle, GridColumn column) => GetCellValue(rowHandle, column?.FieldName);
        /// <summary>
        /// The text is only the raw value's ToString, or "" when the value or row is null. No
        /// column DisplayFormat and no CustomColumnDisplayText handler are applied, unlike
        /// DevExpress, which returns the text as the cell shows it.
        /// </summary>
        public string GetCellDisplayText(int rowHandle, string fieldName) => GetCellValue(rowHandle, fieldName)?.ToString() ?? string.Empty;
        public string GetCellDisplayText(int rowHandle, GridColumn column) => GetCellDisplayText(rowHandle, column?.FieldName);
        public void SetCellValue(int rowHandle, string fieldName, object value) => CellProperty(rowHandle, fieldName)?.SetValue(GetRow(rowHandle), value);
        public void SetCellValue(int rowHandle, GridColumn column, object value) => SetCellValue(rowHandle, column?.FieldName, value);
        /// <summary>
        /// The lookup uses one public property of the row's runtime type. A dotted path such as
        /// "A.B" finds no property, so the value is null and setting it does nothing. DevExpress
        /// resolves such nested field paths.
        /// </summary>
        System.Reflection.PropertyInfo CellProperty(int rowHandle, string fieldName) => fieldName == null ? null : GetRow(rowHandle)?.GetType().GetProperty(fieldName);
        public int[] GetSelectedRowHandles() => SelectedItems.Select(i => Rows.IndexOf(i)).Where(i => i >= 0).ToArray();
        public void SelectItem(int rowHandle) { var row = GetRow(rowHandle); if (row != null && !SelectedItems.Contains(row)) SelectedItems.Add(row); }
        public void UnselectItem(int rowHandle) => SelectedItems.Remove(GetRow(rowHandle));
        public void SelectRange(int startRowHandle, int endRowHandle) { for (int i = startRowHandle; i <= endRowHandle; i++) SelectItem(i); }
        public void SelectAll() { foreach (var row in Rows) if (!SelectedItems.Contains(row)) SelectedItems.Add(row); }
        public void UnselectAll() => SelectedItems.Clear();
        public void BeginSelection() { }
        public void EndSelection() { }
        public void BeginDataUpdate() { }
        public void EndDataUpdate() { }
        public void RefreshData() { }
        public void RefreshRow(int rowHandle) { }
        public void UpdateTotalSummary() { }
        /// <summary>
        /// This always returns null and computes no summary. In DevExpress it returns the item's
        /// computed total.
        /// </summary>
        public object GetTotalSummaryValue(GridSummaryItem item) => null;
        public void ClearSorting() { }
        /// <summary>
        /// SortBy only writes the column's SortOrder, and the row order is left as it is. GroupBy
        /// and the other group, refresh and update calls here do nothing, whereas DevExpress
        /// reorders, groups or refreshes its rows.
        /// </summary>
        public void SortBy(GridColumn column, ColumnSortOrder sortOrder = ColumnSortOrder.Ascending) { if (column != null) column.SortOrder = sortOrder; }
        public void GroupBy(string fieldName) { }
        public void ClearGrouping() { }
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        /// <summary>
        /// Master rows never expand or collapse here, so both calls return false.
        /// </summary>
        public bool ExpandMasterRow(int rowHandle) => false;
        public bool CollapseMasterRow(int rowHandle) => false;
        public string RestoreStateKeyFieldName { get; set; }
        /// <summary>
        /// Neither call writes or reads a file, so layouts are never saved or restored. DevExpress
        /// writes the layout to the path and reads it back.
        /// </summary>
        public void SaveLayoutToXml(string path) { }
        public void RestoreLayoutFromXml(string path) { }
    }

    public class GridControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(nameof(View), typeof(DataViewBase), typeof(GridControl),
            new PropertyMetadata(null, (d, e) => { if (e.NewValue is DataViewBase view) view.DataControl = (DataControlBase)d; }));
        public DataViewBase View { get => (DataViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public static readonly DependencyProperty AutoExpandAllGroupsProperty = Dp.R<GridControl, bool>(nameof(AutoExpandAllGroups));
        public bool AutoExpandAllGroups { get => (bool)GetValue(AutoExpandAllGroupsProperty); set => SetValue(AutoExpandAllGroupsProperty, value); }
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomSummaryEventHandler CustomSummary;
        public event RoutedEventHandler StartSorting;
    }

    public class TreeListControl : DataControlBase
    {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(nameof(View), typeof(TreeListView), typeof(TreeListControl),
            new PropertyMetadata(null, (d, e) => { if (e.NewValue is TreeListView view) view.DataControl = (DataControlBase)d; }));
        public TreeListView View { get => (TreeListView)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
    }

    public abstract class DetailDescriptorBase : DependencyObject { }

    [ContentProperty(nameof(DataControl))]
    public class DataControlDetailDescriptor : DetailDescriptorBase
    {
        public static readonly DependencyProperty DataControlProperty = Dp.R<DataControlDetailDescriptor, DataControlBase>(nameof(DataControl));
        public DataControlBase DataControl { get => (DataControlBase)GetValue(DataControlProperty); set => SetValue(DataControlProperty, value); }
        public System.Windows.Data.BindingBase ItemsSourceBinding { get; set; }
        public string ItemsSourcePath { get; set; }
    }

    [ContentProperty(nameof(DetailDescriptors))]
    public class TabViewDetailDescriptor : DetailDescriptorBase
    {
        public ObservableCollection<DetailDescriptorBase> DetailDescriptors { get; } = new ObservableCollection<DetailDescriptorBase>();
    }
}
