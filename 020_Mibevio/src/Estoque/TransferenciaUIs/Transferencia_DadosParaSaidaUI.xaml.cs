using System;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Estoque.TransferenciaUIs
{
    /// <summary>
    /// Asks for the exit operation and the customer of the sale a transfer generates; the caller
    /// reads selOperacao and selCli_For once the dialog closes with true.
    /// </summary>
    public partial class Transferencia_DadosParaSaidaUI : ThemedWindow, IDisposable
    {
        public Operacao selOperacao = new Operacao();
        public Cli_For selCli_For = new Cli_For();

        public Transferencia_DadosParaSaidaUI()
        {
            InitializeComponent();
            ocOperacao.tipoEntradaSaida = OperacaoTipoEntradaSaidaEnumerator.Saida;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Estoque_AtualBLL.validForm(ocOperacao.Operacao, pcCliente.Pessoa);
                selOperacao = ocOperacao.Operacao;
                selCli_For = pcCliente.Pessoa;
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public void Dispose()
        {
        }

        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
