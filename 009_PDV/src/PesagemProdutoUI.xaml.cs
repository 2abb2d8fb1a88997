/*
 * Reads a weight from a serial scale on a background task once the window has rendered, and closes
 * the window with a true DialogResult when the reading is above zero. The caller reads peso and
 * pesagemManual afterwards. The manual button or Enter sets pesagemManual before closing, and
 * Escape or Cancel just closes. Closing cancels the token and clears the scale's continuaLeitura
 * flag.
 */
using System;
using BLL;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static Entity.Extensions;
using Util.Extensions;

namespace PDV
{
    public partial class PesagemProdutoUI
    {
        public bool pesagemManual = false;
        public decimal peso;

        BalancaBLL balancaBLL;
        Venda_RapidaUI vendaRapidaUI;
        Task initialTask = null;
        CancellationTokenSource tokenSource;
        CancellationToken cancellationToken;

        /// <summary>
        /// Set in the constructor so that the first KeyUp is ignored. callInitialTask clears it as
        /// soon as the content has rendered.
        /// </summary>
        private bool skipKeyUp = false;

        public PesagemProdutoUI(Venda_RapidaUI vendaRapidaUI)
        {
            InitializeComponent();
            Owner = vendaRapidaUI.principal;
            this.vendaRapidaUI = vendaRapidaUI;
            tokenSource = new CancellationTokenSource();
            cancellationToken = tokenSource.Token;

            balancaBLL = new BalancaBLL(StopBits.None, Handshake.None, 1500, 1500, true, true);
            skipKeyUp = true;
        }

        private void btnLancarManual_Click(object sender, RoutedEventArgs e) => lancarManual();
        private void btnCancelar_Click(object sender, RoutedEventArgs e) => closeForm();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (skipKeyUp)
            {
                skipKeyUp = false;
                return;
            }

            if (e.Key.Equals(Key.Escape))
                closeForm();
            else if (e.Key.Equals(Key.Enter))
                lancarManual();
        }

        private void ThemedWindow_ContentRendered(object sender, EventArgs e) => callInitialTask();

        private void lancarManual()
        {
            pesagemManual = true;
            closeForm();
        }

        private void asyncWork()
        {
            System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            peso = balancaBLL.Read();
        }

        public Task callInitialTask()
        {
            skipKeyUp = false;

            // Returns the running task instead of starting a second scale read. startInitialWork
            // sets initialTask back to null when it finishes, so a later call reads again.
            if (!(initialTask is null))
                return initialTask;
            else
            {
                initialTask = startInitialWork();
                return initialTask;
            }
        }

        public async Task startInitialWork()
        {
            try
            {
                // The token only stops the task from starting if it is already cancelled. The code
                // after await resumes on the UI thread, so asyncComplete and the bStatus update
                // can touch the window.
                await Task.Run(() => asyncWork(), cancellationToken);
                asyncComplete();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

            initialTask = null;
        }

        private void asyncComplete()
        {
            // A zero or negative reading leaves the window open for manual entry or cancel.
            if(peso.isGreaterThanZero())
                DialogResult = true;
            tokenSource.Cancel();
        }

        private void closeForm()
        {
            tokenSource.Cancel();
            balancaBLL.continuaLeitura = false;
            Close();
        }
    }
}
