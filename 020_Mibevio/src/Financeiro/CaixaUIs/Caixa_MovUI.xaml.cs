/*
 * Runs a window that moves or closes one cash register. It loads the register's last balances for
 * each payment kind, lets the user move cash in or out, and lets the user pick cheque, card and
 * pix receivables to withdraw; everything is then written in one database transaction. The source
 * register lives in selCaixa, and each kind's destination register, branch and bank account live
 * in paired fields that the lookup handlers fill. Movimentar or Fechar must run first, because
 * carregaCaixa sets tipoMov, the balances and the quantity boxes that later handlers read back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Util;
using Entity;
using BLL;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using Util.Extensions;
using Entity.Configs;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Collections;
using MibeVio.Configuracoes;
using MibeVio.Financeiro.ContaBancariaUIs;

namespace MibeVio.Financeiro.CaixaUIs
{
    /// <summary>
    /// Lógica interna para Caixa_MovUI.xaml
    /// </summary>
    public partial class Caixa_MovUI : ThemedWindow
    {
        /// <summary>
        /// Source register chosen in txtCaixa. Every load, withdrawal query and confirmation reads
        /// its Codigo, and a Codigo of 0 means none is chosen, which validForm rejects.
        /// </summary>
        Caixa selCaixa;
        /// <summary>
        /// Destination registers for cheques, cards, cash transfers and pix.
        /// clearFormBotoesDeMovimentarFechar resets each one to an empty Caixa, and each matters
        /// only when its kind is sent to a register.
        /// </summary>
        Caixa selCaixaCh;
        Caixa selCaixaCt;
        Caixa selCaixaDin;
        Caixa selCaixaPix;

        /// <summary>
        /// Destination branches paired with the registers above. Confirmation compares branch code
        /// and register code together when deciding whether two kinds share one transfer record, so
        /// a register code alone never decides it.
        /// </summary>
        Filial selFilialCh;
        Filial selFilialCt;
        Filial selFilialDin;
        Filial selFilialPix;

        /// <summary>
        /// Bank accounts that receive each kind when its destination combo selects a bank account.
        /// validFormConfirmar requires a non-zero Codigo only in that case.
        /// </summary>
        ContaBancaria selContaDin;
        ContaBancaria selContaChq;
        ContaBancaria selContaCt;
        ContaBancaria selContaPix;

        /// <summary>
        /// Supplier and account plan, used only when cash is debited to pay a bill.
        /// validFormConfirmar requires both in that case, and confirmation passes them to
        /// genContaDinheiro.
        /// </summary>
        Cli_For selCli_For;
        PlanoConta1 selPlano_Conta;

        /// <summary>
        /// Today's date without the time. The constructor sets it again and shows it in lblData.
        /// </summary>
        DateTime dtmData = DateTime.Now.Date;

        /// <summary>
        /// Ids of the cheque, card and pix receivables chosen for withdrawal. A non-empty list is
        /// what makes confirmation move that kind; an empty list sends the kind down the
        /// balance-adjustment path instead.
        /// </summary>
        List<Guid> listCheques = new List<Guid>();
        List<Guid> listCartoes = new List<Guid>();
        List<Guid> listPix = new List<Guid>();

        /// <summary>
        /// Totals of the chosen receivables, filled by the withdrawal handlers together with the id
        /// lists. Card totals are split into overall, credit, debit and voucher. Confirmation
        /// writes these totals onto the caixa records, so they must stay in step with the lists.
        /// </summary>
        Decimal totalCheques = 0;
        Decimal totalCartao = 0;
        Decimal totalCartaoCred = 0;
        Decimal totalCartaoDeb = 0;
        Decimal totalCartaoVoucher = 0;
        Decimal totalPix = 0;

        /// <summary>
        /// Records whether the load was for a movement or a closing. carregaCaixa sets it, and its
        /// description becomes Tipo_Movimentacao of the main caixa record.
        /// </summary>
        Financeiro_Caixa.TIPO_MOVIMENTACAO tipoMov;
        /// <summary>
        /// Set to TOTAL by the "withdraw all" handlers and to PARCIAL by the selection dialogs. At
        /// confirmation, TOTAL re-queries every receivable of that kind still in the source
        /// register, while PARCIAL moves only the ids in the list.
        /// </summary>
        public Financeiro_Conta.TIPO_RETIRADA_CARTAO tipoRetiradaCartao;
        public Financeiro_Conta.TIPO_RETIRADA_CHEQUE tipoRetiradaCheque;
        public Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.TipoRetirada tipoRetiradaPix;

        /// <summary>
        /// Parameterless delegate that lets TextEdit.SelectAll be queued on the dispatcher.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the class-wide focus handler in the constructor is registered once per
        /// process rather than once per window. A second registration would attach another handler
        /// to every TextEdit in the application.
        /// </summary>
        private static bool selectAllRegistrado;

        public Caixa_MovUI()
        {
            // The active user and the Acessar permission are checked before anything else. The
            // access log entry is written only after these calls have returned.
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            PermissionValidatorBLL.valPermissao(
                Tela.Caixa_Mov,
                Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar,
                null);
            LogBLL.save(
               Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar,
               Tela.Caixa_Mov.logAcessou(),
               Tela.Caixa_Mov,
               false
            );
            // Starts with an empty register, so fillCaixa and validForm see Codigo 0 until the
            // user picks one.
            selCaixa = new Caixa();
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                // Registers a class handler for every TextEdit in the application. On focus it
                // queues SelectAll through the dispatcher, so the text is selected after the focus
                // change has finished rather than while it is still being processed.
                EventManager.RegisterClassHandler(typeof(TextEdit), TextEdit.GotFocusEvent, new RoutedEventHandler((s, e) => { ((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll)); }));
            }
            dtmData = DateTime.Now.Date;
            lblData.Label = dtmData.ToShortDateString();
            // clearForm resets every selection and hides the movement tab, leaving only the
            // register field active.
            clearForm();
            txtCaixa.Focus();
        }

        /// <summary>
        /// Shared by Movimentar and Fechar. It validates the source register, fills every balance,
        /// quantity and visibility from stored data, and locks txtCaixa. Exceptions go back to the
        /// button handler, and the splash screen is hidden in every case.
        /// </summary>
        private void carregaCaixa(Financeiro_Caixa.TIPO_MOVIMENTACAO tipoMov)
        {
            this.tipoMov = tipoMov;
            try
            {
                // Runs before the splash is shown. An empty register, or one with an open movement
                // elsewhere, stops the load while the tab is still hidden.
                validForm();
                DXSplashScreen.Show<SplashScreen_View>();
                CommonVr.setSplashScreenState("Carregando...");
                tabMovimentar.Visibility = System.Windows.Visibility.Visible;
                llyDescricao.Visibility = System.Windows.Visibility.Visible;
                // Locks the register field so the user cannot switch registers under the loaded
                // balances. Only clearForm unlocks it.
                txtCaixa.IsEnabled = false;

                int filial_Codigo = Login.get.Filial.Codigo;
                int caixaCodigo = selCaixa.Codigo;
                // Finds this register's latest movement date in the user's branch, with tomorrow
                // as the search bound so today's movements count. The balance query and the troco
                // query below both use the range from that date to the end of today.
                DateTime dtmUltimaAberturaPorCaixa = Financeiro_CaixaBLL.getLastDataMovimentoCaixa(filial_Codigo, caixaCodigo, DateTime.Now.Date.AddDays(1));
                SaldoFinalCaixaMovViewModel ultimoSaldoCaixa = Financeiro_CaixaBLL.getUltimoSaldoByCaixaContinuo(Login.get.Filial.Codigo, selCaixa.Codigo, new DateRangeVr(dtmUltimaAberturaPorCaixa.Date, DateTime.Now.endOfDay()));
                Decimal trocoEm = Financeiro_CaixaBLL.somatorioTrocoFinanceiroCaixa(new DateRangeVr(dtmUltimaAberturaPorCaixa.Date, DateTime.Now.endOfDay()), selCaixa.Ide); //RECUPERA O TROCO DESSE CAIXA E SOMA COM O SALDO ANTERIOR DE PIX

                //DINHEIRO
                txtSaldo_Atual_Din.EditValue = ultimoSaldoCaixa.Dinheiro;
                // Cash: the final balance starts equal to the current one. It changes only when
                // calcSaldoFinal or the amount editor recalculates it.
                txtSaldo_Final_Din.EditValue = ultimoSaldoCaixa.Dinheiro;

                //Cheque
                txtSaldo_Ant_Ch.EditValue = ultimoSaldoCaixa.Cheque;
                // The cheque final balance starts at the loaded balance and drops as cheques are
                // chosen. For example, 900 minus a chosen total of 300 shows 600.
                txtSaldo_Final_Ch.EditValue = ultimoSaldoCaixa.Cheque;

                // Counts the cheque receivables still held in this register for the user's branch.
                // The current and final quantity boxes both start at this count.
                int qtdeRecebimentos = Financeiro_ContaBLL.countFinanceiroContaRetiradaCaixa(Login.get.Filial.Codigo, selCaixa.Codigo, Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE.toStringDescription(), false);
                txtQtde_Atual_Ch.EditValue = qtdeRecebimentos;
                txtQtde_Final_Ch.EditValue = qtdeRecebimentos;

                // The adjust button appears when checkNeedAdjust flags the pair of count and
                // stored balance. The list button appears only when there is at least one cheque
                // to pick.
                btnAjustarSaldo_Ch.Visibility = Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentos, ultimoSaldoCaixa.Cheque) ? Visibility.Visible : Visibility.Collapsed;
                lgpInfRetiradaCh.Visibility = System.Windows.Visibility.Collapsed;
                btnListCheques.Visibility = qtdeRecebimentos.isGreaterThanZero() ? Visibility.Visible : Visibility.Collapsed;

                //Cartão
                txtSaldo_Ant_Ct.EditValue = ultimoSaldoCaixa.Cartao;
                txtSaldo_Final_Ct.EditValue = ultimoSaldoCaixa.Cartao;

                txtSaldo_Ant_CtC.EditValue = ultimoSaldoCaixa.Cartao_Credito;
                txtSaldo_Final_CtC.EditValue = ultimoSaldoCaixa.Cartao_Credito;

                txtSaldo_Ant_CtD.EditValue = ultimoSaldoCaixa.Cartao_Debito;
                txtSaldo_Final_CtD.EditValue = ultimoSaldoCaixa.Cartao_Debito;

                txtSaldoAnteriorCartaoVoucher.EditValue = ultimoSaldoCaixa.CartaoVoucher;
                txtSaldoFinalCartaoVoucher.EditValue = ultimoSaldoCaixa.CartaoVoucher;

                // Cards follow the cheque pattern, counted with the card receipt type and the flag
                // false.
                int qtdeRecebimentosCt = Financeiro_ContaBLL.countFinanceiroContaRetiradaCaixa(Login.get.Filial.Codigo, selCaixa.Codigo, Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(), false);
                txtQtde_Atual_Ct.EditValue = qtdeRecebimentosCt;
                txtQtde_Final_Ct.EditValue = qtdeRecebimentosCt;

                btnAjustarSaldo_Ct.Visibility = Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentosCt, ultimoSaldoCaixa.Cartao) ? Visibility.Visible : Visibility.Collapsed;
                lgpInfRetiradaCt.Visibility = System.Windows.Visibility.Collapsed;
                btnListCartoes.Visibility = qtdeRecebimentosCt.isGreaterThanZero() ? Visibility.Visible : Visibility.Collapsed;

                //Conta a receber
                txtSaldo_Atual_Parc_Bol.EditValue = ultimoSaldoCaixa.Parcelamento_Boleto;
                // The receivable, other and bank account balances are display only; no handler in
                // this window changes them.
                txtSaldo_Atual_Parc_Cart.EditValue = ultimoSaldoCaixa.Parcelamento_Carteira;
                txtSaldo_Atual_Parc_Carnet.EditValue = ultimoSaldoCaixa.Parcelamento_Carne;
                txtSaldo_Atual_Parc_Total.EditValue = ultimoSaldoCaixa.ParceladoTotal();

                //OUTRO
                txtSaldoAtualOutros.EditValue = ultimoSaldoCaixa.Outros;

                //CONTA BANCARIA (SAQUE VIRTUAL MOVIMENTAÇÂO)
                txtSaldoAtualContaBancaria.EditValue = ultimoSaldoCaixa.ContaBancaria;

                //PIX
                txtSaldoAnteriorPix.EditValue = ultimoSaldoCaixa.Pix + trocoEm;
                txtSaldoFinalPix.EditValue = ultimoSaldoCaixa.Pix + trocoEm;

                // Pix is counted with the card receipt type and the flag true. Every pix query in
                // this window uses that same pairing, which keeps pix receivables apart from card
                // ones.
                int qtdeRecebimentosPix = Financeiro_ContaBLL.countFinanceiroContaRetiradaCaixa(Login.get.Filial.Codigo, selCaixa.Codigo, Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(), true);
                txtQtdeAtualPix.EditValue = qtdeRecebimentosPix;
                txtQtdeFinalPix.EditValue = qtdeRecebimentosPix;

                btnAjustarSaldoPix.Visibility = Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentosPix, ultimoSaldoCaixa.Pix).toVisibility(false);
                lgpInfRetiradaPix.Visibility = System.Windows.Visibility.Collapsed;
                btnRetirarPix.Visibility = qtdeRecebimentosPix.isGreaterThanZero() ? Visibility.Visible : Visibility.Collapsed;

                // Opens on the first tab after every load.
                tabMovimentar.SelectedIndex = 0;

                // New lists discard any ids picked before this load, so a selection made for an
                // earlier register cannot be confirmed against this one.
                listCartoes = new List<Guid>();
                listCheques = new List<Guid>();
                listPix = new List<Guid>();
            }
            catch
            {
                throw;
            }
            finally
            {
                // Hides the splash even when validForm or a query throws.
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Movimentar and Fechar differ only in the type passed to carregaCaixa. ExceptionFP
        /// messages, such as the validation errors, go to the status bar; any other exception opens
        /// a message box.
        /// </summary>
        private void btnMovimentar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears earlier inputs first, so a reload never keeps amounts, destinations or
                // selections from a previous load.
                clearFormBotoesDeMovimentarFechar();
                carregaCaixa(Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTAR);
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Same flow as Movimentar, but loads for a closing.
        /// </summary>
        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                clearFormBotoesDeMovimentarFechar();
                carregaCaixa(Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO);
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Resets every input below the register choice: cash amount and direction, description,
        /// each destination register, branch and account, the three selection lists with their
        /// totals, and the card and pix boxes. selCaixa and txtCaixa are left untouched, which is
        /// why clearForm resets those separately.
        /// </summary>
        private void clearFormBotoesDeMovimentarFechar()
        {
            //DINHEIRO
            txtMov_Dinheiro.EditValue = 0.00M;
            cbTipo_Mov_Din.SelectedIndex = 0;
            txtDescricao.Text = string.Empty;
            // Hiding the tab and the description forces the user through carregaCaixa again before
            // confirming.
            tabMovimentar.Visibility = System.Windows.Visibility.Collapsed;
            llyInfoDebito.Visibility = System.Windows.Visibility.Collapsed;
            llyDescricao.Visibility = System.Windows.Visibility.Collapsed;
            bStatus.Content = string.Empty;
            // Uses fresh empty objects rather than null, because the fill methods and the
            // validations read Codigo and Nome directly.
            selCli_For = new Cli_For();
            selPlano_Conta = new PlanoConta1();
            selCaixaDin = new Caixa();
            selFilialDin = new Filial();
            selContaDin = new ContaBancaria();
            fillCaixaDin();
            fillFilialDin();
            fillContaDin();

            //CHEQUE
            selCaixaCh = new Caixa();
            selFilialCh = new Filial();
            fillCaixaCh();
            fillFilialCh();
            listCheques = new List<Guid>();
            // Each total is zeroed together with its list. Confirmation reads a total only when
            // its list is non-empty.
            totalCheques = 0;
            txtQtde_Sel_Ch.EditValue = 0;
            txtValor_Sel_Ch.EditValue = 0.00M;
            lgpInfRetiradaCh.Visibility = Visibility.Collapsed;
            btnAjustarSaldo_Ch.Visibility = Visibility.Collapsed;
            selContaChq = new ContaBancaria();
            fillContaChq();


            //CARTÂO
            selCaixaCt = new Caixa();
            selFilialCt = new Filial();
            fillCaixaCt();
            fillFilialCt();
            listCartoes = new List<Guid>();
            totalCartao = 0;
            totalCartaoCred = 0;
            totalCartaoDeb = 0;
            totalCartaoVoucher = 0;
            totalPix = 0;
            txtQtde_Sel_Ct.EditValue = 0;

            // The card balance boxes are zeroed here; carregaCaixa fills them again from the
            // stored balances.
            txtSaldo_Ant_Ct.EditValue = 0M;
            txtSaldo_Ant_CtC.EditValue = 0M;
            txtSaldo_Ant_CtD.EditValue = 0M;

            txtValor_Sel_Ct.EditValue = 0M;
            txtValor_Sel_CtC.EditValue = 0M;
            txtValor_Sel_CtD.EditValue = 0M;
            txtValorSelecionadoCartaoVoucher.EditValue = 0M;

            txtSaldo_Final_Ct.EditValue = 0M;
            txtSaldo_Final_CtC.EditValue = 0M;
            txtSaldo_Final_CtD.EditValue = 0M;

            selContaCt = new ContaBancaria();
            fillContaCt();


            //PIX
            selCaixaPix = new Caixa();
            selFilialPix = new Filial();
            selContaPix = new ContaBancaria();
            fillCaixaPix();
            fillFilialPix();
            fillContaBancariaPix();
            listPix = new List<Guid>();
            totalPix = 0;

            // Zeroes the pix boxes, including the value box that validFormConfirmar and
            // confirmation read.
            txtQtdeAtualPix.EditValue = 0;
            txtSaldoAnteriorPix.EditValue = 0;
            txtQtdeRetiradaPix.EditValue = 0;
            txtValorRetiradaPix.EditValue = 0;
            txtQtdeFinalPix.EditValue = 0;
            txtSaldoFinalPix.EditValue = 0;

            lgpInfRetiradaCt.Visibility = System.Windows.Visibility.Collapsed;
            btnAjustarSaldo_Ct.Visibility = Visibility.Collapsed;
            tabMovimentar.SelectedIndex = 0;

            // Shows the emptied supplier and account plan in their fields.
            fillCliente();
            fillPlano();
        }

        /// <summary>
        /// Full reset, used after Cancel and after a successful confirmation. It re-enables
        /// txtCaixa, forgets the source register and then clears everything else.
        /// </summary>
        private void clearForm()
        {
            txtCaixa.IsEnabled = true;
            selCaixa = new Caixa();
            fillCaixa();
            clearFormBotoesDeMovimentarFechar();
        }

        /// <summary>
        /// Precondition for loading: a source register must be chosen, and
        /// getIdeCaixa_MovAbertoByCaixa must return an empty id for it. A non-empty id means the
        /// register has an open movement, and the user is told it can only be moved from the
        /// PDV/Gourmet.
        /// </summary>
        private void validForm()
        {
            if (selCaixa.Codigo == 0)
                throw new ExceptionFP("Selecione um caixa");

            if (Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(selCaixa.Codigo, 0, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa).isNotEmpty())
                throw new ExceptionFP("Esse caixa encontra-se aberto no PDV/Gourmet e só pode ser movimentado por lá.");
        }

        /// <summary>
        /// Builds every record in memory, then writes them all in one transaction. The main record
        /// holds the source register's amounts. financeiro_CaixaTransferir takes the first
        /// destination register used, and each per-kind credit record takes a destination that
        /// differs from it. Bank movements and receivable updates follow each kind's destination.
        /// Any failure rolls back and shows its message in the status bar.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = "Aguarde...";
                DXSplashScreen.Show<SplashScreen_View>();
                CommonVr.setSplashScreenState("Aguarde, confirmando...");
                // Lets the splash screen and status text render before the long work starts.
                App.DoEvents();

                // Each combo's SelectedIndex is cast straight to an enum, so the item order in
                // every combo must match the enum member order.
                FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro tpMovDin = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro)cbTipo_Mov_Din.SelectedIndex;
                FinanceiroContaEnumerators.TipoMovimentacaoCaixa tpDestinoDin = (FinanceiroContaEnumerators.TipoMovimentacaoCaixa)cbDestino_Din.SelectedIndex;
                FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria tpDestinoChq = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestino_Chq.SelectedIndex;
                FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria tpDestinoCt = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestino_Ct.SelectedIndex;
                FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria tpDestinoPix = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestinoPix.SelectedIndex;

                // Validation runs before any record is built or saved. Its ExceptionFP reaches the
                // outer catch and is shown in the status bar.
                validFormConfirmar();

                //GERA UM MOVIMENTO DE CAIXA DE DÉBITO == SANGRIA
                Financeiro_Caixa financeiro_Caixa = new Financeiro_Caixa();
                // The Guid is fixed now because links saved inside the transaction point to it
                // before the record itself is written.
                financeiro_Caixa.Ide = Guid.NewGuid();
                financeiro_Caixa.Filial = Login.get.copyFilial;
                financeiro_Caixa.Caixa = selCaixa;
                financeiro_Caixa.Usuario_Caixa = Login.get.copyUser;
                // The description of tipoMov marks the record as a movement or a closing.
                financeiro_Caixa.Tipo_Movimentacao = tipoMov.toStringDescription();
                financeiro_Caixa.Data = DateTime.Now;
                financeiro_Caixa.Descricao = txtDescricao.getStringValue();
                financeiro_Caixa.Data_Alteracao = DateTime.Now;
                // Stores the open movement id of the source register, from the same lookup that
                // validForm uses.
                financeiro_Caixa.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(selCaixa.Codigo, 0, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);

                //GERA UM MOVIMENTO DE CAIXA DE CRÉDITO == DUMMY OU TRANSFERÊNCIA PARA O PRIMEIRO CAIXA DE DESTINO
                Financeiro_Caixa financeiro_CaixaTransferir = new Financeiro_Caixa();
                // Starts with no branch or register. The branches below treat Filial and Caixa
                // codes of zero as a free transfer slot.
                financeiro_CaixaTransferir.Ide = Guid.NewGuid();
                financeiro_CaixaTransferir.Usuario_Caixa = Login.get.copyUser;
                // Stays typed DUMMY when unused. Only records whose register code is above zero
                // are saved at the end, so unused ones are dropped.
                financeiro_CaixaTransferir.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.DUMMY.toStringDescription();
                financeiro_CaixaTransferir.Data = DateTime.Now;
                financeiro_CaixaTransferir.Descricao = txtDescricao.getStringValue();
                financeiro_CaixaTransferir.Data_Alteracao = DateTime.Now;

                //GERA UM MOVIMENTO DE CAIXA DE CRÉDITO == DUMMY OU TRANSFERÊNCIA DE CHEQUE PARA OUTRO CAIXA
                Financeiro_Caixa financeiro_CaixaTransferirChqCredito = new Financeiro_Caixa();
                financeiro_CaixaTransferirChqCredito.Ide = Guid.NewGuid();
                financeiro_CaixaTransferirChqCredito.Usuario_Caixa = Login.get.copyUser;
                financeiro_CaixaTransferirChqCredito.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.DUMMY.toStringDescription();
                financeiro_CaixaTransferirChqCredito.Data = DateTime.Now;
                financeiro_CaixaTransferirChqCredito.Descricao = txtDescricao.getStringValue();
                financeiro_CaixaTransferirChqCredito.Data_Alteracao = DateTime.Now;

                //GERA UM MOVIMENTO DE CAIXA DE CRÉDITO == DUMMY OU TRANSFERÊNCIA DE CARTÂO PARA OUTRO CAIXA
                Financeiro_Caixa financeiro_CaixaTransferirCtCredito = new Financeiro_Caixa();
                financeiro_CaixaTransferirCtCredito.Ide = Guid.NewGuid();
                financeiro_CaixaTransferirCtCredito.Usuario_Caixa = Login.get.copyUser;
                financeiro_CaixaTransferirCtCredito.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.DUMMY.toStringDescription();
                financeiro_CaixaTransferirCtCredito.Data = DateTime.Now;
                financeiro_CaixaTransferirCtCredito.Descricao = txtDescricao.getStringValue();
                financeiro_CaixaTransferirCtCredito.Data_Alteracao = DateTime.Now;

                //GERA UM MOVIMENTO DE CAIXA DE CRÉDITO == DUMMY OU TRANSFERÊNCIA DE DINHEIRO PARA OUTRO CAIXA
                Financeiro_Caixa financeiro_CaixaTransferirDinCredito = new Financeiro_Caixa();
                financeiro_CaixaTransferirDinCredito.Ide = Guid.NewGuid();
                financeiro_CaixaTransferirDinCredito.Usuario_Caixa = Login.get.copyUser;
                financeiro_CaixaTransferirDinCredito.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.DUMMY.toStringDescription();
                financeiro_CaixaTransferirDinCredito.Data = DateTime.Now;
                financeiro_CaixaTransferirDinCredito.Descricao = txtDescricao.getStringValue();
                financeiro_CaixaTransferirDinCredito.Data_Alteracao = DateTime.Now;

                //GERA UM MOVIMENTO DE CAIXA DE CRÉDITO == DUMMY OU TRANSFERÊNCIA DE PIX PARA OUTRO CAIXA
                Financeiro_Caixa financeiro_CaixaTransferirPixCredito = new Financeiro_Caixa();
                financeiro_CaixaTransferirPixCredito.Ide = Guid.NewGuid();
                financeiro_CaixaTransferirPixCredito.Usuario_Caixa = Login.get.copyUser;
                financeiro_CaixaTransferirPixCredito.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.DUMMY.toStringDescription();
                financeiro_CaixaTransferirPixCredito.Data = DateTime.Now;
                financeiro_CaixaTransferirPixCredito.Descricao = txtDescricao.getStringValue();
                financeiro_CaixaTransferirPixCredito.Data_Alteracao = DateTime.Now;

                //GERA UM MOVIMENTO DE CONTA BANCÁRIA == CRÉDITO
                ContaBancariaMov contaBancariaMovDin = new ContaBancariaMov();
                // A bank movement is prepared for every kind, but each is saved only if its Valor
                // ends up non-zero.
                contaBancariaMovDin.Ide = Guid.NewGuid();
                contaBancariaMovDin.ContaBancaria = selContaDin;
                contaBancariaMovDin.Data = DateTime.Now;
                // The description embeds the source register code; register 3, for example, gives
                // "... do caixa 3".
                contaBancariaMovDin.Descricao = String.Format("Crédito em conta bancária de retirada em dinheiro do caixa {0}", selCaixa.Codigo);

                //GERA UM MOVIMENTO DE CONTA BANCÁRIA == CRÉDITO
                ContaBancariaMov contaBancariaMovChq = new ContaBancariaMov();
                contaBancariaMovChq.Ide = Guid.NewGuid();
                contaBancariaMovChq.ContaBancaria = selContaChq;
                contaBancariaMovChq.Data = DateTime.Now;
                contaBancariaMovChq.Descricao = String.Format("Crédito em conta bancária de retirada em cheque do caixa {0}", selCaixa.Codigo);

                //GERA UM MOVIMENTO DE CONTA BANCÁRIA == CRÉDITO
                ContaBancariaMov contaBancariaMovCt = new ContaBancariaMov();
                contaBancariaMovCt.Ide = Guid.NewGuid();
                contaBancariaMovCt.ContaBancaria = selContaCt;
                contaBancariaMovCt.Data = DateTime.Now;
                contaBancariaMovCt.Descricao = String.Format("Crédito em conta bancária de retirada em cartão do caixa {0}", selCaixa.Codigo);

                //GERA UM MOVIMENTO DE CONTA BANCÁRIA == CRÉDITO
                ContaBancariaMov contaBancariaMovPix = new ContaBancariaMov();
                contaBancariaMovPix.Ide = Guid.NewGuid();
                contaBancariaMovPix.ContaBancaria = selContaPix;
                contaBancariaMovPix.Data = DateTime.Now;
                contaBancariaMovPix.Descricao = String.Format("Crédito em conta bancária de retirada em pix do caixa {0}", selCaixa.Codigo);

                //MOVIMENTAÇÃO GERADA SE FOI APENAS EM DINHIERO
                Decimal valMovDin = txtMov_Dinheiro.getDecimalValue();
                if (tpMovDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro.Debito))
                    valMovDin = valMovDin.inverterPositivoNegativo();
                financeiro_Caixa.Dinheiro = valMovDin;
                // Stays a blank account unless a bill payment is generated. The transaction saves
                // it only when its Ide is not empty.
                Financeiro_Conta financeiro_Conta = new Financeiro_Conta();
                // Cash destinations apply only to a debit whose resulting amount is below zero; a
                // credit only changes the main record's cash. For example, with 200 typed and
                // debit chosen, the stored cash is the inverted 200 and this block runs.
                if (tpMovDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro.Debito) && valMovDin.isLessThanZero())
                {
                    // genContaDinheiro receives the typed amount from the editor, not the inverted
                    // value.
                    if (tpDestinoDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixa.Pagar_Conta))
                        financeiro_Conta = Financeiro_ContaBLL.genContaDinheiro(financeiro_Caixa, selCaixa, selCli_For, selPlano_Conta, txtDescricao.Text, txtMov_Dinheiro.getDecimalValue());
                    else if (tpDestinoDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixa.Transferencia_Para_Caixa))
                    {
                        // Cash is the first kind handled, so the slot is still free here. The
                        // destination register receives the absolute value (for example, -200
                        // becomes 200) together with that register's open movement id.
                        if (financeiro_CaixaTransferir.Filial.Codigo.isZero() && financeiro_CaixaTransferir.Caixa.Codigo.isZero())
                        {
                            financeiro_CaixaTransferir.Filial = selFilialDin;
                            financeiro_CaixaTransferir.Caixa = selCaixaDin;
                            financeiro_CaixaTransferir.Dinheiro = Math.Abs(valMovDin);
                            financeiro_CaixaTransferir.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferir.Caixa.Codigo, financeiro_CaixaTransferir.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                        else if (financeiro_CaixaTransferir.Filial.Codigo == selFilialDin.Codigo && financeiro_CaixaTransferir.Caixa.Codigo == selCaixaDin.Codigo)
                            financeiro_CaixaTransferir.Dinheiro = Math.Abs(valMovDin);
                        else if (financeiro_CaixaTransferir.Filial.Codigo.Equals(selFilialDin.Codigo) && financeiro_CaixaTransferir.Caixa.Codigo.Equals(selCaixaDin.Codigo))
                            financeiro_CaixaTransferir.Dinheiro = valMovDin.toPositiveValue();
                        else
                        {
                            financeiro_CaixaTransferirDinCredito.Filial = selFilialDin;
                            financeiro_CaixaTransferirDinCredito.Caixa = selCaixaDin;
                            financeiro_CaixaTransferir.Dinheiro = valMovDin.toPositiveValue();
                        }
                    }
                    else if (tpDestinoDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixa.Transferencia_Para_Conta_Bancaria))
                        contaBancariaMovDin.Valor = valMovDin.inverterPositivoNegativo();
                }

                //MOVIMENTAÇÃO GERADA SE FOI APENAS EM CHEQUE
                if (listCheques.Count.isGreaterThanZero())
                {
                    // Cheques move only when a list was built. In both destinations the main
                    // record receives the cheque total through inverterPositivoNegativo.
                    if (tpDestinoChq.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                    {
                        financeiro_Caixa.Cheque = totalCheques.inverterPositivoNegativo();
                        // If no earlier kind took the transfer slot, the cheque destination takes
                        // it, with the total and the cheque ids as parent accounts.
                        if (financeiro_CaixaTransferir.Filial.Codigo.isZero() && financeiro_CaixaTransferir.Caixa.Codigo.isZero())
                        {
                            financeiro_CaixaTransferir.Filial = selFilialCh;
                            financeiro_CaixaTransferir.Caixa = selCaixaCh;
                            financeiro_CaixaTransferir.Cheque = totalCheques;
                            financeiro_CaixaTransferir.Financeiro_Conta__Pais.AddRange(listCheques);
                            financeiro_CaixaTransferir.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferir.Caixa.Codigo, financeiro_CaixaTransferir.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                        else if (financeiro_CaixaTransferir.Filial.Codigo.Equals(selFilialCh.Codigo) && financeiro_CaixaTransferir.Caixa.Codigo.Equals(selCaixaCh.Codigo))
                        {
                            // If the branch and register match the slot, the cheques are added to
                            // it instead of creating a second record.
                            financeiro_CaixaTransferir.Cheque = totalCheques;
                            financeiro_CaixaTransferir.Financeiro_Conta__Pais.AddRange(listCheques);
                        }
                        else
                        {
                            // A different destination gets its own credit record, with its own
                            // open movement id.
                            financeiro_CaixaTransferirChqCredito.Filial = selFilialCh;
                            financeiro_CaixaTransferirChqCredito.Caixa = selCaixaCh;
                            financeiro_CaixaTransferirChqCredito.Cheque = totalCheques;
                            financeiro_CaixaTransferirChqCredito.Financeiro_Conta__Pais.AddRange(listCheques);
                            financeiro_CaixaTransferirChqCredito.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferirChqCredito.Caixa.Codigo, financeiro_CaixaTransferirChqCredito.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                    }
                    else if (tpDestinoChq.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA))
                    {
                        // When sent to a bank account, the bank movement receives the gross cheque
                        // total.
                        financeiro_Caixa.Cheque = totalCheques.inverterPositivoNegativo();
                        contaBancariaMovChq.Valor = totalCheques;
                    }
                }
                else
                {
                    // No cheques chosen: the value box carries the amount set by
                    // btnAjustarSaldo_Ch_Click. It is written to the main record only when
                    // checkNeedAdjust still flags the loaded count and balance.
                    Decimal valSaldoInicialCHQ = txtSaldo_Ant_Ch.getDecimalValue();
                    Decimal qtdeRecebimentosCHQ = txtQtde_Atual_Ch.getDecimalValue();
                    Decimal touchCHQ = txtValor_Sel_Ch.getDecimalValue();

                    if (Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentosCHQ, valSaldoInicialCHQ))
                        financeiro_Caixa.Cheque = touchCHQ;
                }

                //MOVIMENTAÇÃO GERADA SE FOI APENAS EM CARTÃO
                if (listCartoes.Count.isGreaterThanZero())
                {
                    // Cards follow the cheque pattern but carry four totals: overall, credit,
                    // debit and voucher. Each is inverted on the main record and kept as is on the
                    // destination record.
                    if (tpDestinoCt.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                    {
                        financeiro_Caixa.Cartao = totalCartao.inverterPositivoNegativo();
                        financeiro_Caixa.Cartao_Credito = totalCartaoCred.inverterPositivoNegativo();
                        financeiro_Caixa.Cartao_Debito = totalCartaoDeb.inverterPositivoNegativo();
                        financeiro_Caixa.CartaoVoucher = totalCartaoVoucher.inverterPositivoNegativo();

                        // The slot is free here only if neither cash nor cheques used a
                        // destination register.
                        if (financeiro_CaixaTransferir.Filial.Codigo.isZero() && financeiro_CaixaTransferir.Caixa.Codigo.isZero())
                        {
                            financeiro_CaixaTransferir.Filial = selFilialCt;
                            financeiro_CaixaTransferir.Caixa = selCaixaCt;
                            financeiro_CaixaTransferir.Cartao = totalCartao;
                            financeiro_CaixaTransferir.Cartao_Credito = totalCartaoCred;
                            financeiro_CaixaTransferir.Cartao_Debito = totalCartaoDeb;
                            financeiro_CaixaTransferir.CartaoVoucher = totalCartaoVoucher;
                            financeiro_CaixaTransferir.Financeiro_Conta__Pais.AddRange(listCartoes);
                            financeiro_CaixaTransferir.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferir.Caixa.Codigo, financeiro_CaixaTransferir.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                        else if (financeiro_CaixaTransferir.Filial.Codigo.Equals(selFilialCt.Codigo) && financeiro_CaixaTransferir.Caixa.Codigo.Equals(selCaixaCt.Codigo))
                        {
                            financeiro_CaixaTransferir.Cartao = totalCartao;
                            financeiro_CaixaTransferir.Cartao_Credito = totalCartaoCred;
                            financeiro_CaixaTransferir.Cartao_Debito = totalCartaoDeb;
                            financeiro_CaixaTransferir.CartaoVoucher = totalCartaoVoucher;
                            financeiro_CaixaTransferir.Financeiro_Conta__Pais.AddRange(listCartoes);
                        }
                        else
                        {
                            financeiro_CaixaTransferirCtCredito.Filial = selFilialCt;
                            financeiro_CaixaTransferirCtCredito.Caixa = selCaixaCt;
                            financeiro_CaixaTransferirCtCredito.Cartao = totalCartao;
                            financeiro_CaixaTransferirCtCredito.Cartao_Credito = totalCartaoCred;
                            financeiro_CaixaTransferirCtCredito.Cartao_Debito = totalCartaoDeb;
                            financeiro_CaixaTransferirCtCredito.CartaoVoucher = totalCartaoVoucher;
                            financeiro_CaixaTransferirCtCredito.Financeiro_Conta__Pais.AddRange(listCartoes);
                            financeiro_CaixaTransferirCtCredito.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferirCtCredito.Caixa.Codigo, financeiro_CaixaTransferirCtCredito.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                    }
                    else if (tpDestinoCt.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA))
                    {
                        //CRIA OS MOVIMENTOS DE DÉBITO CARTÃO NO QUE TEM ORIGEM DE TRANSFERENCIA
                        financeiro_Caixa.Cartao = totalCartao.inverterPositivoNegativo();
                        financeiro_Caixa.Cartao_Credito = totalCartaoCred.inverterPositivoNegativo();
                        financeiro_Caixa.Cartao_Debito = totalCartaoDeb.inverterPositivoNegativo();
                        financeiro_Caixa.CartaoVoucher = totalCartaoVoucher.inverterPositivoNegativo();

                        // The bank movement value comes from calcValorLiquidoRecebiveis over the
                        // chosen ids rather than from totalCartao, so it can differ from the
                        // amount taken off the register.
                        contaBancariaMovCt.Valor = BLL.Financeiro_ContaBLL.calcValorLiquidoRecebiveis(listCartoes);
                    }
                }
                else
                {
                    // No cards chosen: the four value boxes set by btnAjustarSaldo_Ct_Click become
                    // the main record's card amounts when checkNeedAdjust holds for the overall
                    // count and balance.
                    Decimal valSaldoInicialCTG = txtSaldo_Ant_Ct.getDecimalValue();
                    Decimal qtdeRecebimentosCTG = txtQtde_Atual_Ct.getDecimalValue();
                    Decimal touchCTG = txtValor_Sel_Ct.getDecimalValue();
                    Decimal touchCartao_Credito = txtValor_Sel_CtC.getDecimalValue();
                    Decimal touchCartao_Debito = txtValor_Sel_CtD.getDecimalValue();
                    Decimal touchCartao_Voucher = txtValorSelecionadoCartaoVoucher.getDecimalValue();

                    if (Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentosCTG, valSaldoInicialCTG))
                    {
                        financeiro_Caixa.Cartao = touchCTG;
                        financeiro_Caixa.Cartao_Credito = touchCartao_Credito;
                        financeiro_Caixa.Cartao_Debito = touchCartao_Debito;
                        financeiro_Caixa.CartaoVoucher = touchCartao_Voucher;
                    }
                }

                //MOVIMENTAÇÃO GERADA SE FOI APENAS EM PIX
                if (listPix.Count.isGreaterThanZero())
                {
                    // Pix follows the same pattern and checks the slot after cash, cheques and
                    // cards.
                    if (tpDestinoPix.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                    {
                        financeiro_Caixa.Pix = totalPix.inverterPositivoNegativo();
                        if (financeiro_CaixaTransferir.Filial.Codigo.isZero() && financeiro_CaixaTransferir.Caixa.Codigo.isZero())
                        {
                            financeiro_CaixaTransferir.Filial = selFilialPix;
                            financeiro_CaixaTransferir.Caixa = selCaixaPix;
                            financeiro_CaixaTransferir.Pix = totalPix;
                            financeiro_CaixaTransferir.Financeiro_Conta__Pais.AddRange(listPix);
                            financeiro_CaixaTransferir.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferir.Caixa.Codigo, financeiro_CaixaTransferir.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                        else if (financeiro_CaixaTransferir.Filial.Codigo.Equals(selFilialPix.Codigo) && financeiro_CaixaTransferir.Caixa.Codigo.Equals(selCaixaPix.Codigo))
                        {
                            financeiro_CaixaTransferir.Pix = totalPix;
                            financeiro_CaixaTransferir.Financeiro_Conta__Pais.AddRange(listPix);
                        }
                        else
                        {
                            financeiro_CaixaTransferirPixCredito.Filial = selFilialPix;
                            financeiro_CaixaTransferirPixCredito.Caixa = selCaixaPix;
                            financeiro_CaixaTransferirPixCredito.Pix = totalPix;
                            financeiro_CaixaTransferirPixCredito.Financeiro_Conta__Pais.AddRange(listPix);
                            financeiro_CaixaTransferirPixCredito.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(financeiro_CaixaTransferirPixCredito.Caixa.Codigo, financeiro_CaixaTransferirPixCredito.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Exceto_Filial_E_Caixa);
                        }
                    }
                    else if (tpDestinoPix.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA))
                    {
                        financeiro_Caixa.Pix = totalPix.inverterPositivoNegativo();
                        // As with cards, the bank movement receives the value from
                        // calcValorLiquidoRecebiveis over the pix ids.
                        contaBancariaMovPix.Valor = BLL.Financeiro_ContaBLL.calcValorLiquidoRecebiveis(listPix);
                    }
                }
                else
                {
                    // No pix chosen: the withdrawal value box, set by btnAjustarSaldoPix_Click,
                    // becomes the main record's pix when checkNeedAdjust holds.
                    Decimal valSaldoInicialPix = txtSaldoAnteriorPix.getDecimalValue();
                    Decimal qtdeRecebimentosPix = txtQtdeAtualPix.getDecimalValue();
                    Decimal touchPix = txtValorRetiradaPix.getDecimalValue();

                    if (Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentosPix, valSaldoInicialPix))
                        financeiro_Caixa.Pix = touchPix;
                }

                // From here on every write shares one transaction. A failure anywhere below rolls
                // all of them back and is rethrown to the outer catch.
                try
                {
                    DALCore.Databases.DbHelper.instance.BeginTransaction();

                    //GERA NOVO CONTAS A RECEBER ORIGINADO DA MOVIMENTAÇÃO DE DINHEIRO
                    if (financeiro_Conta.Ide.isNotEmpty())
                        Financeiro_ContaBLL.save(financeiro_Conta, false,false);

                    //MOVIMENTAÇÃO CONTA BANCARIA VIRTUAL NEGATIVO
                    if (contaBancariaMovDin.Valor.isNotZero())
                    {
                        // Links the bank movement as parent and the main record as child. The link
                        // is saved before either record, which works because both Guids were fixed
                        // earlier.
                        Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                        {
                            Ide = Guid.NewGuid(),
                            Ide_Filho = financeiro_Caixa.Ide,
                            Ide_Pai = contaBancariaMovDin.Ide
                        };

                        Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                        ContaBancariaMovBLL.save(contaBancariaMovDin);
                    }

                    //MOVIMENTAÇÃO QUE FOI RECEBIDO EM CHEQUE
                    if (listCheques.Count.isGreaterThanZero())
                    {
                        //ALTERA TIPO RECEBIMENTO E CAIXA 
                        DXSplashScreen.SetState("Efetivando cheques...");

                        // Cheques sent to a register: TOTAL reassigns every cheque receivable of
                        // the source register through a query by branch, register and type, while
                        // PARCIAL reassigns only the chosen ids.
                        if (tpDestinoChq.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                        {
                            switch (tipoRetiradaCheque)
                            {
                                case Financeiro_Conta.TIPO_RETIRADA_CHEQUE.TOTAL:
                                    BLL.Financeiro_ContaBLL.upCaixaRecebiveis(Login.get.Filial.Codigo, selCaixa.Codigo, selFilialCh.Codigo, selCaixaCh.Codigo, Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE.toStringDescription(), false);
                                    break;

                                case Financeiro_Conta.TIPO_RETIRADA_CHEQUE.PARCIAL:
                                    BLL.Financeiro_ContaBLL.upCaixaRecebiveis(listCheques, selFilialCh.Codigo, selCaixaCh.Codigo);
                                    break;
                            }
                        }
                        else if(tpDestinoChq.Equals((FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA)))
                        {
                            // Cheques sent to a bank account: each account is loaded and refused
                            // with an ExceptionFP if already settled. Otherwise it is marked
                            // settled as cash received, pointed at the bank movement and linked to
                            // the main record.
                            List<Financeiro_Conta> contaChq = Financeiro_ContaBLL.listByIdes(listCheques);

                            foreach (Financeiro_Conta fin in contaChq)
                            {
                                // Throwing here aborts the whole confirmation and rolls back any
                                // accounts already settled earlier in this loop.
                                if (Financeiro_ContaBLL.verifContaJaBaixada(fin.Ide))
                                    throw new ExceptionFP($"A conta do cliente {fin.Cliente.Codigo} com vencimento em {fin.Vencimento.ToShortDateString()} e valor R$ {fin.Valor.ToString("n")} consta como baixada");
                                // Sets the receipt type to cash, the register to the source
                                // register and the destination id to the bank movement, so the
                                // account can be traced to this withdrawal.
                                fin.Tipo_Recebimento = Financeiro_Conta.TIPO.RECEBIDO_EM_DINHEIRO.toStringDescription();
                                fin.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                                fin.Tela_Destino = Financeiro_Conta.TELA_LINK.Caixa.ToString();
                                fin.Caixa = selCaixa;
                                fin.Ide_Destino = contaBancariaMovChq.Ide;
                                fin.Quitacao = DateTime.Now;
                                fin.Quitacao_Original = fin.Quitacao;
                                fin.Valor_Final = fin.Valor_Final;
                                // The settled amount is the account's final value; a cheque with
                                // Valor_Final 150.00, for example, is settled for 150.00.
                                fin.Valor_Quitado = fin.Valor_Final;
                                Financeiro_ContaBLL.baixarContasSemFinanceiro(fin, false);

                                Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                                {
                                    Ide = Guid.NewGuid(),
                                    Ide_Filho = financeiro_Caixa.Ide,
                                    Ide_Pai = fin.Ide
                                };
                                Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                            }

                            //MOVIMENTAÇÃO CONTA BANCARIA VIRTUAL NEGATIVO
                            if (contaBancariaMovChq.Valor.isNotZero())
                            {
                                // The bank movement and its link are written after the accounts,
                                // and only when the cheque total was non-zero.
                                Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                                {
                                    Ide = Guid.NewGuid(),
                                    Ide_Filho = financeiro_Caixa.Ide,
                                    Ide_Pai = contaBancariaMovChq.Ide
                                };

                                Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                                ContaBancariaMovBLL.save(contaBancariaMovChq);
                            }
                        }
                    }

                    //MOVIMENTAÇÃO QUE FOI RECEBIDO EM CARTÂO
                    if (listCartoes.Count.isGreaterThanZero())
                    {
                        //ALTERA TIPO RECEBIMENTO E IDE CAIXA MOV
                        DXSplashScreen.SetState("Efetivando cartões...");

                        // Cards repeat the cheque logic, switching on tipoRetiradaCartao and using
                        // the card receipt type.
                        if (tpDestinoCt.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                        {
                            switch (tipoRetiradaCartao)
                            {
                                case Financeiro_Conta.TIPO_RETIRADA_CARTAO.TOTAL:
                                    BLL.Financeiro_ContaBLL.upCaixaRecebiveis(Login.get.Filial.Codigo, selCaixa.Codigo, selFilialCt.Codigo, selCaixaCt.Codigo, Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(), false);
                                    break;
                                case Financeiro_Conta.TIPO_RETIRADA_CARTAO.PARCIAL:
                                    BLL.Financeiro_ContaBLL.upCaixaRecebiveis(listCartoes, selFilialCt.Codigo, selCaixaCt.Codigo);
                                    break;
                            }
                        }
                        else if(tpDestinoCt.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA))
                        {
                            // Same settlement loop as for cheques, here over the card accounts.
                            List<Financeiro_Conta> contaCtg = Financeiro_ContaBLL.listByIdes(listCartoes);
                            foreach (Financeiro_Conta fin in contaCtg)
                            {
                                if (Financeiro_ContaBLL.verifContaJaBaixada(fin.Ide))
                                    throw new ExceptionFP($"A conta do cliente {fin.Cliente.Codigo} com vencimento em {fin.Vencimento.ToShortDateString()} e valor R$ {fin.Valor.ToString("n")} consta como baixada");
                                fin.Tipo_Recebimento = Financeiro_Conta.TIPO.RECEBIDO_EM_DINHEIRO.toStringDescription();
                                fin.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                                fin.Tela_Destino = Financeiro_Conta.TELA_LINK.Caixa.ToString();
                                fin.Caixa = selCaixa;
                                fin.Ide_Destino = contaBancariaMovCt.Ide;
                                fin.Quitacao = DateTime.Now;
                                fin.Quitacao_Original = fin.Quitacao;
                                fin.Valor_Final = fin.Valor_Final;
                                fin.Valor_Quitado = fin.Valor_Final;
                                Financeiro_ContaBLL.baixarContasSemFinanceiro(fin, false);

                                Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                                {
                                    Ide = Guid.NewGuid(),
                                    Ide_Filho = financeiro_Caixa.Ide,
                                    Ide_Pai = fin.Ide
                                };
                                Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                            }

                            //MOVIMENTAÇÃO CONTA BANCARIA VIRTUAL NEGATIVO
                            if (contaBancariaMovCt.Valor.isNotZero())
                            {
                                Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                                {
                                    Ide = Guid.NewGuid(),
                                    Ide_Filho = financeiro_Caixa.Ide,
                                    Ide_Pai = contaBancariaMovCt.Ide
                                };

                                Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                                ContaBancariaMovBLL.save(contaBancariaMovCt);
                            }
                        }
                    }

                    //MOVIMENTAÇÃO QUE FOI RECEBIDO EM PIX
                    if (listPix.Count.isGreaterThanZero())
                    {
                        //ALTERA TIPO RECEBIMENTO E IDE CAIXA MOV
                        CommonVr.setSplashScreenState("Efetivando pix...");

                        // Pix uses if/else on tipoRetiradaPix instead of a switch, and the full
                        // query uses the card type with the flag true.
                        if (tpDestinoPix.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                        {
                            if (tipoRetiradaPix.Equals(Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.TipoRetirada.TOTAL))
                                BLL.Financeiro_ContaBLL.upCaixaRecebiveis(Login.get.Filial.Codigo, selCaixa.Codigo, selFilialPix.Codigo, selCaixaPix.Codigo, Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(), true);
                            else if (tipoRetiradaPix.Equals(Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.TipoRetirada.PARCIAL))
                                BLL.Financeiro_ContaBLL.upCaixaRecebiveis(listPix, selFilialPix.Codigo, selCaixaPix.Codigo);
                        }
                        else if (tpDestinoPix.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA))
                        {
                            // Same settlement loop; pix also records the current user on each
                            // account as the one who settled it.
                            List<Financeiro_Conta> contaCtg = Financeiro_ContaBLL.listByIdes(listPix);
                            foreach (Financeiro_Conta fin in contaCtg)
                            {
                                if (Financeiro_ContaBLL.verifContaJaBaixada(fin.Ide))
                                    throw new ExceptionFP($"A conta do cliente {fin.Cliente.Codigo} com vencimento em {fin.Vencimento.ToShortDateString()} e valor R$ {fin.Valor.ToString("n")} consta como baixada");
                                fin.Tipo_Recebimento = Financeiro_Conta.TIPO.RECEBIDO_EM_DINHEIRO.toStringDescription();
                                fin.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                                fin.Tela_Destino = Financeiro_Conta.TELA_LINK.Caixa.ToString();
                                fin.Caixa = selCaixa;
                                fin.Ide_Destino = contaBancariaMovPix.Ide;
                                fin.Quitacao = DateTime.Now;
                                fin.Quitacao_Original = fin.Quitacao;
                                fin.Valor_Final = fin.Valor_Final;
                                fin.Valor_Quitado = fin.Valor_Final;
                                fin.FuncionarioQuitacao__Ide = Login.get.User.Ide;
                                Financeiro_ContaBLL.baixarContasSemFinanceiro(fin, false);

                                Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                                {
                                    Ide = Guid.NewGuid(),
                                    Ide_Filho = financeiro_Caixa.Ide,
                                    Ide_Pai = fin.Ide
                                };
                                Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                            }

                            //MOVIMENTAÇÃO CONTA BANCARIA VIRTUAL NEGATIVO
                            if (contaBancariaMovPix.Valor.isNotZero())
                            {
                                Financeiro_Caixa_Link financeiro_Caixa_Link = new Financeiro_Caixa_Link()
                                {
                                    Ide = Guid.NewGuid(),
                                    Ide_Filho = financeiro_Caixa.Ide,
                                    Ide_Pai = contaBancariaMovPix.Ide
                                };

                                Financeiro_Caixa_LinkBLL.save(financeiro_Caixa_Link);
                                ContaBancariaMovBLL.save(contaBancariaMovPix);
                            }
                        }
                    }

                    // Saves the main record first, then each transfer record that received a
                    // register. Unused records keep register code 0 and are skipped.
                    CommonVr.setSplashScreenState("Finalizando...");
                    BLL.Financeiro_CaixaBLL.setMovCaixa(financeiro_Caixa);
                    if (financeiro_CaixaTransferir.Caixa.Codigo.isGreaterThanZero()) BLL.Financeiro_CaixaBLL.setMovCaixa(financeiro_CaixaTransferir);
                    if (financeiro_CaixaTransferirDinCredito.Caixa.Codigo.isGreaterThanZero()) BLL.Financeiro_CaixaBLL.setMovCaixa(financeiro_CaixaTransferirDinCredito);
                    if (financeiro_CaixaTransferirChqCredito.Caixa.Codigo.isGreaterThanZero()) BLL.Financeiro_CaixaBLL.setMovCaixa(financeiro_CaixaTransferirChqCredito);
                    if (financeiro_CaixaTransferirCtCredito.Caixa.Codigo.isGreaterThanZero()) BLL.Financeiro_CaixaBLL.setMovCaixa(financeiro_CaixaTransferirCtCredito);
                    if (financeiro_CaixaTransferirPixCredito.Caixa.Codigo.isGreaterThanZero()) BLL.Financeiro_CaixaBLL.setMovCaixa(financeiro_CaixaTransferirPixCredito);

                    // Commit comes before clearForm, so the screen resets only after everything
                    // has been written.
                    DALCore.Databases.DbHelper.instance.Commit();
                    clearForm();
                }
                catch
                {
                    // Rolls back, then rethrows, so the outer catch shows the message and the
                    // finally hides the splash.
                    DALCore.Databases.DbHelper.instance.Rollback();
                    throw;
                }
            }
            catch (Exception ex)
            {
                // Every error here, validation included, lands in the status bar rather than a
                // message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Cancel discards the whole screen, including the chosen register.
        /// </summary>
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }
        #region "CAIXA MOVIMENTAÇÃO"
        /// <summary>
        /// Opens the register search seeded with the typed text and takes its result as the source
        /// register; fillCaixa then redisplays it.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search ui = new CaixaUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selCaixa = ui.selectedObject;
                fillCaixa();
            }
        }

        /// <summary>
        /// The Down arrow opens the search instead of moving focus.
        /// </summary>
        private void txtCaixa_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callSearchCaixa(txtCaixa.Text);
        }

        /// <summary>
        /// A typed code that parses as an int is looked up. Any other text, including empty text,
        /// resets to an empty register; "abc" or "" both give Codigo 0.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                int tempParse;
                if (int.TryParse(txtCaixa.Text, out tempParse))
                    selCaixa = CaixaBLL.get(int.Parse(txtCaixa.Text));
                else
                    selCaixa = new Caixa();
            }
            else
                selCaixa = new Caixa();

            fillCaixa();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }

        /// <summary>
        /// Shows the code and name; a code of 0 is shown as empty text rather than "0".
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0)
                txtCaixa.Text = string.Empty;
        }
        #endregion
        #region "DINHEIRO"
        /// <summary>
        /// Final cash is current plus amount when the direction item's Value is "0", otherwise
        /// current minus amount; 500 and 120 give 620 or 380. The values come from the editors'
        /// DisplayText, and the destination panels are refreshed afterwards.
        /// </summary>
        private void calcSaldoFinal()
        {
            Decimal valSaldoInicial = App.getDecimalTextBox(txtSaldo_Atual_Din.DisplayText);
            Decimal valMovimentacao = App.getDecimalTextBox(txtMov_Dinheiro.DisplayText);
            Decimal valFinal = 0;

            if (((ItemCombobox)cbTipo_Mov_Din.SelectedItem ?? new ItemCombobox()).Value.Equals("0"))
                valFinal = valSaldoInicial + valMovimentacao;
            else
                valFinal = valSaldoInicial - valMovimentacao;

            txtSaldo_Final_Din.EditValue = valFinal;
            fillDestino_Din();
        }

        /// <summary>
        /// Direction "0" hides the debit panel and any other value shows it, then the final balance
        /// is recomputed.
        /// </summary>
        private void cbTipo_Mov_Din_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (((ItemCombobox)cbTipo_Mov_Din.SelectedItem ?? new ItemCombobox()).Value.Equals("0"))
                llyInfoDebito.Visibility = Visibility.Collapsed;
            else
                llyInfoDebito.Visibility = Visibility.Visible;

            calcSaldoFinal();
        }

        /// <summary>
        /// Recomputes the final balance as soon as the amount changes, parsing NewValue's text with
        /// decimal.Parse and using the same add-or-subtract rule as calcSaldoFinal.
        /// </summary>
        private void txtMov_Dinheiro_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                Decimal valSaldoInicial = App.getDecimalTextBox(txtSaldo_Atual_Din.DisplayText);
                Decimal valFinal = valSaldoInicial;

                if (((ItemCombobox)cbTipo_Mov_Din.SelectedItem ?? new ItemCombobox()).Value.Equals("0"))
                    valFinal = valSaldoInicial + decimal.Parse(e.NewValue.ToString());
                else
                    valFinal = valSaldoInicial - decimal.Parse(e.NewValue.ToString());

                txtSaldo_Final_Din.EditValue = valFinal;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure throws: description, then a non-zero
        /// amount in cash, cheque, card or pix, then each kind's destination. Cheque, card and pix
        /// destinations are checked only when their list is non-empty, so an adjustment on its own
        /// needs no destination.
        /// </summary>
        private void validFormConfirmar()
        {
            if (Entity.Extensions.getStringValue(txtDescricao).isEmpty())
                throw new ExceptionFP("Descrição é obrigatório");

            // The cheque, card and pix value boxes also hold adjustments, so an adjustment counts
            // as a movement for this check.
            if (Entity.Extensions.getDecimalValue(txtMov_Dinheiro).isZero() &&
               Entity.Extensions.getDecimalValue(txtValor_Sel_Ch).isZero() &&
               Entity.Extensions.getDecimalValue(txtValor_Sel_Ct).isZero() &&
               Entity.Extensions.getDecimalValue(txtValorRetiradaPix).isZero())
                throw new ExceptionFP("Movimentação zerada. Informe um valor.");

            FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro tpMovDin = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro)cbTipo_Mov_Din.SelectedIndex;
            FinanceiroContaEnumerators.TipoMovimentacaoCaixa tpDestinoDin = (FinanceiroContaEnumerators.TipoMovimentacaoCaixa)cbDestino_Din.SelectedIndex;
            FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria tpDestinoChq = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestino_Chq.SelectedIndex;
            FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria tpDestinoCt = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestino_Ct.SelectedIndex;
            FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria tpDestinoPix = (FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestinoPix.SelectedIndex;

            // Cash destinations are checked only for debits.
            if (tpMovDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaDinheiro.Debito))
            {
                if (tpDestinoDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixa.Pagar_Conta))
                {
                    if (selCli_For.Codigo.isZero())
                        throw new ExceptionFP("Fornecedor é obrigatório");
                    if (selPlano_Conta.Codigo.isZero())
                        throw new ExceptionFP("Plano de conta é obrigatório.");
                }
                else if (tpDestinoDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixa.Transferencia_Para_Caixa))
                {
                    if (selFilialDin.Codigo.isZero()) throw new ExceptionFP("Selecione uma filial para receber o dinheiro");
                    if (selCaixaDin.Codigo.isZero()) throw new ExceptionFP("Selecione um caixa para receber o dinheiro");

                    // Moving to the same register is refused only when the branch is also the
                    // user's own; register 2 of another branch, for example, is accepted.
                    if (selFilialDin.Codigo.Equals(Login.get.Filial.Codigo) && selCaixa.Codigo.Equals(selCaixaDin.Codigo))
                        throw new ExceptionFP("Não é possível transferir o dinheiro para o mesmo caixa");
                }
                else if (tpDestinoDin.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixa.Transferencia_Para_Conta_Bancaria))
                {
                    if (selContaDin.Codigo.isZero())
                        throw new ExceptionFP("Selecione uma conta corrente para receber o dinheiro");
                }
            }

            if (listCheques.Count.isGreaterThanZero())
            {
                if (tpDestinoChq.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                {
                    if (selCaixaCh.Codigo.isZero())
                        throw new ExceptionFP("Selecione um caixa para receber os cheques");
                    if (selFilialCh.Codigo.isZero())
                        throw new ExceptionFP("Selecione uma filial para receber os cheques");

                    if (selFilialCh.Codigo.Equals(Login.get.Filial.Codigo) && selCaixa.Codigo.Equals(selCaixaCh.Codigo))
                        throw new ExceptionFP("Não é possível transferir os cheques para o mesmo caixa");
                }
                else if (tpDestinoChq.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA) & selContaChq.Codigo.isZero())
                    throw new ExceptionFP("Selecione uma conta corrente para receber os cheques");
            }

            if (listCartoes.Count.isGreaterThanZero())
            {
                if (tpDestinoCt.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                {
                    if (selCaixaCt.Codigo.isZero())
                        throw new ExceptionFP("Selecione um caixa para receber os cartões");
                    if (selFilialCt.Codigo.isZero())
                        throw new ExceptionFP("Selecione uma filial para receber os cartões");

                    if (selFilialCt.Codigo.Equals(Login.get.Filial.Codigo) && selCaixa.Codigo.Equals(selCaixaCt.Codigo))
                        throw new ExceptionFP("Não é possível transferir os cartões para o mesmo caixa");
                }
                else if (tpDestinoCt.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA) & selContaCt.Codigo.isZero())
                    throw new ExceptionFP("Selecione uma conta corrente para receber os cartões");
            }

            if (listPix.Count.isGreaterThanZero())
            {
                if (tpDestinoPix.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                {
                    if (selCaixaPix.Codigo.isZero())
                        throw new ExceptionFP("Selecione uma administradora para receber o pix");
                    if (selFilialPix.Codigo.isZero())
                        throw new ExceptionFP("Selecione uma filial para receber o pix");

                    if (selFilialPix.Codigo.Equals(Login.get.Filial.Codigo) && selCaixa.Codigo.Equals(selCaixaPix.Codigo))
                        throw new ExceptionFP("Não é possível transferir o pix para o mesmo caixa");
                }
                else if (tpDestinoPix.Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA) & selContaPix.Codigo.isZero())
                    throw new ExceptionFP("Selecione uma conta corrente para receber o pix");
            }
        }
        #endregion
        #region "DESTINO DE CONTA A RECEBER"

        /// <summary>
        /// Hides all three cash destination panels, then shows the one whose item Value is "1", "2"
        /// or "3". Any other value leaves all three hidden.
        /// </summary>
        private void fillDestino_Din()
        {
            llyContasPagar.Visibility = Visibility.Collapsed;
            llyCaixaDestino.Visibility = Visibility.Collapsed;
            llyContaDestino.Visibility = Visibility.Collapsed;

            if (((ItemCombobox)cbDestino_Din.SelectedItem ?? new ItemCombobox()).Value.Equals("1"))
                llyContasPagar.Visibility = Visibility.Visible;
            else if (((ItemCombobox)cbDestino_Din.SelectedItem ?? new ItemCombobox()).Value.Equals("2"))
                llyCaixaDestino.Visibility = Visibility.Visible;
            else if (((ItemCombobox)cbDestino_Din.SelectedItem).Value.Equals("3"))
                llyContaDestino.Visibility = Visibility.Visible;
        }

        private void cbDestino_Din_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillDestino_Din();
        }

        /// <summary>
        /// Item Value "0" shows the register panel and "1" shows the bank account panel.
        /// </summary>
        private void fillDestino_Chq()
        {
            llyCaixaChq.Visibility = Visibility.Collapsed;
            llyContaDestinoChq.Visibility = Visibility.Collapsed;

            if (((ItemCombobox)cbDestino_Chq.SelectedItem).Value.Equals("0"))
                llyCaixaChq.Visibility = Visibility.Visible;
            else if (((ItemCombobox)cbDestino_Chq.SelectedItem).Value.Equals("1"))
                llyContaDestinoChq.Visibility = Visibility.Visible;
        }

        private void cbDestino_Chq_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillDestino_Chq();
        }

        /// <summary>
        /// Same as fillDestino_Chq, for cards.
        /// </summary>
        private void fillDestino_Ct()
        {
            llyCaixaCt.Visibility = Visibility.Collapsed;
            llyContaDestinoCt.Visibility = Visibility.Collapsed;

            if (((ItemCombobox)cbDestino_Ct.SelectedItem).Value.Equals("0"))
                llyCaixaCt.Visibility = Visibility.Visible;
            else if (((ItemCombobox)cbDestino_Ct.SelectedItem).Value.Equals("1"))
                llyContaDestinoCt.Visibility = Visibility.Visible;
        }

        private void cbDestino_Ct_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillDestino_Ct();
        }
        #endregion
        #region "CLIENTE"

        /// <summary>
        /// Shows the supplier code and name, with 0 shown as empty text.
        /// </summary>
        private void fillCliente()
        {
            txtCliente.Text = selCli_For.Codigo.ToString();
            lblCliente__Nome.Label = selCli_For.Nome;
            if (selCli_For.Codigo == 0)
                txtCliente.Text = string.Empty;
        }

        /// <summary>
        /// The search is limited to Cli_For.TIPO.FORNECEDOR, and its result replaces selCli_For.
        /// </summary>
        private void callSearchCliente(string start_filtro)
        {
            using (CRM.Cliente_SearchUI ui = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selCli_For = ui.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
            {
                callSearchCliente(txtCliente.Text);
            }
        }

        /// <summary>
        /// Parses the code as a long, unlike the int parsing used for registers, branches and
        /// plans. Non-numeric text resets to an empty supplier.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtCliente.Text))
            {
                long tempParse;
                if (long.TryParse(txtCliente.Text, out tempParse))
                    selCli_For = Cli_ForBLL.get(txtCliente.getLongValue());
                else
                    selCli_For = new Cli_For();
            }
            else
                selCli_For = new Cli_For();

            fillCliente();
        }

        /// <summary>
        /// Opens the client form and takes the object it returns as the supplier. Errors go to the
        /// status bar or a message box, as in the load buttons.
        /// </summary>
        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CRM.ClienteUI ui = new CRM.ClienteUI(true))
                {
                    Nullable<Boolean> result = ui.ShowDialog();
                    selCli_For = ui.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP exFP)
            {
                bStatus.Content = exFP.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }
        #endregion
        #region "PLANO DE CONTA"
        private void fillPlano()
        {
            txtPlano.Text = selPlano_Conta.Codigo.ToString();
            lblPlano__Nome.Label = selPlano_Conta.Nome;
            if (selPlano_Conta.Codigo == 0)
                txtPlano.Text = string.Empty;
        }

        /// <summary>
        /// The search is restricted to debit plans of the financial type, matching the debit
        /// restriction in txtPlano_LostFocus.
        /// </summary>
        private void callSearchPlano(string start_filtro)
        {
            using (PlanoConta1UISearch ui = new PlanoConta1UISearch(start_filtro, Entity.PlanoConta3.TIPO.Debito, Entity.Keys.TIPO.Financeiro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selPlano_Conta = ui.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
            {
                callSearchPlano(txtPlano.Text);
            }
        }

        /// <summary>
        /// A numeric code is looked up with getTipo restricted to debit plans; any other text
        /// clears the plan.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtPlano.Text))
            {
                int tempParse;
                if (int.TryParse(txtPlano.Text, out tempParse))
                    selPlano_Conta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.Debito);
                else
                    selPlano_Conta = new PlanoConta1();
            }
            else
                selPlano_Conta = new PlanoConta1();

            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }
        #endregion
        #region "CHEQUE"

        /// <summary>
        /// Withdraw all cheques: validRetirarValorMovimentacaoCaixa may refuse first. Then every
        /// cheque receivable id of the source register is collected and the total computed, and the
        /// final boxes show what remains.
        /// </summary>
        private void btnRetirarTodos_Ch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //VALIDA SE DEVE PERMITIR RETIRAR O VALOR DE MOVIMENTAÇÃO
                BLL.Financeiro_CaixaBLL.validRetirarValorMovimentacaoCaixa(
                    txtQtde_Atual_Ch.getDecimalValue(),
                    txtSaldo_Ant_Ch.getDecimalValue(),
                    Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE.toStringDescription(),
                    false);

                DXSplashScreen.Show<SplashScreen_View>();
                DXSplashScreen.SetState("Coletando cheques...");

                // The ids and the total come from two separate queries over the same branch,
                // register and type.
                listCheques = Financeiro_ContaBLL.listIdeRecebiveis(Login.get.Filial.Codigo,
                                                                             selCaixa.Codigo,
                                                                             Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE.toStringDescription(),
                                                                             false);
                int qtdeSelecionada = listCheques.Count;
                this.totalCheques = Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                                             selCaixa.Codigo,
                                                                             Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE.toStringDescription(),
                                                                             string.Empty,
                                                                             false,
                                                                             false);

                txtQtde_Sel_Ch.EditValue = qtdeSelecionada;
                txtValor_Sel_Ch.EditValue = this.totalCheques;

                // Remaining count is current minus selected; 8 current with 8 taken leaves 0.
                txtQtde_Final_Ch.EditValue = txtQtde_Atual_Ch.getIntValue() - qtdeSelecionada;
                txtSaldo_Final_Ch.EditValue = txtSaldo_Ant_Ch.getDecimalValue() - this.totalCheques;

                // With at least one cheque, the destination combo opens on index 0 with the
                // register panel visible, the mode becomes TOTAL and the list button is hidden.
                if (qtdeSelecionada.isGreaterThanZero())
                {
                    lgpInfRetiradaCh.Visibility = Visibility.Visible;
                    cbDestino_Chq.SelectedIndex = 0;
                    llyCaixaChq.Visibility = Visibility.Visible;
                    llyContaDestinoChq.Visibility = Visibility.Collapsed;

                    this.tipoRetiradaCheque = Financeiro_Conta.TIPO_RETIRADA_CHEQUE.TOTAL;

                    btnListCheques.Visibility = Visibility.Collapsed;
                }
                else
                    lgpInfRetiradaCh.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }
        #endregion
        #region "CAIXA DESTINO"
        /// <summary>
        /// Picks the destination register for cheques through the same search dialog used for the
        /// source register.
        /// </summary>
        private void callSearchCaixaCh(string start_filtro)
        {
            using (CaixaUI_Search ui = new CaixaUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selCaixaCh = ui.selectedObject;
                fillCaixaCh();
            }
        }

        private void txtCaixaCh_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callSearchCaixaCh(txtCaixaCh.Text);
        }

        /// <summary>
        /// Same parse rule as txtCaixa: non-numeric or empty text resets to an empty register.
        /// </summary>
        private void txtCaixaCh_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixaCh.Text))
            {
                int tempParse;
                if (int.TryParse(txtCaixaCh.Text, out tempParse))
                    selCaixaCh = CaixaBLL.get(int.Parse(txtCaixaCh.Text));
                else
                    selCaixaCh = new Caixa();
            }
            else
                selCaixaCh = new Caixa();

            fillCaixaCh();
        }

        private void searchCaixaCh_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixaCh(txtCaixaCh.Text);
        }

        private void fillCaixaCh()
        {
            txtCaixaCh.Text = selCaixaCh.Codigo.ToString();
            lblCaixaCh__Nome.Label = selCaixaCh.Nome;
            if (selCaixaCh.Codigo == 0)
                txtCaixaCh.Text = string.Empty;
        }
        #endregion
        #region "ADJUST"

        /// <summary>
        /// Acts only when checkNeedAdjust flags the loaded count and balance. The valid cheque
        /// receivables are summed again; the final balance becomes that sum, and the value box gets
        /// the loaded balance through inverterPositivoNegativo plus that sum. Confirmation later
        /// writes that value box as the cheque amount.
        /// </summary>
        private void btnAjustarSaldo_Ch_Click(object sender, RoutedEventArgs e)
        {
            Decimal valSaldoInicial = txtSaldo_Ant_Ch.getDecimalValue();
            Decimal qtdeRecebimentos = txtQtde_Atual_Ch.getDecimalValue();

            if (Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentos, valSaldoInicial))
            {
                Decimal recebiveisValidosCHQ = Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                selCaixa.Codigo,
                                                Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE.toStringDescription(),
                                                string.Empty,
                                                false,
                                                false);

                txtValor_Sel_Ch.EditValue = valSaldoInicial.inverterPositivoNegativo() + recebiveisValidosCHQ;
                txtSaldo_Final_Ch.EditValue = recebiveisValidosCHQ;
            }
        }
        #endregion
        #region "FILIAL CHEQUE"
        /// <summary>
        /// Branch search for the cheque destination; its result replaces selFilialCh.
        /// </summary>
        private void callFilialChSearch(string start_filtro)
        {
            using (FilialUI_Search ui = new FilialUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selFilialCh = ui.filialSelected;
                fillFilialCh();
            }
        }

        private void txtFilialCh_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callFilialChSearch(txtFilialCh.Text);
        }

        /// <summary>
        /// Non-numeric or empty text resets to an empty branch.
        /// </summary>
        private void txtFilialCh_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtFilialCh.Text))
            {
                int tempParse;
                if (int.TryParse(txtFilialCh.Text, out tempParse))
                    selFilialCh = FilialBLL.get(int.Parse(txtFilialCh.Text));
                else
                    selFilialCh = new Filial();
            }
            else
                selFilialCh = new Filial();

            fillFilialCh();
        }

        private void searchFilialCh_Click(object sender, RoutedEventArgs e)
        {
            callFilialChSearch(txtFilialCh.Text);
        }

        private void fillFilialCh()
        {
            txtFilialCh.Text = selFilialCh.Codigo.ToString();
            lblFilialCh__Nome.Label = selFilialCh.Nome;
            if (selFilialCh.Codigo == 0)
                txtFilialCh.Text = string.Empty;
        }
        #endregion
        #region "CARTÃO"
        /// <summary>
        /// Withdraw all cards: after validation the ids are collected once, and the overall,
        /// credit, debit and voucher totals are each computed from that same list. Each final box
        /// is its earlier balance minus its total; credit 600 with 250 chosen, for example, leaves
        /// 350.
        /// </summary>
        private void btnRetirarTodos_Ct_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //VALIDA SE DEVE PERMITIR RETIRAR O VALOR DE MOVIMENTAÇÃO
                BLL.Financeiro_CaixaBLL.validRetirarValorMovimentacaoCaixa(
                    txtQtde_Atual_Ct.getDecimalValue(),
                    txtSaldo_Ant_Ct.getDecimalValue(),
                    Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                    false);

                DXSplashScreen.Show<SplashScreen_View>();
                CommonVr.setSplashScreenState("Coletando cartões...");

                listCartoes = Financeiro_ContaBLL.listIdeRecebiveis(Login.get.Filial.Codigo,
                                                                             selCaixa.Codigo,
                                                                             Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                                             false);
                int qtdeSelecionada = listCartoes.Count;
                // Empty type with flag false gives the overall total, CREDITO and DEBITO filter by
                // card type, and the call with flag true fills the voucher total.
                this.totalCartao = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, string.Empty, false);
                this.totalCartaoCred = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription(), false);
                this.totalCartaoDeb = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription(), false);
                this.totalCartaoVoucher = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, string.Empty, true);

                txtQtde_Sel_Ct.EditValue = qtdeSelecionada;
                txtValor_Sel_Ct.EditValue = this.totalCartao;
                txtValor_Sel_CtC.EditValue = this.totalCartaoCred;
                txtValor_Sel_CtD.EditValue = this.totalCartaoDeb;
                txtValorSelecionadoCartaoVoucher.EditValue = this.totalCartaoVoucher;

                txtQtde_Final_Ct.EditValue = txtQtde_Atual_Ct.getIntValue() - qtdeSelecionada;
                txtSaldo_Final_Ct.EditValue = txtSaldo_Ant_Ct.getDecimalValue() - this.totalCartao;
                txtSaldo_Final_CtC.EditValue = txtSaldo_Ant_CtC.getDecimalValue() - this.totalCartaoCred;
                txtSaldo_Final_CtD.EditValue = txtSaldo_Ant_CtD.getDecimalValue() - this.totalCartaoDeb;
                txtSaldoFinalCartaoVoucher.EditValue = txtSaldoAnteriorCartaoVoucher.getDecimalValue() - this.totalCartaoVoucher;

                if (qtdeSelecionada.isGreaterThanZero())
                {
                    lgpInfRetiradaCt.Visibility = Visibility.Visible;
                    cbDestino_Ct.SelectedIndex = 0;
                    llyCaixaCt.Visibility = Visibility.Visible;
                    llyContaDestinoCt.Visibility = Visibility.Collapsed;

                    // TOTAL makes confirmation re-query all card receivables of the source
                    // register instead of using listCartoes.
                    this.tipoRetiradaCartao = Financeiro_Conta.TIPO_RETIRADA_CARTAO.TOTAL;
                    btnListCartoes.Visibility = Visibility.Collapsed;
                }
                else
                    lgpInfRetiradaCt.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }
        #endregion
        #region "CAIXA DESTINO CARTÃO"
        /// <summary>
        /// Picks the destination register for cards.
        /// </summary>
        private void callSearCtCaixaCt(string start_filtro)
        {
            using (CaixaUI_Search ui = new CaixaUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selCaixaCt = ui.selectedObject;
                fillCaixaCt();
            }
        }

        private void txtCaixaCt_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callSearCtCaixaCt(txtCaixaCt.Text);
        }

        private void txtCaixaCt_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixaCt.Text))
            {
                int tempParse;
                if (int.TryParse(txtCaixaCt.Text, out tempParse))
                    selCaixaCt = CaixaBLL.get(int.Parse(txtCaixaCt.Text));
                else
                    selCaixaCt = new Caixa();
            }
            else
                selCaixaCt = new Caixa();

            fillCaixaCt();
        }

        private void searchCaixaCt_Click(object sender, RoutedEventArgs e)
        {
            callSearCtCaixaCt(txtCaixaCt.Text);
        }

        private void fillCaixaCt()
        {
            txtCaixaCt.Text = selCaixaCt.Codigo.ToString();
            lblCaixaCt__Nome.Label = selCaixaCt.Nome;
            if (selCaixaCt.Codigo == 0)
                txtCaixaCt.Text = string.Empty;
        }
        #endregion
        #region "ADJUST"
        /// <summary>
        /// Card adjustment: when checkNeedAdjust flags the overall count and balance, the valid
        /// receivables are summed for overall, credit, debit and voucher. Each final box takes its
        /// sum, and each value box takes its loaded balance through inverterPositivoNegativo plus
        /// that sum.
        /// </summary>
        private void btnAjustarSaldo_Ct_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Decimal valSaldoInicialCT = txtSaldo_Ant_Ct.getDecimalValue();
                Decimal valSaldoInicialCTC = txtSaldo_Ant_CtC.getDecimalValue();
                Decimal valSaldoInicialCTD = txtSaldo_Ant_CtD.getDecimalValue();
                Decimal valSaldoInicialCTV = txtSaldoAnteriorCartaoVoucher.getDecimalValue();
                Decimal qtdeRecebimentos = txtQtde_Atual_Ct.getDecimalValue();

                // Only the overall count and balance decide; the credit, debit and voucher boxes
                // are adjusted together with the overall one.
                if (Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentos, valSaldoInicialCT))
                {
                    Decimal recebiveisValidosTotal = BLL.Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                selCaixa.Codigo,
                                                Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                string.Empty,
                                                false,
                                                false);
                    Decimal recebiveisValidosTotalC = BLL.Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                selCaixa.Codigo,
                                                Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription(),
                                                false,
                                                false);
                    Decimal recebiveisValidosTotalD = BLL.Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                selCaixa.Codigo,
                                                Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription(),
                                                false,
                                                false);
                    Decimal recebiveisValidosTotalV = BLL.Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                selCaixa.Codigo,
                                                Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription(),
                                                false,
                                                true);

                    txtValor_Sel_Ct.EditValue = valSaldoInicialCT.inverterPositivoNegativo() + recebiveisValidosTotal;
                    txtValor_Sel_CtC.EditValue = valSaldoInicialCTC.inverterPositivoNegativo() + recebiveisValidosTotalC;
                    txtValor_Sel_CtD.EditValue = valSaldoInicialCTD.inverterPositivoNegativo() + recebiveisValidosTotalD;
                    txtValorSelecionadoCartaoVoucher.EditValue = valSaldoInicialCTV.inverterPositivoNegativo() + recebiveisValidosTotalV;

                    txtSaldo_Final_Ct.EditValue = recebiveisValidosTotal;
                    txtSaldo_Final_CtC.EditValue = recebiveisValidosTotalC;
                    txtSaldo_Final_CtD.EditValue = recebiveisValidosTotalD;
                    txtSaldoFinalCartaoVoucher.EditValue = recebiveisValidosTotalV;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the selection dialog with the current card ids. On OK the returned ids replace the
        /// list, and all four totals and final boxes are recomputed as in the withdraw-all handler,
        /// but the mode becomes PARCIAL.
        /// </summary>
        private void btnListCartoes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Caixa_MovUI_Cartoes ui = new Caixa_MovUI_Cartoes(selCaixa, Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO, listCartoes, false);
                // The dialog's result is read with .Value; a cancel leaves the list and totals
                // unchanged.
                if (ui.ShowDialog().Value)
                {
                    listCartoes = ui.idesCartoes;

                    int qtdeSelecionada = listCartoes.Count;
                    this.totalCartao = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, string.Empty, false);
                    this.totalCartaoCred = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription(), false);
                    this.totalCartaoDeb = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription(), false);
                    this.totalCartaoVoucher = Financeiro_ContaBLL.calcValorRecebiveisCartao(listCartoes, string.Empty, true);

                    txtQtde_Sel_Ct.EditValue = qtdeSelecionada;
                    txtValor_Sel_Ct.EditValue = this.totalCartao;
                    txtValor_Sel_CtC.EditValue = this.totalCartaoCred;
                    txtValor_Sel_CtD.EditValue = this.totalCartaoDeb;
                    txtValorSelecionadoCartaoVoucher.EditValue = this.totalCartaoVoucher;

                    Int32 atual = txtQtde_Atual_Ct.getIntValue();
                    txtQtde_Final_Ct.EditValue = atual - qtdeSelecionada;
                    txtSaldo_Final_Ct.EditValue = txtSaldo_Ant_Ct.getDecimalValue() - this.totalCartao;
                    txtSaldo_Final_CtC.EditValue = txtSaldo_Ant_CtC.getDecimalValue() - this.totalCartaoCred;
                    txtSaldo_Final_CtD.EditValue = txtSaldo_Ant_CtD.getDecimalValue() - this.totalCartaoDeb;
                    txtSaldoFinalCartaoVoucher.EditValue = txtSaldoAnteriorCartaoVoucher.getDecimalValue() - this.totalCartaoVoucher;

                    if (qtdeSelecionada.isGreaterThanZero())
                    {
                        lgpInfRetiradaCt.Visibility = Visibility.Visible;
                        cbDestino_Ct.SelectedIndex = 0;
                        llyCaixaCt.Visibility = Visibility.Visible;
                        llyContaDestinoCt.Visibility = Visibility.Collapsed;

                        this.tipoRetiradaCartao = Financeiro_Conta.TIPO_RETIRADA_CARTAO.PARCIAL;
                    }
                    else
                        lgpInfRetiradaCt.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Cheque selection reuses the card dialog with the cheque type and reads idesCheques, and
        /// the total comes from calcValorRecebiveis over the chosen ids. The list button stays
        /// visible, so the selection can be changed again.
        /// </summary>
        private void btnListCheques_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Caixa_MovUI_Cartoes ui = new Caixa_MovUI_Cartoes(selCaixa, Financeiro_Conta.TIPO.RECEBIDO_EM_CHEQUE, listCheques, false);
                ui.ShowDialog();
                if (ui.DialogResult.Value)
                {
                    listCheques = ui.idesCheques;
                    var qtdeSelecionada = listCheques.Count;
                    this.totalCheques = Financeiro_ContaBLL.calcValorRecebiveis(listCheques);

                    txtQtde_Sel_Ch.EditValue = qtdeSelecionada;
                    txtValor_Sel_Ch.EditValue = this.totalCheques;

                    txtQtde_Final_Ch.EditValue = txtQtde_Atual_Ch.getIntValue() - qtdeSelecionada;
                    txtSaldo_Final_Ch.EditValue = txtSaldo_Ant_Ch.getDecimalValue() - this.totalCheques;

                    if (qtdeSelecionada.isGreaterThanZero())
                    {
                        lgpInfRetiradaCh.Visibility = Visibility.Visible;
                        cbDestino_Chq.SelectedIndex = 0;
                        llyCaixaChq.Visibility = Visibility.Visible;
                        llyContaDestinoChq.Visibility = Visibility.Collapsed;

                        this.tipoRetiradaCheque = Financeiro_Conta.TIPO_RETIRADA_CHEQUE.PARCIAL;
                    }
                    else
                        lgpInfRetiradaCh.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion
        #region "FILIAL DESTINO CARTÃO"
        /// <summary>
        /// Branch search for the card destination.
        /// </summary>
        private void callFilialCtSearCt(string start_filtro)
        {
            using (FilialUI_Search ui = new FilialUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selFilialCt = ui.filialSelected;
                fillFilialCt();
            }
        }

        private void txtFilialCt_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callFilialCtSearCt(txtFilialCt.Text);
        }

        private void txtFilialCt_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtFilialCt.Text))
            {
                int tempParse;
                if (int.TryParse(txtFilialCt.Text, out tempParse))
                    selFilialCt = FilialBLL.get(int.Parse(txtFilialCt.Text));
                else
                    selFilialCt = new Filial();
            }
            else
                selFilialCt = new Filial();

            fillFilialCt();
        }

        private void searchFilialCt_Click(object sender, RoutedEventArgs e)
        {
            callFilialCtSearCt(txtFilialCt.Text);
        }

        private void fillFilialCt()
        {
            txtFilialCt.Text = selFilialCt.Codigo.ToString();
            lblFilialCt__Nome.Label = selFilialCt.Nome;
            if (selFilialCt.Codigo == 0)
                txtFilialCt.Text = string.Empty;
        }
        #endregion
        #region "FILIAL DESTINO DINHEIRO"
        /// <summary>
        /// The Down arrow opens the branch search for the cash destination.
        /// </summary>
        private void txtFilialDin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callFilialCtSearDin(txtFilialDin.Text);
        }

        private void txtFilialDin_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtFilialDin.Text))
            {
                int tempParse;
                if (int.TryParse(txtFilialDin.Text, out tempParse))
                    selFilialDin = FilialBLL.get(int.Parse(txtFilialDin.Text));
                else
                    selFilialDin = new Filial();
            }
            else
                selFilialDin = new Filial();

            fillFilialDin();
        }

        private void searchFilialDin_Click(object sender, RoutedEventArgs e)
        {
            callFilialCtSearDin(txtFilialDin.Text);
        }

        /// <summary>
        /// Replaces selFilialDin with the search result and redisplays it.
        /// </summary>
        private void callFilialCtSearDin(string start_filtro)
        {
            using (FilialUI_Search ui = new FilialUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selFilialDin = ui.filialSelected;
                fillFilialDin();
            }
        }

        private void fillFilialDin()
        {
            txtFilialDin.Text = selFilialDin.Codigo.ToString();
            lblFilialDin__Nome.Label = selFilialDin.Nome;
            if (selFilialDin.Codigo == 0)
                txtFilialDin.Text = string.Empty;
        }
        #endregion
        #region "CAIXA DESTINO DINHEIRO"
        /// <summary>
        /// The Down arrow opens the register search for the cash destination.
        /// </summary>
        private void txtCaixaDin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callSearchCaixaDin(txtCaixaDin.Text);
        }

        private void callSearchCaixaDin(string start_filtro)
        {
            using (CaixaUI_Search ui = new CaixaUI_Search(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selCaixaDin = ui.selectedObject;
                fillCaixaDin();
            }
        }

        private void fillCaixaDin()
        {
            txtCaixaDin.Text = selCaixaDin.Codigo.ToString();
            lblCaixaDin__Nome.Label = selCaixaDin.Nome;
            if (selCaixaDin.Codigo == 0)
                txtCaixaDin.Text = string.Empty;
        }

        private void searchCaixaDin_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixaDin(txtCaixaDin.Text);
        }

        /// <summary>
        /// Same parse rule as the other register fields.
        /// </summary>
        private void txtCaixaDin_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixaDin.Text))
            {
                int tempParse;
                if (int.TryParse(txtCaixaDin.Text, out tempParse))
                    selCaixaDin = CaixaBLL.get(int.Parse(txtCaixaDin.Text));
                else
                    selCaixaDin = new Caixa();
            }
            else
                selCaixaDin = new Caixa();

            fillCaixaDin();
        }
        #endregion
        #region "CONTA BANCÁRIA DINHEIRO"
        private void txtContaDin_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callContaDinSearch(txtContaDin.Text);
        }

        /// <summary>
        /// Bank accounts are looked up with ContaBancariaBLL.get and the flag true, the same call
        /// used by every bank account field here.
        /// </summary>
        private void txtContaDin_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtContaDin.Text))
            {
                int tempParse;
                if (int.TryParse(txtContaDin.Text, out tempParse))
                    selContaDin = ContaBancariaBLL.get(int.Parse(txtContaDin.Text), true);
                else
                    selContaDin = new ContaBancaria();
            }
            else
                selContaDin = new ContaBancaria();

            fillContaDin();
        }

        private void searchContaDin_Click(object sender, RoutedEventArgs e)
        {
            callContaDinSearch(txtContaDin.Text);
        }

        /// <summary>
        /// Replaces selContaDin with the search result.
        /// </summary>
        private void callContaDinSearch(string start_filtro)
        {
            using (ContaBancariaUISearch ui = new ContaBancariaUISearch(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selContaDin = ui.selectedObject;
                fillContaDin();
            }
        }

        private void fillContaDin()
        {
            txtContaDin.Text = selContaDin.Codigo.ToString();
            lblContaDin__Nome.Label = selContaDin.Nome;
            if (selContaDin.Codigo == 0)
                txtContaDin.Text = string.Empty;
        }
        #endregion
        #region "CONTA BANCÁRIA CHEQUE"
        private void txtContaChq_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callContaChqSearch(txtContaChq.Text);
        }

        private void txtContaChq_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtContaChq.Text))
            {
                int tempParse;
                if (int.TryParse(txtContaChq.Text, out tempParse))
                    selContaChq = ContaBancariaBLL.get(int.Parse(txtContaChq.Text), true);
                else
                    selContaChq = new ContaBancaria();
            }
            else
                selContaChq = new ContaBancaria();

            fillContaChq();
        }

        private void searchContaChq_Click(object sender, RoutedEventArgs e)
        {
            callContaChqSearch(txtContaChq.Text);
        }

        private void callContaChqSearch(string start_filtro)
        {
            using (ContaBancariaUISearch ui = new ContaBancariaUISearch(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selContaChq = ui.selectedObject;
                fillContaChq();
            }
        }

        /// <summary>
        /// Uses emptyIfZero for the code, where most fill methods set the text and then clear it
        /// for 0.
        /// </summary>
        private void fillContaChq()
        {
            txtContaChq.Text = selContaChq.Codigo.emptyIfZero();
            lblContaChq__Nome.Label = selContaChq.Nome;
        }
        #endregion
        #region "CONTA BANCÁRIA CARTÂO"
        private void txtContaCt_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callContaCtSearch(txtContaCt.Text);
        }

        private void txtContaCt_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtContaCt.Text))
            {
                int tempParse;
                if (int.TryParse(txtContaCt.Text, out tempParse))
                    selContaCt = ContaBancariaBLL.get(int.Parse(txtContaCt.Text), true);
                else
                    selContaCt = new ContaBancaria();
            }
            else
                selContaCt = new ContaBancaria();

            fillContaCt();
        }

        private void searchContaCt_Click(object sender, RoutedEventArgs e)
        {
            callContaCtSearch(txtContaCt.Text);
        }

        private void callContaCtSearch(string start_filtro)
        {
            using (ContaBancariaUISearch ui = new ContaBancariaUISearch(start_filtro))
            {
                Nullable<Boolean> result = ui.ShowDialog();
                selContaCt = ui.selectedObject;
                fillContaCt();
            }
        }

        private void fillContaCt()
        {
            txtContaCt.Text = selContaCt.Codigo.ToString();
            lblContaCt__Nome.Label = selContaCt.Nome;
            if (selContaCt.Codigo == 0)
                txtContaCt.Text = string.Empty;
        }
        #endregion

        #region PIX
        /// <summary>
        /// Opens the pix selection dialog through retirarPix.
        /// </summary>
        private void btnListRetirarPix_Click(object sender, RoutedEventArgs e)
        {
            retirarPix();
        }

        private void cbDestinoPix_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillComboDestinoPix();
        }

        /// <summary>
        /// Casts the index directly to the enum, whereas the cheque and card combos compare item
        /// values.
        /// </summary>
        private void fillComboDestinoPix()
        {
            llyCaixaPix.Visibility = Visibility.Collapsed;
            llyContaDestinoPix.Visibility = Visibility.Collapsed;

            if (((FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestinoPix.SelectedIndex).Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CAIXA))
                llyCaixaPix.Visibility = Visibility.Visible;
            else if (((FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria)cbDestinoPix.SelectedIndex).Equals(FinanceiroContaEnumerators.TipoMovimentacaoCaixaOuContaBancaria.CONTA_BANCARIA))
                llyContaDestinoPix.Visibility = Visibility.Visible;
        }

        private void txtFilialPix_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callFilialPixSearch();
        }

        private void btnRetirarTodosPix_Click(object sender, RoutedEventArgs e)
        {
            retirarTodosPix();
        }

        /// <summary>
        /// Withdraw all pix, following the cheque pattern: ids and total come from the card receipt
        /// type with the flag true, and the mode becomes TOTAL.
        /// </summary>
        private void retirarTodosPix()
        {
            try
            {
                //VALIDA SE DEVE PERMITIR RETIRAR O VALOR DE MOVIMENTAÇÃO
                BLL.Financeiro_CaixaBLL.validRetirarValorMovimentacaoCaixa(
                    txtQtdeAtualPix.getDecimalValue(),
                    txtSaldoAnteriorPix.getDecimalValue(),
                    Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                    true);

                DXSplashScreen.Show<SplashScreen_View>();
                CommonVr.setSplashScreenState("Coletando pix...");

                listPix = BLL.Financeiro_ContaBLL.listIdeRecebiveis(Login.get.Filial.Codigo,
                                                                   selCaixa.Codigo,
                                                                   Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                                   true);

                int qtdeSelecionada = listPix.Count;
                this.totalPix = BLL.Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                                             selCaixa.Codigo,
                                                                             Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                                             string.Empty,
                                                                             true,
                                                                             false);

                txtQtdeRetiradaPix.EditValue = qtdeSelecionada;
                txtValorRetiradaPix.EditValue = this.totalPix;

                txtQtdeFinalPix.EditValue = txtQtdeAtualPix.getIntValue() - qtdeSelecionada;
                // Final balance is the earlier balance minus the pix total; 400 minus 150 leaves
                // 250.
                txtSaldoFinalPix.EditValue = txtSaldoAnteriorPix.getDecimalValue() - this.totalPix;

                if (qtdeSelecionada.isGreaterThanZero())
                {
                    lgpInfRetiradaPix.Visibility = Visibility.Visible;
                    cbDestinoPix.SelectedIndex = 0;
                    llyCaixaPix.Visibility = Visibility.Visible;
                    llyContaDestinoPix.Visibility = Visibility.Collapsed;

                    this.tipoRetiradaPix = Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.TipoRetirada.TOTAL;
                    btnRetirarPix.Visibility = Visibility.Collapsed;
                }
                else
                    lgpInfRetiradaPix.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Branch search for the pix destination, seeded with the typed text.
        /// </summary>
        private void callFilialPixSearch()
        {
            using (FilialUI_Search ui = new FilialUI_Search(txtFilialPix.getStringValue()))
            {
                ui.ShowDialog();
                selFilialPix = ui.filialSelected;
                fillFilialPix();
            }
        }

        /// <summary>
        /// Unlike the other lookups there is no parse step: the code from getIntValue goes straight
        /// to FilialBLL.get.
        /// </summary>
        private void txtFilialPix_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selFilialPix = FilialBLL.get(txtFilialPix.getIntValue());
            fillFilialPix();
        }

        private void searchFilialPix_Click(object sender, RoutedEventArgs e)
        {
            callFilialPixSearch();
        }

        private void txtCaixaPix_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchCaixaPix(txtCaixaPix.getStringValue());
        }

        /// <summary>
        /// Looks up the pix destination register from the editor's int value.
        /// </summary>
        private void txtCaixaPix_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selCaixaPix = CaixaBLL.get(txtCaixaPix.getIntValue());
            fillCaixaPix();
        }

        /// <summary>
        /// Writes the code through emptyIfZero and the name into the label.
        /// </summary>
        private void fillCaixaPix()
        {
            txtCaixaPix.Text = selCaixaPix.Codigo.emptyIfZero();
            lblCaixaNomePix.Label = selCaixaPix.Nome;
        }

        private void callSearchCaixaPix(string filtro)
        {
            using (CaixaUI_Search ui = new CaixaUI_Search(filtro))
            {
                ui.ShowDialog();
                selCaixaPix = ui.selectedObject;
                fillCaixaPix();
            }
        }

        private void searchCaixaPix_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixaPix(txtCaixaPix.getStringValue());
        }

        private void txtContaPix_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callContaBancariaPixSearch(txtContaBancariaPix.getStringValue());
        }

        /// <summary>
        /// Looks up the pix bank account from the editor's int value with the flag true.
        /// </summary>
        private void txtContaPix_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            selContaPix = ContaBancariaBLL.get(txtContaBancariaPix.getIntValue(), true);
            fillContaBancariaPix();
        }

        /// <summary>
        /// Pix adjustment: when checkNeedAdjust flags the loaded count and balance, the valid pix
        /// receivables are summed. The final box takes the sum, and the value box takes the balance
        /// through inverterPositivoNegativo plus the sum. The balance read here is the displayed
        /// one, which carregaCaixa built as stored pix plus troco.
        /// </summary>
        private void btnAjustarSaldoPix_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Decimal valSaldoInicial = txtSaldoAnteriorPix.getDecimalValue();
                Decimal qtdeRecebimentos = txtQtdeAtualPix.getDecimalValue();

                if (Financeiro_CaixaBLL.checkNeedAdjust(qtdeRecebimentos, valSaldoInicial))
                {
                    Decimal recebiveisValidos = Financeiro_ContaBLL.calcRecebiveisByCaixa(Login.get.Filial.Codigo,
                                                    selCaixa.Codigo,
                                                    Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO.toStringDescription(),
                                                    string.Empty,
                                                    true,
                                                    false);

                    txtValorRetiradaPix.EditValue = valSaldoInicial.inverterPositivoNegativo() + recebiveisValidos;
                    txtSaldoFinalPix.EditValue = recebiveisValidos;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchContaPix_Click(object sender, RoutedEventArgs e)
        {
            callContaBancariaPixSearch(txtContaBancariaPix.getStringValue());
        }

        private void callContaBancariaPixSearch(string filtro)
        {
            using (ContaBancariaUISearch ui = new ContaBancariaUISearch(filtro))
            {
                ui.ShowDialog();
                selContaPix = ui.selectedObject;
                fillContaBancariaPix();
            }
        }

        /// <summary>
        /// Writes the code with emptyIfZero into EditValue rather than Text.
        /// </summary>
        private void fillContaBancariaPix()
        {
            txtContaBancariaPix.EditValue = selContaPix.Codigo.emptyIfZero();
            lblContaNomePix.Label = selContaPix.Nome;
        }

        private void fillFilialPix()
        {
            txtFilialPix.EditValue = selFilialPix.Codigo.emptyIfZero();
            lblFilialNomePix.Label = selFilialPix.Nome;
        }

        /// <summary>
        /// Pix selection: passes the card type and flag true to the dialog, reads the chosen ids
        /// from idesCartoes, computes the total with calcValorRecebiveis and sets PARCIAL.
        /// </summary>
        private void retirarPix()
        {
            try
            {
                Caixa_MovUI_Cartoes ui = new Caixa_MovUI_Cartoes(selCaixa, Financeiro_Conta.TIPO.RECEBIDO_EM_CARTAO, listPix, true);

                if (ui.ShowDialog().Value)
                {
                    listPix = ui.idesCartoes;

                    int qtdeSelecionada = listPix.Count;
                    txtQtdeRetiradaPix.EditValue = qtdeSelecionada;
                    this.totalPix = Financeiro_ContaBLL.calcValorRecebiveis(listPix);
                    txtValorRetiradaPix.EditValue = this.totalPix;
                    // Final quantity is computed from the editors themselves; 6 current and 2
                    // taken leave 4.
                    txtQtdeFinalPix.EditValue = txtQtdeAtualPix.getDecimalValue() - txtQtdeRetiradaPix.getDecimalValue();
                    txtSaldoFinalPix.EditValue = txtSaldoAnteriorPix.getDecimalValue() - txtValorRetiradaPix.getDecimalValue();

                    if (qtdeSelecionada.isGreaterThanZero())
                    {
                        lgpInfRetiradaPix.Visibility = Visibility.Visible;
                        cbDestinoPix.SelectedIndex = 0;
                        llyCaixaPix.Visibility = Visibility.Visible;
                        llyContaDestinoPix.Visibility = Visibility.Collapsed;

                        this.tipoRetiradaPix = Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.TipoRetirada.PARCIAL;
                    }
                    else
                        lgpInfRetiradaPix.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
    }
}
