// Stand-in for WpfKb (WpfKb.Controls): the on-screen keyboard panels and keys, as plain WPF
// panels and buttons without the original's look.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using WpfKb.LogicalKeys;

namespace WpfKb.Controls
{
    public delegate void OnScreenKeyEventHandler(DependencyObject sender, OnScreenKeyEventArgs e);

    public class OnScreenKeyEventArgs : RoutedEventArgs
    {
        public OnScreenKey OnScreenKey { get; }

        public OnScreenKeyEventArgs(OnScreenKey onScreenKey)
        {
            OnScreenKey = onScreenKey;
        }
    }

    /// <summary>
    /// One key on the screen at GridRow/GridColumn that presses its logical Key. It holds values
    /// only (no button is drawn), so it needs no more of WPF than WindowsBase.
    /// </summary>
    public class OnScreenKey : DependencyObject
    {
        public static readonly DependencyProperty GridWidthProperty = DependencyProperty.Register(
            nameof(GridWidth), typeof(GridLength), typeof(OnScreenKey), new PropertyMetadata(new GridLength(1, GridUnitType.Star)));

        public int GridRow { get; set; }
        public int GridColumn { get; set; }

        public GridLength GridWidth
        {
            get => (GridLength)GetValue(GridWidthProperty);
            set => SetValue(GridWidthProperty, value);
        }

        public ILogicalKey Key { get; set; }

        public event OnScreenKeyEventHandler OnScreenKeyPress;
    }

    /// <summary>
    /// A block of keys laid out in rows and columns.
    /// </summary>
    public class OnScreenKeyboardSection : Grid
    {
        private ObservableCollection<OnScreenKey> keys = new ObservableCollection<OnScreenKey>();
        public ObservableCollection<OnScreenKey> Keys
        {
            get => keys;
            set
            {
                keys = value;
            }
        }
    }

    /// <summary>
    /// The full keyboard: sections are added to Children.
    /// </summary>
    public class OnScreenKeyboard : Grid
    {
    }

    /// <summary>
    /// A keyboard whose keys all have the same size (the numeric pads).
    /// </summary>
    public class UniformOnScreenKeyboard : OnScreenKeyboardSection
    {
    }
}
