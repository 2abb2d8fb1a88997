using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// Price arithmetic shared by the screens and entities.
    /// </summary>
    public static partial class CommonVr
    {
        /// <summary>
        /// perc percent of valor, not rounded.
        /// </summary>
        public static decimal calcSomaPercValor(decimal valor, decimal perc) => perc / 100 * valor;

        /// <summary>
        /// The largest price, cost or markup a decimal(18,4) column holds: 14 integer digits and 4
        /// decimals. Larger values are refused before they reach the database.
        /// </summary>
        public static decimal maximoAceitarDecimal() => 99999999999999.9999m;

        /// <summary>
        /// valor as a percentage of bruto (0 when bruto is 0).
        /// </summary>
        public static decimal calcPercByValor(decimal bruto, decimal valor) => valor.calcPercByValor(bruto);

        /// <summary>
        /// The price of a cost with a markup percentage on it.
        /// </summary>
        public static decimal calcPrecoFinalByMarkup(decimal custo, decimal markup) => custo.calcPrecoByMarkup(markup);

        /// <summary>
        /// The margin, on the sale price, of a price over a cost.
        /// </summary>
        public static decimal calcMargem(decimal precoVenda, decimal custo) => precoVenda.calcMargem(custo);

        /// <summary>
        /// The avatar service's key of an e-mail: the MD5 of the trimmed, lower-case address, in hex.
        /// </summary>
        public static string hashEmailForGravatar(string email)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes((email ?? string.Empty).Trim().ToLowerInvariant())).Select(b => b.ToString("x2")));
        }
    

        /// <summary>
        /// Shows the text on the splash screen that is open, if any.
        /// </summary>
        public static void setSplashScreenState(string state)
        {
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                DevExpress.Xpf.Core.DXSplashScreen.SetState(state);
        }

        /// <summary>
        /// Shows the text of a card payment step on the splash screen that is open, if any.
        /// </summary>
        public static void setTefSplashScreenState(string state) => setSplashScreenState(state);

        /// <summary>
        /// Closes the splash screen that is open, if any.
        /// </summary>
        public static void hideSplashScreen()
        {
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                DevExpress.Xpf.Core.DXSplashScreen.Close();
        }

        /// <summary>
        /// Opens the system's on-screen keyboard for touch screens.
        /// </summary>
        public static void startVirtualKeyboard() => System.Diagnostics.Process.Start("osk.exe");

        /// <summary>
        /// The PDV's message box over the owner's window (as the PDV sale screen's own): Yes/No,
        /// true for Yes; with okOnly an OK box, true for OK.
        /// </summary>
        public static bool mensagemPdv(System.Windows.DependencyObject owner, string title, string msg = "", System.Windows.MessageBoxImage mode = System.Windows.MessageBoxImage.None, bool okOnly = false)
        {
            System.Windows.MessageBoxResult result = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(System.Windows.Window.GetWindow(owner), msg, title, okOnly ? System.Windows.MessageBoxButton.OK : System.Windows.MessageBoxButton.YesNo, mode);
            return okOnly ? result == System.Windows.MessageBoxResult.OK : result == System.Windows.MessageBoxResult.Yes;
        }
    }
}
