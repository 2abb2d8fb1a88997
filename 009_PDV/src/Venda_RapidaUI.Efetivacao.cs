/*
 * Partial class for the quick-sale point-of-sale window, holding the handlers the cashier triggers
 * against the current movement kept in selObject. Most handlers follow one path: check a
 * permission through PermissionValidatorBLL, and if that fails, fall back to a supervisor release
 * through callLiberarPassword. They then open a dialog or call a BLL routine and refresh the
 * screen. Errors are caught and shown through mensagemPdv, so a failing action leaves the window
 * open. Saving, effecting and changing the operation all finish in updateAfterSave, which picks
 * the follow-up by whether the movement is now effected. Table (mesa) handlers and the inline
 * error overlay share txtEan focus handling.
 */
using BLL;
using BLL.CresceVendas;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using Entity.Configs;
using MibeVio.Comercial;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using System.Windows.Input;
using System.Linq;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.RelatoriosGerenciaisEnumerators;
using DevExpress.Xpf.Editors;
using MibeVio.CRM;
using MibeVio.Financeiro.RecebiveisUIs;
using DevExpress.Xpf.Grid;
using System.Collections.Generic;
using MibeVio.Comercial.SaidaUIs;
using System.Drawing.Printing;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Data;
using System.Windows.Resources;
using static Entity.Cli_For;
using Util;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.WindowsUI;
using static DevExpress.Xpf.Core.ThemedWindow;
using Entity.Enumerators.RelatorioEnumerators;

namespace PDV
{
    /// <summary>
    /// Lógica interna para Venda_RapidaUI
    /// </summary>
    public partial class Venda_RapidaUI
    {
        #region Methods-FP
        /// <summary>
        /// Because of the short-circuit ||, the password prompt only appears when the user lacks
        /// Rel_Gerencial_PDV. Only ExceptionFP is caught here, so any other exception reaches the
        /// caller.
        /// </summary>
        public void callRelatoriosGerenciais()
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Rel_Gerencial_PDV) || callLiberarPassword(Tela.Rel_Gerencial_PDV))
                {
                    var ui = new MibeVio.Comercial.RelatorioUIs.PdvGerencialUIs.GerencialRelatorioUI(Login.get.CaixaMov, Entity.Keys.TIPO.Pdv);
                    ui.ShowDialog();

                    // A second release, for Rel_Item_Cancelado_PDV, is required even after the
                    // report screen was allowed. The print runs only when the report screen set
                    // solicitarSenhaPDV.
                    if (ui.solicitarSenhaPDV)
                        if (callLiberarPassword(Tela.Rel_Item_Cancelado_PDV))
                            switch (ui.tipoRelatorio)
                            {
                                // This is the only report type handled after the dialog; any other
                                // tipoRelatorio falls through the switch and nothing is printed.
                                case TipoRelatorioGerencial.ItensCanceladosAcimaDoValorPermitido:
                                    TicketBLL.printTermica_ItensCancelados(Login.get.CaixaMov);
                                    break;
                            }
                }
            }
            catch (ExceptionFP ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Chama tela para ivincular vendedor no movimento.
        /// </summary>
        public void callInformaVendedor()
        {
            try
            {
                // The movement validation runs first, so callVendedor is never reached when it
                // throws; the message is then shown to the cashier.
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject, false);
                callVendedor(true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same flow as callInformaVendedor, but it fills the second seller through callVendedor2.
        /// </summary>
        public void callInformaVendedor2()
        {
            try
            {
                MovimentoBLL.validMovimentoEfetivadoOuMesclado(selObject, false);
                callVendedor2(true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Whatever selectedObject holds after the search window closes is assigned to the first
        /// commissioned client, because ShowDialog's result is not checked. The commission is
        /// persisted with updateClienteComissao. The using block disposes the search window
        /// afterwards.
        /// </summary>
        public void callInformarClienteComissionado()
        {
            try
            {
                using (var searchCliente = new Cliente_SearchUI(string.Empty, Cli_For.TIPO.Ambos, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null, true))
                {
                    searchCliente.ShowDialog();
                    
                    selObject.ClienteComissionado1 = searchCliente.selectedObject;
                    MovimentoBLL.updateClienteComissao(selObject);

                    // The whole movement is saved only when the PDV is not in manual-save mode and
                    // the movement has at least one product; an empty sale stays unsaved.
                    if (!Login.get.PDV.GravarManual && selObject.ProdutosOnlyEntradaSaida.Any())
                        saveMovimento();

                    fillClienteComissionado1();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Mirror of callInformarClienteComissionado for ClienteComissionado2, with the same save
        /// rule and refresh.
        /// </summary>
        public void callInformarClienteComissionado2()
        {
            try
            {
                using (var searchCliente = new Cliente_SearchUI(string.Empty, Cli_For.TIPO.Ambos, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null, true))
                {
                    searchCliente.ShowDialog();

                    selObject.ClienteComissionado2 = searchCliente.selectedObject;
                    MovimentoBLL.updateClienteComissao(selObject);

                    if (!Login.get.PDV.GravarManual && selObject.ProdutosOnlyEntradaSaida.Any())
                        saveMovimento();

                    fillClienteComissionado2();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The visibleLabel argument is overwritten before use, so the value passed in has no
        /// effect. The label is shown only when ClienteComissionado1__Ide is not empty.
        /// </summary>
        private void fillClienteComissionado1(bool visibleLabel = false)
        {
            txtClienteComissionado1.EditValue = selObject.ClienteComissionado1.getCodigoNome;
            visibleLabel = selObject.ClienteComissionado1__Ide.isNotEmpty();

            habilitaLabelClienteComissionado(visibleLabel);
        }

        /// <summary>
        /// Same as fillClienteComissionado1 for the second commissioned client and its label.
        /// </summary>
        private void fillClienteComissionado2(bool visibleLabel = false)
        {
            txtClienteComissionado2.EditValue = selObject.ClienteComissionado2.getCodigoNome;
            visibleLabel = selObject.ClienteComissionado2__Ide.isNotEmpty();

            habilitaLabelClienteComissionado2(visibleLabel);
        }

        /// <summary>
        /// Throws ExceptionFP when the movement is already effected, blocking any price-table
        /// change.
        /// </summary>
        private void validCallTabelaPreco()
        {
            if (selObject.isEfetivado())
                throw new ExceptionFP("Movimento já efetivado.");
        }

        /// <summary>
        /// Mostra a tela de configuração da tabela de preco
        /// </summary>
        private void callTabela()
        {
            // validAlterarTabela runs after the window is built but before it is shown, so a throw
            // disposes the window unseen. Only a true DialogResult applies the chosen table. With
            // AlteraTabelaRecalcula on, item prices are recalculated against the new table and
            // saved through callGravar(false). selTabela and its display are updated in both
            // cases.
            try
            {
                using (var ui = new MibeVio.Estoque.TabelaPrecoUIs.TabelaPrecoUISearch(Login.get.PDV.MostrarTabelaCusto) { Owner = principal })
                {
                    validAlterarTabela();

                    ui.ShowDialog();
                    if (ui.DialogResult.HasValue && ui.DialogResult.Value)
                    {
                        if (Login.get.PDV.AlteraTabelaRecalcula)
                        {
                            MovimentoBLL.alteraTabelaRecalcula(selObject, ui.selectedObject, Login.get.PDV.VerificarEstoque, false, true);

                            // forceGravar false is passed on to MovimentoBLL.saveForPdv;
                            // updateAfterSave then runs as part of callGravar.
                            callGravar(false);
                        }

                        selTabela = ui.selectedObject;
                        fillTabela();
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// A client whose mandatory table has an Ide blocks any change before permissions are
        /// checked. When the negative-permission check returns false, a release with a logged
        /// description is needed; when it returns true, the table screen opens directly.
        /// </summary>
        public void callTrocaTabela()
        {
            try
            {
                if (selObject.Cli_For.Tabela_Obrigatoria.Ide.isNotEmpty())
                    throw new ExceptionFP("Cliente com tabela de preço obrigatória.");

                if (!PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteTrocarTabelaPrecoPDV))
                {
                    if (callLiberarPassword(Tela.NaoPermiteTrocarTabelaPrecoPDV, TipoPermissionEnumerator.Permitir, true, true, "Permitiu usuário trocar tabela de preço PDV."))
                        callTabela();
                }
                else callTabela();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Prints the thermal summary of the cash movement in Login.get.CaixaMov after the
        /// permission or a release.
        /// </summary>
        public void callRelatorioCaixaAberto()
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.RelatorioResumoCaixaPdvGourmet) || callLiberarPassword(Tela.RelatorioResumoCaixaPdvGourmet))
                    BLL.Financeiro_Caixa_MovBLL.printTermica_ResumoCaixaAberto(Login.get.CaixaMov);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Insere o caractere '*' para realizar uma multiplcação.
        /// </summary>
        public void callQtde()
        {
            // Entering the multiplication mode depends on the negative permission
            // NaoPodeLancarQtdeAsteriscoPdv or a release. On error, focus and selection go back to
            // txtEan so the cashier can keep scanning.
            try
            {
                if (PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPodeLancarQtdeAsteriscoPdv) || callLiberarPassword(Tela.NaoPodeLancarQtdeAsteriscoPdv, TipoPermissionEnumerator.Permitir, true))
                {
                    // mudaQtd is shared with txtPrecoUnit_KeyDown, which sets it back to false on
                    // Enter and on Escape.
                    mudaQtd = true;
                    setTxtEan(true);
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
                txtEan.focusAndSelectAll();
            }
        }

        /// <summary>
        /// setColorForSangriaCaixa runs whether or not the quick carnê dialog was opened, after it
        /// closes.
        /// </summary>
        public void callCarneRapido()
        {
            try
            {
                if (PermissionValidatorBLL.valPermissaoBool(Tela.Carne_Rapido) || callLiberarPassword(Tela.Carne_Rapido))
                    new Recebiveis_CarneRapidoUI(Entity.Keys.TIPO.Pdv) { Owner = principal }.ShowDialog();

                setColorForSangriaCaixa();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// forceGravar defaults to true; callers in this class that save after a recalculation pass
        /// false. listMovimentosImportados is handed to the save along with the movement.
        /// </summary>
        public void callGravar(bool forceGravar = true)
        {
            try
            {
                MovimentoBLL.saveForPdv(selObject, forceGravar, listMovimentosImportados);
                updateAfterSave();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Clearing needs permiteLimpaTela. verificaImpressaoFechamento runs before clearForm,
        /// while selObject still holds the movement. When clearing is refused, only the EAN field
        /// is reset.
        /// </summary>
        public void callLimpar()
        {
            try
            {
                if (permiteLimpaTela())
                {
                    verificaImpressaoFechamento();
                    clearForm(false, false);
                }
                else
                    setTxtEan(true, true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Returns true without a prompt unless ExigeSenhaFecharTela is on. Without a mesa it
        /// always prompts; with a mesa it prompts only when IgnorarExigeSenhaParaMesaComanda is
        /// off. Example: ExigeSenhaFecharTela true, a mesa given and Ignorar true, so no prompt and
        /// true is returned.
        /// </summary>
        public bool permiteLimpaTela(Mesa mesa = null)
        {
            if (Login.get.PDV.ExigeSenhaFecharTela)
                if (mesa == null || (mesa != null && !Login.get.PDV.IgnorarExigeSenhaParaMesaComanda))
                    return callLiberarPassword(Tela.Permite_Fechar_Saida, TipoPermissionEnumerator.Permitir);

            return true;
        }

        /// <summary>
        /// Torna o txtEan aceitando o enter ou não.
        /// True - O campo Ean aceita a quebra de linha ou o \n.
        /// False - O campo Ean não aceita a quebra de linha ou o \n.
        /// </summary>
        public void callHabilitaLeituraQRCode(bool forceNormalBehavior = false)
        {
            // forceNormalBehavior always turns AcceptsReturn off. Otherwise, a movement in
            // receiving mode that is not yet effected also forces it off. In every other case the
            // setting toggles, so two calls return it to where it started.
            try
            {
                if (!forceNormalBehavior)
                {
                    if (selObject.ModoRecebimento && selObject.isNotEfetivado())
                        txtEan.AcceptsReturn = false;
                    else
                    {
                        if (txtEan.AcceptsReturn)
                            txtEan.AcceptsReturn = false;
                        else
                            txtEan.AcceptsReturn = true;
                    }
                }
                else
                    txtEan.AcceptsReturn = false;

                setTxtEan(true);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Returns with no change when the cashier declines the confirmation or the release fails.
        /// A successful release replaces user with userLiberou before the cancellation-reason
        /// search opens.
        /// </summary>
        public void callDesefetivaWithConfirm()
        {
            var user = Login.get.User;
            try
            {
                if (!mensagemPdv("Deseja desefetivar essa venda?", string.Empty, MessageBoxImage.None, false))
                    return;

                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir, user))
                {
                    if (callLiberarPassword(Tela.Desefetivar_Saida, TipoPermissionEnumerator.Permitir))
                        user = userLiberou;
                    else return;
                }
                callMotivoCancelamentoMovimentoSearch();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// A financial operation with an amount still to receive above zero is refused, and the
        /// message carries getValorRestanteVenda. Closing honours the PDV stock check and ignores
        /// the operation-disable restriction. updateAfterSave then sees an effected movement and
        /// runs runAfterFinish.
        /// </summary>
        public void callEfetivar()
        {
            try
            {
                if (MovimentoBLL.isMovimentoComOperacaoFinanceiroAndTotalReceberGreaterThanZero(selObject))
                    throw new ExceptionFP($"Falta receber R$ {selObject.getValorRestanteVenda}");

                MovimentoBLL.fechamentoVenda(selObject, verificaEstoque: Login.get.PDV.VerificarEstoque, ignoraRestricaoInabilitarOperacao: true);

                principal.setIconsFooter(selObject, false);
                fillListProdutos();

                updateAfterSave();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// When no user is given, a copy of the logged user is used. The cash-register check runs
        /// before the reversal transaction, so nothing is reversed when it throws. Errors here go
        /// to principal.bResult instead of the PDV message box.
        /// </summary>
        public void callDesefetivar(Funcionario user = null)
        {
            try
            {
                if (user == null)
                    user = Login.get.copyUser;

                Financeiro_Caixa_MovBLL.validCaixaAberto();
                MibeVio.Comercial.SaidaUIs.ProcessamentoModalUI.desefetivarSaidaTransaction(this, selObject, Tela.Desefetivar_Saida, progressoParameter, true);

                principal.setIconsFooter(selObject, false);
                principal.bResult.Content = "Movimento desefetivado com sucesso.";
                fillListProdutos();

                // The reversal ticket is printed only when ImprimirDesefetivacao is on, after the
                // list has been refreshed.
                if (Login.get.PDV.ImprimirDesefetivacao)
                    TicketBLL.printTermica_Desefetivacao(selObject);

                txtEan.focusAndSelectAll();
            }
            catch (Exception e)
            {
                principal.bResult.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// The movement must already be saved, because an empty Ide is rejected. Its emission model
        /// is forced to NFCe before the status test.
        /// </summary>
        public void callCancelaNFCe()
        {
            var user = Login.get.User;
            try
            {
                if (selObject.Ide.isEmpty())
                    throw new ExceptionFP("Encontre ou grave uma sequência antes");

                selObject.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

                // Only the NFe situation string "A" is accepted; any other situation blocks the
                // cancellation before permissions are checked.
                if (!selObject.Dados_NFe.NFe_Situacao.Equals('A'.ToString()))
                    throw new ExceptionFP("Nota Fiscal deve estar Autorizada para ser cancelada");

                if (!PermissionValidatorBLL.valPermissaoBool(Tela.Cancelar_NFCe, TipoPermissionEnumerator.Permitir, user))
                {
                    if (callLiberarPassword(Tela.Cancelar_NFCe, TipoPermissionEnumerator.Permitir))
                        user = userLiberou;
                    else return;
                }

                var ui = new SaidaUI_CancelarNFe(selObject) { Owner = principal };
                ui.ShowDialog();

                // Cancelado is read after the cancel dialog closes. Only a completed cancellation
                // is logged, with filial code and Ide, and leads to the reason search. Footer
                // icons are refreshed either way.
                if (selObject.Dados_NFe.Cancelado)
                {
                    LogBLL.save(TipoPermissionEnumerator.Permitir, "Cancelou NFC-e saída Filial " + selObject.Filial.Codigo + " Ide " + selObject.Ide, Tela.Cancelar_NFCe);
                    callMotivoCancelamentoMovimentoSearch();
                }


                principal.setIconsFooter(selObject, false);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }
        /// <summary>
        /// isValidModoTroca runs before the permission check. The search is limited to exit (Saida)
        /// operations and needs a confirmed choice with a non-zero Codigo.
        /// </summary>
        public void callTrocaOperacao()
        {
            try
            {
                selObject.isValidModoTroca();

                if (PermissionValidatorBLL.valPermissaoBool(Tela.Trocar_Operacao, TipoPermissionEnumerator.Permitir, Login.get.User) || callLiberarPassword(Tela.Trocar_Operacao, TipoPermissionEnumerator.Permitir))
                {
                    using (var ui = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(string.Empty, OperacaoTipoEntradaSaidaEnumerator.Saida.toString()) { Owner = principal })
                    {
                        if (ui.ShowDialog().Value && ui.selectedObject.Codigo.isNotZero())
                        {
                            // A loan operation on a movement that has products but still holds the
                            // default settlement date first asks for that date. selObject is then
                            // replaced by the dialog's movement.
                            if (ui.selectedObject.isEmprestimo() && selObject.Produtos.isNotEmpty() && selObject.DataAcerto.isDefaultDate())
                            {
                                var dataAcerto = new MibeVio.Comercial.AcertoEmprestimoUIs.AcertoEmprestimoUI_DataAcerto(selObject, ui.selectedObject);
                                dataAcerto.ShowDialog();

                                selObject = dataAcerto.selObject;
                            }

                            // selObject is passed by ref, so changeOperacao can replace it. The
                            // stock flag is the inverse of ProdSemEstoque, and the save flag is
                            // the inverse of GravarManual.
                            MovimentoBLL.changeOperacao(ref selObject, ui.selectedObject, !Login.get.PDV.ProdSemEstoque, false, !Login.get.PDV.GravarManual);
                            updateAfterSave();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// For an effected movement only runAfterFinish runs. Otherwise CresceVendas discounts are
        /// reverted and operation, footer, product list and sequence are refilled. Its own
        /// try/catch keeps refresh errors from reaching the calling handler's catch.
        /// </summary>
        private void updateAfterSave()
        {
            try
            {
                if (selObject.isEfetivado())
                    runAfterFinish();
                else
                {
                    CresceVendasBLL.revertDescontosCresceVendas(selObject, true);
                    fillOperacao();
                    principal.setIconsFooter(selObject, false);
                    fillListProdutos();

                    fillSequencia();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Keys are ignored while a splash screen is active. Enter adds the item only when the
        /// quantity field has text and no validation error.
        /// </summary>
        private void txtPrecoUnit_KeyDown(object sender, KeyEventArgs e)
        {
            if (DXSplashScreen.IsActive) return;

            if (e.Key == Key.Return && txtQtd.DisplayText.isNotEmpty() && !txtQtd.HasValidationError)
            {
                mudaQtd = false;
                addItem();
                txtEan.focusAndSelectAll();
            }
            else if (e.Key == Key.Escape)
            {
                // Escape discards the pending item: the product, photo, stock, name and price are
                // reset, price 0 uses mask n2 and display n0, and the quantity goes back to 1.
                e.Handled = true;
                prodSel = new Produto();
                setaFotoProduto();
                fillEstoque();
                this.txtNomeProd.Text = string.Empty;
                this.txtPrecoUnit.EditValue = 0.00M;
                this.txtPrecoUnit.Mask = "n2";
                this.txtPrecoUnit.DisplayFormatString = "n0";
                mudaQtd = false;
                configQtde();
                this.txtQtd.EditValue = 1.000;
                // Every '*' is stripped from the EAN text, so "5*" becomes "5" and multiplication
                // mode is left.
                this.txtEan.EditValue = this.txtEan.DisplayText.Replace("*", string.Empty);
                txtEan.focusAndSelectAll();
            }
            //bloqueio do tab para n apertar ele sem querer dar problema na montagem do código
            else if (e.Key == Key.Tab)
                e.Handled = true;
        }

        /// <summary>
        /// The search is limited to exit operations of the default Operacao.TIPO description, with
        /// the extra flag set to true. After the conversion, the list and operation are refilled
        /// and saved with callGravar(false).
        /// </summary>
        public void callTransformaOrcamentoVenda()
        {
            try
            {
                selObject.isValidModoTroca();
                using (var ui = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(string.Empty, OperacaoTipoEntradaSaidaEnumerator.Saida.toString(), default(Operacao.TIPO).toStringDescription(), true) { Owner = principal })
                {
                    if (ui.ShowDialog().Value && ui.selectedObject.Codigo.isNotZero())
                    {
                        MovimentoBLL.changeOrcamentoToVenda(selObject, ui.selectedObject);

                        fillListProdutos();
                        fillOperacao();
                        callGravar(false);
                    }
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// The search uses the current operation's Entrada_Saida with the flag set to false.
        /// changeReservaToVenda returns a new movement built with the PDV's reserve-return and
        /// reserve-write-off operations, and principal.fillMovimento reloads it.
        /// </summary>
        public void callTransformaReservaVenda()
        {
            try
            {
                using (var ui = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(string.Empty, selObject.Operacao.Entrada_Saida, default(Operacao.TIPO).toStringDescription(), false) { Owner = principal })
                {
                    if (ui.ShowDialog().Value)
                    {
                        DXSplashScreen.Show<MibeVio.SplashScreen_View>();
                        selObject = MovimentoReservaBLL.changeReservaToVenda(selObject, ui.selectedObject, Login.get.PDV.OperacaoRetornoReservaPDV, Login.get.PDV.OperacaoBaixaReservaPDV);

                        fillOperacao();
                        fillListProdutos();

                        principal.fillMovimento(selObject);
                    }
                }
            }
            catch (Exception ex)
            {
                // The splash is hidden before the message so it does not cover it; finally hides
                // it again on the success path.
                CommonVr.hideSplashScreen();
                mensagemPdv(ex.getExceptionMessage());
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        public void callCalcPromocao()
        {
            try
            {
                // Effected state is read from the database by Ide rather than from selObject. When
                // it is already effected, nothing happens and no message is shown.
                if (MovimentoBLL.isNotEfetivadoDb(selObject.Ide))
                {
                    selObject.isValidModoTroca();
                    ProdutoPromocaoBLL.calcPromocaoMovimento(selObject);

                    fillListProdutos();
                }
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        public void callBuscaMovimento()
        {
            try
            {
                // Only a movement that is not effected and has products requires permission to
                // leave it. An empty or effected movement opens the search directly.
                if (selObject.isNotEfetivado() && selObject.ProdutosOnlyEntradaSaida.Count.isGreaterThanZero())
                {
                    if (permiteLimpaTela())
                        verificaImpressaoFechamento();
                    else return;
                }

                principal.openBusca_Venda();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// validPermissaoPrintDav throws when printing is not allowed. The print window gets a
        /// one-item list holding the current movement, and isNfse is passed through.
        /// </summary>
        public void callImprimirDav(bool isNfse = false)
        {
            try
            {
                validPermissaoPrintDav();

                SaidaUIEtiquetaEntrega ui = new SaidaUIEtiquetaEntrega(new List<Movimento> { selObject }, principal, isNfse);
                ui.ShowDialog();
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Has no try/catch, so an exception from validFotoForMovimento reaches the caller instead
        /// of mensagemPdv.
        /// </summary>
        public void callFotoMovimento()
        {
            FotoBLL.validFotoForMovimento(selObject);
            new MibeVio.Comercial.SaidaUIs.FotoMovimentoUI(selObject).ShowDialog();
        }

        #endregion//Methods

        public void Dispose()
        {

        }

        #region Grid Exception
        /// <summary>
        /// Shows the inline error overlay with the message and moves focus to its OK button, so
        /// Enter closes it.
        /// </summary>
        private void showExceptionGrid(string mensagem)
        {
            gridException.Visibility = Visibility.Visible;
            textoNaoEncontrado.Content = mensagem;
            btnGridExceptionOk.Focus();
        }

        /// <summary>
        /// Re-enables txtEan and returns focus to it. Hidden keeps the overlay's layout space.
        /// </summary>
        private void fecharGridExcpetion()
        {
            txtEan.IsEnabled = true;
            gridException.Visibility = Visibility.Hidden;
            txtEan.Focus();
        }

        /// <summary>
        /// Only a left-button press closes the overlay.
        /// </summary>
        private void btnGridExceptionOk_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton.Equals(MouseButtonState.Pressed))
                fecharGridExcpetion();
        }
        #endregion

        /// <summary>
        /// Fecha as mesas não efetivadas.
        /// </summary>
        public void fechaMesaNaoEfetivada(Funcionario f)
        {
            try
            {
                // Closes the current movement's mesa with the PDV's print areas. The catch
                // rethrows unchanged, so callers handle every error.
                Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(selObject, f, Login.get.PDV.AreasImpressao);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Relaciona a mesa com o movimento atual.
        /// </summary>
        public void callJuntarMesa(bool juntarMultiplasMesas = false)
        {
            // thrownNaoQueroSetarMesa marks validation failures, so those are not retried. Any
            // other error makes the catch call callJuntarMesa again, without the multiple-tables
            // flag, and reopen the comanda search.
            bool thrownNaoQueroSetarMesa = false;

            try
            {
                selObject.isValidModoTroca();

                // A movement that already has an Ide but no mesa counts as a sale already started
                // and cannot take a table.
                if (selObject.Ide.isNotEmpty() && selObject.Movimento_Mesa.Mesa.Ide.isEmpty())
                {
                    thrownNaoQueroSetarMesa = true;
                    throw new ExceptionFP("Não é possivel adicionar mesa em uma venda já iniciada");
                }

                if (selObject.isNotEditable)
                {
                    thrownNaoQueroSetarMesa = true;
                    throw new ExceptionFP("Movimento já efetivado.");
                }

                if (selObject.ModoRecebimento)
                {
                    thrownNaoQueroSetarMesa = true;
                    throw new ExceptionFP("Movimento em modo recebimento.");
                }

                var ui = new Venda_Rapida_SearchComandaUI(this, true, Login.get.PDV.isModoAutoatendimento()) { Owner = principal };
                var dialogResult = ui.ShowDialog();

                // A confirmed dialog loads the chosen mesa only when the movement has no mesa
                // number yet (0). Otherwise the form is refilled and the current number is shown.
                if (dialogResult.HasValue && dialogResult.Value && selObject.Movimento_Mesa.Mesa.Numero.isZero())
                    loadMesaByCodigo(ui.mesa.Numero);
                else
                {
                    fillForm(true, true, false, false);
                    txtMesa.EditValue = selObject.Movimento_Mesa.Mesa.Numero;
                }

                this.txtEan.Focus();

                // Recurses to join another mesa while the chosen mesa is not enabled to open the
                // PDV, or multi-join was asked. It stops once the cashier says no more comandas
                // are wanted.
                if (ui.DialogResult.Value && (ui.mesa.isNotHabilitadaParaAbrirPdv() || juntarMultiplasMesas) && !ui.naoQuerAdicionarMaisComandas)
                    callJuntarMesa(juntarMultiplasMesas);
            }
            catch (Exception ex)
            {
                CommonVr.hideSplashScreen();
                mensagemPdv(ex.getExceptionMessage());
                if (!thrownNaoQueroSetarMesa)
                    callJuntarMesa();
            }
            finally
            {
                CommonVr.hideSplashScreen();
                this.txtEan.Focus();
            }
        }

        /// <summary>
        /// Any reservation date other than the default blocks opening that mesa.
        /// </summary>
        public void checkReservaMesa(Mesa mesa)
        {
            if (!mesa.ReservaData.isDefaultDate())
                throw new ExceptionFP("Não é possível abrir mesa reservada no PDV");
        }

        /// <summary>
        /// Hidden keeps the label's layout space, unlike the Collapsed used for the item-count
        /// label.
        /// </summary>
        private void habilitaLabelMesa(bool habilita)
        {
            if (habilita)
                this.lblMesa.Visibility = Visibility.Visible;
            else
                this.lblMesa.Visibility = Visibility.Hidden;
        }

        private void habilitaLabelQtdeItens() => lblQtdeItem.Visibility = Login.get.PDV.ExibirQtdeItens ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Switches the view to mesas before filling the list with the optional criterion; focus
        /// returns to txtEan even on error.
        /// </summary>
        public void callListarMesas(string criterio = "")
        {
            try
            {
                setModoVisualizacao(VISUALIZACAO.Mesa);

                updateListMesas(criterio);
            }
            catch (Exception ex)
            {
                mensagemPdv(ex.getExceptionMessage());
            }
            finally
            {
                txtEan.focusAndSelectAll();
            }
        }

        /// <summary>
        /// Double-clicking a row loads that mesa through loadMesaByIde.
        /// </summary>
        private void tableViewMesas_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            loadMesaByIde();
        }
    }
}
