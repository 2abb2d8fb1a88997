// Stand-in for DevExpress (DevExpress.Xpf.Core): the window classes, splash screen and message box,
// without DevExpress theming or rendering.
using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
        public enum ButtonParts { PART_CloseButton, PART_Minimize, PART_Restore, PART_Maximize }
    }

    [Flags]
    public enum ControlBoxButtons { None = 0, Close = 1, Minimize = 2, MinimizeMaximize = 6, Maximize = 4, Default = 7 }

    public enum SplashScreenClosingMode { Default, OnParentClosed, ManualOnly, None }

    public static class CompatibilitySettings
    {
        public static bool AllowThemePreload { get; set; }
    }

    public class ThemedWindow : Window
    {
        public static readonly DependencyProperty ControlBoxButtonSetProperty = Dp.R<ThemedWindow, ControlBoxButtons>(nameof(ControlBoxButtonSet), ControlBoxButtons.Default);
        public ControlBoxButtons ControlBoxButtonSet { get => (ControlBoxButtons)GetValue(ControlBoxButtonSetProperty); set => SetValue(ControlBoxButtonSetProperty, value); }
        public static readonly DependencyProperty ShowIconProperty = Dp.R<ThemedWindow, bool>(nameof(ShowIcon), true);
        public bool ShowIcon { get => (bool)GetValue(ShowIconProperty); set => SetValue(ShowIconProperty, value); }
    }

    public static class DXSplashScreen
    {
        public static bool IsActive { get; private set; }
        public static object State { get; private set; }
        /// <summary>
        /// No splash window appears in this stub: each Show only sets IsActive, and Close only
        /// clears it. DevExpress opens and closes a splash screen.
        /// </summary>
        public static void Show<T>() => IsActive = true;
        public static void Show<T>(WindowStartupLocation startupLocation, SplashScreenOwner owner = null, SplashScreenClosingMode closingMode = SplashScreenClosingMode.Default) => IsActive = true;
        public static void Show(Type splashScreenType, WindowStartupLocation startupLocation = WindowStartupLocation.CenterScreen) => IsActive = true;
        public static void SetState(object state) => State = state;
        public static void Close() => IsActive = false;
        public static void Show(Func<object, Window> windowCreator, Func<object, object> splashScreenCreator, object[] windowCreatorParameter, object[] splashScreenCreatorParameter) => IsActive = true;
    }

    public class SplashScreenOwner
    {
        public SplashScreenOwner(DependencyObject owner) { Owner = owner; }
        public DependencyObject Owner { get; }
    }

    public static class DXMessageBox
    {
        /// <summary>
        /// No box is shown: each overload returns None, or defaultResult where one is given,
        /// instead of the button the user picks in DevExpress.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText) => MessageBoxResult.None;
        public static MessageBoxResult Show(string messageBoxText, string caption) => MessageBoxResult.None;
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button) => MessageBoxResult.None;
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => MessageBoxResult.None;
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) => defaultResult;
        public static MessageBoxResult Show(Window owner, string messageBoxText) => MessageBoxResult.None;
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption) => MessageBoxResult.None;
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button) => MessageBoxResult.None;
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon) => MessageBoxResult.None;
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult) => defaultResult;
    }
}
