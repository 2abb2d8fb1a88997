/*
 * Starts the WPF application and holds shared UI helpers. Startup handles arguments, keeps the app
 * alive with explicit shutdown, records a JIT startup profile, applies a default theme and may
 * launch the external updater. It then logs in automatically or through a dialog, and only after a
 * successful login shows the main window and applies the user's theme. Static helpers check the
 * current session, read per-user colors with fixed fallbacks, parse masked text-box values, show
 * splash screens, wrap controls in themed windows and search the visual tree. The remaining
 * classes customize DevExpress bar items, ribbon page layout, grid new-row text, image bindings
 * and a button model that raises change notifications.
 */
extern alias UpdateServiceCopies;
using BLL;
using DAL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using UpdateService = UpdateServiceCopies::UpdateService;
using static Entity.Keys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Util.Exceptions;
using Util.Extensions;

// MibeVio.exe's file version, major.minor.database.build: the programs read the database version it
// expects from its build part (UpdateServiceBLL.checkCurrentVersionIsUpdated, VersionMibeVio.versionDb).
[assembly: AssemblyFileVersion(Util.VersionManager.MibeVioVersionDb)]


namespace MibeVio
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Filled with the grid and layout control types in updateTheme.
        /// </summary>
        static Type[] types;
        /// <summary>
        /// The order matters here. Arguments are handled first, and the theme and culture are set
        /// before any window exists. A pending update is then checked before login, and login runs
        /// last.
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Handle other startup tasks.
            CommonBLL.handleArguments(e.Args);

            // Change the application shutdown mode:
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            // Initialize Profile Optimization
            ProfileOptimization.SetProfileRoot(AppDomain.CurrentDomain.BaseDirectory);
            // Records which methods are JIT-compiled during startup into this file in the program
            // folder, so later launches can compile them in the background.
            ProfileOptimization.StartProfile("StartupMibevio.Profile");

            // Allows ThemeManager.PreloadThemeResourceAsync in updateTheme to load theme resources
            // ahead of use.
            CompatibilitySettings.AllowThemePreload = true;

            // The theme shown during login, until updateTheme replaces it with the user's own
            // theme.
            ApplicationThemeHelper.ApplicationThemeName = "VS2019Light";
            ApplicationThemeHelper.UpdateApplicationThemeName();

            // Threads started later then format numbers and dates with the same culture as the UI
            // thread.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture;
            // If updater files are ready, Patrol.exe is started. When it is absent, the exception
            // thrown propagates out of this handler.
            checkReadyUpdateToInstall();

            startLogin();
        }

        private void startLogin()
        {
            // Automatic login is tried only when it is valid. Any failure there falls back to the
            // manual dialog with a message.
            if (ArqIDBLL.isValidLoginAutomatico())
                callLoginAutomatico();
            else
                callLoginManual();
        }

        /// <summary>
        /// Shows the typed-credentials dialog with an optional message. Success starts the app, and
        /// a cancelled or failed dialog ends the process.
        /// </summary>
        private void callLoginManual(string message = "")
        {
            using (LoginUI loginUI = new LoginUI(TIPO.DIGITACAO, message))
            {
                if (loginUI.ShowDialog() == true)
                    startApp();
                else
                {
                    // Skips Environment.Exit when the runtime is already shutting down.
                    if (!Environment.HasShutdownStarted)
                        Environment.Exit(0);
                }
            }
        }

        /// <summary>
        /// When the version check fails, the process exits without offering a manual login. Errors
        /// from the automatic login reopen the manual dialog. An ExceptionFP keeps its own message
        /// with " (Login automático)" added, and any other error gets a generic text.
        /// </summary>
        private void callLoginAutomatico()
        {
            try
            {
                if (LoginUI.checkVersion())
                {
                    FuncionarioBLL.startLoginAutomaticoByMibevio();

                    // The splash is shown only after the login succeeds, so it covers construction
                    // of the main window.
                    DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);

                    this.startApp();
                }
                else
                    Environment.Exit(0);
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                // The splash is hidden first so that it does not stay over the login dialog.
                CommonVr.hideSplashScreen();
                this.callLoginManual(ex.getExceptionMessage() + " (Login automático)");
            }
            catch
            {
                CommonVr.hideSplashScreen();
                this.callLoginManual("Erro na validação dos dados para login automático");
            }
        }

        /// <summary>
        /// From now on, closing the last window ends the application.
        /// </summary>
        private void startApp()
        {
            this.ShutdownMode = ShutdownMode.OnLastWindowClose;

            Principal mainWindow = new Principal();
            // Queued rather than called directly, so the user's theme is applied after
            // mainWindow.Show has returned.
            this.Dispatcher.BeginInvoke(new Action(this.updateTheme));

            mainWindow.Show();
        }

        /// <summary>
        /// Applies the logged-in user's theme and then preloads its resources asynchronously.
        /// Login.get.User must already be set, which startApp ensures.
        /// </summary>
        private async void updateTheme()
        {
            types = new Type[] { typeof(GridControl), typeof(LayoutControl) };

            ApplicationThemeHelper.ApplicationThemeName = Login.get.User.getTheme();
            ApplicationThemeHelper.UpdateApplicationThemeName();

            await ThemeManager.PreloadThemeResourceAsync(Login.get.User.getTheme(), default(CancellationToken), false);
        }

        /// <summary>
        /// Called at startup before login, so a downloaded update can be installed before the
        /// session starts.
        /// </summary>
        public static void checkReadyUpdateToInstall()
        {
            try
            {
                if (UpdateService.BLL.UpdateServiceBLL.hasUpdaterFilesReadyToInstall())
                    App.callAutoUpdate();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Skipped in debug mode. Otherwise, when the running version is not the expected one, the
        /// updater is started.
        /// </summary>
        public static void checkForAutoUpdate()
        {
            if (!Login.get.DebugMode)
                if (!UpdateService.BLL.UpdateServiceBLL.checkCurrentVersionIsUpdated())
                    App.callAutoUpdate();
        }

        /// <summary>
        /// Starts the updater from the program folder without waiting for it. This process keeps
        /// running.
        /// </summary>
        private static void callAutoUpdate()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory + "Patrol.exe";

            if (File.Exists(path))
            {
                Process currentProcess = new Process();
                currentProcess.StartInfo = new ProcessStartInfo(path);
                currentProcess.Start();
            }
            else
                throw new Exception("Não foi possível localizar o Patrol. Entre em contato com o suporte");
        }

        /// <summary>
        /// A synchronous Invoke of an empty delegate at Background priority returns only after the
        /// queued work of higher priority, such as input and rendering, has run.
        /// </summary>
        public static void DoEvents()
        {
            Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, new Action(delegate { }));
        }

        public static void valCurrentUserActive(TIPO_SERIAL tipoSerial = TIPO_SERIAL.TODOS)
        {
            try
            {
                checkForAutoUpdate();

                Usuarios_AtivosBLL.valCurrentLogin(TIPO.BOTH);

                // The cutoff is now minus three days. At 10:00 on the 9th, a login made before
                // 10:00 on the 6th is rejected.
                if (Login.get.DataLogin < DateTime.Now.AddDays(-3))
                    throw new ExceptionFP("Acesso inválido! Entre novamente!!!\nData de login: " + Login.get.DataLogin);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                if (!Environment.HasShutdownStarted)
                    Application.Current.Shutdown();
            }

            if (tipoSerial.Equals(TIPO_SERIAL.TODOS) && Login.get.TipoSerial.Equals(TIPO_SERIAL.GALNOVIA))
                throw new ExceptionFP("Essa funcionalidade não está disponível para o seu módulo. Entre em contato com o setor comercial");
        }

        /// <summary>
        /// Like the overload above, but it validates the login for the given TIPO and does not run
        /// the update check.
        /// </summary>
        public static void valCurrentUserActive(TIPO tipo, TIPO_SERIAL tipoSerial = TIPO_SERIAL.TODOS)
        {
            try
            {
                Usuarios_AtivosBLL.valCurrentLogin(tipo);

                if (Login.get.DataLogin < DateTime.Now.AddDays(-3))
                    throw new ExceptionFP("Acesso inválido! Entre novamente!!!\nData de login: " + Login.get.DataLogin);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                if (!Environment.HasShutdownStarted)
                    Application.Current.Shutdown();
            }

            try
            {
                if (tipoSerial.Equals(TIPO_SERIAL.TODOS) && Login.get.TipoSerial.Equals(TIPO_SERIAL.GALNOVIA))
                    throw new ExceptionFP("Essa funcionalidade não está disponível para o seu módulo. Entre em contato com o setor comercial");
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Each getter uses the user's stored color string, or the literal fallback when there is
        /// no user or the value is null. A string that is not a valid color throws from the
        /// converter. The brush getters build a new brush on every access.
        /// </summary>
        public static Color getAlternateRowBackgroundColor => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getAlternateRowBackgroundColor ?? "#FFEFF0EF" : "#FFEFF0EF");
        public static Color getBorderBrushColorSearch => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getBorderBrushColorSearch ?? "#FFABABAB" : "#FFABABAB");
        public static Color getBackgroundColorOnly => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getBackgroundColor ?? "#FFeeedf2" : "#FFeeedf2");
        public static SolidColorBrush getAlternateRowBackgroundColorBrush => (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User != null ? Login.get.User.getAlternateRowBackgroundColor ?? "#FFEFF0EF" : "#FFEFF0EF");
        public static SolidColorBrush getBackgroundColor => (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User != null ? Login.get.User.getBackgroundColor ?? "#FFeeedf2" : "#FFeeedf2");
        public static Color getColorForTitle => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getColorForTitle ?? "#FF000000" : "#FF000000");
        public static SolidColorBrush getBackgroundColorHeader => (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User != null ? Login.get.User.getBackgroundHeaderColor ?? "#FF007acd" : "#FF007acd");
        /// <summary>
        /// The two fallbacks differ only in letter case, which gives the same color in hex.
        /// </summary>
        public static Color getBackgroundColorThemedColorOnly => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getBackgroundColorThemed ?? "#FFEEEDF2" : "#FFeeedf2");
        public static SolidColorBrush getBackgroundColorThemed => (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User != null ? Login.get.User.getBackgroundColorThemed ?? "#FFEEEDF2" : "#FFeeedf2");
        public static SolidColorBrush getBackgroundColorLinha => (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User != null ? Login.get.User.getBackgroundColorLinha ?? "#00FFFFFF" : "#00FFFFFF");
        public static SolidColorBrush getBorderBrushColorLinha => (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User != null ? Login.get.User.getBorderBrushColorLinha ?? "#FFD9D9D9" : "#FFD9D9D9");
        public static Color getBackgroundSplashScreen => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getBackgroundSplashScreenColor ?? "#FFeeedf2" : "#FFeeedf2");
        public static Color getBackgroundSplashScreenBorder => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getBackgroundSplashScreenBorderColor ?? "#FF2D2D30" : "#FF2D2D30");
        public static Color getForegroundSplashScreenBorder => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getForegroundSplashScreenBorderColor ?? "#FF2D2D30" : "#FF2D2D30");
        public static Color getBackgroundColorLinhaCalendario => (Color)ColorConverter.ConvertFromString(Login.get.User != null ? Login.get.User.getBackgroundLinhaCalendarioColor ?? "#FF434346" : "#FF434346");

        /// <summary>
        /// Null or empty text gives 0. Other text is parsed with the current culture, with its
        /// currency symbol (a currency mask shows "R$ 1.234,56"), and non-numeric text throws.
        /// </summary>
        public static decimal getDecimalTextBox(string txt) => string.IsNullOrEmpty(txt) ? 0 : decimal.Parse(txt, System.Globalization.NumberStyles.Currency);
        /// <summary>
        /// A mask with nothing typed, such as "__/__/____", becomes 1900-01-01. Other text is
        /// parsed with the current culture and throws if it is invalid. The data argument must not
        /// be null.
        /// </summary>
        public static DateTime getDateTimeEdit(string data) => string.IsNullOrEmpty(data.Replace("/", string.Empty).Replace("_", string.Empty)) ? new DateTime(1900, 1, 1) : DateTime.Parse(data);
        /// <summary>
        /// Reuses a splash that is already open, so repeated calls only update its text.
        /// </summary>
        public static void initializeSplashScreen(string text)
        {
            if (!DXSplashScreen.IsActive)
                DXSplashScreen.Show<SplashScreen_View>(WindowStartupLocation.CenterScreen);

            CommonVr.setSplashScreenState(text);
        }

        /// <summary>
        /// Copies the control's window settings into a new ThemedWindow owned by owner. The window
        /// is returned without being shown.
        /// </summary>
        public static Window criaWindow(Interfaces.IBuildable userControl, Window owner, ThemeManager theme = null)
        {
            ThemedWindow window = new ThemedWindow
            {
                Content = userControl,
                Owner = owner,
                WindowStartupLocation = userControl.WindowStartupLocation,
                WindowStyle = userControl.WindowStyle,
                ShowIcon = userControl.ShowIcon,
                ResizeMode = userControl.ResizeMode,
                Title = userControl.Title,
                Width = userControl.WindowWidth,
                Height = userControl.WindowHeight,
            };

            return window;
        }

        /// <summary>
        /// Depth-first and pre-order: each matching child comes before the matches among its own
        /// descendants. A null root gives an empty list.
        /// </summary>
        public static List<T> listVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            List<T> returnList = new List<T>();

            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    if (child != null && child is T)
                        returnList.Add((T)child);

                    // Recurses into every child, matching or not, so matches nested under other
                    // element types are also found.
                    List<T> childItems = App.listVisualChildren<T>(child);

                    if (childItems != null && childItems.Count.isGreaterThanZero())
                        foreach (T childItem in childItems)
                            returnList.Add(childItem);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Shows the splash owned by the given element and centered on it. It is not activated, not
        /// in the taskbar, not topmost and sized to its content.
        /// </summary>
        public static void ShowSplashScreen(DependencyObject owner)
        {
            DevExpress.Xpf.Core.DXSplashScreen.Show(
                    x => new Window()
                    {
                        Focusable = true,
                        WindowStyle = WindowStyle.None,
                        AllowsTransparency = false,
                        ShowInTaskbar = false,
                        ShowActivated = false,
                        Topmost = false,
                        SizeToContent = SizeToContent.WidthAndHeight,
                        ResizeMode = ResizeMode.NoResize,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    },
                    x => new SplashScreen_View(),
                    new object[] { new DevExpress.Xpf.Core.SplashScreenOwner(owner) }
                , null);
        }
    }
    /// <summary>
    /// Makes the bar create MyBarStaticItemLink links for this item.
    /// </summary>
    public class MyBarStaticItem : DevExpress.Xpf.Bars.BarStaticItem
    {
        protected override Type GetLinkType()
        {
            return typeof(MyBarStaticItemLink);
        }

        public string TextBlockText { get; set; }
    }

    public class MyBarStaticItemLink : DevExpress.Xpf.Bars.BarStaticItemLink
    {
        /// <summary>
        /// Initializes a new instance of the MyBarStaticItemLink class.
        /// </summary>
        public MyBarStaticItemLink() { }
    }

    /// <summary>
    /// Used as the link control that lays out a bar static item's glyph and content.
    /// </summary>
    public class MyBarStaticItemLinkControl : DevExpress.Xpf.Bars.BarStaticItemLinkControl
    {
        /// <summary>
        /// Initializes a new instance of the MyBarStaticItemLinkControl class with default settings.
        /// </summary>
        public MyBarStaticItemLinkControl() { }

        /// <summary>
        /// Initializes a new instance of the MyBarStaticItemLinkControl class with the specified link.
        /// </summary>
        /// <param name="link">A DevExpress.Xpf.Bars.BarStaticItemLink object representing an item reference.</param>
        public MyBarStaticItemLinkControl(DevExpress.Xpf.Bars.BarStaticItemLink link)
            : base(link) { }

        /// <summary>
        /// Does nothing until the layout panel exists. It then sets the content margin to zero and
        /// refreshes the displayed glyph.
        /// </summary>
        protected override void UpdateLayoutPanelShowGlyph()
        {
            if (LayoutPanel == null) return;

            LayoutPanel.CommonContentMargin = new System.Windows.Thickness(0);

            UpdateLayoutPanelActualGlyph();
        }
    }

    public class ButtonsPDV : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no name given, the name comes from the calling method: frame 1 is the caller, and
        /// "set_" is stripped. Called from the Resumo setter, "set_Resumo" becomes "Resumo".
        /// </summary>
        public void OnPropertyChanged(string propertyName = null)
        {
            if (propertyName == null)
            {
                StackTrace stackTrace = new StackTrace();           // get call stack

                // Example to get method this code was called from... 
                StackFrame frame = stackTrace.GetFrame(1);
                var methodBase = frame.GetMethod();
                propertyName = methodBase.Name.Replace("set_", "");
            }

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string Title { get; set; }

        public string Descricao { get; set; }

        public string Shortcut { get; set; }

        public string getUriImagemTipo { get; set; }

        public string ColorBackground { get; set; }

        /// <summary>
        /// Backing store for Resumo. It is null until the constructor assigns it.
        /// </summary>
        private string resumoMsg { get; set; }
        public string Resumo
        {
            get { return resumoMsg; }
            set
            {
                // Raises the change only when the text really changes. Setting the same value
                // twice notifies once.
                if (value != resumoMsg)
                {
                    resumoMsg = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Every text starts empty. Setting Resumo here raises PropertyChanged, because resumoMsg
        /// was null.
        /// </summary>
        public ButtonsPDV()
        {
            Title = string.Empty;
            Descricao = string.Empty;
            Shortcut = string.Empty;
            getUriImagemTipo = string.Empty;
            ColorBackground = string.Empty;
            Resumo = string.Empty;
        }
    }

    /// <summary>
    /// Turns a non-empty string into a bitmap loaded from a resource path in this assembly.
    /// Anything else gives no image.
    /// </summary>
    public class ImageConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        object System.Windows.Data.IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is string && ((string)value).isNotEmpty())
            {
                Uri uri = DevExpress.Utils.AssemblyHelper.GetResourceUri(typeof(ImageConverter).Assembly, value.ToString());
                return new System.Windows.Media.Imaging.BitmapImage(uri);
            }

            return null;
        }

        /// <summary>
        /// Only one-way bindings can use this converter.
        /// </summary>
        object System.Windows.Data.IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    public class MyRibbonPagesItemsPanel : DevExpress.Xpf.Ribbon.RibbonPagesItemsPanel
    {

        /// <summary>
        /// Stacks every page's group control at the same origin. Unselected pages stay in the
        /// layout but become invisible and take no mouse input.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in base.Children)
            {
                var page = child as DevExpress.Xpf.Ribbon.RibbonPageGroupsControl;
                if (page.Page.IsSelected)
                {
                    child.Opacity = 1;
                    child.IsHitTestVisible = true;
                }
                else
                {
                    child.Opacity = 0;
                    child.IsHitTestVisible = false;
                }
                // The width is at least the panel's width, so a narrow page still fills the row.
                child.Arrange(new Rect(0.0, 0.0, Math.Max(child.DesiredSize.Width, finalSize.Width), finalSize.Height));
            }
            return finalSize;
        }
    }

    /// <summary>
    /// Replaces only the text of the grid's new-item row with the given text.
    /// </summary>
    public class CustomDXGridLocalizer : DevExpress.Xpf.Grid.GridControlLocalizer
    {
        public string newTextForGrid = "Click here to add new row";

        public CustomDXGridLocalizer(string newText) => this.newTextForGrid = newText;

        /// <summary>
        /// The base table is filled first, and then this one entry is overwritten.
        /// </summary>
        protected override void PopulateStringTable()
        {
            base.PopulateStringTable();

            base.AddString(GridControlStringId.NewItemRowText, this.newTextForGrid);
        }
    }
}
