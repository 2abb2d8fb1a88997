/*
 * A dialog that completes a stock-count movement before it is recorded as an entry or an exit. The
 * constructor refuses to open unless the parent movement already has an Ide, and this check runs
 * before any UI is built. fillForm runs once at construction and again on every change of the
 * entry/exit combo. Each run sets both the operation picker's direction and movimento.Tipo, so the
 * two always match. On confirm, the chosen operation and person are written into the caller's
 * movimento, and DialogResult true tells the caller to read it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using static Entity.Extensions;
using DevExpress.Xpf.Core;
using BLL;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.Contagem_EstoqueUIs
{
    /// <summary>
    /// Interaction logic for ContagemEstoqueDadosParaEntradaSaidaUI.xaml
    /// </summary>
    public partial class ContagemEstoqueDadosParaEntradaSaidaUI : ThemedWindow, IDisposable
    {
        public Movimento movimento = new Movimento();
        public Movimento movimentoOrigem = new Movimento();

        public ContagemEstoqueDadosParaEntradaSaidaUI(Movimento novoMovimento, Movimento movimentoPai)
        {
            this.movimento = novoMovimento;
            this.movimentoOrigem = movimentoPai;
            // The parent check comes before InitializeComponent, so a parent without an Ide makes
            // the constructor throw and no window is created.
            if (movimentoOrigem.Ide.isEmpty())
                throw new ExceptionFP("Encontre ou grave uma sequência antes");
            InitializeComponent();
            fillForm();

        }
        private void fillForm()
        {
            // The combo's values are the E/S codes, so the choice is found by comparing with the
            // Saida description; anything else, including the initial "E", is treated as entry.
            if (cbEntradaSaida.getStringValue().Equals(OperacaoTipoEntradaSaidaEnumerator.Saida.toStringDescription()))
            {
                ocOperacao.tipoEntradaSaida = OperacaoTipoEntradaSaidaEnumerator.Saida;
                movimento.Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription();
            }
            else
            {
                ocOperacao.tipoEntradaSaida = OperacaoTipoEntradaSaidaEnumerator.Entrada;
                movimento.Tipo = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription();
            }
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Validation runs before anything is assigned, so a failed check leaves movimento
                // unchanged and only shows the message in the status bar.
                Estoque_AtualBLL.validForm(ocOperacao.Operacao, pcCliente.Pessoa);
                movimento.Operacao = ocOperacao.Operacao;
                movimento.Cli_For = pcCliente.Pessoa;
                // Setting DialogResult closes a window opened with ShowDialog and returns true;
                // Cancel closes without setting it.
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

        private void cbEntradaSaida_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) =>
            fillForm();

        public void Dispose()
        {
        }

        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
