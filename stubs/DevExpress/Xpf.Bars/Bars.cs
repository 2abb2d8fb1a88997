// Stand-in for DevExpress (DevExpress.Xpf.Bars): bar manager, bars, bar items and their links, menus
// and tool bars. They hold their items and values; nothing raises ItemClick except the code itself.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    public enum RibbonItemStyles { Default, Large, SmallWithText, SmallWithoutText, All }
    public enum BarItemDisplayMode { Default, Content, ContentAndGlyph }
    public enum BarContainerType { None, Top, Bottom, Left, Right, Floating }
    public enum BarItemAlignment { Default, Near, Far }
    public enum BarItemAutoSizeMode { None, Content, Fill }

    public interface IBarItem { }

    public class BarItemCollection : ObservableCollection<BarItem> { }
    public class BarItemLinkCollection : ObservableCollection<BarItemLinkBase> { }
    public class CommonBarItemCollection : ObservableCollection<IBarItem> { }
    public class BarCollection : ObservableCollection<Bar> { }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public abstract class BarItem : FrameworkContentElement, IBarItem
    {
        public static readonly DependencyProperty ContentProperty = Dp.R<BarItem, object>(nameof(Content));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public static readonly DependencyProperty ContentTemplateProperty = Dp.R<BarItem, DataTemplate>(nameof(ContentTemplate));
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
        public static readonly DependencyProperty GlyphProperty = Dp.R<BarItem, ImageSource>(nameof(Glyph));
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public static readonly DependencyProperty LargeGlyphProperty = Dp.R<BarItem, ImageSource>(nameof(LargeGlyph));
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }
        public static readonly DependencyProperty IsVisibleProperty = Dp.R<BarItem, bool>(nameof(IsVisible), true);
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public static readonly DependencyProperty HintProperty = Dp.R<BarItem, object>(nameof(Hint));
        public object Hint { get => GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public static readonly DependencyProperty DescriptionProperty = Dp.R<BarItem, object>(nameof(Description));
        public object Description { get => GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
        public static readonly DependencyProperty RibbonStyleProperty = Dp.R<BarItem, RibbonItemStyles>(nameof(RibbonStyle));
        public RibbonItemStyles RibbonStyle { get => (RibbonItemStyles)GetValue(RibbonStyleProperty); set => SetValue(RibbonStyleProperty, value); }
        public static readonly DependencyProperty BarItemDisplayModeProperty = Dp.R<BarItem, BarItemDisplayMode>(nameof(BarItemDisplayMode));
        public BarItemDisplayMode BarItemDisplayMode { get => (BarItemDisplayMode)GetValue(BarItemDisplayModeProperty); set => SetValue(BarItemDisplayModeProperty, value); }
        public static readonly DependencyProperty AlignmentProperty = Dp.R<BarItem, BarItemAlignment>(nameof(Alignment));
        public BarItemAlignment Alignment { get => (BarItemAlignment)GetValue(AlignmentProperty); set => SetValue(AlignmentProperty, value); }
        public static readonly DependencyProperty CommandProperty = Dp.R<BarItem, ICommand>(nameof(Command));
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public static readonly DependencyProperty KeyGestureProperty = Dp.R<BarItem, KeyGesture>(nameof(KeyGesture));
        public KeyGesture KeyGesture { get => (KeyGesture)GetValue(KeyGestureProperty); set => SetValue(KeyGestureProperty, value); }
        public static readonly DependencyProperty IsPrivateProperty = Dp.R<BarItem, bool>(nameof(IsPrivate));
        public bool IsPrivate { get => (bool)GetValue(IsPrivateProperty); set => SetValue(IsPrivateProperty, value); }
        /// <summary>
        /// ItemClick and ItemDoubleClick never fire in this stub. In DevExpress, a click on any
        /// link of the item raises ItemClick.
        /// </summary>
        public event ItemClickEventHandler ItemClick;
        public event ItemClickEventHandler ItemDoubleClick;
        protected virtual Type GetLinkType() => typeof(BarItemLink);
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarButtonItem
    {
        public static readonly DependencyProperty IsCheckedProperty = Dp.R<BarCheckItem, bool?>(nameof(IsChecked), false);
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public static readonly DependencyProperty GroupIndexProperty = Dp.R<BarCheckItem, int>(nameof(GroupIndex));
        public int GroupIndex { get => (int)GetValue(GroupIndexProperty); set => SetValue(GroupIndexProperty, value); }
        /// <summary>
        /// CheckedChanged never fires here, even when IsChecked is set. DevExpress raises it on
        /// each change of IsChecked, including one made by a click.
        /// </summary>
        public event ItemClickEventHandler CheckedChanged;
    }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = Dp.R<BarEditItem, object>(nameof(EditValue));
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public static readonly DependencyProperty EditSettingsProperty = Dp.R<BarEditItem, BaseEditSettings>(nameof(EditSettings));
        public BaseEditSettings EditSettings { get => (BaseEditSettings)GetValue(EditSettingsProperty); set => SetValue(EditSettingsProperty, value); }
        public static readonly DependencyProperty EditWidthProperty = Dp.R<BarEditItem, double>(nameof(EditWidth), double.NaN);
        public double EditWidth { get => (double)GetValue(EditWidthProperty); set => SetValue(EditWidthProperty, value); }
        /// <summary>
        /// EditValueChanged never fires here, even when EditValue is set. DevExpress raises it on
        /// each change of the edited value.
        /// </summary>
        public event RoutedEventHandler EditValueChanged;
    }

    public class BarStaticItem : BarItem
    {
        public static readonly DependencyProperty ShowBorderProperty = Dp.R<BarStaticItem, bool>(nameof(ShowBorder), true);
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public static readonly DependencyProperty ShowGlyphProperty = Dp.R<BarStaticItem, bool>(nameof(ShowGlyph), true);
        public bool ShowGlyph { get => (bool)GetValue(ShowGlyphProperty); set => SetValue(ShowGlyphProperty, value); }
        public static readonly DependencyProperty AllowSelectInMenuProperty = Dp.R<BarStaticItem, bool>(nameof(AllowSelectInMenu), true);
        public bool AllowSelectInMenu { get => (bool)GetValue(AllowSelectInMenuProperty); set => SetValue(AllowSelectInMenuProperty, value); }
        public static readonly DependencyProperty AutoSizeModeProperty = Dp.R<BarStaticItem, BarItemAutoSizeMode>(nameof(AutoSizeMode));
        public BarItemAutoSizeMode AutoSizeMode { get => (BarItemAutoSizeMode)GetValue(AutoSizeModeProperty); set => SetValue(AutoSizeModeProperty, value); }
        public static readonly DependencyProperty WidthProperty = Dp.R<BarStaticItem, double>(nameof(Width), double.NaN);
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        protected override Type GetLinkType() => typeof(BarStaticItemLink);
    }

    [ContentProperty(nameof(Items))]
    public class BarLinkContainerItem : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public CommonBarItemCollection Items { get; } = new CommonBarItemCollection();
    }

    public class BarSubItem : BarLinkContainerItem { }

    public class BarSplitButtonItem : BarButtonItem
    {
        public static readonly DependencyProperty PopupControlProperty = Dp.R<BarSplitButtonItem, object>(nameof(PopupControl));
        public object PopupControl { get => GetValue(PopupControlProperty); set => SetValue(PopupControlProperty, value); }
    }

    public class BarItemSeparator : BarItem { }

    public abstract class BarItemLinkBase : FrameworkContentElement, IBarItem
    {
        public static readonly DependencyProperty IsVisibleProperty = Dp.R<BarItemLinkBase, bool>(nameof(IsVisible), true);
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
    }

    public class BarItemLink : BarItemLinkBase
    {
        public static readonly DependencyProperty BarItemNameProperty = Dp.R<BarItemLink, string>(nameof(BarItemName));
        public string BarItemName { get => (string)GetValue(BarItemNameProperty); set => SetValue(BarItemNameProperty, value); }
        public BarItem Item { get; set; }
    }

    public class BarButtonItemLink : BarItemLink { }
    public class BarCheckItemLink : BarButtonItemLink
    {
        public static readonly DependencyProperty IsCheckedProperty = Dp.R<BarCheckItemLink, bool?>(nameof(IsChecked), false);
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }
    public class BarEditItemLink : BarItemLink { }
    public class BarStaticItemLink : BarItemLink { }
    public class BarLinkContainerItemLink : BarItemLink { }
    public class BarSubItemLink : BarLinkContainerItemLink { }
    public class BarSplitButtonItemLink : BarButtonItemLink { }
    public class BarItemLinkSeparator : BarItemLinkBase { }

    public class ItemBorderControl : ContentControl { }

    public class BarItemLayoutPanel : Control
    {
        public static readonly DependencyProperty CommonContentMarginProperty = Dp.R<BarItemLayoutPanel, Thickness>(nameof(CommonContentMargin));
        public Thickness CommonContentMargin { get => (Thickness)GetValue(CommonContentMarginProperty); set => SetValue(CommonContentMarginProperty, value); }
    }

    public class BarItemLinkControl : Control
    {
        public BarItemLinkControl() { }
        public BarItemLinkControl(BarItemLink link) { Link = link; }
        public BarItemLink Link { get; }
        public BarItemLayoutPanel LayoutPanel { get; protected set; }
        /// <summary>
        /// Both update hooks have empty bodies here. In DevExpress they refresh the glyph shown in
        /// the link's layout panel.
        /// </summary>
        protected virtual void UpdateLayoutPanelShowGlyph() { }
        protected virtual void UpdateLayoutPanelActualGlyph() { }
    }

    public class BarStaticItemLinkControl : BarItemLinkControl
    {
        public BarStaticItemLinkControl() { }
        public BarStaticItemLinkControl(BarStaticItemLink link) : base(link) { }
    }

    public class BarItemLinkControlCreator
    {
        public static BarItemLinkControlCreator Default { get; } = new BarItemLinkControlCreator();
        readonly Dictionary<Type, Func<BarItemLinkBase, object>> creators = new Dictionary<Type, Func<BarItemLinkBase, object>>();
        /// <summary>
        /// The linkControlType argument is ignored, and nothing reads the stored factories, so
        /// registering changes no link's control. DevExpress uses the registration to build the
        /// control shown for links of that type.
        /// </summary>
        public void RegisterObject(Type linkType, Type linkControlType, Func<BarItemLinkBase, object> create) => creators[linkType] = create;
    }

    public class BarDockInfo : DependencyObject
    {
        public static readonly DependencyProperty ContainerTypeProperty = Dp.R<BarDockInfo, BarContainerType>(nameof(ContainerType));
        public BarContainerType ContainerType { get => (BarContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
    }

    [ContentProperty(nameof(Items))]
    public class Bar : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty = Dp.R<Bar, string>(nameof(Caption));
        public string Caption { get => (string)GetValue(CaptionProperty); set => SetValue(CaptionProperty, value); }
        public static readonly DependencyProperty IsMainMenuProperty = Dp.R<Bar, bool>(nameof(IsMainMenu));
        public bool IsMainMenu { get => (bool)GetValue(IsMainMenuProperty); set => SetValue(IsMainMenuProperty, value); }
        public static readonly DependencyProperty IsStatusBarProperty = Dp.R<Bar, bool>(nameof(IsStatusBar));
        public bool IsStatusBar { get => (bool)GetValue(IsStatusBarProperty); set => SetValue(IsStatusBarProperty, value); }
        public static readonly DependencyProperty UseWholeRowProperty = Dp.R<Bar, bool>(nameof(UseWholeRow));
        public bool UseWholeRow { get => (bool)GetValue(UseWholeRowProperty); set => SetValue(UseWholeRowProperty, value); }
        public static readonly DependencyProperty AllowCustomizationMenuProperty = Dp.R<Bar, bool>(nameof(AllowCustomizationMenu), true);
        public bool AllowCustomizationMenu { get => (bool)GetValue(AllowCustomizationMenuProperty); set => SetValue(AllowCustomizationMenuProperty, value); }
        public static readonly DependencyProperty DockInfoProperty = Dp.R<Bar, BarDockInfo>(nameof(DockInfo));
        public BarDockInfo DockInfo { get => (BarDockInfo)GetValue(DockInfoProperty); set => SetValue(DockInfoProperty, value); }
        /// <summary>
        /// Items and ItemLinks are separate lists in this stub, so adding an item to Items creates
        /// no link in ItemLinks. DevExpress builds a link in ItemLinks for each item added.
        /// </summary>
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public CommonBarItemCollection Items { get; } = new CommonBarItemCollection();
    }

    public class BarManager : ContentControl
    {
        /// <summary>
        /// Setting CreateStandardLayout builds nothing here. DevExpress creates the top, bottom,
        /// left and right bar containers around the content.
        /// </summary>
        public static readonly DependencyProperty CreateStandardLayoutProperty = Dp.R<BarManager, bool>(nameof(CreateStandardLayout));
        public bool CreateStandardLayout { get => (bool)GetValue(CreateStandardLayoutProperty); set => SetValue(CreateStandardLayoutProperty, value); }
        public static readonly DependencyProperty BarManagerProperty = Dp.A<BarManager, BarManager>("BarManager");
        public static BarManager GetBarManager(DependencyObject d) => (BarManager)d?.GetValue(BarManagerProperty);
        public static void SetBarManager(DependencyObject d, BarManager value) => d.SetValue(BarManagerProperty, value);
        public BarCollection Bars { get; } = new BarCollection();
        public BarCollection StatusBars { get; } = new BarCollection();
        public BarItemCollection Items { get; } = new BarItemCollection();
    }

    [ContentProperty(nameof(Items))]
    public class BarContainerControlBase : Control
    {
        public static readonly DependencyProperty AllowCustomizationMenuProperty = Dp.R<BarContainerControlBase, bool>(nameof(AllowCustomizationMenu), true);
        public bool AllowCustomizationMenu { get => (bool)GetValue(AllowCustomizationMenuProperty); set => SetValue(AllowCustomizationMenuProperty, value); }
        public static readonly DependencyProperty AllowQuickCustomizationProperty = Dp.R<BarContainerControlBase, bool>(nameof(AllowQuickCustomization), true);
        public bool AllowQuickCustomization { get => (bool)GetValue(AllowQuickCustomizationProperty); set => SetValue(AllowQuickCustomizationProperty, value); }
        public static readonly DependencyProperty ShowDragWidgetProperty = Dp.R<BarContainerControlBase, bool>(nameof(ShowDragWidget), true);
        public bool ShowDragWidget { get => (bool)GetValue(ShowDragWidgetProperty); set => SetValue(ShowDragWidgetProperty, value); }
        /// <summary>
        /// As on Bar, Items and ItemLinks are unconnected here, unlike DevExpress, which makes a
        /// link for each item.
        /// </summary>
        public CommonBarItemCollection Items { get; } = new CommonBarItemCollection();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
    }

    public class ToolBarControl : BarContainerControlBase { }
    public class MainMenuControl : BarContainerControlBase { }
    public class StatusBarControl : BarContainerControlBase { }

    [ContentProperty(nameof(Items))]
    public class PopupMenu : FrameworkContentElement
    {
        public CommonBarItemCollection Items { get; } = new CommonBarItemCollection();
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public bool IsOpen { get; private set; }
        /// <summary>
        /// ShowPopup only sets IsOpen, ignores the control and shows nothing, and ClosePopup only
        /// clears it. DevExpress opens the menu on screen at the given element.
        /// </summary>
        public void ShowPopup(UIElement control) => IsOpen = true;
        public void ClosePopup() => IsOpen = false;
    }
}
