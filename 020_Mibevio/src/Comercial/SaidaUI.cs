/*
 * Drives the sales exit screen's receipt step and fills its status panels from the current
 * movement held in selObject, using configTela for behaviour switches. callFinanceiro validates
 * the movement, recalculates promotions, and opens one of two receipt dialogs chosen by
 * configTela.TipoTelaRecebimento. After a confirmed receipt it runs the post-efetivation steps;
 * after a cancelled one it rolls back promotions, financial entries and discounts. The fill
 * methods read selObject, and movFilho as a fallback for fiscal documents, to set icons, colors,
 * tooltips and ribbon item contents. Errors in the two public entry points are shown in bStatus
 * rather than thrown.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.LayoutControl;
using MibeVio.Comercial.SaidaUIs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Linq;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows.Media;
using WpfKb.Controls;
using System.Windows.Media.Animation;
using Util.Extensions;
using Entity;
using Util.Exceptions;
using Entity.Enumerators;
using System.Windows.Threading;
using System.IO.Compression;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Tela de saídas
    /// </summary>
    public partial class SaidaUI : ThemedWindow
    {

        /// <summary> Abre a tela de recebimento conforme a configuração e processa o financeiro do movimento </summary>
        private void callFinanceiro()
        {
            // Clears any earlier status text so the bar only shows an error from this attempt;
            // every exception below is caught at the end and shown there.
            bStatus.resetContent();
            try
            {
                // If the ribbon item cannot take focus, the record is treated as invalid and the
                // flow stops before any validation or recalculation runs.
                if (!biFinanceiro.Focus())
                    throw new ExceptionFP("Registro inválido");

                // Any validation failure throws, which skips everything below and lands in the
                // catch at the end of the method.
                BLL.MovimentoBLL.isValidCallFinanceiro(selObject, blnAlterado, true);

                // Promotions are recalculated only while the movement is not efetivado, so an
                // efetivado movement keeps the prices it was closed with.
                if (selObject.isNotEfetivado())
                    calcPromocao();

                // Sale prices are checked after the promotion recalculation, so the check sees the
                // recalculated values.
                BLL.MovimentoBLL.isValidPrecoVenda(selObject);

                // Verifica se o cliente tem debitos em atraso
                bool blnClienteAtraso = BLL.Cli_ForBLL.verificaClienteAtrasado(selObject, configTela.ClienteAtraso, configTela.ClientePadrao);

                // Runs before either receipt dialog opens.
                verificarEntregaProgramada();

                // Compares the configured screen type with the enum's integer value. A value that
                // matches neither TELA nor FORMA_PAGAMENTO opens no dialog and changes nothing.
                if (configTela.TipoTelaRecebimento.Equals(ConfiguracaoEnumerators.SaidaEnumerators.TipoTelaRecebimentoEnumerator.TELA.toInt()))
                {
                    // Tela antiga - tipo de venda

                    using (SaidaUI_Recebimento fs = new SaidaUI_Recebimento(selObject, blnClienteAtraso, configTela.PermiteCredito, configTela.TrocoEmCredito, configTela.VerificarEstoque, configTela) { Owner = this })
                    {
                        // ShowDialog returns a nullable bool that is read with .Value. Only on a
                        // true result does the dialog's copy of the movement replace selObject and
                        // the post-efetivation steps run; cancelling leaves selObject as it was.
                        if (fs.ShowDialog().Value)
                        {
                            selObject = fs.selObject;
                            runAfterEfetivacaoFinanceiro();
                        }
                    }
                }
                else if (configTela.TipoTelaRecebimento.Equals(ConfiguracaoEnumerators.SaidaEnumerators.TipoTelaRecebimentoEnumerator.FORMA_PAGAMENTO.toInt()))
                {


                    // Tela nova - Forma de pagamento

                    var isEfetivado = !selObject.isMovEfetivadoOrMovOnlyTrocaEfetivado();

                    // isEfetivado holds the state from before the dialog opened: it is true when
                    // the movement was not yet efetivado, nor efetivado only through a troca. It
                    // is compared with the state after the dialog closes.
                    using (SaidaUIRecebimento fs = new SaidaUIRecebimento(selObject, configTela.VerificarEstoque, null, SaidaUIRecebimento.TIPO.OUTRAS_OPCOES,
                           0m, this, configTela)
                    { Owner = this })
                    {
                        // The dialog is evaluated last in the condition because of the
                        // short-circuit. A false result means a cancelled receipt, and triggers
                        // the rollback below: promotions are reloaded, financial entries are
                        // removed, CresceVendas discounts are reverted, and the product list is
                        // refilled.
                        if ((!isEfetivado || !selObject.isMovEfetivadoOrMovOnlyTrocaEfetivado()) && !fs.ShowDialog().Value)
                        {
                            // Acertar os valores de promoção dos itens do n movimento
                            foreach (var pmI in selObject.ProdutosOnlyEntradaSaida.Where(i => i.Produto.hasPromocao))
                            {
                                // Reloads the stored promotion list only for items whose product
                                // has a promotion, so their prices can return to the stored
                                // promotion data after the cancelled receipt.
                                pmI.Produto.Promocao = BLL.ProdutoPromocaoBLL.listByProduto(pmI.Produto__Ide);
                            }
                            // Removes the financial entries through the modal processing screen,
                            // reporting progress with progressoParameter. Discounts are reverted
                            // afterwards, and the product grid is refilled last so that it shows
                            // the reverted values.
                            ProcessamentoModalUI.removeAllFinanceiro(this, selObject, progressoParameter);
                            BLL.CresceVendas.CresceVendasBLL.revertDescontosCresceVendas(selObject, true);
                            fillListProdutos();
                        }

                        // The post-efetivation steps run only when the movement changed from not
                        // efetivado before the dialog to efetivado after it. For example, a
                        // movement that was already efetivado when the dialog opened gives
                        // isEfetivado false, so these steps do not run again.
                        if (isEfetivado && selObject.isMovEfetivadoOrMovOnlyTrocaEfetivado())
                        {
                            runAfterEfetivacaoFinanceiro();
                            // Only this receipt flow calls runDfeBasedOnFormaPagamento, and it
                            // runs after runAfterEfetivacaoFinanceiro. The TELA flow does not call
                            // it.
                            runDfeBasedOnFormaPagamento();
                        }

                        // The financial list is refreshed on every outcome of this flow:
                        // confirmed, cancelled, or unchanged.
                        fillFinanceiros();

                    }
                }
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        /// <summary>
        /// Stores the items that are not marked for delivery in the produtosRetirada field,
        /// recalculates freight on selObject with them, then saves and refreshes the grid. The
        /// freight is calculated before saveForm so the saved movement includes it.
        /// </summary>
        private void calculaFreteAntesDeReceber()
        {
            produtosRetirada = BLL.MovimentoProdutoEntregaBLL.listApenasNaoEntrega(selObject.Ide);
            BLL.MovimentoBLL.calcFreteItens(selObject, false, false, produtosRetirada);
            saveForm(false);
            fillListProdutos();
        }

        private void fillIconEfetivado()
        {
            // Both icons are hidden first, so a movement that meets neither condition below ends
            // with no icon shown.
            imgEfetivado_Estoque.Visibility = System.Windows.Visibility.Hidden;
            imgEfetivado_Financ.Visibility = System.Windows.Visibility.Hidden;

            // For a desefetivado movement, both tooltips use the single Desefetivado_Data and
            // different icons are shown. Otherwise each icon shows its own efetivation date.
            if (selObject.Desefetivado)
            {
                // The stock icon needs the stock flag, an operation that moves stock, and at least
                // one entry or exit item. In the other branch, the Any check also keeps Max from
                // running over an empty item list.
                if (selObject.EfetivadoEstoque && selObject.Operacao.Estoque && selObject.ProdutosOnlyEntradaSaida.Any())
                {
                    imgEfetivado_Estoque.Visibility = System.Windows.Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Business Objects\\BO_Price_Item.svg"), null);
                    imgEfetivado_Estoque.ToolTip = "Desefetivado Estoque em " + selObject.Desefetivado_Data.toStringDateTimeOrEmpty();
                }

                if (selObject.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = System.Windows.Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Outlook Inspired\\BuyNow.svg"), null);
                    imgEfetivado_Financ.ToolTip = "Desefetivado Financeiro em " + selObject.Desefetivado_Data.toStringDateTimeOrEmpty();
                }
            }
            else
            {
                if (selObject.EfetivadoEstoque && selObject.Operacao.Estoque && selObject.ProdutosOnlyEntradaSaida.Any())
                {
                    imgEfetivado_Estoque.Visibility = System.Windows.Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Business Objects\\BO_Security_Permission_Type.svg"), null);
                    // The stock date shown is the latest Efetivado_Estoque_Data among the entry
                    // and exit items.
                    imgEfetivado_Estoque.ToolTip = "Efetivado Estoque em " + selObject.ProdutosOnlyEntradaSaida.Max(i => i.Efetivado_Estoque_Data).toStringDateTimeOrEmpty();
                }

                if (selObject.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = System.Windows.Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Icon Builder\\Travel_CurrencyExchange.svg"), null);
                    imgEfetivado_Financ.ToolTip = "Efetivado Financeiro em " + selObject.EfetivadoFinanceiroData.toStringDateTimeOrEmpty();

                    // The carnê print item is updated only for an efetivado financial that is not
                    // desefetivado. In every other case it keeps whatever visibility it already
                    // had.
                    biEtiquetaCarne.IsVisible = selObject.isShowPrintCarne();
                }
            }

            // Fields are locked only after the icons are set. App.DoEvents then lets the window
            // repaint before control returns.
            bloqueiaCamposParaMovimentosNaoEditaveis();
            App.DoEvents();
        }

        /// <summary> 
        /// Busca uma Saída
        /// </summary>
        public void callSearchSeq()
        {
            // Clears the status text. Any error is written to the status bar, and the splash
            // screen is closed in the finally block even when an exception occurs.
            bStatus.Content = string.Empty;
            try
            {
                Venda_RapidaUI_Sequencia fs = new Venda_RapidaUI_Sequencia(Venda_RapidaUI_Sequencia.TIPO_BUSCA_SEQUENCIA.MIBEVIO, null, configTela.Recalcular_Produtos_Movimento) { Owner = this };
                // GetValueOrDefault treats a null dialog result as a cancel. The chosen movement
                // is validated as an exit type before clearForm runs, so an invalid choice leaves
                // the current form untouched.
                if (fs.ShowDialog().GetValueOrDefault())
                {
                    BLL.MovimentoBLL.isValidCarregarMovimentoTipoSaida(fs.movimento);

                    clearForm();
                    selObject = fs.movimento;
                    fillForm(selObject);
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                if (DXSplashScreen.IsActive)
                    DXSplashScreen.Close();
            }
        }

        /// <summary>
        /// For each of the four document types, values come from selObject unless its document Ide
        /// is Guid.Empty; in that case they are taken from movFilho. A panel is then hidden when
        /// the resulting identifier is empty. Otherwise it is shown, and its colors are chosen by
        /// the situação.
        /// </summary>
        private void fillDocFiscais()
        {
            Guid NFe_Identificador;
            string NFe_Situacao;
            int NFe_Serie;
            int NFe_Numero;
            string NFe_SituacaoDesc;
            string NFe_Chave;
            string NFe_Protocolo;

            if (selObject.NFe.Ide.Equals(Guid.Empty))
            {
                NFe_Identificador = movFilho.NFe_Identificador;
                NFe_Situacao = movFilho.NFe.NFe_Situacao;
                NFe_Serie = movFilho.NFe.Serie;
                NFe_Numero = movFilho.NFe.Numero_Nota;
                NFe_SituacaoDesc = movFilho.NFe.getNFe_Situacao;
                NFe_Chave = movFilho.NFe.Chave_Acesso;
                NFe_Protocolo = movFilho.NFe.Protocolo_Autorizacao;
            }
            else
            {
                NFe_Identificador = selObject.NFe_Identificador;
                NFe_Situacao = selObject.NFe.NFe_Situacao;
                NFe_Serie = selObject.NFe.Serie;
                NFe_Numero = selObject.NFe.Numero_Nota;
                NFe_SituacaoDesc = selObject.NFe.getNFe_Situacao;
                NFe_Chave = selObject.NFe.Chave_Acesso;
                NFe_Protocolo = selObject.NFe.Protocolo_Autorizacao;
            }


            Guid NFCe_Identificador;
            string NFCe_Situacao;
            int NFCe_Serie;
            int NFCe_Numero;
            string NFCe_SituacaoDesc;
            string NFCe_Chave;
            string NFCe_Protocolo;

            if (selObject.NFCe.Ide.Equals(Guid.Empty))
            {
                NFCe_Identificador = movFilho.NFCe_Identificador;
                NFCe_Situacao = movFilho.NFCe.NFe_Situacao;
                NFCe_Serie = movFilho.NFCe.Serie;
                NFCe_Numero = movFilho.NFCe.Numero_Nota;
                NFCe_SituacaoDesc = movFilho.NFCe.getNFe_Situacao;
                NFCe_Chave = movFilho.NFCe.Chave_Acesso;
                NFCe_Protocolo = movFilho.NFCe.Protocolo_Autorizacao;
            }
            else
            {
                NFCe_Identificador = selObject.NFCe_Identificador;
                NFCe_Situacao = selObject.NFCe.NFe_Situacao;
                NFCe_Serie = selObject.NFCe.Serie;
                NFCe_Numero = selObject.NFCe.Numero_Nota;
                NFCe_SituacaoDesc = selObject.NFCe.getNFe_Situacao;
                NFCe_Chave = selObject.NFCe.Chave_Acesso;
                NFCe_Protocolo = selObject.NFCe.Protocolo_Autorizacao;
            }


            Guid CFe_Identificador;
            string CFe_Situacao;
            int CFe_Serie;
            int CFe_Numero;
            string CFe_SituacaoDesc;
            string CFe_Chave;
            string CFe_Protocolo;
            string CFe_ChaveCancelamento;
            int CFe_NumeroCupomCancelamento;

            if (selObject.CFe.Ide.Equals(Guid.Empty))
            {
                CFe_Identificador = movFilho.CFeIdentificador;
                CFe_Situacao = movFilho.CFe.NFe_Situacao;
                CFe_Serie = movFilho.CFe.Serie;
                CFe_Numero = movFilho.CFe.Numero_Nota;
                CFe_SituacaoDesc = movFilho.CFe.getNFe_Situacao;
                CFe_Chave = movFilho.CFe.Chave_Acesso;
                CFe_Protocolo = movFilho.CFe.Protocolo_Autorizacao;
                CFe_ChaveCancelamento = movFilho.CFe.ChaveAcessoCancelamento;
                CFe_NumeroCupomCancelamento = movFilho.CFe.NumeroCupomCancelamento;
            }
            else
            {
                CFe_Identificador = selObject.CFeIdentificador;
                CFe_Situacao = selObject.CFe.NFe_Situacao;
                CFe_Serie = selObject.CFe.Serie;
                CFe_Numero = selObject.CFe.Numero_Nota;
                CFe_SituacaoDesc = selObject.CFe.getNFe_Situacao;
                CFe_Chave = selObject.CFe.Chave_Acesso;
                CFe_Protocolo = selObject.CFe.Protocolo_Autorizacao;
                CFe_ChaveCancelamento = selObject.CFe.ChaveAcessoCancelamento;
                CFe_NumeroCupomCancelamento = selObject.CFe.NumeroCupomCancelamento;
            }

            Guid NFSe_Identificador;
            string NFSe_Situacao;
            int NFSe_Numero;
            string NFSe_SituacaoDesc;

            if (selObject.NFSe.Ide.Equals(Guid.Empty))
            {
                NFSe_Identificador = movFilho.NFSeIdentificador;
                NFSe_Situacao = movFilho.NFSe.NFe_Situacao;
                NFSe_Numero = movFilho.NFSe.Numero_Nota;
                NFSe_SituacaoDesc = movFilho.NFSe.getNFe_Situacao;
            }
            else
            {
                NFSe_Identificador = selObject.NFSeIdentificador;
                NFSe_Situacao = selObject.NFSe.NFe_Situacao;
                NFSe_Numero = selObject.NFSe.Numero_Nota;
                NFSe_SituacaoDesc = selObject.NFSe.getNFe_Situacao;
            }

            // NFe
            if (NFe_Identificador.Equals(Guid.Empty))
            {
                lycNFe.Visibility = Visibility.Hidden;
                rpgDadosNFe.IsVisible = false;
            }
            else
            {
                lycNFe.Visibility = Visibility.Visible;
                // The "###,###,###" format prints only significant digits. A number of 0 therefore
                // shows as an empty string, and 1234567 shows as 1,234,567 with the current
                // culture's group separator.
                txtNumNFe.Text = NFe_Numero.ToString("###,###,###");
                LinearGradientBrush backgroudColor = new LinearGradientBrush();
                if (NFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.AUTORIZADA).ToString()))
                {
                    // The gradient runs from the vertical center to the bottom edge. Authorized is
                    // green; contingency is orange, cancelled red, and inutilizada dark grey to
                    // black. Processando is blue.
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(44, 79, 37), Color.FromRgb(69, 112, 63), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.CONTINGENCIA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(255, 175, 75), Color.FromRgb(255, 146, 10), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.CANCELADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(242, 0, 0), Color.FromRgb(201, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.INUTILIZADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(69, 72, 77), Color.FromRgb(0, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFe_Situacao.Equals(Movimento_NFe.SITUACAO.Processando.toStringDescription()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(0, 0, 200), Color.FromRgb(0, 0, 255), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                // One brush is shared by both borders and both text backgrounds, so all four
                // always show the same status color.
                borderNFe.BorderBrush = backgroudColor;
                borderNumNFe.BorderBrush = backgroudColor;
                txtNFe.Background = backgroudColor;
                txtNumNFe.Background = backgroudColor;

                rpgDadosNFe.IsVisible = true;
                biSerieNFe.Content = NFe_Serie;
                biNumeroNFe.Content = NFe_Numero;
                biStatusNFe.Content = NFe_SituacaoDesc;
                biChaveNFe.Content = NFe_Chave;
                biProtocoloNFe.Content = NFe_Protocolo;
            }


            // NFCe
            if (NFCe_Identificador.Equals(Guid.Empty))
            {
                lycNFCe.Visibility = Visibility.Hidden;
                rpgDadosNFCe.IsVisible = false;
            }
            else
            {
                lycNFCe.Visibility = Visibility.Visible;
                txtNumNFCe.Text = NFCe_Numero.ToString("###,###,###");
                LinearGradientBrush backgroudColor = new LinearGradientBrush();
                if (NFCe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.AUTORIZADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(44, 79, 37), Color.FromRgb(69, 112, 63), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFCe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.CONTINGENCIA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(255, 175, 75), Color.FromRgb(255, 146, 10), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFCe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.CANCELADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(242, 0, 0), Color.FromRgb(201, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFCe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.INUTILIZADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(69, 72, 77), Color.FromRgb(0, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFCe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.Transmitida).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(20, 154, 255), Color.FromRgb(29, 100, 148), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFCe_Situacao.Equals(Movimento_NFe.SITUACAO.Processando.toStringDescription()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(0, 0, 200), Color.FromRgb(0, 0, 255), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                borderNFCe.BorderBrush = backgroudColor;
                borderNumNFCe.BorderBrush = backgroudColor;
                txtNFCe.Background = backgroudColor;
                txtNumNFCe.Background = backgroudColor;

                rpgDadosNFCe.IsVisible = true;
                biSerieNFCe.Content = NFCe_Serie;
                biNumeroNFCe.Content = NFCe_Numero;
                biStatusNFCe.Content = NFCe_SituacaoDesc;
                biChaveNFCe.Content = NFCe_Chave;
                biProtocoloNFCe.Content = NFCe_Protocolo;
            }


            // CFe
            if (CFe_Identificador.Equals(Guid.Empty))
            {
                lycCFe.Visibility = Visibility.Hidden;
                rpgDadosCFe.IsVisible = false;
            }
            else
            {
                lycCFe.Visibility = Visibility.Visible;
                txtNumCFe.Text = CFe_Numero.ToString("###,###,###");
                LinearGradientBrush backgroudColor = new LinearGradientBrush();
                if (CFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.AUTORIZADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(44, 79, 37), Color.FromRgb(69, 112, 63), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (CFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.CONTINGENCIA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(255, 175, 75), Color.FromRgb(255, 146, 10), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (CFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.CANCELADA).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(242, 0, 0), Color.FromRgb(201, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (CFe_Situacao.Equals(((char)Movimento_NFe.SITUACAO.Transmitida).ToString()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(20, 154, 255), Color.FromRgb(29, 100, 148), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                borderCFe.BorderBrush = backgroudColor;
                borderNumCFe.BorderBrush = backgroudColor;
                txtCFe.Background = backgroudColor;
                txtNumCFe.Background = backgroudColor;

                rpgDadosCFe.IsVisible = true;
                biSerieCFe.Content = CFe_Serie;
                biNumeroCFe.Content = CFe_Numero;
                biStatusCFe.Content = CFe_SituacaoDesc;
                biChaveCFe.Content = CFe_Chave;
                biChaveCancelamentoCFe.Content = CFe_ChaveCancelamento;
                // The cancellation key item is shown only when the key is not empty. The
                // cancellation coupon number is shown only when it is not zero.
                biChaveCancelamentoCFe.IsVisible = CFe_ChaveCancelamento.isNotEmpty();
                biNumeroCFeCancelamento.Content = CFe_NumeroCupomCancelamento;
                biNumeroCFeCancelamento.IsVisible = !CFe_NumeroCupomCancelamento.Equals(0); 
            }

            // NFSe
            if (NFSe_Identificador.isEmpty())
            {
                lycNFSe.Visibility = Visibility.Hidden;
                rpgDadosNFSe.IsVisible = false;
            }
            else
            {
                lycNFSe.Visibility = Visibility.Visible;
                // NFSe uses "n0" rather than the custom pattern, so a number of 0 shows as "0"
                // instead of an empty string.
                txtNumNFSe.Text = NFSe_Numero.ToString("n0");
                LinearGradientBrush backgroudColor = new LinearGradientBrush();
                if (NFSe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(44, 79, 37), Color.FromRgb(69, 112, 63), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFSe_Situacao.Equals(Movimento_NFe.SITUACAO.CONTINGENCIA.toStringDescription()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(255, 175, 75), Color.FromRgb(255, 146, 10), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFSe_Situacao.Equals(Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(242, 0, 0), Color.FromRgb(201, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (NFSe_Situacao.Equals(Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription()))
                {
                    backgroudColor = new LinearGradientBrush(Color.FromRgb(69, 72, 77), Color.FromRgb(0, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                borderNFSe.BorderBrush = backgroudColor;
                borderNumNFSe.BorderBrush = backgroudColor;
                txtNFSe.Background = backgroudColor;
                txtNumNFSe.Background = backgroudColor;

                rpgDadosNFSe.IsVisible = true;
                biNumeroNFSe.Content = NFSe_Numero;
                biStatusNFSe.Content = NFSe_SituacaoDesc;
            }


            // The coupon panel depends only on selObject.Cupom, with no movFilho fallback, and it
            // shows the CCF number.
            if (selObject.Cupom)
            {
                lycCF.Visibility = Visibility.Visible;
                txtNumCF.Text = selObject.CCF.ToString("###,###,###");
            }
            else
                lycCF.Visibility = Visibility.Hidden;
        }

        private void fillRomaneio()
        {
            // The chained assignment gives all five romaneio items the same visibility, which
            // depends on whether the romaneio Ide is set.
            biRomaneioNumero.IsVisible =
            biRomaneioCapacidadeKg.IsVisible =
            biRomaneioQtdeMov.IsVisible =
            biRomaneioSituacao.IsVisible =
            biRomaneioVeiculo.IsVisible = selObject.Romaneio.Ide.isNotEmpty();

            if (selObject.Romaneio.Ide.isNotEmpty())
            {
                // Replaces selObject.Romaneio with a copy loaded with its calculated fields before
                // the items are filled. This gives the vehicle capacity, the movement count and
                // the situação values for the items below.
                selObject.Romaneio = BLL.RomaneioBLL.getCalculateFieldsMovimento(selObject.Romaneio.Ide);
                biRomaneioNumero.Content = selObject.Romaneio.Numero.ToString();
                biRomaneioCapacidadeKg.Content = selObject.Romaneio.getCapacidadeVeiculo;
                biRomaneioVeiculo.Content = selObject.Romaneio.Veiculo.getNome;
                biRomaneioQtdeMov.Content = selObject.Romaneio.TotalMovimento__QtdeMovimento.ToString("n0");
                biRomaneioSituacao.Content = selObject.Romaneio.getSituacao;
            }

        }

        private void fillBorderOS()
        {
            try
            {
                #region OS

                // An empty OS Ide hides the OS panel and leaves its items with their earlier
                // contents.
                if (selObject.Movimento_OS.Ide.Equals(System.Guid.Empty))
                    lycOS.Visibility = System.Windows.Visibility.Hidden;
                else
                {
                    lycOS.Visibility = System.Windows.Visibility.Visible;
                    biOS_Tipo.Content = selObject.Movimento_OS.OS_Tipo.Nome;
                    biOS_Situacao.Content = selObject.Movimento_OS.OS_Situacao.Nome;
                    biOS_Prioridade.Content = selObject.Movimento_OS.getStr_Prioridade;
                    biOS_Ident_Eqpto.Content = selObject.Movimento_OS.Campo1;

                    txtNumOS.Text = selObject.Movimento_OS.Codigo_OS.ToString();

                    System.Windows.Media.Brush backgroudColor;
                    // The situação color string is parsed with ColorConverter, which accepts named
                    // colors and hex values such as "#FF0000". An empty string falls back to
                    // black. A string it cannot parse throws, and the catch below rethrows it to
                    // the caller.
                    if (!string.IsNullOrEmpty(selObject.Movimento_OS.OS_Situacao.Cor))
                    {
                        System.Windows.Media.Color color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(selObject.Movimento_OS.OS_Situacao.Cor);
                        backgroudColor = new System.Windows.Media.SolidColorBrush(color);
                    }
                    else
                        backgroudColor = System.Windows.Media.Brushes.Black;

                    // A single brush is assigned to the two borders and the two text backgrounds
                    // in one chained assignment.
                    borderOS.BorderBrush = borderNumOS.BorderBrush = txtOS.Background = txtNumOS.Background = backgroudColor;
                }
                #endregion
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The financial button runs the full receipt flow, and the new button only clears the
        /// form.
        /// </summary>
        private void biFinanceiro_ItemClick(object sender, ItemClickEventArgs e) { callFinanceiro(); }
        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) { clearForm(); }

    }
}
