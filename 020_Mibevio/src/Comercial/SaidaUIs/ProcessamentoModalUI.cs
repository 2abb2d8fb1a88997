/*
 * Runs payment-cancellation operations either directly or, when an affected payment needs
 * asynchronous cancellation, inside a borderless modal window that shows a waiting indicator. Each
 * public method first tests the payments with isCancelamentoAssincrono: if none needs it, the
 * synchronous MovimentoBLL or CancelamentoVendaTefBLL call runs and returns at once. Otherwise a
 * progress parameter is ensured and an async delegate is handed to executarModal. The window
 * starts that delegate when it loads, refuses to close until it ends, keeps any exception, and
 * closes itself. ShowDialog then returns and the exception is rethrown to the caller, while
 * results come back through a captured local.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Parameter;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public sealed class ProcessamentoModalUI : Window
    {
        /// <summary>
        /// Asynchronous work started once the window has loaded.
        /// </summary>
        private readonly Func<Task> executar;

        /// <summary>
        /// Failure from executar, kept so it can be rethrown on the caller's side after ShowDialog
        /// returns.
        /// </summary>
        private Exception exception;

        /// <summary>
        /// Set only when executar has finished, successfully or not; the Closing handler reads it.
        /// </summary>
        private bool concluiu;

        private ProcessamentoModalUI(DependencyObject ownerSource, Func<Task> executar)
        {
            this.executar = executar ?? throw new ArgumentNullException(nameof(executar));

            // A Window owner is used as is, and null stays null; any other element is resolved to
            // the window that contains it.
            Owner = ownerSource as Window ?? (ownerSource == null ? (Window)null : Window.GetWindow(ownerSource));
            Focusable = true;
            WindowStyle = WindowStyle.None;
            AllowsTransparency = false;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = false;
            ResizeMode = ResizeMode.NoResize;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = Owner is null ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;
            Content = new TefSplashScreen_View()
            {
                DataContext = new ProcessamentoTextoWaitIndicatorVM("Aguarde o processamento...")
            };

            Loaded += ProcessamentoModalUI_Loaded;
            // Cancels every close request, such as Alt+F4, until the work has ended, so the dialog
            // cannot be dismissed mid-operation.
            Closing += (sender, e) => e.Cancel = !this.concluiu;
        }

        /// <summary>
        /// This is async void, so every exception is caught here instead of reaching the
        /// dispatcher, and handed over through the exception field.
        /// </summary>
        private async void ProcessamentoModalUI_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await this.executar();
            }
            catch (Exception ex)
            {
                this.exception = ex;
            }
            finally
            {
                // Must be set before Close(), or the Closing handler would cancel this close and
                // the dialog would never return.
                this.concluiu = true;
                Close();
            }
        }

        private static void executarModal(DependencyObject ownerSource, Func<Task> executar)
        {
            ProcessamentoModalUI modal = new ProcessamentoModalUI(ownerSource, executar);
            // Blocks the caller while the window pumps messages, until the Loaded handler closes
            // it.
            modal.ShowDialog();

            // ExceptionDispatchInfo rethrows the original exception with its original stack trace
            // instead of wrapping it.
            if (modal.exception != null)
                ExceptionDispatchInfo.Capture(modal.exception).Throw();
        }

        #region removeFinanceiro

        private static bool hasCancelamentoAssincrono(Movimento movimento) => movimento.FinanceiroOnlyAtivos.Any(BLL.Tef.CancelamentoVendaTefBLL.isCancelamentoAssincrono);

        /// <summary>
        /// Returns the given parameter unchanged if it already has ProgressoShowInput; otherwise it
        /// fills that in, on the passed object or a new one, routing show/hide requests to
        /// SaidaUI_EnviarTEF.
        /// </summary>
        private static TefProgressoParameter getProgressoParameter(TefProgressoParameter progressoParameter)
        {
            if (progressoParameter?.ProgressoShowInput != null)
                return progressoParameter;

            TefProgressoParameter tefProgressoParameter = progressoParameter ?? new TefProgressoParameter();
            tefProgressoParameter.ProgressoShowInput = new Progress<bool>(show => SaidaUI_EnviarTEF.ProgressoShowInput_ProgressChanged(null, show));
            return tefProgressoParameter;
        }

        public static Movimento removeFinanceiro(DependencyObject ownerSource, Movimento movimento, Guid ideMovimentoFinanceiro, TefProgressoParameter progressoParameter = null)
        {
            Movimento_Financeiro pagamento = movimento.FinanceiroOnlyAtivos.FirstOrDefault(i => i.Ide.Equals(ideMovimentoFinanceiro));

            if (!BLL.Tef.CancelamentoVendaTefBLL.isCancelamentoAssincrono(pagamento))
                return MovimentoBLL.removeFinanceiro(movimento, ideMovimentoFinanceiro,true);

            progressoParameter = getProgressoParameter(progressoParameter);

            Movimento result = null;
            // The delegate writes result, which is read only after the modal has closed; on
            // failure executarModal throws, so no null result is returned.
            executarModal(ownerSource, async () => result = await MovimentoBLL.removeFinanceiroAsync(movimento, ideMovimentoFinanceiro, progressoParameter, true));
            return result;
        }

        public static Movimento removeAllFinanceiro(DependencyObject ownerSource, Movimento movimento, TefProgressoParameter progressoParameter = null)
        {
            // One active payment needing asynchronous cancellation is enough to run the whole
            // removal through the modal.
            if (!hasCancelamentoAssincrono(movimento))
                return MovimentoBLL.removeAllFinanceiro(movimento, true);

            progressoParameter = getProgressoParameter(progressoParameter);

            Movimento result = null;
            executarModal(ownerSource, async () => result = await MovimentoBLL.removeAllFinanceiroAsync(movimento, progressoParameter, true));
            return result;
        }

        #endregion

        #region desefetivarSaidaTransaction

        public static void desefetivarSaidaTransaction(DependencyObject ownerSource, Movimento movimento, Tela tela, TefProgressoParameter progressoParameter = null, bool pendenteCancelarIfood = true)
        {
            if (!hasCancelamentoAssincrono(movimento))
            {
                MovimentoBLL.desefetivarSaidaTransaction(movimento, tela, pendenteCancelarIfood);
                return;
            }

            progressoParameter = getProgressoParameter(progressoParameter);
            executarModal(ownerSource, () => MovimentoBLL.desefetivarSaidaTransactionAsync(movimento, tela, progressoParameter, pendenteCancelarIfood));
        }

        #endregion

        #region cancelarTEF

        public static void cancelarTEF(DependencyObject ownerSource, Movimento_Financeiro pagamento, Movimento_Financeiro entrada, TefProgressoParameter progressoParameter = null)
        {
            // The direct path is taken only when neither payment needs asynchronous cancellation.
            if (!BLL.Tef.CancelamentoVendaTefBLL.isCancelamentoAssincrono(pagamento) && !BLL.Tef.CancelamentoVendaTefBLL.isCancelamentoAssincrono(entrada))
            {
                BLL.Tef.CancelamentoVendaTefBLL.cancelarTEF(pagamento, entrada);
                return;
            }

            progressoParameter = getProgressoParameter(progressoParameter);
            executarModal(ownerSource, async () =>
            {
                // Each payment is cancelled only if present with a non-empty TEF Ide; "== true"
                // treats a null chain as false. Pagamento goes first, then entrada.
                if (pagamento?.Movimento_TEF.Ide.isNotEmpty() == true)
                    await BLL.Tef.CancelamentoVendaTefBLL.cancelarTEFAsync(pagamento, progressoParameter, true);

                if (entrada?.Movimento_TEF.Ide.isNotEmpty() == true)
                    await BLL.Tef.CancelamentoVendaTefBLL.cancelarTEFAsync(entrada, progressoParameter, true);
            });
        }

        #endregion

        /// <summary>
        /// Processes movements one by one, each possibly in its own modal; the first failure stops
        /// the loop, earlier movements stay reverted, and the error is rethrown as an ExceptionFP
        /// with a prefixed message.
        /// </summary>
        public static void desefetivaSaidasTransaction(DependencyObject ownerSource, List<Movimento> saidas, Tela tela, bool pendenteCancelarIfood = true)
        {
            try
            {
                foreach (Movimento item in saidas)
                    desefetivarSaidaTransaction(ownerSource, item, tela, null, pendenteCancelarIfood);
            }
            catch (Exception ex)
            {
                throw new ExceptionFP("Alguns movimentos não foram desefetivados. " + ex.getExceptionMessage());
            }
        }
    }
}
