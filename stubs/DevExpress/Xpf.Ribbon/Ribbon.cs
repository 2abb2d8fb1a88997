// Stand-in for DevExpress (DevExpress.Xpf.Ribbon): the ribbon window, ribbon control, its page
// categories, pages and groups, and the ribbon status bar. They hold their items; no rendering.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    public enum RibbonStyle { Office2007, Office2010, TabletOffice, OfficeSlim, Office2019 }
    public enum RibbonQuickAccessToolbarShowMode { Default, ShowAbove, ShowBelow, Hide }

    public class DXRibbonWindow : DXWindow
    {
        public static readonly DependencyProperty IsRibbonCaptionVisibleProperty = Dp.R<DXRibbonWindow, bool>(nameof(IsRibbonCaptionVisible), true);
        public bool IsRibbonCaptionVisible { get => (bool)GetValue(IsRibbonCaptionVisibleProperty); set => SetValue(IsRibbonCaptionVisibleProperty, value); }
    }

    public delegate void RibbonPropertyChangedEventHandler(object sender, RibbonPropertyChangedEventArgs e);

    public class RibbonPropertyChangedEventArgs : RoutedEventArgs
    {
        public RibbonPropertyChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    [ContentProperty(nameof(Categories))]
    public class RibbonControl : Control
    {
        public static readonly DependencyProperty SelectedPageProperty = Dp.R<RibbonControl, RibbonPage>(nameof(SelectedPage));
        public RibbonPage SelectedPage { get => (RibbonPage)GetValue(SelectedPageProperty); set => SetValue(SelectedPageProperty, value); }
        public static readonly DependencyProperty RibbonStyleProperty = Dp.R<RibbonControl, RibbonStyle>(nameof(RibbonStyle));
        public RibbonStyle RibbonStyle { get => (RibbonStyle)GetValue(RibbonStyleProperty); set => SetValue(RibbonStyleProperty, value); }
        public static readonly DependencyProperty ShowApplicationButtonProperty = Dp.R<RibbonControl, bool>(nameof(ShowApplicationButton), true);
        public bool ShowApplicationButton { get => (bool)GetValue(ShowApplicationButtonProperty); set => SetValue(ShowApplicationButtonProperty, value); }
        public static readonly DependencyProperty AllowCustomizationProperty = Dp.R<RibbonControl, bool>(nameof(AllowCustomization), true);
        public bool AllowCustomization { get => (bool)GetValue(AllowCustomizationProperty); set => SetValue(AllowCustomizationProperty, value); }
        public static readonly DependencyProperty ToolbarShowModeProperty = Dp.R<RibbonControl, RibbonQuickAccessToolbarShowMode>(nameof(ToolbarShowMode));
        public RibbonQuickAccessToolbarShowMode ToolbarShowMode { get => (RibbonQuickAccessToolbarShowMode)GetValue(ToolbarShowModeProperty); set => SetValue(ToolbarShowModeProperty, value); }
        public static readonly DependencyProperty MinimizationButtonVisibilityProperty = Dp.R<RibbonControl, Visibility>(nameof(MinimizationButtonVisibility));
        public Visibility MinimizationButtonVisibility { get => (Visibility)GetValue(MinimizationButtonVisibilityProperty); set => SetValue(MinimizationButtonVisibilityProperty, value); }
        public ObservableCollection<RibbonPageCategoryBase> Categories { get; } = new ObservableCollection<RibbonPageCategoryBase>();
        public ObservableCollection<RibbonPageCategoryBase> PageCategories { get; } = new ObservableCollection<RibbonPageCategoryBase>();
        public static readonly DependencyProperty AllowSimplifiedRibbonProperty = Dp.R<RibbonControl, bool>(nameof(AllowSimplifiedRibbon));
        public bool AllowSimplifiedRibbon { get => (bool)GetValue(AllowSimplifiedRibbonProperty); set => SetValue(AllowSimplifiedRibbonProperty, value); }
        public static readonly DependencyProperty IsSimplifiedProperty = Dp.R<RibbonControl, bool>(nameof(IsSimplified));
        public bool IsSimplified { get => (bool)GetValue(IsSimplifiedProperty); set => SetValue(IsSimplifiedProperty, value); }
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
        public CommonBarItemCollection PageHeaderItems { get; } = new CommonBarItemCollection();
        public BarItemLinkCollection ToolbarItemLinks { get; } = new BarItemLinkCollection();
        /// <summary>
        /// Never raised, and setting SelectedPage does not change any page's IsSelected here; the
        /// library keeps the two in step and raises this event when the selection changes.
        /// </summary>
        public event RibbonPropertyChangedEventHandler SelectedPageChanged;
    }

    [ContentProperty(nameof(Pages))]
    public abstract class RibbonPageCategoryBase : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = Dp.R<RibbonPageCategoryBase, string>(nameof(Caption));
        public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public ObservableCollection<RibbonPage> Pages { get; } = new ObservableCollection<RibbonPage>();
        public ObservableCollection<RibbonPage> ActualPages => Pages;
    }

    public class RibbonDefaultPageCategory : RibbonPageCategoryBase { }
    public class RibbonPageCategory : RibbonPageCategoryBase { }

    [ContentProperty(nameof(Groups))]
    public class RibbonPage : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = Dp.R<RibbonPage, object>(nameof(Caption));
        public object Caption { get => GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public static readonly DependencyProperty IsVisibleProperty = Dp.R<RibbonPage, bool>(nameof(IsVisible), true);
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public static readonly DependencyProperty IsSelectedProperty = Dp.R<RibbonPage, bool>(nameof(IsSelected));
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public ObservableCollection<RibbonPageGroup> Groups { get; } = new ObservableCollection<RibbonPageGroup>();
    }

    [ContentProperty(nameof(Items))]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = Dp.R<RibbonPageGroup, string>(nameof(Caption));
        public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public static readonly DependencyProperty IsVisibleProperty = Dp.R<RibbonPageGroup, bool>(nameof(IsVisible), true);
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public static readonly DependencyProperty ShowCaptionButtonProperty = Dp.R<RibbonPageGroup, bool>(nameof(ShowCaptionButton), true);
        public bool ShowCaptionButton { get => (bool)GetValue(ShowCaptionButtonProperty); set => SetValue(ShowCaptionButtonProperty, value); }
        public CommonBarItemCollection Items { get; } = new CommonBarItemCollection();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class RibbonStatusBarControl : Control
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLinkCollection LeftItemLinks { get; } = new BarItemLinkCollection();
        public BarItemLinkCollection RightItemLinks { get; } = new BarItemLinkCollection();
        public CommonBarItemCollection LeftItems { get; } = new CommonBarItemCollection();
        public CommonBarItemCollection RightItems { get; } = new CommonBarItemCollection();
    }

    public class RibbonPageGroupsControl : ItemsControl
    {
        public RibbonPage Page { get; set; }
    }

    public class RibbonPagesItemsPanel : Panel { }
}
