// Stand-in for DevExpress (DevExpress.Xpf.Editors): the editor base classes, their event args and
// enums. Properties hold what is set; no editing behaviour.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// Imitates the DevExpress editor base classes, their event arguments and enums as WPF controls
    /// whose dependency properties only store what is set. No editing, masking, validation or event
    /// raising happens here, and properties that DevExpress keeps in step, such as EditValue, Text
    /// and EditText, are independent of each other.
    /// </summary>
    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, DateOnly, TimeOnly, TimeSpan }
    public enum EditMode { Standalone, InplaceActive, InplaceInactive }
    public enum LabelPosition { Left, Top }
    public enum InvalidValueBehavior { AllowLeaveEditor, WaitForValidValue }
    public enum GlyphKind { None, User, Custom, DropDown, Regular, Search, Plus, Minus, Edit, Apply, Cancel, Refresh, Download, Add, Undo, Redo, Up, Down, Left, Right, Forward, Backward, First, Last, NextPage, PrevPage, Clear }
    public enum ButtonKind { Simple, Repeat, Toggle }
    public enum NullValueButtonPlacement { None, EditBox, Popup }
    public enum ShowPasswordButtonVisibility { Auto, Always, FormView, Never }
    public enum PopupCloseMode { Normal, Cancel, Close }

    public delegate void EditValueChangedEventHandler(object sender, EditValueChangedEventArgs e);
    public delegate void EditValueChangingEventHandler(object sender, EditValueChangingEventArgs e);
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
    public delegate void ClosePopupEventHandler(object sender, ClosePopupEventArgs e);
    public delegate void SpinEventHandler(object sender, SpinEventArgs e);

    public class EditValueChangedEventArgs : RoutedEventArgs
    {
        public EditValueChangedEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }

    public class EditValueChangingEventArgs : EditValueChangedEventArgs
    {
        public EditValueChangingEventArgs(object oldValue, object newValue) : base(oldValue, newValue) { }
        public bool IsCancel { get; set; }
    }

    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value) { Value = value; IsValid = true; }
        public object Value { get; }
        public bool IsValid { get; set; }
        public object ErrorContent { get; set; }
        public void SetError(object errorContent) { IsValid = false; ErrorContent = errorContent; }
    }

    public class ClosePopupEventArgs : RoutedEventArgs
    {
        public ClosePopupEventArgs(PopupCloseMode closeMode, object editValue) { CloseMode = closeMode; EditValue = editValue; }
        public PopupCloseMode CloseMode { get; }
        public object EditValue { get; set; }
    }

    public class SpinEventArgs : RoutedEventArgs
    {
        public SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
        public bool IsSpinUp { get; }
    }

    public class BaseEdit : Control
    {
        public static readonly DependencyProperty EditValueProperty = Dp.R<BaseEdit, object>(nameof(EditValue));
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public static readonly DependencyProperty IsReadOnlyProperty = Dp.R<BaseEdit, bool>(nameof(IsReadOnly));
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public static readonly DependencyProperty DisplayFormatStringProperty = Dp.R<BaseEdit, string>(nameof(DisplayFormatString));
        public string DisplayFormatString { get => (string)GetValue(DisplayFormatStringProperty); set => SetValue(DisplayFormatStringProperty, value); }
        public static readonly DependencyProperty ShowBorderProperty = Dp.R<BaseEdit, bool>(nameof(ShowBorder), true);
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
        public static readonly DependencyProperty AllowNullInputProperty = Dp.R<BaseEdit, bool>(nameof(AllowNullInput));
        public bool AllowNullInput { get => (bool)GetValue(AllowNullInputProperty); set => SetValue(AllowNullInputProperty, value); }
        public static readonly DependencyProperty NullTextProperty = Dp.R<BaseEdit, string>(nameof(NullText));
        public string NullText { get => (string)GetValue(NullTextProperty); set => SetValue(NullTextProperty, value); }
        public static readonly DependencyProperty ShowNullTextProperty = Dp.R<BaseEdit, bool>(nameof(ShowNullText));
        public bool ShowNullText { get => (bool)GetValue(ShowNullTextProperty); set => SetValue(ShowNullTextProperty, value); }
        public static readonly DependencyProperty LabelProperty = Dp.R<BaseEdit, object>(nameof(Label));
        public object Label { get => GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
        public static readonly DependencyProperty LabelPositionProperty = Dp.R<BaseEdit, LabelPosition>(nameof(LabelPosition));
        public LabelPosition LabelPosition { get => (LabelPosition)GetValue(LabelPositionProperty); set => SetValue(LabelPositionProperty, value); }
        public static readonly DependencyProperty EditModeProperty = Dp.R<BaseEdit, EditMode>(nameof(EditMode));
        public EditMode EditMode { get => (EditMode)GetValue(EditModeProperty); set => SetValue(EditModeProperty, value); }
        public static readonly DependencyProperty InvalidValueBehaviorProperty = Dp.R<BaseEdit, InvalidValueBehavior>(nameof(InvalidValueBehavior));
        public InvalidValueBehavior InvalidValueBehavior { get => (InvalidValueBehavior)GetValue(InvalidValueBehaviorProperty); set => SetValue(InvalidValueBehaviorProperty, value); }
        public static readonly DependencyProperty ValidationErrorProperty = Dp.R<BaseEdit, object>(nameof(ValidationError));
        public object ValidationError { get => GetValue(ValidationErrorProperty); set => SetValue(ValidationErrorProperty, value); }
        public bool HasValidationError => ValidationError != null;
        public static readonly DependencyProperty DisplayTextProperty = Dp.R<BaseEdit, string>(nameof(DisplayText));
        public string DisplayText { get => (string)GetValue(DisplayTextProperty); set => SetValue(DisplayTextProperty, value); }
        public static readonly DependencyProperty NullValueProperty = Dp.R<BaseEdit, object>(nameof(NullValue));
        public object NullValue { get => GetValue(NullValueProperty); set => SetValue(NullValueProperty, value); }
        public static readonly DependencyProperty EditValueTypeProperty = Dp.R<BaseEdit, Type>(nameof(EditValueType));
        public Type EditValueType { get => (Type)GetValue(EditValueTypeProperty); set => SetValue(EditValueTypeProperty, value); }
        public static readonly DependencyProperty OwnerEditProperty = Dp.A<BaseEdit, BaseEdit>("OwnerEdit");
        public static BaseEdit GetOwnerEdit(DependencyObject d) => (BaseEdit)d.GetValue(OwnerEditProperty);
        public static void SetOwnerEdit(DependencyObject d, BaseEdit value) => d.SetValue(OwnerEditProperty, value);
        /// <summary>
        /// This event is never raised in this stub, even when EditValue changes, unlike DevExpress,
        /// which raises it after each change of the edit value.
        /// </summary>
        public event EditValueChangedEventHandler EditValueChanged;
        public event EditValueChangingEventHandler EditValueChanging;
        public event ValidationEventHandler Validate;
        /// <summary>
        /// Always returns true without raising Validate or setting ValidationError in this stub,
        /// unlike DevExpress, where it runs validation and reports whether the value is valid.
        /// </summary>
        public bool DoValidate() => true;
        public void ClearError() => ValidationError = null;
    }

    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = Dp.R<TextEditBase, string>(nameof(Text));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public static readonly DependencyProperty MaxLengthProperty = Dp.R<TextEditBase, int>(nameof(MaxLength));
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public static readonly DependencyProperty CharacterCasingProperty = Dp.R<TextEditBase, CharacterCasing>(nameof(CharacterCasing));
        public CharacterCasing CharacterCasing { get => (CharacterCasing)GetValue(CharacterCasingProperty); set => SetValue(CharacterCasingProperty, value); }
        public static readonly DependencyProperty TextWrappingProperty = Dp.R<TextEditBase, TextWrapping>(nameof(TextWrapping), TextWrapping.NoWrap);
        public TextWrapping TextWrapping { get => (TextWrapping)GetValue(TextWrappingProperty); set => SetValue(TextWrappingProperty, value); }
        public static readonly DependencyProperty AcceptsReturnProperty = Dp.R<TextEditBase, bool>(nameof(AcceptsReturn));
        public bool AcceptsReturn { get => (bool)GetValue(AcceptsReturnProperty); set => SetValue(AcceptsReturnProperty, value); }
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = Dp.R<TextEditBase, ScrollBarVisibility>(nameof(VerticalScrollBarVisibility));
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = Dp.R<TextEditBase, ScrollBarVisibility>(nameof(HorizontalScrollBarVisibility));
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        /// <summary>
        /// These selection and caret properties are plain stored values in this stub, not tied to
        /// Text or to each other, so SelectedText does not follow SelectionStart and
        /// SelectionLength as it does in DevExpress.
        /// </summary>
        public string EditText { get; set; }
        public int SelectionStart { get; set; }
        public int SelectionLength { get; set; }
        public string SelectedText { get; set; }
        public int CaretIndex { get; set; }
        /// <summary>
        /// Does nothing in this stub, unlike DevExpress, where it selects the whole text and
        /// updates the selection properties.
        /// </summary>
        public void SelectAll() { }
        public void Select(int start, int length) { SelectionStart = start; SelectionLength = length; }
        public void Clear() { Text = string.Empty; EditValue = null; }
    }

    public class TextEdit : TextEditBase
    {
        public static readonly DependencyProperty MaskProperty = Dp.R<TextEdit, string>(nameof(Mask));
        public string Mask { get => (string)GetValue(MaskProperty); set => SetValue(MaskProperty, value); }
        public static readonly DependencyProperty MaskTypeProperty = Dp.R<TextEdit, MaskType>(nameof(MaskType));
        public MaskType MaskType { get => (MaskType)GetValue(MaskTypeProperty); set => SetValue(MaskTypeProperty, value); }
        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty = Dp.R<TextEdit, bool>(nameof(MaskUseAsDisplayFormat));
        public bool MaskUseAsDisplayFormat { get => (bool)GetValue(MaskUseAsDisplayFormatProperty); set => SetValue(MaskUseAsDisplayFormatProperty, value); }
        public static readonly DependencyProperty MaskPlaceHolderProperty = Dp.R<TextEdit, char>(nameof(MaskPlaceHolder), '_');
        public char MaskPlaceHolder { get => (char)GetValue(MaskPlaceHolderProperty); set => SetValue(MaskPlaceHolderProperty, value); }
        public static readonly DependencyProperty ValidateOnTextInputProperty = Dp.R<TextEdit, bool>(nameof(ValidateOnTextInput), true);
        public bool ValidateOnTextInput { get => (bool)GetValue(ValidateOnTextInputProperty); set => SetValue(ValidateOnTextInputProperty, value); }
    }

    public class PasswordBoxEdit : TextEdit
    {
        public static readonly DependencyProperty PasswordProperty = Dp.R<PasswordBoxEdit, string>(nameof(Password));
        public string Password { get => (string)GetValue(PasswordProperty); set => SetValue(PasswordProperty, value); }
        public static readonly DependencyProperty ShowPasswordButtonVisibilityProperty = Dp.R<PasswordBoxEdit, ShowPasswordButtonVisibility>(nameof(ShowPasswordButtonVisibility));
        public ShowPasswordButtonVisibility ShowPasswordButtonVisibility { get => (ShowPasswordButtonVisibility)GetValue(ShowPasswordButtonVisibilityProperty); set => SetValue(ShowPasswordButtonVisibilityProperty, value); }
    }

    public class ButtonInfoCollection : System.Collections.ObjectModel.ObservableCollection<ButtonInfoBase> { }

    [ContentProperty(nameof(Buttons))]
    public class ButtonEdit : TextEdit
    {
        public ButtonInfoCollection Buttons { get; } = new ButtonInfoCollection();
        public static readonly DependencyProperty AllowDefaultButtonProperty = Dp.R<ButtonEdit, bool>(nameof(AllowDefaultButton), true);
        public bool AllowDefaultButton { get => (bool)GetValue(AllowDefaultButtonProperty); set => SetValue(AllowDefaultButtonProperty, value); }
        public static readonly DependencyProperty ShowDefaultButtonProperty = Dp.R<ButtonEdit, bool>(nameof(ShowDefaultButton), true);
        public bool ShowDefaultButton { get => (bool)GetValue(ShowDefaultButtonProperty); set => SetValue(ShowDefaultButtonProperty, value); }
        public static readonly DependencyProperty ShowTextProperty = Dp.R<ButtonEdit, bool>(nameof(ShowText), true);
        public bool ShowText { get => (bool)GetValue(ShowTextProperty); set => SetValue(ShowTextProperty, value); }
        public static readonly DependencyProperty IsTextEditableProperty = Dp.R<ButtonEdit, bool>(nameof(IsTextEditable), true);
        public bool IsTextEditable { get => (bool)GetValue(IsTextEditableProperty); set => SetValue(IsTextEditableProperty, value); }
        public static readonly DependencyProperty NullValueButtonPlacementProperty = Dp.R<ButtonEdit, NullValueButtonPlacement?>(nameof(NullValueButtonPlacement));
        public NullValueButtonPlacement? NullValueButtonPlacement { get => (NullValueButtonPlacement?)GetValue(NullValueButtonPlacementProperty); set => SetValue(NullValueButtonPlacementProperty, value); }
        public event RoutedEventHandler DefaultButtonClick;
        public event SpinEventHandler Spin;
    }

    public class ButtonInfoBase : FrameworkContentElement
    {
        public static readonly DependencyProperty VisibilityProperty = Dp.R<ButtonInfoBase, Visibility>(nameof(Visibility));
        public Visibility Visibility { get => (Visibility)GetValue(VisibilityProperty); set => SetValue(VisibilityProperty, value); }
        public static readonly DependencyProperty IsLeftProperty = Dp.R<ButtonInfoBase, bool>(nameof(IsLeft));
        public bool IsLeft { get => (bool)GetValue(IsLeftProperty); set => SetValue(IsLeftProperty, value); }
        public static readonly DependencyProperty IsDefaultButtonProperty = Dp.R<ButtonInfoBase, bool>(nameof(IsDefaultButton));
        public bool IsDefaultButton { get => (bool)GetValue(IsDefaultButtonProperty); set => SetValue(IsDefaultButtonProperty, value); }
    }

    [ContentProperty(nameof(Content))]
    public class ButtonInfo : ButtonInfoBase
    {
        public static readonly DependencyProperty ContentProperty = Dp.R<ButtonInfo, object>(nameof(Content));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public static readonly DependencyProperty GlyphKindProperty = Dp.R<ButtonInfo, GlyphKind>(nameof(GlyphKind));
        public GlyphKind GlyphKind { get => (GlyphKind)GetValue(GlyphKindProperty); set => SetValue(GlyphKindProperty, value); }
        public static readonly DependencyProperty ButtonKindProperty = Dp.R<ButtonInfo, ButtonKind>(nameof(ButtonKind));
        public ButtonKind ButtonKind { get => (ButtonKind)GetValue(ButtonKindProperty); set => SetValue(ButtonKindProperty, value); }
        public static readonly DependencyProperty CommandProperty = Dp.R<ButtonInfo, System.Windows.Input.ICommand>(nameof(Command));
        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public static readonly DependencyProperty IsCheckedProperty = Dp.R<ButtonInfo, bool?>(nameof(IsChecked));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public event RoutedEventHandler Click;
    }

    public class SpinButton : System.Windows.Controls.Primitives.RepeatButton { }
}
