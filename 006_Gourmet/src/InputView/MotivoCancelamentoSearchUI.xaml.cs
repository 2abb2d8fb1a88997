/*
 * Shows a paged grid of reasons and applies the chosen one according to tipoMotivo. Depending on
 * that type, it un-effects sales, cancels an item, closes a table that was not effected, or
 * records a discount or surcharge reason on an item or on the sale. The constructor stores its
 * arguments, picks the sale, sets the type, wires the grid to an on-demand source, applies the
 * Gourmet theme, places itself in principal.layInput and sets the title. Confirming, by button or
 * by double click, loads the selected reason and runs the matching branch. It always leaves
 * through closeAndSetTheme, even when an exception is caught. tipoMotivo and selMotivo are static,
 * so every instance and the static FetchRows share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using BLL;
using Util.Extensions;
using static Util.Extensions.StringExtension;
using static Util.Extensions.ListGeneric;
using System.Windows.Documents;
using DevExpress.Xpf.Data;
using static Util.Extensions.GuidExtension;

namespace Gourmet.InputView
{
    /// <summary>
    /// Lógica interna para MotivoCancelamentoSearchUI.xaml
    /// </summary>
    public partial class MotivoCancelamentoSearchUI : UserControl
    {
        Principal principal;
        /// <summary>
        /// Static, and overwritten with the reason looked up on each confirmation.
        /// </summary>
        private static Entity.MotivoCancelamento selMotivo = new Entity.MotivoCancelamento();
        private Movimento selMov;
        private List<Entity.Movimento> movimentosParaDesefetivacao;
        private Entity.Movimento_Produto selMovProd;
        private Tela tela;
        private Entity.Funcionario funcionario;
        private bool buttonResized = false;
        /// <summary>
        /// Static because the static FetchRows reads it. Each constructor overwrites it with its
        /// own tipo.
        /// </summary>
        private static int tipoMotivo = Entity.MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DEVOLUCAO.toInt();

        public MotivoCancelamentoSearchUI(Principal principal, int tipo, Entity.Movimento movimento = null, List<Movimento> movimentosParaDesefetivacao = null, Funcionario funcionario = null, Entity.Tela tela = null)
        {
            InitializeComponent();
            this.principal = principal;
            this.movimentosParaDesefetivacao = movimentosParaDesefetivacao;
            this.funcionario = funcionario;
            this.tela = tela;
            selMov = principal.vendaRapidaView.selObject;
            // The passed movimento replaces the view's selected sale whenever one is given, and
            // also when the selected sale's Ide is empty.
            if (selMov.Ide.isEmpty() || movimento != null)
                selMov = movimento;
            selMovProd = principal.vendaRapidaView.selMov_Prod;
            // The type is set before the grid's source is created, so its fetches list reasons of
            // this type.
            tipoMotivo = tipo;            
            updateGrid();
            changeTheme(Entity.Enumerators.Theme.Gourmet);
            configInputViewMotivoCancelamentoSearch();
            selecionarTitulo(tipo);
        }

        public void configInputViewMotivoCancelamentoSearch()
        {
            principal.grpUserControl.Visibility = System.Windows.Visibility.Collapsed;
            principal.layInput.Visibility = System.Windows.Visibility.Visible;
            principal.layInput.Children.Clear();
            principal.layInput.Children.Add(this);
        }

        private void changeTheme(Entity.Enumerators.Theme theme)
        {
            string pdvDefaultPath = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            var pDV_DefaultResources = new ResourceDictionary() { Source = new Uri(pdvDefaultPath, UriKind.RelativeOrAbsolute) };
            string themePath = "pack://application:,,,/Gourmet;component/Resources/styles/" + CommonVr.getThemeFileName(theme);
            var themeResources = new ResourceDictionary() { Source = new Uri(themePath, UriKind.RelativeOrAbsolute) };

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(pDV_DefaultResources);
            this.Resources.MergedDictionaries.Add(themeResources);
            principal.changeTheme(theme);
        }

        private void closeAndSetTheme(bool validSelectItem = false, bool clearForm = false)
        {
            // Every exit resets to the Default theme and uses the after-cancellation layout.
            changeTheme(Entity.Enumerators.Theme.Default);
            principal.showLayoutTelasAfterCancelamento();
            // validSelectItem is true only from Voltar. The item is marked and shown again only
            // when validQuantidadeDeAdicionaisParaLancarKit returns something non-empty.
            if (validSelectItem && Movimento_ProdutoBLL.validQuantidadeDeAdicionaisParaLancarKit(selMovProd, selMov).isNotEmpty())
            {
                principal.vendaRapidaView.marcaItemComoSelecionado(selMovProd);
                principal.vendaRapidaView.showSelectedItem(selMovProd);
            }
            // Only the AUTORIZACAO_PERMISSAO branch asks for the sale form to be cleared.
            if (clearForm)
                principal.vendaRapidaView.clearForm(true);
        }

        public void updateGrid()
        {
            try
            {
                // The DevExpress InfiniteSource loads rows page by page through FetchRows as the
                // grid scrolls. It is disposed when this control unloads.
                InfiniteSource source = new InfiniteSource()
                {
                    ElementType = typeof(Entity.MotivoCancelamento)
                };
                this.Unloaded += (o, e) => { source.Dispose(); };

                source.FetchRows += (o, e) =>
                {
                    var result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridControl.ItemsSource = source;
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }

        static FetchRowsResult FetchRows(FetchRowsEventArgs e)
        {
            // AUTORIZACAO_PERMISSAO lists the item-cancellation reasons. Every other type lists
            // reasons of its own type.
            int tipoMovItem = tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.AUTORIZACAO_PERMISSAO.toInt()) ? MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_CANCELAMENTO.toInt() : tipoMotivo;

            // The page size is the user's Linhas setting, with skip and order taken from the grid.
            // For example, with Linhas 20, a page of 20 sets HasMoreRows, so the next fetch skips
            // 20. A page of 7 ends the list. With exactly 40 rows, the third fetch returns 0 rows.
            List<Entity.MotivoCancelamento> sublist = BLL.MotivoCancelamentoBLL.list(String.Empty, e.getOrderBy(), e.Skip, Entity.Login.get.User.Linhas, tipoMovItem);
            object[] visibleListItems = sublist.ToArray();
            return new FetchRowsResult(visibleListItems, sublist.Count == Entity.Login.get.User.Linhas, null);
        }

        private void callConfirmar()
        {
            try
            {
                // Any exception from this check, the lookup or a branch below lands in the catch,
                // which closes the view and reports the message.
                gridControl.validSelectedRow();
                selMotivo = BLL.MotivoCancelamentoBLL.get(gridControl.getGuidValueFromSelectedItem("Ide"));

                // Only the un-effect branch sets a message. Every other branch clears the result
                // label with an empty string.
                string msg = string.Empty;

                if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESFETIVACAO.toInt()))
                {
                    cancelaMovimento();
                    msg = "Movimento desefetivado com sucesso.";
                    closeAndSetTheme();
                }
                else if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_CANCELAMENTO.toInt()))
                {
                    selMovProd.MotivoCancelamento__Ide = selMotivo.Ide;
                    MotivoCancelamentoBLL.updateMotivoItem(selMovProd, tipoMotivo);
                    // When no employee was passed, the logged-in user is used.
                    BLL.MovimentoBLL.cancelaItemTransaction(selMov, selMovProd, funcionario ?? Entity.Login.get.User, tela, true, Movimento_Produto.TIPO.CANCELAMENTO, selMotivo.Ide);

                    // The cancellation is sent to print and KDS in two cases. One is when
                    // auto-print on cancel is on and the item already has a print date. The other
                    // is when KDS mode is active and the product has a print area.
                    if ((Entity.Login.get.Gourmet.ImprimeCancelAuto && selMovProd.Impressao_Data.isNotDefaultDate()) || (MovimentoProdutoKdsBLL.modoKdsIsAtivo() && selMovProd.Produto.Area_Impressao__Ide.isNotEmpty()))
                        MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(selMov, selMovProd, TIPO_IMPRESSAO_ITEM.CANCELAMENTO, Entity.Login.get.Gourmet.AreasImpressao, false, true, false);

                    // After cancelling, the view's reference no longer points to the cancelled
                    // item.
                    selMovProd = new Movimento_Produto();
                    closeAndSetTheme();
                }
                else if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.AUTORIZACAO_PERMISSAO.toInt()))  
                {
                    selMovProd.MotivoCancelamento__Ide = selMotivo.Ide;
                    // The reason is recorded with the item-cancellation type, not with
                    // AUTORIZACAO_PERMISSAO, before the table is closed.
                    MotivoCancelamentoBLL.updateMotivoItem(selMovProd, MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_CANCELAMENTO.toInt());
                    Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(selMov, funcionario ?? Entity.Login.get.User, Entity.Login.get.Gourmet.AreasImpressao);
                    closeAndSetTheme(false, true);
                }
                else if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESCONTO_ACRESCIMO_ITEM.toInt()))
                {
                    // Discount and surcharge reasons go in MotivoDescontoAcrescimo__Ide, not in
                    // the cancellation reason field.
                    selMovProd.MotivoDescontoAcrescimo__Ide = selMotivo.Ide;
                    MotivoCancelamentoBLL.updateMotivoItem(selMovProd, tipoMotivo);
                    closeAndSetTheme();
                }
                else if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESCONTO_ACRESCIMO_VENDA.toInt()))
                {
                    selMov.MotivoDescontoAcrescimo__Ide = selMotivo.Ide;
                    MotivoCancelamentoBLL.updateMotivoMovimento(selMov, tipoMotivo.toInt());
                    closeAndSetTheme();
                }
                principal.bResult.Content = msg;
            }
            catch (Exception ex)
            {
                // The view closes before the error is shown, so a failed confirmation cannot be
                // retried here.
                closeAndSetTheme();
                principal.setResult(ex.getExceptionMessage());
            }
        }

        private void cancelaMovimento()
        {
            // A non-empty list is un-effected in one call. The footer icons are updated only when
            // the list holds exactly one sale, so a list of 3 leaves the footer unchanged. Without
            // a list, only selMov is un-effected.
            if (movimentosParaDesefetivacao.isNotEmpty())
            {
                MovimentoBLL.desefetivaSaidasWithMotivoCancelamento(movimentosParaDesefetivacao, selMotivo);
                if(movimentosParaDesefetivacao.Count.Equals(1))
                    principal.setIconsFooter(movimentosParaDesefetivacao.First());
            }
            else
            {
                MovimentoBLL.desefetivaSaidasWithMotivoCancelamento(new List<Entity.Movimento>() { selMov }, selMotivo);
                principal.setIconsFooter(selMov);
            }

            // Prints one ticket per listed sale only when the print option is on and a list was
            // given; otherwise, with the option on, one ticket is printed for the un-effected sale.
            if (Entity.Login.get.Gourmet.ImprimirDesefetivacao && movimentosParaDesefetivacao.isNotEmpty())
            {
                foreach (var mov in movimentosParaDesefetivacao)
                    TicketBLL.printTermica_Desefetivacao(mov);
            }
            else if (Entity.Login.get.Gourmet.ImprimirDesefetivacao)
                TicketBLL.printTermica_Desefetivacao(selMov);
        }

        private void btnVoltar_Click(object sender, RoutedEventArgs e)
        {
            // Only Voltar asks to re-select the item on exit.
            closeAndSetTheme(true);
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            callConfirmar();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            buttonResized = App.resizeSimpleButtons(this, buttonResized);
        }

        /// <summary>
        /// Double-clicking a row confirms in the same way as the Confirmar button.
        /// </summary>
        private void tableView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            callConfirmar();
        }

        private void selecionarTitulo(int tipoMotivo)
        {
            // AUTORIZACAO_PERMISSAO shares the item-cancellation title. A type matched by no
            // branch leaves the label unchanged.
            if(tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_CANCELAMENTO.toInt()) || tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.AUTORIZACAO_PERMISSAO.toInt()))
                this.lblTituloTextArea.Content = "Selecione o motivo para o cancelamento de item.";
            else if(tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESFETIVACAO.toInt()))
                this.lblTituloTextArea.Content = "Selecione o motivo para o cancelamento do movimento.";
            else if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESCONTO_ACRESCIMO_ITEM.toInt()))
                this.lblTituloTextArea.Content = "Selecione o motivo para o desconto do item.";
            else if (tipoMotivo.Equals(MotivoCancelamento.TIPO_CANCELAMENTO.MOTIVO_DESCONTO_ACRESCIMO_VENDA.toInt()))
                this.lblTituloTextArea.Content = "Selecione o motivo para o desconto do movimento.";

        }
    }
}
