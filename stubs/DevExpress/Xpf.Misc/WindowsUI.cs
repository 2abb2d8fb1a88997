// Stand-in for DevExpress (DevExpress.Xpf.WindowsUI, DevExpress.Xpf.NavBar, DevExpress.Xpf.Docking):
// the message box, navigation frame, nav bar and dock layout. Values only; the message box shows
// nothing and answers with its default result.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.WindowsUI
{
    public enum AnimationType { None, Fade, SlideHorizontal, SlideVertical }

    public static class WinUIMessageBox
    {
        /// <summary>
        /// Both overloads show nothing and return defaultResult at once, which is None unless a
        /// value is passed; the library's message box shows a dialog and returns the user's choice.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxOptions options = MessageBoxOptions.None) => defaultResult;
        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxOptions options = MessageBoxOptions.None) => defaultResult;
    }

    public class NavigationFrame : ContentControl
    {
        public static readonly DependencyProperty AnimationTypeProperty = Dp.R<NavigationFrame, AnimationType>(nameof(AnimationType));
        public AnimationType AnimationType { get => (AnimationType)GetValue(AnimationTypeProperty); set => SetValue(AnimationTypeProperty, value); }
        public event EventHandler<Navigation.NavigatingEventArgs> Navigating;
        /// <summary>
        /// Sets Content directly: the Navigating event is never raised, so no handler can cancel,
        /// there is no animation, and the second overload drops its parameter; the library's frame
        /// raises Navigating first and passes the parameter on.
        /// </summary>
        public void Navigate(object source) => Content = source;
        public void Navigate(object source, object param) => Content = source;
    }
}

namespace DevExpress.Xpf.WindowsUI.Navigation
{
    public class NavigatingEventArgs : EventArgs
    {
        public NavigatingEventArgs(object source) { Source = source; }
        public object Source { get; }
        public object Parameter { get; set; }
        public bool Cancel { get; set; }
    }
}

namespace DevExpress.Xpf.NavBar
{
    public enum DisplaySource { Items, Content }

    public class NavBarGroupCollection : ObservableCollection<NavBarGroup>
    {
        public NavBarGroup this[string name] => this.FirstOrDefault(g => g.Name == name);
    }

    [ContentProperty(nameof(Groups))]
    public class NavBarControl : Control
    {
        public static readonly DependencyProperty ActiveGroupProperty = Dp.R<NavBarControl, NavBarGroup>(nameof(ActiveGroup));
        public NavBarGroup ActiveGroup { get => (NavBarGroup)GetValue(ActiveGroupProperty); set => SetValue(ActiveGroupProperty, value); }
        public static readonly DependencyProperty ViewProperty = Dp.R<NavBarControl, NavBarViewBase>(nameof(View));
        public NavBarViewBase View { get => (NavBarViewBase)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public NavBarGroupCollection Groups { get; } = new NavBarGroupCollection();
    }

    public class NavBarGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = Dp.R<NavBarGroup, object>(nameof(Header));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public static readonly DependencyProperty ContentProperty = Dp.R<NavBarGroup, object>(nameof(Content));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public static readonly DependencyProperty DisplaySourceProperty = Dp.R<NavBarGroup, DisplaySource>(nameof(DisplaySource));
        public DisplaySource DisplaySource { get => (DisplaySource)GetValue(DisplaySourceProperty); set => SetValue(DisplaySourceProperty, value); }
        public event EventHandler Click;
    }

    public abstract class NavBarViewBase : Control { }
    public class NavigationPaneView : NavBarViewBase { }
}

namespace DevExpress.Xpf.Docking
{
    public abstract class BaseLayoutItem : ContentControl
    {
        public static readonly DependencyProperty CaptionProperty = Dp.R<BaseLayoutItem, object>(nameof(Caption));
        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public static readonly DependencyProperty ShowCaptionProperty = Dp.R<BaseLayoutItem, bool>(nameof(ShowCaption), true);
        public bool ShowCaption { get => (bool)GetValue(ShowCaptionProperty); set => SetValue(ShowCaptionProperty, value); }
        public static readonly DependencyProperty ItemWidthProperty = Dp.R<BaseLayoutItem, GridLength>(nameof(ItemWidth), new GridLength(1, GridUnitType.Star));
        public GridLength ItemWidth { get => (GridLength)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public static readonly DependencyProperty AllowCloseProperty = Dp.R<BaseLayoutItem, bool>(nameof(AllowClose), true);
        public bool AllowClose { get => (bool)GetValue(AllowCloseProperty); set => SetValue(AllowCloseProperty, value); }
        public static readonly DependencyProperty AllowFloatProperty = Dp.R<BaseLayoutItem, bool>(nameof(AllowFloat), true);
        public bool AllowFloat { get => (bool)GetValue(AllowFloatProperty); set => SetValue(AllowFloatProperty, value); }
        public static readonly DependencyProperty ShowMinimizeButtonProperty = Dp.R<BaseLayoutItem, bool>(nameof(ShowMinimizeButton), true);
        public bool ShowMinimizeButton { get => (bool)GetValue(ShowMinimizeButtonProperty); set => SetValue(ShowMinimizeButtonProperty, value); }
    }

    public class LayoutPanel : BaseLayoutItem { }

    [ContentProperty(nameof(Items))]
    public class LayoutGroup : BaseLayoutItem
    {
        public static readonly DependencyProperty OrientationProperty = Dp.R<LayoutGroup, Orientation>(nameof(Orientation));
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public ObservableCollection<BaseLayoutItem> Items { get; } = new ObservableCollection<BaseLayoutItem>();
    }

    [ContentProperty(nameof(LayoutRoot))]
    public class DockLayoutManager : Control
    {
        public static readonly DependencyProperty LayoutRootProperty = Dp.R<DockLayoutManager, LayoutGroup>(nameof(LayoutRoot));
        public LayoutGroup LayoutRoot { get => (LayoutGroup)GetValue(LayoutRootProperty); set => SetValue(LayoutRootProperty, value); }
    }
}
