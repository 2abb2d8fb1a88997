// Stand-in for DevExpress (DevExpress.Xpf.Editors.Settings): the in-place editor settings that grid
// columns and bar items hold. Values only.
using System;
using System.Windows;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>
    /// PopupBaseEditSettings adds nothing here, so popup sizing and popup behaviour cannot be set.
    /// In DevExpress this class carries popup options such as the popup width and height.
    /// </summary>
    public enum EditSettingsHorizontalAlignment { Default, Left, Right, Center, Stretch }

    public class BaseEditSettings : FrameworkContentElement
    {
        public static readonly DependencyProperty IsReadOnlyProperty = Dp.R<BaseEditSettings, bool>(nameof(IsReadOnly));
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public static readonly DependencyProperty DisplayFormatProperty = Dp.R<BaseEditSettings, string>(nameof(DisplayFormat));
        public string DisplayFormat { get => (string)GetValue(DisplayFormatProperty); set => SetValue(DisplayFormatProperty, value); }
        public static readonly DependencyProperty HorizontalContentAlignmentProperty = Dp.R<BaseEditSettings, EditSettingsHorizontalAlignment>(nameof(HorizontalContentAlignment));
        public EditSettingsHorizontalAlignment HorizontalContentAlignment { get => (EditSettingsHorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); set => SetValue(HorizontalContentAlignmentProperty, value); }
        public static readonly DependencyProperty AllowNullInputProperty = Dp.R<BaseEditSettings, bool>(nameof(AllowNullInput));
        public bool AllowNullInput { get => (bool)GetValue(AllowNullInputProperty); set => SetValue(AllowNullInputProperty, value); }
    }

    public class TextEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty MaskProperty = Dp.R<TextEditSettings, string>(nameof(Mask));
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public static readonly DependencyProperty MaskTypeProperty = Dp.R<TextEditSettings, MaskType>(nameof(MaskType));
        public MaskType MaskType { get => (MaskType)GetValue(MaskTypeProperty); set => SetValue(MaskTypeProperty, value); }
        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty = Dp.R<TextEditSettings, bool>(nameof(MaskUseAsDisplayFormat));
        public bool MaskUseAsDisplayFormat { get => (bool)GetValue(MaskUseAsDisplayFormatProperty); set => SetValue(MaskUseAsDisplayFormatProperty, value); }
        public static readonly DependencyProperty MaxLengthProperty = Dp.R<TextEditSettings, int>(nameof(MaxLength));
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public static readonly DependencyProperty TextWrappingProperty = Dp.R<TextEditSettings, TextWrapping>(nameof(TextWrapping), TextWrapping.NoWrap);
        public TextWrapping TextWrapping { get => (TextWrapping)GetValue(TextWrappingProperty); set => SetValue(TextWrappingProperty, value); }
    }

    public class ButtonEditSettings : TextEditSettings
    {
        public ButtonInfoCollection Buttons { get; } = new ButtonInfoCollection();
        public static readonly DependencyProperty IsTextEditableProperty = Dp.R<ButtonEditSettings, bool?>(nameof(IsTextEditable));
        public bool? IsTextEditable { get => (bool?)GetValue(IsTextEditableProperty); set => SetValue(IsTextEditableProperty, value); }
        public static readonly DependencyProperty AllowDefaultButtonProperty = Dp.R<ButtonEditSettings, bool?>(nameof(AllowDefaultButton));
        public bool? AllowDefaultButton { get => (bool?)GetValue(AllowDefaultButtonProperty); set => SetValue(AllowDefaultButtonProperty, value); }
    }

    public class PopupBaseEditSettings : ButtonEditSettings { }

    public class LookUpEditSettingsBase : PopupBaseEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty = Dp.R<LookUpEditSettingsBase, object>(nameof(ItemsSource));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public static readonly DependencyProperty DisplayMemberProperty = Dp.R<LookUpEditSettingsBase, string>(nameof(DisplayMember));
        public string DisplayMember { get => (string)GetValue(DisplayMemberProperty); set => SetValue(DisplayMemberProperty, value); }
        public static readonly DependencyProperty ValueMemberProperty = Dp.R<LookUpEditSettingsBase, string>(nameof(ValueMember));
        public string ValueMember { get => (string)GetValue(ValueMemberProperty); set => SetValue(ValueMemberProperty, value); }
        public static readonly DependencyProperty StyleSettingsProperty = Dp.R<LookUpEditSettingsBase, BaseEditStyleSettings>(nameof(StyleSettings));
        public BaseEditStyleSettings StyleSettings { get => (BaseEditStyleSettings)GetValue(StyleSettingsProperty); set => SetValue(StyleSettingsProperty, value); }
        public static readonly DependencyProperty SeparatorStringProperty = Dp.R<LookUpEditSettingsBase, string>(nameof(SeparatorString));
        public string SeparatorString { get => (string)GetValue(SeparatorStringProperty); set => SetValue(SeparatorStringProperty, value); }
    }

    public class ComboBoxEditSettings : LookUpEditSettingsBase
    {
        public ListItemCollection Items { get; } = new ListItemCollection();
    }

    /// <summary>
    /// DateEditSettings has an empty body here, so no date range or date mask can be set on it. In
    /// DevExpress the date settings carry options such as a minimum and a maximum value.
    /// </summary>
    public class DateEditSettings : PopupBaseEditSettings { }

    /// <summary>
    /// This stub has only the float flag and the two bounds. In DevExpress the spin settings also
    /// carry options such as the step that each spin moves the value.
    /// </summary>
    public class SpinEditSettings : ButtonEditSettings
    {
        public static readonly DependencyProperty IsFloatValueProperty = Dp.R<SpinEditSettings, bool>(nameof(IsFloatValue), true);
        public bool IsFloatValue { get => (bool)GetValue(IsFloatValueProperty); set => SetValue(IsFloatValueProperty, value); }
        public static readonly DependencyProperty MinValueProperty = Dp.R<SpinEditSettings, decimal?>(nameof(MinValue));
        public decimal? MinValue { get => (decimal?)GetValue(MinValueProperty); set => SetValue(MinValueProperty, value); }
        public static readonly DependencyProperty MaxValueProperty = Dp.R<SpinEditSettings, decimal?>(nameof(MaxValue));
        public decimal? MaxValue { get => (decimal?)GetValue(MaxValueProperty); set => SetValue(MaxValueProperty, value); }
    }

    public class CalcEditSettings : PopupBaseEditSettings { }

    public class CheckEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty IsThreeStateProperty = Dp.R<CheckEditSettings, bool>(nameof(IsThreeState));
        public bool IsThreeState { get => (bool)GetValue(IsThreeStateProperty); set => SetValue(IsThreeStateProperty, value); }
    }

    public class ImageEditSettings : BaseEditSettings
    {
        public static readonly DependencyProperty ShowMenuProperty = Dp.R<ImageEditSettings, bool>(nameof(ShowMenu), true);
        public bool ShowMenu { get => (bool)GetValue(ShowMenuProperty); set => SetValue(ShowMenuProperty, value); }
        public static readonly DependencyProperty StretchProperty = Dp.R<ImageEditSettings, System.Windows.Media.Stretch>(nameof(Stretch), System.Windows.Media.Stretch.Uniform);
        public System.Windows.Media.Stretch Stretch { get => (System.Windows.Media.Stretch)GetValue(StretchProperty); set => SetValue(StretchProperty, value); }
    }
}
