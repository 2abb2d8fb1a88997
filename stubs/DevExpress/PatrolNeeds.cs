// Stand-in for DevExpress WPF (not served by NuGet): only the types and members that
// ProgramaBackup's window (013_ProgramaBackup/src/backupUI.xaml(.cs)) and App name, without
// rendering or theming. Brought by the patrol branch; the full stand-in replaces what it also holds.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "DevExpress.Xpf.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        /// <summary>
        /// Applies the stored theme. The stand-in has no themes, so there is nothing to apply.
        /// </summary>
        public static void UpdateApplicationThemeName()
        {
        }
    }

    public static class DXMessageBox
    {
    }

    public class DXTabControl : TabControl
    {
    }

    public class DXTabItem : TabItem
    {
    }
}

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
    }

    public class BarStaticItem : BarItem
    {
        public object Content { get; set; }
    }

    /// <summary>
    /// Shows the bar item whose name is BarItemName.
    /// </summary>
    public class BarItemLink : FrameworkContentElement
    {
        public string BarItemName { get; set; }
    }

    public class BarManager : ContentControl
    {
        public Collection<BarItem> Items { get; } = new Collection<BarItem>();
    }
}

namespace DevExpress.Xpf.Ribbon
{
    public class RibbonStatusBarControl : Control
    {
        public Collection<object> LeftItems { get; } = new Collection<object>();
    }
}

namespace DevExpress.Xpf.LayoutControl
{
    public enum LayoutGroupView { Group, GroupBox, Tabs }

    public enum LayoutItemLabelPosition { Left, Top }

    public class LayoutGroup : StackPanel
    {
        public object Header { get; set; }
        public LayoutGroupView View { get; set; }
    }

    public class LayoutControl : LayoutGroup
    {
    }

    /// <summary>
    /// A labelled control: Label is the caption shown beside (or above) the content.
    /// </summary>
    public class LayoutItem : ContentControl
    {
        public object Label { get; set; }
        public LayoutItemLabelPosition LabelPosition { get; set; }
    }
}

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Numeric, DateTime }

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; }
        public object NewValue { get; }
    }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);

    /// <summary>
    /// An editor holding one value (EditValue); changing it raises EditValueChanged.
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

        /// <summary>
        /// The text shown for EditValue.
        /// </summary>
        public string DisplayText => EditValue?.ToString() ?? string.Empty;
    }

    public class TextEdit : BaseEdit
    {
        public string Text
        {
            get => DisplayText;
            set => EditValue = value;
        }

        public MaskType MaskType { get; set; }
        public string Mask { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
    }

    public class HyperlinkEdit : BaseEdit
    {
    }

    public class CheckEdit : BaseEdit
    {
        public CheckEdit()
        {
            EditValue = false;
        }

        public object Content { get; set; }

        public bool? IsChecked
        {
            get => EditValue as bool?;
            set => EditValue = value;
        }
    }

    public class ComboBoxEditItem : ContentControl
    {
    }

    public class ComboBoxEdit : BaseEdit
    {
        private int selectedIndex = -1;

        public bool IsTextEditable { get; set; }

        public List<object> Items { get; } = new List<object>();

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                EditValue = SelectedItem;
                SelectedIndexChanged?.Invoke(this, new RoutedEventArgs());
            }
        }

        public object SelectedItem => selectedIndex >= 0 && selectedIndex < Items.Count ? Items[selectedIndex] : null;

        public event RoutedEventHandler SelectedIndexChanged;
    }

    public class ProgressBarStyleSettings
    {
    }

    public class ProgressBarMarqueeStyleSettings : ProgressBarStyleSettings
    {
    }

    public class ProgressBarEdit : BaseEdit
    {
        public ProgressBarStyleSettings StyleSettings { get; set; }
    }
}
