/*
 * Starts the turnstile application by checking for login arguments, passing them with the version
 * to CommonBLL, then showing the main window modally and shutting down when it closes or when
 * startup fails. Also holds a converter that turns resource names into images, plus static theme
 * colors and brushes read from the logged-in user's settings, each falling back to a fixed value
 * when there is no user or no setting.
 */
using BLL;
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System.Linq;
using System.Windows;

namespace Catraca
{
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            // Explicit shutdown keeps the process alive while no window is open, so the normal
            // path and the error path must each call Current.Shutdown themselves.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            try
            {
                // Arguments without the "-l" flag fail here, before CommonBLL sees them; the catch
                // below shows the message and exits.
                if (!e.Args.Contains("-l")) throw new ExceptionFP("Não foram encontradas as informações de login.");
                CommonBLL.handleArguments(e.Args, VersionMibeVio.version());
                PrincipalUI ui = new PrincipalUI();
                // ShowDialog blocks until the main window closes, so the shutdown below runs only
                // after that.
                ui.ShowDialog();

                Current.Shutdown();
            }
            catch (System.Exception ex)
            {
                // Any startup failure is reported with its complete exception message before the
                // application exits.
                MessageBox.Show(ex.getCompleteExceptionMessage());
                Current.Shutdown();
            }
        }
        /// <summary>
        /// Turns a resource name string into an image loaded from this assembly; null, non-string
        /// or empty values give null, so the bound image stays empty.
        /// </summary>
        public class ImageConverter : System.Windows.Data.IValueConverter
        {
            object System.Windows.Data.IValueConverter.Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value != null && (value is string era && era.isNotEmpty()))
                {
                    var uri = DevExpress.Utils.AssemblyHelper.GetResourceUri(typeof(ImageConverter).Assembly, value.ToString());
                    return new System.Windows.Media.Imaging.BitmapImage(uri);
                }
                return null;
            }

            object System.Windows.Data.IValueConverter.ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Each property below is recomputed on every read from the current user's settings; with
        /// no logged-in user or a null setting, the fixed literal is parsed instead.
        /// </summary>
        public static System.Windows.Media.Color getAlternateRowBackgroundColor => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getAlternateRowBackgroundColor ?? "#FFEFF0EF");
        public static System.Windows.Media.Color getBorderBrushColorSearch => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getBorderBrushColorSearch ?? "#FFABABAB");
        public static System.Windows.Media.Color getBackgroundColorOnly => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getBackgroundColor ?? "#FFeeedf2");

        /// <summary>
        /// Same source value as the alternate row color above, but returned as a brush for
        /// properties that take one.
        /// </summary>
        public static System.Windows.Media.SolidColorBrush getAlternateRowBackgroundColorBrush => (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(Login.get.User?.getAlternateRowBackgroundColor ?? "#FFEFF0EF");

        public static System.Windows.Media.Color getBackgroundSplashScreen => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getBackgroundSplashScreenColor ?? "#FFeeedf2");
        public static System.Windows.Media.Color getBackgroundSplashScreenBorder => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getBackgroundSplashScreenBorderColor ?? "#FF2D2D30");
        public static System.Windows.Media.Color getForegroundSplashScreenBorder => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getForegroundSplashScreenBorderColor ?? "#FF2D2D30");

        public static System.Windows.Media.SolidColorBrush getBackgroundColorLinha => (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(Login.get.User?.getBackgroundColorLinha ?? "#00FFFFFF");
        public static System.Windows.Media.SolidColorBrush getBorderBrushColorLinha => (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(Login.get.User?.getBorderBrushColorLinha ?? "#FFD9D9D9");
        public static System.Windows.Media.SolidColorBrush getBackgroundColor => (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFrom(Login.get.User?.getBackgroundColor ?? "#FFeeedf2");

        public static System.Windows.Media.Color getBackgroundColorThemedColorOnly => (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(Login.get.User?.getBackgroundColorThemed ?? "#FFEEEDF2");
    }
}
