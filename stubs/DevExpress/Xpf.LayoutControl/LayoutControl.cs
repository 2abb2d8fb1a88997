// Stand-in for DevExpress (DevExpress.Xpf.LayoutControl): layout control, groups, items, group box,
// tile and flow layouts. Plain panels and content controls that hold their settings; no layout logic.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DevExpress.Xpf.LayoutControl
{
    /// <summary>
    /// Imitates DevExpress layout controls as panels and content controls that only store their
    /// settings in dependency properties. LayoutControl also adds attached sizing flags that can be
    /// read from any element.
    /// </summary>
    public enum LayoutGroupView { Group, GroupBox, Tabs }
    public enum LayoutItemLabelPosition { Left, Top }
    public enum TileSize { ExtraSmall, Small, Large, ExtraLarge }

    /// <summary>
    /// Overrides no measuring or arranging, so Orientation, ItemSpace, Padding and View do not
    /// place children the way a DevExpress LayoutGroup does.
    /// </summary>
    public class LayoutGroup : Panel
    {
        public static readonly DependencyProperty HeaderProperty = Dp.R<LayoutGroup, object>(nameof(Header));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public static readonly DependencyProperty OrientationProperty = Dp.R<LayoutGroup, Orientation>(nameof(Orientation));
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public static readonly DependencyProperty ViewProperty = Dp.R<LayoutGroup, LayoutGroupView>(nameof(View));
        public LayoutGroupView View { get => (LayoutGroupView)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
        public static readonly DependencyProperty ItemSpaceProperty = Dp.R<LayoutGroup, double>(nameof(ItemSpace), 4d);
        public double ItemSpace { get => (double)GetValue(ItemSpaceProperty); set => SetValue(ItemSpaceProperty, value); }
        public static readonly DependencyProperty PaddingProperty = Dp.R<LayoutGroup, Thickness>(nameof(Padding));
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public static readonly DependencyProperty IsCollapsedProperty = Dp.R<LayoutGroup, bool>(nameof(IsCollapsed));
        public bool IsCollapsed { get => (bool)GetValue(IsCollapsedProperty); set => SetValue(IsCollapsedProperty, value); }
    }

    public class LayoutControl : LayoutGroup
    {
        public static readonly DependencyProperty AllowCustomizationMenuProperty = Dp.R<LayoutControl, bool>(nameof(AllowCustomizationMenu), true);
        public bool AllowCustomizationMenu { get => (bool)GetValue(AllowCustomizationMenuProperty); set => SetValue(AllowCustomizationMenuProperty, value); }
        public static readonly DependencyProperty ScrollBarsProperty = Dp.R<LayoutControl, ScrollBars>(nameof(ScrollBars));
        public ScrollBars ScrollBars { get => (ScrollBars)GetValue(ScrollBarsProperty); set => SetValue(ScrollBarsProperty, value); }
        public static readonly DependencyProperty AllowVerticalSizingProperty = Dp.A<LayoutControl, bool>("AllowVerticalSizing");
        public static bool GetAllowVerticalSizing(DependencyObject d) => (bool)d.GetValue(AllowVerticalSizingProperty);
        public static void SetAllowVerticalSizing(DependencyObject d, bool value) => d.SetValue(AllowVerticalSizingProperty, value);
        public static readonly DependencyProperty AllowHorizontalSizingProperty = Dp.A<LayoutControl, bool>("AllowHorizontalSizing");
        public static bool GetAllowHorizontalSizing(DependencyObject d) => (bool)d.GetValue(AllowHorizontalSizingProperty);
        public static void SetAllowHorizontalSizing(DependencyObject d, bool value) => d.SetValue(AllowHorizontalSizingProperty, value);
    }

    [Flags]
    public enum ScrollBars { None = 0, Horizontal = 1, Vertical = 2, Auto = 3 }

    public class LayoutItem : ContentControl
    {
        public static readonly DependencyProperty LabelProperty = Dp.R<LayoutItem, object>(nameof(Label));
        public object Label { get => GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public static readonly DependencyProperty LabelPositionProperty = Dp.R<LayoutItem, LayoutItemLabelPosition>(nameof(LabelPosition));
        public LayoutItemLabelPosition LabelPosition { get => (LayoutItemLabelPosition)GetValue(LabelPositionProperty); set => SetValue(LabelPositionProperty, value); }
        public static readonly DependencyProperty LabelHorizontalAlignmentProperty = Dp.R<LayoutItem, HorizontalAlignment>(nameof(LabelHorizontalAlignment));
        public HorizontalAlignment LabelHorizontalAlignment { get => (HorizontalAlignment)GetValue(LabelHorizontalAlignmentProperty); set => SetValue(LabelHorizontalAlignmentProperty, value); }
        public static readonly DependencyProperty LabelVerticalAlignmentProperty = Dp.R<LayoutItem, VerticalAlignment>(nameof(LabelVerticalAlignment));
        public VerticalAlignment LabelVerticalAlignment { get => (VerticalAlignment)GetValue(LabelVerticalAlignmentProperty); set => SetValue(LabelVerticalAlignmentProperty, value); }
        public static readonly DependencyProperty LabelTemplateProperty = Dp.R<LayoutItem, DataTemplate>(nameof(LabelTemplate));
        public DataTemplate LabelTemplate { get => (DataTemplate)GetValue(LabelTemplateProperty); set => SetValue(LabelTemplateProperty, value); }
        public static readonly DependencyProperty ShowLabelProperty = Dp.R<LayoutItem, bool>(nameof(ShowLabel), true);
        public bool ShowLabel { get => (bool)GetValue(ShowLabelProperty); set => SetValue(ShowLabelProperty, value); }
        public static readonly DependencyProperty AddColonToLabelProperty = Dp.R<LayoutItem, bool>(nameof(AddColonToLabel));
        public bool AddColonToLabel { get => (bool)GetValue(AddColonToLabelProperty); set => SetValue(AddColonToLabelProperty, value); }
    }

    public class LayoutItemLabel : ContentControl { }

    public class GroupBox : HeaderedContentControl
    {
        public static readonly DependencyProperty TitleVisibilityProperty = Dp.R<GroupBox, Visibility>(nameof(TitleVisibility));
        public Visibility TitleVisibility { get => (Visibility)GetValue(TitleVisibilityProperty); set => SetValue(TitleVisibilityProperty, value); }
    }

    public class TileLayoutControl : Panel
    {
        public static readonly DependencyProperty OrientationProperty = Dp.R<TileLayoutControl, Orientation>(nameof(Orientation));
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
    }

    public class Tile : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = Dp.R<Tile, object>(nameof(Header));
        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public static readonly DependencyProperty SizeProperty = Dp.R<Tile, TileSize>(nameof(Size), TileSize.Large);
        public TileSize Size { get => (TileSize)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
        public static readonly DependencyProperty CommandProperty = Dp.R<Tile, ICommand>(nameof(Command));
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        /// <summary>
        /// Click is never raised and Command is never run in this stub, while a DevExpress tile
        /// raises Click and runs Command when it is clicked.
        /// </summary>
        public event EventHandler Click;
    }

    public class FlowLayoutControl : Panel
    {
        public static readonly DependencyProperty OrientationProperty = Dp.R<FlowLayoutControl, Orientation>(nameof(Orientation));
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        /// <summary>
        /// Setting ItemsSource creates no children here, unlike DevExpress, which generates an item
        /// for each element using ItemTemplate.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<FlowLayoutControl, IEnumerable>(nameof(ItemsSource));
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public static readonly DependencyProperty ItemTemplateProperty = Dp.R<FlowLayoutControl, DataTemplate>(nameof(ItemTemplate));
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public Size MaximizedElementOriginalSize { get; set; }
        public Size GetMaxSize() => new Size(MaxWidth, MaxHeight);
        /// <summary>
        /// ItemsSizeChanged is never raised in this stub.
        /// </summary>
        public event EventHandler<DevExpress.Xpf.Core.ValueChangedEventArgs<Size>> ItemsSizeChanged;
    }
}
