// Stand-in for DevExpress (DevExpress.Xpf.Core and .Native, .ConditionalFormatting): buttons, tabs,
// images, theme and layout helpers and the small extension methods the code calls, holding values only.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public class SimpleButton : Button
    {
        public static readonly DependencyProperty GlyphProperty = Dp.R<SimpleButton, ImageSource>(nameof(Glyph));
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
    }

    public class Container : ContentControl { }

    public class DXButton : Button { }

    public static class FrameworkElementExtensions
    {
        public static bool IsVisible(FrameworkElement element) => element.Visibility == Visibility.Visible;
    }

    public class ContentControlBase : ContentControl { }

    public class WaitIndicator : ContentControl
    {
        public static readonly DependencyProperty DeferedVisibilityProperty = Dp.R<WaitIndicator, bool>(nameof(DeferedVisibility));
        public bool DeferedVisibility { get => (bool)GetValue(DeferedVisibilityProperty); set => SetValue(DeferedVisibilityProperty, value); }
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);
    public delegate void TabControlSelectionChangingEventHandler(object sender, TabControlSelectionChangingEventArgs e);

    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
        public TabControlSelectionChangedEventArgs(int oldSelectedIndex, int newSelectedIndex, object oldSelectedItem, object newSelectedItem)
        {
            OldSelectedIndex = oldSelectedIndex; NewSelectedIndex = newSelectedIndex; OldSelectedItem = oldSelectedItem; NewSelectedItem = newSelectedItem;
        }
        public int OldSelectedIndex { get; }
        public int NewSelectedIndex { get; }
        public object OldSelectedItem { get; }
        public object NewSelectedItem { get; }
    }

    public class TabControlSelectionChangingEventArgs : TabControlSelectionChangedEventArgs
    {
        public TabControlSelectionChangingEventArgs(int oldSelectedIndex, int newSelectedIndex, object oldSelectedItem, object newSelectedItem)
            : base(oldSelectedIndex, newSelectedIndex, oldSelectedItem, newSelectedItem) { }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// SelectedIndex and SelectedItem are unlinked in this stub, setting either moves no tab, and
    /// SelectionChanging and SelectionChanged never fire. In DevExpress the two stay in step and
    /// each selection change raises both events.
    /// </summary>
    public class DXTabControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedIndexProperty = Dp.R<DXTabControl, int>(nameof(SelectedIndex), -1);
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public static readonly DependencyProperty SelectedItemProperty = Dp.R<DXTabControl, object>(nameof(SelectedItem));
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public DXTabItem SelectedContainer => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] as DXTabItem : null;
        public void SelectTabItem(DXTabItem item) => SelectedIndex = Items.IndexOf(item);
        public void SelectTabItem(int index) => SelectedIndex = index;
        public void ShowTabItem(DXTabItem item, bool select = false) { item.Visibility = Visibility.Visible; if (select) SelectTabItem(item); }
        public void ShowTabItem(int index, bool select = false) { if (Items[index] is DXTabItem item) ShowTabItem(item, select); }
        /// <summary>
        /// selectNext is ignored: hiding the selected tab only collapses it and leaves
        /// SelectedIndex as it was. DevExpress moves the selection to another visible tab.
        /// </summary>
        public void HideTabItem(DXTabItem item, bool selectNext = true) => item.Visibility = Visibility.Collapsed;
        public void HideTabItem(int index, bool selectNext = true) { if (Items[index] is DXTabItem item) HideTabItem(item, selectNext); }
        public event TabControlSelectionChangedEventHandler SelectionChanged;
        public event TabControlSelectionChangingEventHandler SelectionChanging;
    }

    public class DXTabItem : HeaderedContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty = Dp.R<DXTabItem, bool>(nameof(IsSelected));
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
    }

    public class DXImage : Image { }

    public class DXImageExtension : MarkupExtension
    {
        public DXImageExtension() { }
        public DXImageExtension(string image) { Image = image; }
        public string Image { get; set; }
        /// <summary>
        /// Always gives null here, so a property set through it gets null. DevExpress resolves the
        /// named image to an image source.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => null;
    }

    public class EnumItemsSourceExtension : MarkupExtension
    {
        public Type EnumType { get; set; }
        public override object ProvideValue(IServiceProvider serviceProvider) => EnumType == null ? null : Enum.GetValues(EnumType);
    }

    public static class FocusHelper
    {
        public static readonly DependencyProperty IsFocusedProperty = Dp.A<DependencyObject, bool>("IsFocused");
        public static bool GetIsFocused(DependencyObject d) => (bool)d.GetValue(IsFocusedProperty);
        public static void SetIsFocused(DependencyObject d, bool value) => d.SetValue(IsFocusedProperty, value);
    }

    public static class StartDragHelper
    {
        public static readonly DependencyProperty AllowInitiateDragDropProperty = Dp.A<DependencyObject, bool>("AllowInitiateDragDrop");
        public static bool GetAllowInitiateDragDrop(DependencyObject d) => (bool)d.GetValue(AllowInitiateDragDropProperty);
        public static void SetAllowInitiateDragDrop(DependencyObject d, bool value) => d.SetValue(AllowInitiateDragDropProperty, value);
    }

    public class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty = Dp.A<DependencyObject, string>("ThemeName");
        public static string GetThemeName(DependencyObject d) => (string)d.GetValue(ThemeNameProperty);
        public static void SetThemeName(DependencyObject d, string value) => d.SetValue(ThemeNameProperty, value);
        /// <summary>
        /// Returns a finished task and loads nothing. Setting ThemeName applies no theme either,
        /// unlike DevExpress, which loads and applies the theme's resources.
        /// </summary>
        public static Task PreloadThemeResourceAsync(string themeName, CancellationToken token = default(CancellationToken), bool runInBackground = true) => Task.FromResult(0);
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
        public static void UpdateApplicationThemeName() { }
    }

    public class Theme
    {
        public Theme(string name) { Name = name; }
        public string Name { get; }
        public static readonly Theme HybridApp = new Theme("HybridApp");
        public static readonly Theme VS2019Light = new Theme("VS2019Light");
    }

    public enum BestFitMode { Default, AllRows, VisibleRows, DistinctValues, Smart }

    public class ValueChangedEventArgs<T> : EventArgs
    {
        public ValueChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public T OldValue { get; }
        public T NewValue { get; }
    }

    public static class DXImageHelper
    {
        public static Uri GetImageUri(string path) => new Uri(path, UriKind.RelativeOrAbsolute);
        public static ImageSource GetImageSource(string path) => null;
    }
}

namespace DevExpress.Xpf.Core.ConditionalFormatting
{
    public class Format : Freezable
    {
        public static readonly DependencyProperty ForegroundProperty = Dp.R<Format, Brush>(nameof(Foreground));
        public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }
        public static readonly DependencyProperty BackgroundProperty = Dp.R<Format, Brush>(nameof(Background));
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        protected override Freezable CreateInstanceCore() => new Format();
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        public static FrameworkElement FindElementByName(FrameworkElement treeRoot, string name) => treeRoot?.FindName(name) as FrameworkElement;
        /// <summary>
        /// FindElement always gives null, and both IsChildElement forms always give false, where
        /// DevExpress searches the element tree.
        /// </summary>
        public static FrameworkElement FindElement(FrameworkElement treeRoot, Predicate<FrameworkElement> predicate) => null;
        public static bool IsChildElement(DependencyObject root, DependencyObject element) => false;
        public static bool IsChildElementEx(DependencyObject root, DependencyObject element, bool useLogicalTree = false) => false;
    }

    public static class DoubleExtensions
    {
        public static bool IsZero(this double value) => value == 0d;
    }

    public static class BoolExtensions
    {
        public static Visibility ToVisibility(this bool value) => value ? Visibility.Visible : Visibility.Collapsed;
    }

    public static class WpfSvgRenderer
    {
        public static ImageSource CreateImageSource(Uri uri, object options = null) => null;
        public static ImageSource CreateImageSource(Uri uri, object palette, object size, object state, object fill, object stroke, bool autoSize, bool applyFill) => null;
    }
}
