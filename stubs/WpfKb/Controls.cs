// Stand-in for WpfKb (WpfKb.Controls): the on-screen keyboard panels and keys, as plain WPF
// panels and buttons without the original's look.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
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
    /// One key on the screen: a button at GridRow/GridColumn that presses its logical Key.
    /// </summary>
    public class OnScreenKey : ButtonBase
    {
        public int GridRow { get; set; }
        public int GridColumn { get; set; }
        public GridLength GridWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        private ILogicalKey key;
        public ILogicalKey Key
        {
            get => key;
            set
            {
                key = value;
                Content = value?.DisplayName;
            }
        }

        public event OnScreenKeyEventHandler OnScreenKeyPress;

        protected override void OnClick()
        {
            base.OnClick();
            Key?.Press();
            OnScreenKeyPress?.Invoke(this, new OnScreenKeyEventArgs(this));
            Content = Key?.DisplayName;
        }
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
                Children.Clear();
                foreach (var k in keys)
                {
                    SetRow(k, k.GridRow);
                    SetColumn(k, k.GridColumn);
                    Children.Add(k);
                }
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
