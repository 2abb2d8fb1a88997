// Stand-in for DevExpress (DevExpress.Xpf.Grid): the grid's event handlers and event args. They carry
// what the raiser gives them; nothing here raises them.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);
    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public delegate void CustomSummaryEventHandler(object sender, DevExpress.Data.CustomSummaryEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
    public delegate void GridRowValidationEventHandler(object sender, GridRowValidationEventArgs e);
    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);
    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void FocusedRowHandleChangedEventHandler(object sender, FocusedRowHandleChangedEventArgs e);
    public delegate void ShowingEditorEventHandler(object sender, ShowingEditorEventArgs e);
    public delegate void EditorEventHandler(object sender, EditorEventArgs e);
    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);
    public delegate void CustomCellAppearanceEventHandler(object sender, CustomCellAppearanceEventArgs e);
    public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    public class ItemsSourceChangedEventArgs : RoutedEventArgs
    {
        public ItemsSourceChangedEventArgs(object oldItemsSource, object newItemsSource) { OldItemsSource = oldItemsSource; NewItemsSource = newItemsSource; }
        public object OldItemsSource { get; }
        public object NewItemsSource { get; }
    }

    public delegate void SelectedItemChangedEventHandler(object sender, SelectedItemChangedEventArgs e);

    public class SelectedItemChangedEventArgs : RoutedEventArgs
    {
        public SelectedItemChangedEventArgs(object oldItem, object newItem) { OldItem = oldItem; NewItem = newItem; }
        public object OldItem { get; }
        public object NewItem { get; }
    }

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public CurrentItemChangedEventArgs(object oldItem, object newItem) { OldItem = oldItem; NewItem = newItem; }
        public object OldItem { get; }
        public object NewItem { get; }
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
        public GridSelectionChangedEventArgs(int controllerRow) { ControllerRow = controllerRow; }
        public int ControllerRow { get; }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, int rowHandle, object value, string displayText) { Column = column; RowHandle = rowHandle; Value = value; DisplayText = displayText; }
        public GridColumn Column { get; }
        public int RowHandle { get; }
        /// <summary>
        /// The constructor never sets ListSourceIndex or Row, so both stay 0 and null unless the
        /// raiser assigns them. In DevExpress a handler reads them to find the row's data item.
        /// </summary>
        public int ListSourceIndex { get; set; }
        public object Value { get; }
        public object Row { get; set; }
        public string DisplayText { get; set; }
        public bool ShowAsNullText { get; set; }
    }

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
        public DataViewBase Source { get; set; }
    }

    public class CellValueEventArgs : RowEventArgs
    {
        public CellValueEventArgs(int rowHandle, object row, GridColumn column, object value) : base(rowHandle, row) { Column = column; Value = value; }
        public GridColumn Column { get; }
        public object Value { get; }
        public CellValue Cell => new CellValue(Row, Column?.FieldName, Value);
    }

    public class CellValue
    {
        public CellValue(object row, string property, object value) { Row = row; Property = property; Value = value; }
        public object Row { get; }
        public string Property { get; }
        public object Value { get; }
    }

    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    public class CellValueChangedEventArgs : CellValueEventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, object row, GridColumn column, object value, object oldValue) : base(rowHandle, row, column, value) { OldValue = oldValue; }
        public object OldValue { get; }
    }

    public class TreeListCellValueChangedEventArgs : CellValueChangedEventArgs
    {
        /// <summary>
        /// Every tree-list event built here gets row handle 0, whatever its node, and Row is the
        /// node's Content, or null when the node is null. In DevExpress the row handle names the
        /// node's own row.
        /// </summary>
        public TreeListCellValueChangedEventArgs(TreeListNode node, GridColumn column, object value, object oldValue) : base(0, node?.Content, column, value, oldValue) { Node = node; }
        public TreeListNode Node { get; }
    }

    public class InitNewRowEventArgs : RoutedEventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public class FocusedRowHandleChangedEventArgs : RoutedEventArgs
    {
        public FocusedRowHandleChangedEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
    }

    public class GridRowValidationEventArgs : ValidationEventArgs
    {
        public GridRowValidationEventArgs(object value, int rowHandle, object row) : base(value) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; }
        public object Row { get; }
    }

    public class GridCellValidationEventArgs : GridRowValidationEventArgs
    {
        public GridCellValidationEventArgs(object value, int rowHandle, object row, GridColumn column) : base(value, rowHandle, row) { Column = column; }
        public GridColumn Column { get; }
        public object CellValue => Value;
        public DevExpress.Xpf.Grid.CellValue Cell => new DevExpress.Xpf.Grid.CellValue(Row, Column?.FieldName, Value);
    }

    public class InvalidRowExceptionEventArgs : RowEventArgs
    {
        public InvalidRowExceptionEventArgs(int rowHandle, object row, string errorText, Exception exception) : base(rowHandle, row) { ErrorText = errorText; Exception = exception; }
        public string ErrorText { get; set; }
        public string WindowCaption { get; set; }
        public Exception Exception { get; }
        public ExceptionMode ExceptionMode { get; set; }
    }

    public class ShowingEditorEventArgs : CellValueEventArgs
    {
        public ShowingEditorEventArgs(int rowHandle, object row, GridColumn column, object value) : base(rowHandle, row, column, value) { }
        public bool Cancel { get; set; }
    }

    public class EditorEventArgs : CellValueEventArgs
    {
        public EditorEventArgs(int rowHandle, object row, GridColumn column, object value, BaseEdit editor) : base(rowHandle, row, column, value) { Editor = editor; }
        public BaseEdit Editor { get; }
    }

    public class GridViewHitInfoBase
    {
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
        public bool InRow { get; set; }
        public bool InRowCell { get; set; }
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
        public RowDoubleClickEventArgs(GridViewHitInfoBase hitInfo, MouseButton changedButton) { HitInfo = hitInfo; ChangedButton = changedButton; }
        public GridViewHitInfoBase HitInfo { get; }
        public MouseButton ChangedButton { get; }
        /// <summary>The view whose row was double-clicked.</summary>
        public new DataViewBase Source => base.Source as DataViewBase;
    }

    public class CustomCellAppearanceEventArgs : RoutedEventArgs
    {
        public object ConditionalValue { get; set; }
        public object OriginalValue { get; set; }
        public object Result { get; set; }
        public string Property { get; set; }
        public int RowHandle { get; set; }
        public GridColumn Column { get; set; }
    }
}
