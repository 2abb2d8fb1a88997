/*
 * Edits the loan settings that link a loan type to its sale or purchase operation and its return
 * operation, loaded from and saved back through AcertoEmprestimoConfigBLL. The constructor records
 * the loan type. initializeWindow then loads the config, fillForm resolves and shows the two
 * stored codes, and setupBuscaOperacoes sets the search filters and captions. Each field can be
 * filled from a search dialog (button or Down key) or by typing a code, which is resolved when the
 * field loses focus. Saving writes both codes into the config fields for the loan type and closes
 * with DialogResult true.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity.Configs;
using Entity.Enumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using BLL.Configs;
using BLL;
using Util.Extensions;
using Util.Exceptions;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Comercial.AcertoEmprestimoUIs
{
    /// <summary>
    /// Interaction logic for AcertoEmprestimo_ConfigUI.xaml
    /// </summary>
    public partial class AcertoEmprestimo_ConfigUI : ThemedWindow, IDisposable
    {

        #region Declarations

        public AcertoEmprestimoConfig config                                            = new AcertoEmprestimoConfig();
        /// <summary>
        /// The selected operations and the loan type are static, so every instance shares them and
        /// they keep their values between windows; each constructor overwrites the type.
        /// </summary>
        private static Operacao selOpVendaCompra                                        = new Operacao();
        private static Operacao selOpDevolucao                                          = new Operacao();

        /// <summary>
        /// These filters start with the sale-side values and are switched by setupBuscaOperacoes
        /// only for EMPRESTIMO_COMPRA.
        /// </summary>
        private OperacaoTipoEntradaSaidaEnumerator searchEntradaSaida                   = OperacaoTipoEntradaSaidaEnumerator.S;
        private Operacao.TIPO searchTipoOperacao                                        = Operacao.TIPO.NI;
        private Operacao.TIPO searchTipoOperacaoDevolucao                               = Operacao.TIPO.EMPRESTIMO_DEVOLUCAO_ENTRADA;

        private static Operacao.TIPO selTipoOperacao                               = Operacao.TIPO.NI;

        #endregion

        public void Dispose()
        {
            
        }

        public AcertoEmprestimo_ConfigUI(Operacao.TIPO tipoOperacao)
        {
            selTipoOperacao = tipoOperacao;
            initializeWindow();
        }

        private void initializeWindow()
        {
            this.InitializeComponent();

            // The config is loaded after InitializeComponent because fillForm writes into the
            // controls it creates.
            config = AcertoEmprestimoConfigBLL.get();
            fillForm();
            setupBuscaOperacoes();
        }

        private void fillForm()
        {
            // EMPRESTIMO_COMPRA reads the entry-side purchase and return codes; any other type
            // falls back to the exit-side sale and return codes, the same split callSalvar uses.
            if (selTipoOperacao.Equals(Operacao.TIPO.EMPRESTIMO_COMPRA))
            {
                selOpVendaCompra = OperacaoBLL.get(config.OperacaoEntradaCompra);
                selOpDevolucao = OperacaoBLL.get(config.OperacaoEntradaDevolucao);
            }
            else
            {
                selOpVendaCompra = OperacaoBLL.get(config.OperacaoSaidaVenda);
                selOpDevolucao = OperacaoBLL.get(config.OperacaoSaidaDevolucao);
            }

            fillOperacaoVendaCompra();
            fillOperacaoDevolucao();
        }

        private void DXWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 saves and Escape closes without saving, matching the two buttons.
            if (e.Key == Key.F2) callSalvar();
            else if (e.Key == Key.Escape) callFechar();
        }

        #region Operacao
        private void setupBuscaOperacoes()
        {
            if (selTipoOperacao.Equals(Operacao.TIPO.EMPRESTIMO_COMPRA))
            {
                searchEntradaSaida = OperacaoTipoEntradaSaidaEnumerator.E;
                searchTipoOperacao = Operacao.TIPO.ENTRADA_COMPRA;
                searchTipoOperacaoDevolucao = Operacao.TIPO.ACERTO_EMPRESTIMO_SAIDA;

                this.Title = "Configuração empréstimo - Entrada";
                lblOpVendaCompra.Label = "Compra";
            }
        }

        private void fillOperacaoVendaCompra()
        {
            txtOperacao.EditValue = selOpVendaCompra.Codigo.ToString();
            lblOperacao__Nome.Label = selOpVendaCompra.Nome;

            // A zero code means no operation is chosen, so the box is cleared instead of showing
            // 0.
            if (selOpVendaCompra.Codigo.isZero()) txtOperacao.EditValue = string.Empty;
        }

        private void callSearchOperacaoVendaCompra(string start_filtro)
        {
            using (OperacaoSearchUI oSrc = new OperacaoSearchUI(start_filtro, searchEntradaSaida.toStringDescription(), searchTipoOperacao.toStringDescription(), false, null, false))
            {
                oSrc.ShowDialog();
                // After the dialog closes, its selectedObject replaces the current operation and
                // the fields are refreshed.
                selOpVendaCompra = oSrc.selectedObject;
                fillOperacaoVendaCompra();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacaoVendaCompra(txtOperacao.DisplayText);
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchOperacaoVendaCompra(txtOperacao.DisplayText);
        }

        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // A typed code is looked up with the same direction and type filters as the search
                // dialog, and an empty box resets to a new Operacao; business errors from the
                // lookup go to the status bar, others to a message box.
                if (txtOperacao.DisplayText.isNotEmpty()) selOpVendaCompra = OperacaoBLL.getByTipo(txtOperacao.getIntValue(), searchEntradaSaida, searchTipoOperacao);

                else selOpVendaCompra = new Operacao();

                fillOperacaoVendaCompra();
            }

            catch (ExceptionFP exFP) { bStatus.Content = exFP.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }
        #endregion

        #region OperacaoEntradaDevolucao / OperacaoSaidaDevolucao
        private void fillOperacaoDevolucao()
        {
            txtOperacaoDevolucao.EditValue = selOpDevolucao.Codigo.ToString();
            lblOpDevolucao__Nome.Label = selOpDevolucao.Nome;

            if (selOpDevolucao.Codigo.isZero()) txtOperacaoDevolucao.EditValue = string.Empty;
        }

        private void callSearchOperacaoDevolucao(string start_filtro)
        {
            // Returns run in the opposite direction. With E as the main filter (purchase loans)
            // the return search uses S, and otherwise it uses E.
            string typeEntradaSaida = searchEntradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.E) ? OperacaoTipoEntradaSaidaEnumerator.S.toString() : OperacaoTipoEntradaSaidaEnumerator.E.toString();

            using (OperacaoSearchUI oSrc = new OperacaoSearchUI(start_filtro, typeEntradaSaida, searchTipoOperacaoDevolucao.toStringDescription(), false, null, false))
            {
                oSrc.ShowDialog();
                selOpDevolucao = oSrc.selectedObject;
                fillOperacaoDevolucao();
            }
        }

        private void searchOperacaoDevolucao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacaoDevolucao(txtOperacaoDevolucao.DisplayText);
        }

        private void txtOperacaoDevolucao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down) callSearchOperacaoDevolucao(txtOperacaoDevolucao.DisplayText);
        }

        private void txtOperacaoDevolucao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses the same direction flip as callSearchOperacaoDevolucao, so a typed return
                // code is checked against the opposite direction and searchTipoOperacaoDevolucao.
                OperacaoTipoEntradaSaidaEnumerator EnySe = searchEntradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.E) ? OperacaoTipoEntradaSaidaEnumerator.S : OperacaoTipoEntradaSaidaEnumerator.E;

                if (txtOperacaoDevolucao.DisplayText.isNotEmpty()) selOpDevolucao = OperacaoBLL.getByTipo(txtOperacaoDevolucao.getIntValue(), EnySe, searchTipoOperacaoDevolucao);
                else selOpDevolucao = new Operacao();

                fillOperacaoDevolucao();
            }

            catch (ExceptionFP exFP) { bStatus.Content = exFP.getExceptionMessage(); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }
        #endregion

        #region Salvar / Fechar
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            callSalvar();
        }

        private void callSalvar()
        {
            try
            {
                // Codes are stored into the same pair of fields fillForm read them from, chosen by
                // the loan type.
                if (selTipoOperacao.Equals(Operacao.TIPO.EMPRESTIMO_COMPRA))
                {
                    config.OperacaoEntradaCompra = selOpVendaCompra.Codigo;
                    config.OperacaoEntradaDevolucao = selOpDevolucao.Codigo;
                }
                else
                {
                    config.OperacaoSaidaVenda = selOpVendaCompra.Codigo;
                    config.OperacaoSaidaDevolucao = selOpDevolucao.Codigo;
                }

                AcertoEmprestimoConfigBLL.save(config);

                // If save throws, this line is skipped, so the window stays open with DialogResult
                // unset and the error in the status bar.
                this.DialogResult = true;
                this.Close();
            }

            catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            callFechar();
        }

        private void callFechar()
        {
            // DialogResult false tells the caller nothing was saved.
            this.DialogResult = false;
            this.Close();
        }
        #endregion
    }
}
