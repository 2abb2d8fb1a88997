// Stand-in for DevExpress (DevExpress.Xpf.Grid): the grid views (table, card, tree list), columns and
// their width, bands, summaries, format conditions and row data. Values only; the focused row handle is
// what was set.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// Imitates the DevExpress grid views, columns, bands, summaries and format conditions as
    /// classes that hold values in dependency properties. A view keeps a reference to its
    /// DataControl and asks it for rows, the selection and the visible row count. Editing,
    /// scrolling, export and hit testing do nothing or return fixed values.
    /// </summary>
    public enum GridViewNavigationStyle { Row, Cell, None }
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public enum FixedStyle { None, Left, Right }
    public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }
    public enum ColumnFilterMode { Value, DisplayText }
    public enum TableViewHitTest { None, ColumnHeader, ColumnHeaderPanel, Row, RowCell, GroupRow, RowIndicator, TotalSummary }

    public enum GridColumnUnitType { Pixel, Star }

    [System.ComponentModel.TypeConverter(typeof(GridColumnWidthConverter))]
    public struct GridColumnWidth
    {
        public GridColumnWidth(double value, GridColumnUnitType unitType = GridColumnUnitType.Pixel) { Value = value; UnitType = unitType; }
        public double Value { get; }
        public GridColumnUnitType UnitType { get; }
        public bool IsStar => UnitType == GridColumnUnitType.Star;
        public static implicit operator GridColumnWidth(double value) => new GridColumnWidth(value);
        public static implicit operator double(GridColumnWidth width) => width.Value;
    }

    public class GridColumnWidthConverter : System.ComponentModel.TypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var text = ((string)value).Trim();
            if (text.EndsWith("*")) return new GridColumnWidth(text == "*" ? 1 : double.Parse(text.TrimEnd('*'), System.Globalization.CultureInfo.InvariantCulture), GridColumnUnitType.Star);
            return new GridColumnWidth(text == "Auto" ? double.NaN : double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public class LightweightCellEditor : Control { }

    public class RowHandle
    {
        public RowHandle(int value) { Value = value; }
        public int Value { get; }
    }

    public class RowData
    {
        public RowData(int rowHandle, object row) { RowHandle = new RowHandle(rowHandle); Row = row; }
        public RowHandle RowHandle { get; }
        public object Row { get; }
    }

    public class TableViewHitInfo : GridViewHitInfoBase
    {
        public TableViewHitTest HitTest { get; set; }
    }

    public abstract class DataViewBase : Control
    {
        public static readonly DependencyProperty FocusedRowHandleProperty = Dp.R<DataViewBase, int>(nameof(FocusedRowHandle));
        public int FocusedRowHandle { get => (int)GetValue(FocusedRowHandleProperty); set => SetValue(FocusedRowHandleProperty, value); }
        public static readonly DependencyProperty AllowEditingProperty = Dp.R<DataViewBase, bool>(nameof(AllowEditing), true);
        public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public static readonly DependencyProperty NavigationStyleProperty = Dp.R<DataViewBase, GridViewNavigationStyle>(nameof(NavigationStyle));
        public GridViewNavigationStyle NavigationStyle { get => (GridViewNavigationStyle)GetValue(NavigationStyleProperty); set => SetValue(NavigationStyleProperty, value); }
        public static readonly DependencyProperty ShowColumnHeadersProperty = Dp.R<DataViewBase, bool>(nameof(ShowColumnHeaders), true);
        public bool ShowColumnHeaders { get => (bool)GetValue(ShowColumnHeadersProperty); set => SetValue(ShowColumnHeadersProperty, value); }
        public static readonly DependencyProperty ShowTotalSummaryProperty = Dp.R<DataViewBase, bool>(nameof(ShowTotalSummary));
        public bool ShowTotalSummary { get => (bool)GetValue(ShowTotalSummaryProperty); set => SetValue(ShowTotalSummaryProperty, value); }
        public static readonly DependencyProperty ShowFixedTotalSummaryProperty = Dp.R<DataViewBase, bool>(nameof(ShowFixedTotalSummary));
        public bool ShowFixedTotalSummary { get => (bool)GetValue(ShowFixedTotalSummaryProperty); set => SetValue(ShowFixedTotalSummaryProperty, value); }
        public static readonly DependencyProperty ShowFilterPanelModeProperty = Dp.R<DataViewBase, ShowFilterPanelMode>(nameof(ShowFilterPanelMode));
        public ShowFilterPanelMode ShowFilterPanelMode { get => (ShowFilterPanelMode)GetValue(ShowFilterPanelModeProperty); set => SetValue(ShowFilterPanelModeProperty, value); }
        public static readonly DependencyProperty AllowPerPixelScrollingProperty = Dp.R<DataViewBase, bool>(nameof(AllowPerPixelScrolling));
        public bool AllowPerPixelScrolling { get => (bool)GetValue(AllowPerPixelScrollingProperty); set => SetValue(AllowPerPixelScrollingProperty, value); }
        public static readonly DependencyProperty FadeSelectionOnLostFocusProperty = Dp.R<DataViewBase, bool>(nameof(FadeSelectionOnLostFocus), true);
        public bool FadeSelectionOnLostFocus { get => (bool)GetValue(FadeSelectionOnLostFocusProperty); set => SetValue(FadeSelectionOnLostFocusProperty, value); }
        public static readonly DependencyProperty EnableImmediatePostingProperty = Dp.R<DataViewBase, bool>(nameof(EnableImmediatePosting));
        public bool EnableImmediatePosting { get => (bool)GetValue(EnableImmediatePostingProperty); set => SetValue(EnableImmediatePostingProperty, value); }
        public static readonly DependencyProperty FocusedRowProperty = Dp.R<DataViewBase, object>(nameof(FocusedRow));
        public object FocusedRow { get => GetValue(FocusedRowProperty); set => SetValue(FocusedRowProperty, value); }
        public static readonly DependencyProperty FocusedColumnProperty = Dp.R<DataViewBase, GridColumn>(nameof(FocusedColumn));
        public GridColumn FocusedColumn { get => (GridColumn)GetValue(FocusedColumnProperty); set => SetValue(FocusedColumnProperty, value); }
        public DataControlBase DataControl { get; internal set; }
        public GridControl Grid => DataControl as GridControl;
        public bool IsEditing { get; set; }
        public bool HasValidationError { get; set; }
        public DevExpress.Xpf.Editors.BaseEdit ActiveEditor { get; set; }
        public event EditorEventHandler ShownEditor;
        public event EditorEventHandler HiddenEditor;
        /// <summary>
        /// Only sets IsEditing: no editor is created and ShownEditor or HiddenEditor is never
        /// raised. DevExpress instead opens an in-place editor for the focused cell.
        /// </summary>
        public void ShowEditor() => IsEditing = true;
        public void HideEditor() => IsEditing = false;
        public void CloseEditor() => IsEditing = false;
        public void PostEditor() { }
        /// <summary>
        /// Always returns true without validating, whereas DevExpress returns false when the edited
        /// row or cell fails validation.
        /// </summary>
        public bool CommitEditing() => true;
        public void CancelRowEdit() { }
        public void MoveFirstRow() => FocusedRowHandle = 0;
        public void MoveLastRow() => FocusedRowHandle = (DataControl?.VisibleRowCount ?? 0) - 1;
        /// <summary>
        /// Steps the handle with no bounds check, so it can pass the last row or drop below zero;
        /// MovePrevRow does the same. DevExpress stops at the first and last rows.
        /// </summary>
        public void MoveNextRow() => FocusedRowHandle++;
        public void MovePrevRow() => FocusedRowHandle--;
        public void ChangeHorizontalScrollOffsetBy(double offset) { }
        /// <summary>
        /// ScrollIntoView and ChangeHorizontalScrollOffsetBy do nothing here, whereas DevExpress
        /// scrolls the view.
        /// </summary>
        public void ScrollIntoView(int rowHandle) { }
        public void ScrollIntoView(object row) { }
    }

    public abstract class GridViewBase : DataViewBase
    {
        public static readonly DependencyProperty ShowGroupPanelProperty = Dp.R<GridViewBase, bool>(nameof(ShowGroupPanel), true);
        public bool ShowGroupPanel { get => (bool)GetValue(ShowGroupPanelProperty); set => SetValue(ShowGroupPanelProperty, value); }
        public static readonly DependencyProperty AllowGroupingProperty = Dp.R<GridViewBase, bool>(nameof(AllowGrouping), true);
        public bool AllowGrouping { get => (bool)GetValue(AllowGroupingProperty); set => SetValue(AllowGroupingProperty, value); }
        public static readonly DependencyProperty AllowSortingProperty = Dp.R<GridViewBase, bool>(nameof(AllowSorting), true);
        public bool AllowSorting { get => (bool)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
        public static readonly DependencyProperty ShowGroupedColumnsProperty = Dp.R<GridViewBase, bool>(nameof(ShowGroupedColumns));
        public bool ShowGroupedColumns { get => (bool)GetValue(ShowGroupedColumnsProperty); set => SetValue(ShowGroupedColumnsProperty, value); }
        public static readonly DependencyProperty AllowFilterEditorProperty = Dp.R<GridViewBase, bool>(nameof(AllowFilterEditor), true);
        public bool AllowFilterEditor { get => (bool)GetValue(AllowFilterEditorProperty); set => SetValue(AllowFilterEditorProperty, value); }
        public static readonly DependencyProperty NewItemRowPositionProperty = Dp.R<GridViewBase, NewItemRowPosition>(nameof(NewItemRowPosition));
        public NewItemRowPosition NewItemRowPosition { get => (NewItemRowPosition)GetValue(NewItemRowPositionProperty); set => SetValue(NewItemRowPositionProperty, value); }
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event InitNewRowEventHandler InitNewRow;
        public event GridRowValidationEventHandler ValidateRow;
        public event GridCellValidationEventHandler ValidateCell;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event RowEventHandler RowUpdated;
        public event FocusedRowHandleChangedEventHandler FocusedRowHandleChanged;
        public event ShowingEditorEventHandler ShowingEditor;
        /// <summary>
        /// AddNewRow, UpdateRow and CancelRowChanges are empty, and CanCancelRowChanges is always
        /// false, so no row is added, posted or reverted. None of the events declared in this class
        /// is ever raised.
        /// </summary>
        public void AddNewRow() { }
        public void UpdateRow() { }
        public void CancelRowChanges() { }
        public bool CanCancelRowChanges() => false;
        public int[] GetSelectedRowHandles() => DataControl?.GetSelectedRowHandles() ?? new int[0];
    }

    public class TableView : GridViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty = Dp.R<TableView, bool>(nameof(AutoWidth));
        public bool AutoWidth { get => (bool)GetValue(AutoWidthProperty); set => SetValue(AutoWidthProperty, value); }
        public static readonly DependencyProperty ShowIndicatorProperty = Dp.R<TableView, bool>(nameof(ShowIndicator), true);
        public bool ShowIndicator { get => (bool)GetValue(ShowIndicatorProperty); set => SetValue(ShowIndicatorProperty, value); }
        public static readonly DependencyProperty ShowCheckBoxSelectorColumnProperty = Dp.R<TableView, bool>(nameof(ShowCheckBoxSelectorColumn));
        public bool ShowCheckBoxSelectorColumn { get => (bool)GetValue(ShowCheckBoxSelectorColumnProperty); set => SetValue(ShowCheckBoxSelectorColumnProperty, value); }
        public static readonly DependencyProperty AllowBandMovingProperty = Dp.R<TableView, bool>(nameof(AllowBandMoving), true);
        public bool AllowBandMoving { get => (bool)GetValue(AllowBandMovingProperty); set => SetValue(AllowBandMovingProperty, value); }
        public static readonly DependencyProperty AllowConditionalFormattingMenuProperty = Dp.R<TableView, bool>(nameof(AllowConditionalFormattingMenu));
        public bool AllowConditionalFormattingMenu { get => (bool)GetValue(AllowConditionalFormattingMenuProperty); set => SetValue(AllowConditionalFormattingMenuProperty, value); }
        public static readonly DependencyProperty HorizontalScrollbarVisibilityProperty = Dp.R<TableView, System.Windows.Controls.ScrollBarVisibility>(nameof(HorizontalScrollbarVisibility));
        public System.Windows.Controls.ScrollBarVisibility HorizontalScrollbarVisibility { get => (System.Windows.Controls.ScrollBarVisibility)GetValue(HorizontalScrollbarVisibilityProperty); set => SetValue(HorizontalScrollbarVisibilityProperty, value); }
        public static readonly DependencyProperty VerticalScrollbarVisibilityProperty = Dp.R<TableView, System.Windows.Controls.ScrollBarVisibility>(nameof(VerticalScrollbarVisibility));
        public System.Windows.Controls.ScrollBarVisibility VerticalScrollbarVisibility { get => (System.Windows.Controls.ScrollBarVisibility)GetValue(VerticalScrollbarVisibilityProperty); set => SetValue(VerticalScrollbarVisibilityProperty, value); }
        public static readonly DependencyProperty DetailHeaderContentProperty = Dp.R<TableView, object>(nameof(DetailHeaderContent));
        public object DetailHeaderContent { get => GetValue(DetailHeaderContentProperty); set => SetValue(DetailHeaderContentProperty, value); }
        public static readonly DependencyProperty RowMinHeightProperty = Dp.R<TableView, double>(nameof(RowMinHeight));
        public double RowMinHeight { get => (double)GetValue(RowMinHeightProperty); set => SetValue(RowMinHeightProperty, value); }
        public static readonly DependencyProperty AllowBestFitProperty = Dp.R<TableView, bool>(nameof(AllowBestFit), true);
        public bool AllowBestFit { get => (bool)GetValue(AllowBestFitProperty); set => SetValue(AllowBestFitProperty, value); }
        public FormatConditionCollection FormatConditions { get; } = new FormatConditionCollection();
        /// <summary>
        /// Builds a new RowData on each read from FocusedRowHandle and DataControl.GetRow; Row is
        /// null when there is no DataControl.
        /// </summary>
        public RowData FocusedRowData => new RowData(FocusedRowHandle, DataControl?.GetRow(FocusedRowHandle));
        public FrameworkElement ScrollContentPresenter { get; set; }
        public System.Collections.Generic.List<RowData> GetSelectedRows() => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(GetSelectedRowHandles(), h => new RowData(h, DataControl.GetRow(h))));
        /// <summary>
        /// Pairs each selected row handle with FocusedColumn, instead of returning the cells
        /// actually selected as DevExpress does.
        /// </summary>
        public System.Collections.Generic.IList<GridCell> GetSelectedCells() => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(GetSelectedRowHandles(), h => new GridCell(h, FocusedColumn)));
        /// <summary>
        /// Selects the whole row through DataControl.SelectItem and ignores column, unlike
        /// DevExpress, which selects the single cell.
        /// </summary>
        public void SelectCell(int rowHandle, GridColumn column) => DataControl?.SelectItem(rowHandle);
        public void MoveFocusedRow(int rowHandle) => FocusedRowHandle = rowHandle;
        public void MoveNextPage() { }
        public void MovePrevPage() { }
        /// <summary>
        /// Both overloads ignore their argument and return a new hit info whose HitTest is None,
        /// while DevExpress reports the element under the point.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject d) => new TableViewHitInfo();
        public TableViewHitInfo CalcHitInfo(Point point) => new TableViewHitInfo();
        /// <summary>
        /// The export methods write no file, unlike DevExpress, which exports the view's data to
        /// the given path.
        /// </summary>
        public void ExportToXls(string filePath) { }
        public void ExportToXlsx(string filePath) { }
        public void ExportToPdf(string filePath) { }
        public event System.ComponentModel.AddingNewEventHandler AddingNewRow;
        public event RowDoubleClickEventHandler RowDoubleClick;
        public event CustomCellAppearanceEventHandler CustomCellAppearance;
        /// <summary>
        /// Leaves column widths unchanged, whereas DevExpress resizes each column to fit its
        /// content.
        /// </summary>
        public void BestFitColumns() { }
    }

    public class CardView : GridViewBase
    {
        public static readonly DependencyProperty CardTemplateProperty = Dp.R<CardView, DataTemplate>(nameof(CardTemplate));
        public DataTemplate CardTemplate { get => (DataTemplate)GetValue(CardTemplateProperty); set => SetValue(CardTemplateProperty, value); }
        public static readonly DependencyProperty AllowCardResizingProperty = Dp.R<CardView, bool>(nameof(AllowCardResizing), true);
        public bool AllowCardResizing { get => (bool)GetValue(AllowCardResizingProperty); set => SetValue(AllowCardResizingProperty, value); }
    }

    public class TreeListNode
    {
        public object Content { get; set; }
        public bool IsExpanded { get; set; }
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();
    }

    public class TreeListView : DataViewBase
    {
        public static readonly DependencyProperty AutoWidthProperty = Dp.R<TreeListView, bool>(nameof(AutoWidth));
        public bool AutoWidth { get => (bool)GetValue(AutoWidthProperty); set => SetValue(AutoWidthProperty, value); }
        public static readonly DependencyProperty KeyFieldNameProperty = Dp.R<TreeListView, string>(nameof(KeyFieldName));
        public string KeyFieldName { get => (string)GetValue(KeyFieldNameProperty); set => SetValue(KeyFieldNameProperty, value); }
        public static readonly DependencyProperty ParentFieldNameProperty = Dp.R<TreeListView, string>(nameof(ParentFieldName));
        public string ParentFieldName { get => (string)GetValue(ParentFieldNameProperty); set => SetValue(ParentFieldNameProperty, value); }
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();
        public event TreeListCellValueChangedEventHandler CellValueChanged;
        /// <summary>
        /// Both leave every node's IsExpanded as it is, unlike DevExpress, which expands or
        /// collapses all nodes.
        /// </summary>
        public void ExpandAllNodes() { }
        public void CollapseAllNodes() { }
    }

    public abstract class ColumnBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = Dp.R<ColumnBase, string>(nameof(FieldName));
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public static readonly DependencyProperty HeaderProperty = Dp.R<ColumnBase, object>(nameof(Header));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public static readonly DependencyProperty VisibleProperty = Dp.R<ColumnBase, bool>(nameof(Visible), true);
        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
        public static readonly DependencyProperty VisibleIndexProperty = Dp.R<ColumnBase, int>(nameof(VisibleIndex), -1);
        public int VisibleIndex { get => (int)GetValue(VisibleIndexProperty); set => SetValue(VisibleIndexProperty, value); }
        public static readonly DependencyProperty WidthProperty = Dp.R<ColumnBase, GridColumnWidth>(nameof(Width), new GridColumnWidth(double.NaN));
        public GridColumnWidth Width { get => (GridColumnWidth)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public static readonly DependencyProperty AllowEditingProperty = Dp.R<ColumnBase, DefaultBoolean>(nameof(AllowEditing));
        public DefaultBoolean AllowEditing { get => (DefaultBoolean)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public static readonly DependencyProperty ReadOnlyProperty = Dp.R<ColumnBase, bool>(nameof(ReadOnly));
        public bool ReadOnly { get => (bool)GetValue(ReadOnlyProperty); set => SetValue(ReadOnlyProperty, value); }
        public static readonly DependencyProperty AllowFocusProperty = Dp.R<ColumnBase, bool>(nameof(AllowFocus), true);
        public bool AllowFocus { get => (bool)GetValue(AllowFocusProperty); set => SetValue(AllowFocusProperty, value); }
        public static readonly DependencyProperty FixedProperty = Dp.R<ColumnBase, FixedStyle>(nameof(Fixed));
        public FixedStyle Fixed { get => (FixedStyle)GetValue(FixedProperty); set => SetValue(FixedProperty, value); }
        public static readonly DependencyProperty IsSmartProperty = Dp.R<ColumnBase, bool>(nameof(IsSmart));
        public bool IsSmart { get => (bool)GetValue(IsSmartProperty); set => SetValue(IsSmartProperty, value); }
        public static readonly DependencyProperty ShowInColumnChooserProperty = Dp.R<ColumnBase, bool>(nameof(ShowInColumnChooser), true);
        public bool ShowInColumnChooser { get => (bool)GetValue(ShowInColumnChooserProperty); set => SetValue(ShowInColumnChooserProperty, value); }
        public static readonly DependencyProperty AllowColumnFilteringProperty = Dp.R<ColumnBase, DefaultBoolean>(nameof(AllowColumnFiltering));
        public DefaultBoolean AllowColumnFiltering { get => (DefaultBoolean)GetValue(AllowColumnFilteringProperty); set => SetValue(AllowColumnFilteringProperty, value); }
        public static readonly DependencyProperty AllowFixedColumnMenuProperty = Dp.R<ColumnBase, bool>(nameof(AllowFixedColumnMenu), true);
        public bool AllowFixedColumnMenu { get => (bool)GetValue(AllowFixedColumnMenuProperty); set => SetValue(AllowFixedColumnMenuProperty, value); }
        public static readonly DependencyProperty EditSettingsProperty = Dp.R<ColumnBase, BaseEditSettings>(nameof(EditSettings));
        public BaseEditSettings EditSettings { get => (BaseEditSettings)GetValue(EditSettingsProperty); set => SetValue(EditSettingsProperty, value); }
        public static readonly DependencyProperty CellTemplateProperty = Dp.R<ColumnBase, DataTemplate>(nameof(CellTemplate));
        public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }
        public static readonly DependencyProperty SortOrderProperty = Dp.R<ColumnBase, ColumnSortOrder>(nameof(SortOrder));
        public ColumnSortOrder SortOrder { get => (ColumnSortOrder)GetValue(SortOrderProperty); set => SetValue(SortOrderProperty, value); }
        public static readonly DependencyProperty SortIndexProperty = Dp.R<ColumnBase, int>(nameof(SortIndex), -1);
        public int SortIndex { get => (int)GetValue(SortIndexProperty); set => SetValue(SortIndexProperty, value); }
        public static readonly DependencyProperty SortFieldNameProperty = Dp.R<ColumnBase, string>(nameof(SortFieldName));
        public string SortFieldName { get => (string)GetValue(SortFieldNameProperty); set => SetValue(SortFieldNameProperty, value); }
        public static readonly DependencyProperty UnboundTypeProperty = Dp.R<ColumnBase, UnboundColumnType>(nameof(UnboundType));
        public UnboundColumnType UnboundType { get => (UnboundColumnType)GetValue(UnboundTypeProperty); set => SetValue(UnboundTypeProperty, value); }
        public static readonly DependencyProperty AllowSortingProperty = Dp.R<ColumnBase, DefaultBoolean>(nameof(AllowSorting), DefaultBoolean.Default);
        public DefaultBoolean AllowSorting { get => (DefaultBoolean)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
        public static readonly DependencyProperty HorizontalHeaderContentAlignmentProperty = Dp.R<ColumnBase, HorizontalAlignment>(nameof(HorizontalHeaderContentAlignment));
        public HorizontalAlignment HorizontalHeaderContentAlignment { get => (HorizontalAlignment)GetValue(HorizontalHeaderContentAlignmentProperty); set => SetValue(HorizontalHeaderContentAlignmentProperty, value); }
        public static readonly DependencyProperty HeaderTemplateProperty = Dp.R<ColumnBase, DataTemplate>(nameof(HeaderTemplate));
        public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
        public static readonly DependencyProperty BestFitModeProperty = Dp.R<ColumnBase, DevExpress.Xpf.Core.BestFitMode>(nameof(BestFitMode));
        public DevExpress.Xpf.Core.BestFitMode BestFitMode { get => (DevExpress.Xpf.Core.BestFitMode)GetValue(BestFitModeProperty); set => SetValue(BestFitModeProperty, value); }
        public static readonly DependencyProperty MinWidthProperty = Dp.R<ColumnBase, double>(nameof(MinWidth));
        public double MinWidth { get => (double)GetValue(MinWidthProperty); set => SetValue(MinWidthProperty, value); }
        public static readonly DependencyProperty CellStyleProperty = Dp.R<ColumnBase, Style>(nameof(CellStyle));
        public Style CellStyle { get => (Style)GetValue(CellStyleProperty); set => SetValue(CellStyleProperty, value); }
        public static readonly DependencyProperty ColumnFilterModeProperty = Dp.R<ColumnBase, ColumnFilterMode>(nameof(ColumnFilterMode));
        public ColumnFilterMode ColumnFilterMode { get => (ColumnFilterMode)GetValue(ColumnFilterModeProperty); set => SetValue(ColumnFilterModeProperty, value); }
        public BaseEditSettings ActualEditSettings => EditSettings;
        public BindingBase Binding { get; set; }
        public BindingBase CellToolTipBinding { get; set; }
    }

    public class GridColumn : ColumnBase
    {
        public static readonly DependencyProperty GroupIndexProperty = Dp.R<GridColumn, int>(nameof(GroupIndex), -1);
        public int GroupIndex { get => (int)GetValue(GroupIndexProperty); set => SetValue(GroupIndexProperty, value); }
    }

    [ContentProperty(nameof(Columns))]
    public class GridControlBand : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = Dp.R<GridControlBand, object>(nameof(Header));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public static readonly DependencyProperty VisibleProperty = Dp.R<GridControlBand, bool>(nameof(Visible), true);
        public bool Visible { get => (bool)GetValue(VisibleProperty); set => SetValue(VisibleProperty, value); }
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
    }

    public class SummaryItemBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty = Dp.R<SummaryItemBase, string>(nameof(FieldName));
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public static readonly DependencyProperty SummaryTypeProperty = Dp.R<SummaryItemBase, SummaryItemType>(nameof(SummaryType));
        public SummaryItemType SummaryType { get => (SummaryItemType)GetValue(SummaryTypeProperty); set => SetValue(SummaryTypeProperty, value); }
        public static readonly DependencyProperty DisplayFormatProperty = Dp.R<SummaryItemBase, string>(nameof(DisplayFormat));
        public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }
        public static readonly DependencyProperty ShowInColumnProperty = Dp.R<SummaryItemBase, string>(nameof(ShowInColumn));
        public string ShowInColumn { get => (string)GetValue(ShowInColumnProperty); set => SetValue(ShowInColumnProperty, value); }
    }

    public class GridSummaryItem : SummaryItemBase { }

    public class FormatConditionCollection : ObservableCollection<FormatConditionBase> { }

    public abstract class FormatConditionBase : FrameworkContentElement
    {
        public static readonly DependencyProperty ExpressionProperty = Dp.R<FormatConditionBase, string>(nameof(Expression));
        public string Expression { get => (string)GetValue(ExpressionProperty); set => SetValue(ExpressionProperty, value); }
        public static readonly DependencyProperty FieldNameProperty = Dp.R<FormatConditionBase, string>(nameof(FieldName));
        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        public static readonly DependencyProperty ApplyToRowProperty = Dp.R<FormatConditionBase, bool>(nameof(ApplyToRow));
        public bool ApplyToRow { get => (bool)GetValue(ApplyToRowProperty); set => SetValue(ApplyToRowProperty, value); }
    }

    [ContentProperty(nameof(Format))]
    public class FormatCondition : FormatConditionBase
    {
        public static readonly DependencyProperty FormatProperty = Dp.R<FormatCondition, Format>(nameof(Format));
        public Format Format { get => (Format)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
    }
}
