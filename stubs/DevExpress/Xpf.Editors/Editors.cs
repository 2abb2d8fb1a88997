// Stand-in for DevExpress (DevExpress.Xpf.Editors): the concrete editors (popup, lookup, date, spin,
// check, list, image, hyperlink, progress) and their item and style-settings classes. Values only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Imitates the concrete DevExpress editors, popup, lookup, date, spin, calculator, color,
    /// check, list, image, hyperlink and progress, plus their item and style-settings classes, as
    /// stored dependency properties and collections. Popup methods only flip IsPopupOpen, and the
    /// select-all helpers copy Items into SelectedItems. Typed values such as DateTime, Value and
    /// IsChecked are not kept in step with EditValue, and no events are raised.
    /// </summary>
    public class PopupBaseEdit : ButtonEdit
    {
        public static readonly DependencyProperty IsPopupOpenProperty = Dp.R<PopupBaseEdit, bool>(nameof(IsPopupOpen));
        public bool IsPopupOpen { get => (bool)GetValue(IsPopupOpenProperty); set => SetValue(IsPopupOpenProperty, value); }
        public static readonly DependencyProperty PopupMinWidthProperty = Dp.R<PopupBaseEdit, double>(nameof(PopupMinWidth));
        public double PopupMinWidth { get => (double)GetValue(PopupMinWidthProperty); set => SetValue(PopupMinWidthProperty, value); }
        public static readonly DependencyProperty ImmediatePopupProperty = Dp.R<PopupBaseEdit, bool>(nameof(ImmediatePopup));
        public bool ImmediatePopup { get => (bool)GetValue(ImmediatePopupProperty); set => SetValue(ImmediatePopupProperty, value); }
        public event ClosePopupEventHandler PopupClosed;
        public event RoutedEventHandler PopupOpened;
        /// <summary>
        /// These set only IsPopupOpen and raise neither PopupOpened nor PopupClosed in this stub.
        /// ClosePopup and CancelPopup act the same here, unlike DevExpress, where closing accepts
        /// the popup value and cancelling discards it.
        /// </summary>
        public void ShowPopup() => IsPopupOpen = true;
        public void ClosePopup() => IsPopupOpen = false;
        public void CancelPopup() => IsPopupOpen = false;
    }

    public class ListItemCollection : ObservableCollection<object>
    {
        public void AddRange(IEnumerable items) { foreach (var item in items) Add(item); }
    }

    public class BaseEditStyleSettings : DependencyObject { }
    public class ComboBoxStyleSettings : BaseEditStyleSettings { }
    public class CheckedComboBoxStyleSettings : ComboBoxStyleSettings { }
    public class SearchComboBoxStyleSettings : ComboBoxStyleSettings { }
    public class RadioComboBoxStyleSettings : ComboBoxStyleSettings { }
    public class ListBoxEditStyleSettings : BaseEditStyleSettings { }
    public class CheckedListBoxEditStyleSettings : ListBoxEditStyleSettings { }
    public class RadioListBoxEditStyleSettings : ListBoxEditStyleSettings { }
    public class ProgressBarStyleSettings : BaseEditStyleSettings { }
    public class ProgressBarMarqueeStyleSettings : ProgressBarStyleSettings { }

    public class ComboBoxEditItem : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty = Dp.R<ComboBoxEditItem, bool>(nameof(IsSelected));
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
    }

    public class ListBoxEditItem : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty = Dp.R<ListBoxEditItem, bool>(nameof(IsSelected));
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
    }

    [ContentProperty(nameof(Items))]
    public class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<LookUpEditBase, object>(nameof(ItemsSource));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public static readonly DependencyProperty DisplayMemberProperty = Dp.R<LookUpEditBase, string>(nameof(DisplayMember));
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
        public static readonly DependencyProperty ValueMemberProperty = Dp.R<LookUpEditBase, string>(nameof(ValueMember));
        public string ValueMember { get => (string)GetValue(ValueMemberProperty); set => SetValue(ValueMemberProperty, value); }
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<LookUpEditBase, object>(nameof(SelectedItem));
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public static readonly DependencyProperty SelectedIndexProperty = Dp.R<LookUpEditBase, int>(nameof(SelectedIndex), -1);
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public ObservableCollection<object> SelectedItems { get; set; } = new ObservableCollection<object>();
        public static readonly DependencyProperty AutoCompleteProperty = Dp.R<LookUpEditBase, bool>(nameof(AutoComplete));
        public bool AutoComplete { get => (bool)GetValue(AutoCompleteProperty); set => SetValue(AutoCompleteProperty, value); }
        public static readonly DependencyProperty IncrementalFilteringProperty = Dp.R<LookUpEditBase, bool?>(nameof(IncrementalFiltering));
        public bool? IncrementalFiltering { get => (bool?)GetValue(IncrementalFilteringProperty); set => SetValue(IncrementalFilteringProperty, value); }
        public static readonly DependencyProperty ItemTemplateProperty = Dp.R<LookUpEditBase, DataTemplate>(nameof(ItemTemplate));
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public static readonly DependencyProperty ItemsPanelProperty = Dp.R<LookUpEditBase, ItemsPanelTemplate>(nameof(ItemsPanel));
        public ItemsPanelTemplate ItemsPanel { get => (ItemsPanelTemplate)GetValue(ItemsPanelProperty); set => SetValue(ItemsPanelProperty, value); }
        public static readonly DependencyProperty StyleSettingsProperty = Dp.R<LookUpEditBase, BaseEditStyleSettings>(nameof(StyleSettings));
        public BaseEditStyleSettings StyleSettings { get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty); set => SetValue(StyleSettingsProperty, value); }
        public static readonly DependencyProperty ApplyItemTemplateToSelectedItemProperty = Dp.R<LookUpEditBase, bool>(nameof(ApplyItemTemplateToSelectedItem));
        public bool ApplyItemTemplateToSelectedItem { get => (bool)GetValue(ApplyItemTemplateToSelectedItemProperty); set => SetValue(ApplyItemTemplateToSelectedItemProperty, value); }
        public static readonly DependencyProperty SeparatorStringProperty = Dp.R<LookUpEditBase, string>(nameof(SeparatorString));
        public string SeparatorString { get => (string)GetValue(SeparatorStringProperty); set => SetValue(SeparatorStringProperty, value); }
        public static readonly DependencyProperty ShowCustomItemsProperty = Dp.R<LookUpEditBase, bool?>(nameof(ShowCustomItems));
        public bool? ShowCustomItems { get => (bool?)GetValue(ShowCustomItemsProperty); set => SetValue(ShowCustomItemsProperty, value); }
        public static readonly DependencyProperty AllowSpinOnMouseWheelProperty = Dp.R<LookUpEditBase, bool>(nameof(AllowSpinOnMouseWheel), true);
        public bool AllowSpinOnMouseWheel { get => (bool)GetValue(AllowSpinOnMouseWheelProperty); set => SetValue(AllowSpinOnMouseWheelProperty, value); }
        public static readonly DependencyProperty FilterCriteriaProperty = Dp.R<LookUpEditBase, DevExpress.Data.Filtering.CriteriaOperator>(nameof(FilterCriteria));
        public DevExpress.Data.Filtering.CriteriaOperator FilterCriteria { get => (DevExpress.Data.Filtering.CriteriaOperator)GetValue(FilterCriteriaProperty); set => SetValue(FilterCriteriaProperty, value); }
        public object SelectedItemValue => SelectedItem;
        public ListItemCollection Items { get; } = new ListItemCollection();
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, where it reloads the items from the data
        /// source.
        /// </summary>
        public void RefreshData() { }
        /// <summary>
        /// Copies only the Items collection in this stub and ignores ItemsSource, so an editor
        /// bound through ItemsSource gets an empty selection.
        /// </summary>
        public void SelectAllItems() { SelectedItems.Clear(); foreach (var item in Items) SelectedItems.Add(item); }
        public void UnselectAllItems() => SelectedItems.Clear();
        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent("SelectedIndexChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(LookUpEditBase));
        public event RoutedEventHandler SelectedIndexChanged { add => AddHandler(SelectedIndexChangedEvent, value); remove => RemoveHandler(SelectedIndexChangedEvent, value); }
    }

    public class ComboBoxEdit : LookUpEditBase
    {
        public static readonly DependencyProperty ShowSelectAllItemProperty = Dp.R<ComboBoxEdit, bool>(nameof(ShowSelectAllItem));
        public bool ShowSelectAllItem { get => (bool)GetValue(ShowSelectAllItemProperty); set => SetValue(ShowSelectAllItemProperty, value); }
    }

    public class DateEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty DateTimeProperty = Dp.R<DateEdit, DateTime>(nameof(DateTime));
        /// <summary>
        /// Stored apart from EditValue in this stub, unlike DevExpress, where DateTime and
        /// EditValue reflect each other. MinValue and MaxValue do not limit it here.
        /// </summary>
        public DateTime DateTime { get => (DateTime)GetValue(DateTimeProperty); set => SetValue(DateTimeProperty, value); }
        public static readonly DependencyProperty MinValueProperty = Dp.R<DateEdit, DateTime?>(nameof(MinValue));
        public DateTime? MinValue { get => (DateTime?)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public static readonly DependencyProperty MaxValueProperty = Dp.R<DateEdit, DateTime?>(nameof(MaxValue));
        public DateTime? MaxValue { get => (DateTime?)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
    }

    public class SpinEdit : ButtonEdit
    {
        public static readonly DependencyProperty ValueProperty = Dp.R<SpinEdit, decimal>(nameof(Value));
        /// <summary>
        /// Stored apart from EditValue and not clamped to MinValue or MaxValue in this stub, unlike
        /// DevExpress, which keeps Value in step with EditValue within those bounds.
        /// </summary>
        public decimal Value { get => (decimal)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public static readonly DependencyProperty MinValueProperty = Dp.R<SpinEdit, decimal?>(nameof(MinValue));
        public decimal? MinValue { get => (decimal?)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public static readonly DependencyProperty MaxValueProperty = Dp.R<SpinEdit, decimal?>(nameof(MaxValue));
        public decimal? MaxValue { get => (decimal?)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
        public static readonly DependencyProperty IncrementProperty = Dp.R<SpinEdit, decimal>(nameof(Increment), 1m);
        public decimal Increment { get => (decimal)GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }
        public static readonly DependencyProperty IsFloatValueProperty = Dp.R<SpinEdit, bool>(nameof(IsFloatValue), true);
        public bool IsFloatValue { get => (bool)GetValue(IsFloatValueProperty); set => SetValue(IsFloatValueProperty, value); }
    }

    public class PopupCalcEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty ValueProperty = Dp.R<PopupCalcEdit, decimal>(nameof(Value));
        public decimal Value { get => (decimal)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public static readonly DependencyProperty PrecisionProperty = Dp.R<PopupCalcEdit, int>(nameof(Precision), 6);
        public int Precision { get => (int)GetValue(PrecisionProperty); set => SetValue(PrecisionProperty, value); }
    }

    public class PopupColorEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty ColorProperty = Dp.R<PopupColorEdit, Color>(nameof(Color));
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public event RoutedEventHandler ColorChanged;
    }

    [ContentProperty(nameof(Content))]
    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = Dp.R<CheckEdit, bool?>(nameof(IsChecked), false);
        /// <summary>
        /// Stored apart from EditValue in this stub, and Checked and Unchecked are never raised
        /// when it changes, unlike DevExpress.
        /// </summary>
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public static readonly DependencyProperty IsThreeStateProperty = Dp.R<CheckEdit, bool>(nameof(IsThreeState));
        public bool IsThreeState { get => (bool)GetValue(IsThreeStateProperty); set => SetValue(IsThreeStateProperty, value); }
        public static readonly DependencyProperty ContentProperty = Dp.R<CheckEdit, object>(nameof(Content));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public static readonly RoutedEvent CheckedEvent = EventManager.RegisterRoutedEvent("Checked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckEdit));
        public event RoutedEventHandler Checked { add => AddHandler(CheckedEvent, value); remove => RemoveHandler(CheckedEvent, value); }
        public static readonly RoutedEvent UncheckedEvent = EventManager.RegisterRoutedEvent("Unchecked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CheckEdit));
        public event RoutedEventHandler Unchecked { add => AddHandler(UncheckedEvent, value); remove => RemoveHandler(UncheckedEvent, value); }
    }

    [ContentProperty(nameof(Items))]
    public class ListBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<ListBoxEdit, object>(nameof(ItemsSource));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public static readonly DependencyProperty DisplayMemberProperty = Dp.R<ListBoxEdit, string>(nameof(DisplayMember));
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
        public static readonly DependencyProperty ValueMemberProperty = Dp.R<ListBoxEdit, string>(nameof(ValueMember));
        public string ValueMember { get => (string)GetValue(ValueMemberProperty); set => SetValue(ValueMemberProperty, value); }
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<ListBoxEdit, object>(nameof(SelectedItem));
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public static readonly DependencyProperty SelectedIndexProperty = Dp.R<ListBoxEdit, int>(nameof(SelectedIndex), -1);
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public static readonly DependencyProperty SelectionModeProperty = Dp.R<ListBoxEdit, SelectionMode>(nameof(SelectionMode));
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public static readonly DependencyProperty ItemTemplateProperty = Dp.R<ListBoxEdit, DataTemplate>(nameof(ItemTemplate));
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public static readonly DependencyProperty StyleSettingsProperty = Dp.R<ListBoxEdit, BaseEditStyleSettings>(nameof(StyleSettings));
        public BaseEditStyleSettings StyleSettings { get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty); set => SetValue(StyleSettingsProperty, value); }
        public ListItemCollection Items { get; } = new ListItemCollection();
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();
        /// <summary>
        /// Fills SelectedItems from Items only, ignoring ItemsSource and SelectionMode.
        /// SelectedIndexChanged is never raised in this stub.
        /// </summary>
        public void SelectAll() { SelectedItems.Clear(); foreach (var item in Items) SelectedItems.Add(item); }
        public event RoutedEventHandler SelectedIndexChanged;
    }

    public class ImageEdit : BaseEdit
    {
        public static readonly DependencyProperty SourceProperty = Dp.R<ImageEdit, ImageSource>(nameof(Source));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public static readonly DependencyProperty StretchProperty = Dp.R<ImageEdit, Stretch>(nameof(Stretch), Stretch.Uniform);
        public Stretch Stretch { get => (Stretch)GetValue(StretchProperty); set => SetValue(StretchProperty, value); }
        public static readonly DependencyProperty ShowMenuProperty = Dp.R<ImageEdit, bool>(nameof(ShowMenu), true);
        public bool ShowMenu { get => (bool)GetValue(ShowMenuProperty); set => SetValue(ShowMenuProperty, value); }
        public static readonly DependencyProperty MenuTemplateProperty = Dp.R<ImageEdit, ControlTemplate>(nameof(MenuTemplate));
        public ControlTemplate MenuTemplate { get => (ControlTemplate)GetValue(MenuTemplateProperty); set => SetValue(MenuTemplateProperty, value); }
        public bool HasImage => Source != null;
        public void Clear() { Source = null; EditValue = null; }
    }

    public class ImageEditToolButton : Button { }
    public class ImageEditClearToolButton : ImageEditToolButton { }
    public class ImageEditLoadToolButton : ImageEditToolButton { }
    public class ImageEditPasteToolButton : ImageEditToolButton { }

    public delegate void HyperlinkEditRequestNavigationEventHandler(object sender, HyperlinkEditRequestNavigationEventArgs e);

    public class HyperlinkEditRequestNavigationEventArgs : RoutedEventArgs
    {
        public HyperlinkEditRequestNavigationEventArgs(object navigationUrl) { NavigationUrl = navigationUrl; }
        public object NavigationUrl { get; set; }
    }

    public class HyperlinkEdit : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = Dp.R<HyperlinkEdit, string>(nameof(Text));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public static readonly DependencyProperty NavigationUrlProperty = Dp.R<HyperlinkEdit, string>(nameof(NavigationUrl));
        public string NavigationUrl { get => (string)GetValue(NavigationUrlProperty); set => SetValue(NavigationUrlProperty, value); }
        public event HyperlinkEditRequestNavigationEventHandler RequestNavigation;
    }

    public class RangeBaseEdit : BaseEdit
    {
        public static readonly DependencyProperty ValueProperty = Dp.R<RangeBaseEdit, double>(nameof(Value));
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public static readonly DependencyProperty MinimumProperty = Dp.R<RangeBaseEdit, double>(nameof(Minimum));
        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public static readonly DependencyProperty MaximumProperty = Dp.R<RangeBaseEdit, double>(nameof(Maximum), 100d);
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
    }

    public class ProgressBarEdit : RangeBaseEdit
    {
        public static readonly DependencyProperty StyleSettingsProperty = Dp.R<ProgressBarEdit, BaseEditStyleSettings>(nameof(StyleSettings));
        public BaseEditStyleSettings StyleSettings { get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty); set => SetValue(StyleSettingsProperty, value); }
        public static readonly DependencyProperty ContentDisplayModeProperty = Dp.R<ProgressBarEdit, ContentDisplayMode>(nameof(ContentDisplayMode));
        public ContentDisplayMode ContentDisplayMode { get => (ContentDisplayMode)GetValue(ContentDisplayModeProperty); set => SetValue(ContentDisplayModeProperty, value); }
    }

    public enum ContentDisplayMode { None, Value, Content }
}
