// Stand-in for DevExpress (WPF editors, grid, bars, MVVM behaviors, reports, bar codes): the types
// and members that the Entity library names, without rendering. Written beside the full
// DevExpress stand-in; the two are reconciled when merged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.Xpf.Core
{
    public class ContentControlBase : ContentControl
    {
    }

    /// <summary>
    /// Turns an SVG image into a WPF image; the stand-in draws nothing and gives an empty image.
    /// </summary>
    public static class WpfSvgRenderer
    {
        public static System.Windows.Media.ImageSource CreateImageSource(Uri uri) => new System.Windows.Media.DrawingImage();
    }

    public static class DXImageHelper
    {
        /// <summary>
        /// The pack URI of an image of the DevExpress image library.
        /// </summary>
        public static Uri GetImageUri(string path) => new Uri("pack://application:,,,/DevExpress.Images;component/" + path, UriKind.Absolute);

        /// <summary>
        /// An image of the DevExpress image library; the stand-in has none and gives an empty image.
        /// </summary>
        public static System.Windows.Media.ImageSource GetImageSource(string path) => new System.Windows.Media.DrawingImage();
    }
}

namespace DevExpress.Drawing
{
    public class DXImage
    {
        internal System.Drawing.Image Image { get; }

        public DXImage(System.Drawing.Image image)
        {
            Image = image;
        }
    }
}

namespace DevExpress.Drawing.Extensions
{
    public static class DXImageExtensions
    {
        public static System.Drawing.Image ConvertToGdiPlusImage(this DevExpress.Drawing.DXImage image) => image.Image;
    }
}

namespace DevExpress.BarCodes
{
    public enum Symbology
    {
        QRCode
    }

    public enum QRCodeCompactionMode
    {
        Byte
    }

    public enum QRCodeErrorLevel
    {
        M
    }

    public class QRCodeOptions
    {
        public QRCodeCompactionMode CompactionMode { get; set; }
        public QRCodeErrorLevel ErrorLevel { get; set; }
        public bool ShowCodeText { get; set; }
    }

    public class BarCodeOptions
    {
        public QRCodeOptions QRCode { get; } = new QRCodeOptions();
    }

    /// <summary>
    /// A bar code and its settings. The stand-in renders no symbol: BarCodeImage is a blank image
    /// in the back color.
    /// </summary>
    public class BarCode
    {
        public Symbology Symbology { get; set; }
        public string CodeText { get; set; }
        public byte[] CodeBinaryData { get; set; }
        public System.Drawing.Color BackColor { get; set; }
        public System.Drawing.Color ForeColor { get; set; }
        public float RotationAngle { get; set; }
        public float DpiX { get; set; }
        public float DpiY { get; set; }
        public double Module { get; set; }
        public BarCodeOptions Options { get; } = new BarCodeOptions();

        public DevExpress.Drawing.DXImage BarCodeImage
        {
            get
            {
                var bitmap = new System.Drawing.Bitmap(100, 100);
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                    g.Clear(BackColor);
                return new DevExpress.Drawing.DXImage(bitmap);
            }
        }
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// A behavior attached to an element: OnAttached runs when it is attached, OnDetaching when it
    /// is taken off.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(T associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }
}

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// An editor: EditValue is what it holds, DisplayText its text.
    /// </summary>
    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(
            nameof(EditValue), typeof(object), typeof(BaseEdit),
            new PropertyMetadata(null, (d, e) => ((BaseEdit)d).EditValueChanged?.Invoke(d, new EditValueChangedEventArgs(e.OldValue, e.NewValue))));

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public event EditValueChangedEventHandler EditValueChanged;

        public virtual string DisplayText => EditValue?.ToString() ?? string.Empty;
    }

    public class TextEditBase : BaseEdit
    {
        public string Text
        {
            get => DisplayText;
            set => EditValue = value;
        }

        public string Mask { get; set; }

        public void SelectAll() { }
    }

    public class TextEdit : TextEditBase
    {
    }

    public class DateEdit : TextEdit
    {
    }

    public class SpinEdit : TextEdit
    {
    }

    public class PasswordBoxEdit : TextEdit
    {
    }

    /// <summary>
    /// The item list of a combo box.
    /// </summary>
    public class ListItemCollection : System.Collections.ObjectModel.ObservableCollection<object>
    {
        public void AddRange(IEnumerable items)
        {
            foreach (var item in items)
                Add(item);
        }
    }

    /// <summary>
    /// A combo box: its items come from Items or ItemsSource; SelectedItem and SelectedIndex
    /// follow each other, SelectedItems holds the checked items of a multi-select combo.
    /// </summary>
    public class ComboBoxEdit : TextEditBase
    {
        public ListItemCollection Items { get; } = new ListItemCollection();
        public object ItemsSource { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<object> SelectedItems { get; } = new System.Collections.ObjectModel.ObservableCollection<object>();
        public string ValueMember { get; set; }
        public string SelectedText { get; set; }

        private IList currentItems => ItemsSource as IList ?? (ItemsSource is IEnumerable source ? new List<object>(System.Linq.Enumerable.Cast<object>(source)) : (IList)Items);

        private object selectedItem;
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                EditValue = value;
            }
        }

        public int SelectedIndex
        {
            get => selectedItem == null ? -1 : currentItems.IndexOf(selectedItem);
            set => SelectedItem = value >= 0 && value < currentItems.Count ? currentItems[value] : null;
        }

        public bool IsTextEditable { get; set; }
        public event RoutedEventHandler SelectedIndexChanged;

        public void UnselectAllItems() => SelectedItems.Clear();

        public void RefreshData() { }
    }

    public class ListBoxEditItem : ContentControl
    {
        public bool IsSelected { get; set; }
    }

    public class ComboBoxEditItem : ContentControl
    {
        public bool IsSelected { get; set; }
    }

    public enum MaskType
    {
        None,
        DateTime,
        Numeric
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    using DevExpress.Xpf.Editors;

    public class BaseEditSettings : DependencyObject
    {
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
        public ListItemCollection Items { get; } = new ListItemCollection();
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The view of a grid: which row has the focus.
    /// </summary>
    public class DataViewBase : Control
    {
        public GridControl Grid { get; internal set; }
        public int FocusedRowHandle { get; set; }

        public void MoveFirstRow() => FocusedRowHandle = 0;

        public void MoveFocusedRow(int rowHandle) => FocusedRowHandle = rowHandle;

        public void ScrollIntoView(int rowHandle) { }

        public void ChangeHorizontalScrollOffsetBy(double offset) { }
    }

    public class TableView : DataViewBase
    {
        public object ScrollContentPresenter { get; set; }

        public IEnumerable<GridCell> GetSelectedCells() => Grid == null ? new GridCell[0] : System.Linq.Enumerable.Select(Grid.GetSelectedRowHandles(), i => new GridCell(i, Grid.CurrentColumn as GridColumn));

        public void SelectCell(int rowHandle, GridColumn column)
        {
            FocusedRowHandle = rowHandle;
            Grid?.SelectItem(rowHandle);
        }
    }

    public class GridCell
    {
        public int RowHandle { get; }
        public GridColumn Column { get; }

        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }
    }

    public class GridColumnBase : DependencyObject
    {
        public string FieldName { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class GridColumn : GridColumnBase
    {
    }

    public class GridColumnCollection : System.Collections.ObjectModel.ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => System.Linq.Enumerable.FirstOrDefault(this, i => i.FieldName == fieldName);
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class ItemsSourceChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    /// <summary>
    /// A grid of the rows of ItemsSource: a row handle is the row's position, a cell is the value
    /// of the row's property named by the column's field (a dotted path reads nested properties).
    /// No rows are drawn.
    /// </summary>
    public class GridControl : Control
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;

        private readonly List<int> selected = new List<int>();
        private object itemsSource;
        private DataViewBase view;

        public GridControl()
        {
            View = new TableView();
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridColumnBase CurrentColumn { get; set; }

        public DataViewBase View
        {
            get => view;
            set
            {
                view = value;
                if (view != null)
                    view.Grid = this;
            }
        }

        public object ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                selected.Clear();
                ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs());
            }
        }

        public event GridSelectionChangedEventHandler SelectionChanged;
        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        private IList rows => itemsSource as IList ?? (itemsSource is IEnumerable source ? new List<object>(System.Linq.Enumerable.Cast<object>(source)) : new List<object>());

        public int VisibleRowCount => rows.Count;

        public object CurrentItem => GetRow(View?.FocusedRowHandle ?? InvalidRowHandle);

        public IList SelectedItems => System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(selected, GetRow));

        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count ? rows[rowHandle] : null;

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex >= 0 && visibleIndex < rows.Count ? visibleIndex : InvalidRowHandle;

        public int[] GetSelectedRowHandles() => selected.ToArray();

        public void SelectItem(int rowHandle)
        {
            if (rowHandle < 0 || rowHandle >= rows.Count || selected.Contains(rowHandle))
                return;
            selected.Add(rowHandle);
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
        }

        public void UnselectAll()
        {
            selected.Clear();
            SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
        }

        public object GetCellValue(int rowHandle, string fieldName)
        {
            object value = GetRow(rowHandle);
            foreach (var name in (fieldName ?? string.Empty).Split('.'))
            {
                if (value == null)
                    return null;
                value = value.GetType().GetProperty(name)?.GetValue(value);
            }
            return value;
        }

        public object GetCellValue(int rowHandle, GridColumn column) => GetCellValue(rowHandle, column?.FieldName);

        public string GetCellDisplayText(int rowHandle, GridColumn column) => GetCellValue(rowHandle, column)?.ToString() ?? string.Empty;

        public string GetCellDisplayText(int rowHandle, string fieldName) => GetCellValue(rowHandle, fieldName)?.ToString() ?? string.Empty;

        public int FindRowByValue(string fieldName, object value)
        {
            for (int i = 0; i < rows.Count; i++)
                if (Equals(GetCellValue(i, fieldName), value))
                    return i;
            return InvalidRowHandle;
        }
    }
}

namespace DevExpress.Xpf.Data
{
    /// <summary>
    /// A sort of the grid: the property and its direction.
    /// </summary>
    public class SortDefinition
    {
        public string PropertyName { get; set; }
        public System.ComponentModel.ListSortDirection Direction { get; set; }
    }

    public class FetchRowsEventArgs : EventArgs
    {
        public SortDefinition[] SortOrder { get; set; } = new SortDefinition[0];
    }
}

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
        public object Content { get; set; }
    }

    public class BarStaticItem : BarItem
    {
    }

    public class BarEditItem : BarItem
    {
        public object EditValue { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// A report parameter: its name and value.
    /// </summary>
    public class Parameter
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ParameterCollection : System.Collections.ObjectModel.Collection<Parameter>
    {
        public Parameter this[string name] => System.Linq.Enumerable.FirstOrDefault(this, i => i.Name == name);
    }

    /// <summary>
    /// A report: its data source and parameters. The stand-in keeps the parameters as its layout
    /// (one name a line) and renders nothing.
    /// </summary>
    public class XtraReport : System.ComponentModel.Component
    {
        public object DataSource { get; set; }
        public ParameterCollection Parameters { get; } = new ParameterCollection();

        public void SaveLayout(Stream stream)
        {
            var writer = new StreamWriter(stream);
            foreach (var parameter in Parameters)
                writer.WriteLine(parameter.Name);
            writer.Flush();
        }

        public void LoadLayout(Stream stream)
        {
            Parameters.Clear();
            var reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
                if (line.Length > 0)
                    Parameters.Add(new Parameter { Name = line });
        }
    }
}
