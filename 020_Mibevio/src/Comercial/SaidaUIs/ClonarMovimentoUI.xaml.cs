/*
 * Copies an existing movement into a new one with a different operation and, optionally, another
 * branch. The constructor checks that the movement may be cloned and that the user has permission.
 * It then clones the movement into movimentoNovo and limits the new operation to the original's
 * entry or exit type. On Clonar, a clone for another branch is numbered and saved here, and the
 * form is cleared for the next one. A clone for the logged branch is handed back through
 * movimentoNovo with DialogResult true.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class ClonarMovimentoUI : ThemedWindow
    {
        Movimento movimentoOriginal;
        /// <summary>
        /// This field is public so the caller can read the clone after the dialog closes with
        /// DialogResult true.
        /// </summary>
        public Movimento movimentoNovo;

        bool validarEstoque = true;

        public ClonarMovimentoUI(Movimento movimentoOriginal, bool validarEstoque = true)
        {
            // Both checks run before InitializeComponent, so if either throws, the window's
            // controls are never built.
            MovimentoBLL.validOpenClonarMovimentoUI(movimentoOriginal);
            PermissionValidatorBLL.valPermissao(Tela.PermiteClonarMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            AnalyticsBLL.saveAnalytics(Tela.PermiteClonarMovimento);
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            txtFilial.IsEnabled = Login.get.isNotModoBridge;
            this.movimentoOriginal = movimentoOriginal;
            this.validarEstoque = validarEstoque;
            movimentoNovo = movimentoOriginal.deepCloneByExpressionTree();
            txtOperacaoNova.txtOperacao.Focus();
            txtOperacaoAntiga.IsEnabled = false;
            txtOperacaoAntiga.Operacao = movimentoOriginal.Operacao;
            txtFilial.Filial = Login.get.copyFilial;
            txtOperacaoAntiga.btnSearch.Visibility = Visibility.Collapsed;
            fillTipoOperacao();
        }

        private void biClonar_Click(object sender, RoutedEventArgs e) => callClonar();
        private void callClonar()
        {
            try
            {
                MovimentoBLL.cloneMovimentoAndChangeOperacao(movimentoNovo, movimentoOriginal, txtOperacaoNova.Operacao, txtFilial.Filial, chkRecalcularImpostos.IsChecked.Value, chkManterFilialOriginal.IsChecked.Value);
                // Comparing branch codes picks the path. A different branch needs the extra
                // permission and its own next sequence number, and the window stays open after
                // saving.
                if (txtFilial.Filial.Codigo.isNotEquals(Login.get.Filial.Codigo))
                {
                    PermissionValidatorBLL.valPermissao(Tela.PermiteAlterarFilialDoClone, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                    movimentoNovo.Sequencia = FilialBLL.upLastSequencia(txtFilial.Filial.Codigo);
                    // Stock is validated only for exit operations when validarEstoque is set. With
                    // validarEstoque true and an entry operation, the flag passed is false.
                    MovimentoBLL.saveTransaction(movimentoNovo, validarEstoque: validarEstoque && txtOperacaoNova.Operacao.isSaida());
                    bStatus.Content = string.Format("Movimento {0} gravado na filial {1}", movimentoNovo.getSeqOrIde, movimentoNovo.Filial__Codigo);
                    // Clearing the branch and the operation means the next clone needs both to be
                    // chosen again.
                    clearForm();
                }
                else
                {
                    DialogResult = true;
                    Close();
                }
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }
        private void clearForm()
        {
            txtFilial.Filial = new Filial();
            txtOperacaoNova.Operacao = new Operacao();
        }
        private void fillTipoOperacao()
        {
            txtOperacaoNova.tipoEntradaSaida = movimentoOriginal.Operacao.Entrada_Saida.getValueFromDescription<OperacaoTipoEntradaSaidaEnumerator>();
            cbEntradaSaida.selectIndexFromStringValue(movimentoOriginal.Operacao.Entrada_Saida.toString());
        }

        /// <summary>
        /// The chosen operation is reset whenever the entry/exit filter changes, so an operation of
        /// the other type cannot stay selected.
        /// </summary>
        private void cbEntradaSaida_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            txtOperacaoNova.Operacao = new Operacao();
            txtOperacaoNova.tipoEntradaSaida = cbEntradaSaida.EditValue.ToString().getValueFromDescription<OperacaoTipoEntradaSaidaEnumerator>();
        }

        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
