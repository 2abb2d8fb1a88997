/*
 * Asks how labels should be generated for one or more stock movements and which employee they are
 * for, then opens the label manager window with those choices. Each constructor fills the movement
 * list from a different source: a list from the main window, a single movement from the entry
 * window, or a movement built from an id and its products. Every constructor starts with the
 * logged-in user as the employee. The employee can be changed by typing a code, pressing Down or
 * using the search button, and each of these paths replaces selFuncionario and refreshes the code
 * and name fields. Confirming passes the employee, movements, mode and quantity on, then reports
 * success to whichever parent window is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using BLL;
using Entity;
using Entity.Enumerators;
using Util.Extensions;

namespace MibeVio.Estoque
{
    public partial class EtiquetaUIGerenciarEtiquetaPerguntaAbertura : IDisposable
    {
        /// <summary>
        /// At most one of the two parent fields is set, depending on the constructor used, and it
        /// decides where the success message appears after confirming.
        /// </summary>
        EntradaUIs.EntradaUI winPaiEntradaUI;
        Principal winPaiPrincipal;
        Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Starts empty so the single-movement constructors can add to it; the list constructor
        /// replaces it outright.
        /// </summary>
        List<Movimento> lo = new List<Movimento>();
        List<Movimento_Produto> listProdutosImpressao = new List<Movimento_Produto>();


        public EtiquetaUIGerenciarEtiquetaPerguntaAbertura(Principal winPai, List<Movimento> movimentos)
        {
            InitializeComponent();

            liQtde.Visibility = System.Windows.Visibility.Collapsed;
            this.winPaiPrincipal = winPai;
            this.lo = movimentos;
            selFuncionario = Login.get.User;
            fillFuncionario();
        }
        public EtiquetaUIGerenciarEtiquetaPerguntaAbertura(EntradaUIs.EntradaUI winPai, Movimento movimento)
        {
            InitializeComponent();

            liQtde.Visibility = System.Windows.Visibility.Collapsed;
            this.winPaiEntradaUI = winPai;
            this.lo.Add(movimento);
            selFuncionario = Login.get.User;
            fillFuncionario();
        }

        /// <summary>
        /// Sets neither parent field, so confirming from here shows no success message in another
        /// window.
        /// </summary>
        public EtiquetaUIGerenciarEtiquetaPerguntaAbertura(Guid ideMovimento, List<Movimento_Produto> listProdutos)
        {
            InitializeComponent();

            liQtde.Visibility = System.Windows.Visibility.Collapsed;
            this.lo.Add(new Movimento()
            {
                Ide = ideMovimento,
                Produtos = listProdutos
            });
            selFuncionario = Login.get.User;
            fillFuncionario();
        }

        private void callBuscaFuncionario()
        {
            // The current text of the code field is passed to the search as its starting value.
            using (MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search wf = new MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search(txtFuncionario.getStringValue(), null, MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                wf.ShowDialog();
                // Whatever the search dialog returns replaces the employee before the fields are
                // refreshed.
                this.selFuncionario = wf.selectedObject;
                fillFuncionario();
            }
        }

        private void fillFuncionario()
        {
            this.txtFuncionario.EditValue = this.selFuncionario.Codigo;
            this.lblFuncionario__Nome.Label = selFuncionario.Nome;
        }

        private void confirmar()
        {
            try
            {
                // The selected list index is cast straight to the enum, so the list items must
                // appear in the same order as the enum values.
                Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta gerarEtiqueta = ((Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta)lbGerarEtiqueta.SelectedIndex);
                // The quantity is read in every mode, even when its field is hidden.
                var qtde = txtQtde.getIntValue();

                ProdutoUIs.GerenciarEtiquetasUI newWin = new ProdutoUIs.GerenciarEtiquetasUI(selFuncionario,
                                                                                             lo,
                                                                                             gerarEtiqueta,
                                                                                             qtde);
                newWin.Show();
                // This window closes right after the label manager opens, so the success message
                // goes to the parent window rather than here.
                Close();

                if (winPaiPrincipal != null)
                    this.winPaiPrincipal.bResult.Content = "As impressões de etiqueta foram agendadas com sucesso!";
                else if (winPaiEntradaUI != null)
                    this.winPaiEntradaUI.bStatus.Content = "As impressões de etiqueta foram agendadas com sucesso!";
            }
            catch (Exception ex)
            {
                // Errors raised while building or opening the label manager are shown in this
                // window's status bar.
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void cbGerar_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The field is hidden first so that any choice other than by-quantity leaves the
            // quantity field hidden.
            liQtde.Visibility = System.Windows.Visibility.Collapsed;
            if ((this.lbGerarEtiqueta.SelectedIndex).Equals((Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta.GerarPorQuantidade.toInt())))
            {
                liQtde.Visibility = System.Windows.Visibility.Visible;
            }
        }
        private void txtFuncionario_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callBuscaFuncionario();
        }

        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            // A non-zero code loads that employee through FuncionarioBLL.getComPermissao; an empty
            // or zero code opens the search instead.
            if (this.txtFuncionario.getIntValue().isNotZero())
            {
                selFuncionario = FuncionarioBLL.getComPermissao(this.txtFuncionario.getIntValue());
                fillFuncionario();
            }
            else
                callBuscaFuncionario();
        }

        private void ThemedWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and F2 confirm in the same way as the confirm button.
            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.F2))
                confirmar();
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e) => callBuscaFuncionario();

        public void Dispose()
        {
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmar();
    }
}
