/*
 * Starts the application as a single instance. It records the launch arguments and turns on
 * startup JIT profiling, then waits briefly on a named mutex. If another instance holds that
 * mutex, it shows a tray balloon and exits; otherwise it applies the theme and opens the main
 * window. The remaining static helpers pump the dispatcher, end the app when the login check
 * fails, read combo box selections and parse text box values, treating empty text as zero.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using static Entity.Keys;
using System;
using System.Threading;
using System.Windows;
using Util.CustomClasses;

namespace Bridge
{
    public partial class App : Application
    {
        /// <summary>
        /// Named mutex shared across processes, kept in a static field so it stays owned for the
        /// whole process lifetime; it is created with initial ownership, so a second instance finds
        /// it held and times out.
        /// </summary>
        static Mutex mutex = new Mutex(true, "BRIDGE_SINGLE_STANCE");

        [STAThread]
        void App_Startup(object sender, StartupEventArgs e)
        {
            // Captura os argumentos de inicialização
            CommonBLL.handleArguments(e.Args, "");

            // Configuração de Otimização de Boot (Profile Optimization)
            System.Runtime.ProfileOptimization.SetProfileRoot(AppDomain.CurrentDomain.BaseDirectory);
            // Records JIT activity to StartupBridge.Profile in the application folder so later
            // launches can compile those methods in the background.
            System.Runtime.ProfileOptimization.StartProfile("StartupBridge.Profile");

            //Aguarda apenas 2 segundos, e se nao conseguir, finaliza
            if (!mutex.WaitOne(TimeSpan.FromSeconds(2), true))
            {
                //Exibe um aviso na bandeja informando que já existe uma instância em execução
                System.Windows.Forms.NotifyIcon notifyIcon = new System.Windows.Forms.NotifyIcon();
                System.Windows.Resources.StreamResourceInfo res = GetResourceStream(new Uri("pack://application:,,,/Bridge;component/bridge.ico"));
                notifyIcon.Icon = new System.Drawing.Icon(res.Stream);
                notifyIcon.Visible = true;
                notifyIcon.ShowBalloonTip(3000, "Atenção", "Uma instância do Bridge já está em execução no momento.", System.Windows.Forms.ToolTipIcon.Info);
                //Este sleep é pra dar tempo para exibir a mensagem
                System.Threading.Thread.Sleep(3000);
                // Removes the tray icon so it does not linger after the process ends.
                notifyIcon.Dispose();
                //Por fim, fecha tudo
                Environment.Exit(0);
                return;
            }

            // Stops the application from shutting itself down while theme setup runs with no
            // window open; normal last-window shutdown is restored before the main window is
            // created.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            //Faz o carregamento das configs de Themas em asyncrono.
            updateTheme();

            ShutdownMode = ShutdownMode.OnLastWindowClose;

            //Inicia a janela principal do software, onde é permitido efetuar o login.
            PrincipalUI janela = new PrincipalUI();
            janela.Show();
        }

        /// <summary>
        /// Sets the theme name synchronously, then preloads its resources; being async void, it
        /// returns to the caller at the await without waiting for the preload to finish.
        /// </summary>
        private async void updateTheme()
        {
            CompatibilitySettings.AllowThemePreload = true;
            ApplicationThemeHelper.ApplicationThemeName = Theme.VS2019Light.Name;
            ApplicationThemeHelper.UpdateApplicationThemeName();
            await ThemeManager.PreloadThemeResourceAsync(Theme.VS2019Light.Name);
        }

        public static void DoEvents()
        {
            var Dispatcher = Current.Dispatcher;
            // Invoke is synchronous at Background priority, so it returns only after queued
            // higher-priority work such as layout, rendering and input has run, letting the UI
            // refresh during a long operation.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => { }));
        }

        public static void valCurrentUserActive()
        {
            try
            {
                // Any exception from the login check is shown to the user and then ends the
                // application, unless shutdown is already under way.
                Usuarios_AtivosBLL.valCurrentLogin(TIPO.BRIDGE);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
                if (!Environment.HasShutdownStarted) App.Current.Shutdown();
            }
        }

        public static string getTagComboBox(System.Windows.Controls.ComboBox cb)
        {
            // The cast throws if the selected item is not a ComboBoxItem; no selection or a null
            // Tag gives an empty string.
            var item = (System.Windows.Controls.ComboBoxItem)cb.SelectedItem;
            string value = string.Empty;
            if (item != null) value = item.Tag != null ? item.Tag.ToString() : string.Empty;
            return value;
        }

        public static string getComboBoxEditValue(DevExpress.Xpf.Editors.ComboBoxEdit cbe)
        {
            // With no selection this returns empty; otherwise it returns the selected ItemCombobox
            // Value as text.
            if (cbe.SelectedItem != null) return ((ItemCombobox)cbe.SelectedItem ?? new ItemCombobox()).Value.ToString();
            return string.Empty;
        }

        public static int getComboBoxEditSelectedIndex(DevExpress.Xpf.Editors.ComboBoxEdit combo, string value)
        {
            // Gives the position of the first item whose Value equals the text, or 0 when none
            // matches; for values A, B and C, B gives 1 and Z gives 0, the same as a match on the
            // first item.
            int index = 0;
            foreach (ItemCombobox item in combo.Items)
            {
                if (item.Value.Equals(value)) return index;
                index++;
            }
            if (index == combo.Items.Count) return 0;
            else return index;
        }

        public static decimal getDecimalTextBox(string txt)
        {
            // Null or empty text gives 0; other text is parsed with the current culture, and a
            // malformed number throws.
            if (string.IsNullOrEmpty(txt)) return 0;
            else return decimal.Parse(txt);
        }

        public static int getIntTextBox(object txt)
        {
            if (txt != null)
            {
                // A null object or empty text gives 0; otherwise the object's text is parsed as an
                // int.
                if (string.IsNullOrEmpty(txt.ToString())) return 0;
                else return int.Parse(txt.ToString());
            }
            return 0;
        }

        public static short getShortTextBox(string txt)
        {
            if (string.IsNullOrEmpty(txt)) return 0;
            else return short.Parse(txt);
        }

        public static DateTime getDateTimeEdit(string data)
        {
            // Mask characters are stripped first, so an untouched mask like __/__/____ counts as
            // empty and yields 1 January 1900; any other text goes to DateTime.Parse.
            if (string.IsNullOrEmpty(data.Replace("/", string.Empty).Replace("_", string.Empty))) return new DateTime(1900, 1, 1);
            else return DateTime.Parse(data);
        }

        public static System.Windows.Media.Color getAlternateRowBackgroundColor
        {
            // Uses the logged-in user's colour string when one is present, else the fixed ARGB hex
            // default, and parses it into a Color.
            get => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getAlternateRowBackgroundColor ?? "#FFEFF0EF");
        }
    }
}
