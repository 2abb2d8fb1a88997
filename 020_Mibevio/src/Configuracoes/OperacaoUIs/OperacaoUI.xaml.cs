/*
 * Edits one Operacao record in a window: it loads the print and report layouts that can be chosen,
 * fills the form from a record, and writes the form back through OperacaoBLL. Both constructors
 * run initializeWindow first, and it ends with clearForm. The second constructor then sets
 * selObject and calls fillForm, which fills the controls only when the record has a positive
 * Codigo. saveForm reloads the stored record by Ide and copies every control onto it before
 * checking the write permission and saving. The checkbox handlers and fillTipoOperacao enable,
 * hide or reset the controls that depend on stock, fiscal-note, work-order and entrada/saída
 * choices.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Configuracoes.OperacaoUIs
{
    
    public partial class OperacaoUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// The record being edited; clearForm replaces it, txtCodigo_LostFocus replaces it, and
        /// saveForm reloads it from OperacaoBLL.get before copying the form onto it.
        /// </summary>
        public Entity.Operacao selObject = new Entity.Operacao();
        /// <summary>
        /// Each layout list starts with one blank item whose Ide is empty, so every combo gets a
        /// "no layout" entry; the filters in initializeWindow keep it through their Ide.isEmpty()
        /// test.
        /// </summary>
        private List<LayoutImpressao> listTickets = new List<LayoutImpressao>() { new LayoutImpressao() };
        private List<EtiquetaReport> listLayoutNfe = new List<EtiquetaReport>() { new EtiquetaReport() };
        private List<EtiquetaReport> listLayoutCarne = new List<EtiquetaReport>() { new EtiquetaReport() };
        private List<EtiquetaReport> listLayoutDav = new List<EtiquetaReport>() { new EtiquetaReport() };
        public OperacaoUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow ends with clearForm, which resets selObject, so o has to be assigned
        /// after it and before fillForm.
        /// </summary>
        public OperacaoUI(Entity.Operacao o)
        {
            initializeWindow();
            selObject = o;
            fillForm();
        }

        /// <summary>
        /// The user, bridge-mode and Acessar permission checks run before any data is loaded, so an
        /// exception from them stops the window from being built. The access is logged only after
        /// the checks return.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();

            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Operacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Operacao.logAcessou(), Tela.Operacao, false);

            // AddRange appends after the blank item, so index 0 of each combo stays the empty
            // choice that clearForm selects.
            listTickets.AddRange(LayoutImpressaoBLL.listTicket(LayoutImpressao.TIPO_IMPRESSAO_TICKET.Consumidor));
            listLayoutNfe.AddRange(EtiquetaReportBLL.listByTipo(EtiquetaReport.TIPO.NFe));
            listLayoutCarne.AddRange(EtiquetaReportBLL.listByTipo(EtiquetaReport.TIPO.Carne));
            listLayoutDav.AddRange(EtiquetaReportBLL.listByTipo(EtiquetaReport.TIPO.OS));

            // One source list can feed several combos through different filters. For example,
            // listTickets feeds the consumer-ticket, POS, OS and kitchen combos, and each combo
            // shows only the layouts that pass its predicate plus the blank item.
            cbTipoImpressaoTicket.ItemsSource = listTickets.Where(i => i.isTicket() || i.Ide.isEmpty());
            cbTipoImpressaoTicket.RefreshData();
            // This runs while selObject is still the default instance from the field initializer,
            // even in the constructor that takes a record, because that record is assigned only
            // after initializeWindow returns.
            configComponentes();

            cbTicketOS.ItemsSource = listTickets.Where(i => i.TicketOS || i.Ide.isEmpty());
            cbTicketOS.RefreshData();

            cbTicketCozinha.ItemsSource = listTickets.Where(i => i.Ide.isEmpty() || i.isCozinha());
            cbTicketCozinha.RefreshData();

            cbTicketCozinhaCancelamento.ItemsSource = listTickets.Where(i => i.Ide.isEmpty() || i.isCozinha());
            cbTicketCozinhaCancelamento.RefreshData();

            cbTicketNFe.ItemsSource = listLayoutNfe.Where(i => i.Ide.isEmpty() || i.isTipoNfe());
            cbTicketNFe.RefreshData();

            cbTicketNFeCancelamento.ItemsSource = listLayoutNfe.Where(i => i.Ide.isEmpty() || i.isTipoNfe());
            cbTicketNFeCancelamento.RefreshData();

            cbTicketCarne.ItemsSource = listLayoutCarne.Where(i => i.Ide.isEmpty() || i.isTipoCarne());
            cbTicketCarne.RefreshData();

            cbTicketPosDroid.ItemsSource = listTickets.Where(i => i.isTicket() || i.Ide.isEmpty());
            cbTicketPosDroid.RefreshData();

            cbTipoImpressaoDav.ItemsSource = listLayoutDav.Where(i => i.isTipoEntrega() || i.Ide.isEmpty());
            cbTipoImpressaoDav.RefreshData();

            cbTipoImpressaoDavNfse.ItemsSource = listLayoutDav.Where(i => i.isTipoEntrega() || i.Ide.isEmpty());
            cbTipoImpressaoDavNfse.RefreshData();

            clearForm();
        }

        /// <summary>
        /// Sets the stock-deduction choices and the enabled state of the dependent sections from
        /// selObject. When Codigo is not above zero, the deduction section, the
        /// note-without-receipt box and the OS ticket section are all disabled.
        /// </summary>
        private void configComponentes()
        {
            cbTipoBaixaEstoque.fillFrom_TIPO_BAIXA_ESTOQUE();
            // The deduction section is only enabled for a saved record that moves stock.
            llyTipoBaixaEstoque.IsEnabled = selObject.Codigo.isGreaterThanZero() ? selObject.Estoque : false;
            // Issuing a note without receipt only makes sense when the record issues a note (Nota)
            // or a fiscal coupon (CupomFiscal).
            chkNotaSemReceb.IsEnabled = selObject.Codigo.isGreaterThanZero() ? (selObject.Nota || selObject.CupomFiscal) : false;

            if (selObject.Codigo.isGreaterThanZero())
                habilitaTicketOS(selObject.Permite_Abertura_OS);
            else
                habilitaTicketOS(false);
        }

        /// <summary>
        /// Copies selObject into the controls. Nothing is filled unless Codigo is above zero, so a
        /// lookup that returns an empty record leaves the form as the user typed it.
        /// </summary>
        private void fillForm()
        {
            try
            {
                if (selObject.Codigo.isGreaterThanZero())
                {
                    // Direction and code are locked once an existing record is loaded; clearForm
                    // is what unlocks them again.
                    cbTipoOperacao.selectIndexFromStringValue(selObject.Entrada_Saida);
                    cbTipoOperacao.IsEnabled = false;
                    txtCodigo.Text = selObject.Codigo.ToString();
                    txtNome.Text = selObject.Nome;
                    chkEstoque.IsChecked = selObject.Estoque;
                    chkBaixaParcial.IsChecked = selObject.Permite_Baixa_Parcial_Estoque;
                    chkFinanceiro.IsChecked = selObject.Financeiro;
                    chkComissao.IsChecked = selObject.Comissao;
                    chkTotalSomaComissao.IsChecked = selObject.TotalSomaComissao;
                    chkNota.IsChecked = selObject.Nota;
                    chkCalculaICMS.IsChecked = selObject.CalculaICMS;
                    chkCalculaIPI.IsChecked = selObject.CalculaIPI;
                    chkCalculaPIS.IsChecked = selObject.CalculaPIS;
                    chkCalculaCOFINS.IsChecked = selObject.CalculaCOFINS;
                    chkCalculaISS.IsChecked = selObject.CalculaISS;
                    chkCalculaIS.IsChecked = selObject.CalculaIs;
                    chkCalculaIbsCbs.IsChecked = selObject.CalculaIbsCbs;
                    chkPermiteEmitirNfce.IsChecked = selObject.CupomFiscal;
                    chkPermiteEmitirCfe.IsChecked = selObject.PermiteEmitirCfe;
                    chkPermiteEmitirNFSe.IsChecked = selObject.PermiteEmitirNFSe;
                    chkPercAproveitamento.IsChecked = selObject.PercAproveitamento;
                    txtObsFiscais.Text = selObject.ObsFiscais;
                    txtInfAdFisco.EditValue = selObject.infAdFisco;
                    txtObsNFCe.Text = selObject.ObsNFCe;
                    chkTicket.IsChecked = selObject.Ticket;
                    chkSolicita_Ticket.IsChecked = selObject.Solicitar_Ticket;
                    chkImprimeAgrupado.IsChecked = selObject.Imprime_Agrupado;
                    chkImprimeAgrupadoCozinha.IsChecked = selObject.ImprimeAgrupadoCozinha;
                    chkSolicita_Impressora.IsChecked = selObject.Solicitar_Impressora;
                    chkLiberarMovimento.IsChecked = selObject.Solicita_Liberar_Movimento;
                    chkPermiteOSS.IsChecked = selObject.Permite_Abertura_OS;
                    chkNotaSemReceb.IsChecked = selObject.Emitir_NF_Sem_Receb;

                    // Layouts are matched by Ide against the loaded lists. If a stored layout is
                    // no longer in the list, these lines leave the current selection unchanged.
                    if (listTickets.Any(i => i.Ide.Equals(selObject.Layout_Ticket.Ide))) cbTipoImpressaoTicket.SelectedItem = listTickets.FirstOrDefault(i => i.Ide.Equals(selObject.Layout_Ticket.Ide));

                    // The OS ticket is only restored when the record allows opening work orders,
                    // matching saveForm, which stores a blank layout otherwise.
                    if (listTickets.Any(i => i.Ide.Equals(selObject.Layout_Ticket_OS.Ide)) && selObject.Permite_Abertura_OS) cbTicketOS.SelectedItem = listTickets.FirstOrDefault(i => i.Ide.Equals(selObject.Layout_Ticket_OS.Ide));

                    if (listTickets.Any(i => i.Ide.Equals(selObject.LayoutTicketCozinha.Ide))) cbTicketCozinha.SelectedItem = listTickets.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutTicketCozinha.Ide));

                    if (listTickets.Any(i => i.Ide.Equals(selObject.LayoutTicketCozinhaCancelamento.Ide))) cbTicketCozinhaCancelamento.SelectedItem = listTickets.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutTicketCozinhaCancelamento.Ide));

                    if (listLayoutNfe.Any(i => i.Ide.Equals(selObject.LayoutNFe.Ide))) cbTicketNFe.SelectedItem = listLayoutNfe.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutNFe.Ide));

                    if (listLayoutNfe.Any(i => i.Ide.Equals(selObject.LayoutNFeCancelamento.Ide))) cbTicketNFeCancelamento.SelectedItem = listLayoutNfe.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutNFeCancelamento.Ide));

                    // These combos fall back to a new blank object instead of keeping the previous
                    // selection. That object is not an item of the list, so the combo shows no
                    // matching entry.
                    cbTicketCarne.SelectedItem = listLayoutCarne.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutCarne.Ide)) ?? new EtiquetaReport();

                    cbTicketPosDroid.SelectedItem = listTickets.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutTicketPosDroid__Ide)) ?? new LayoutImpressao();

                    cbTipoImpressaoDav.SelectedItem = listLayoutDav.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutDav__Ide)) ?? new EtiquetaReport();
                    cbTipoImpressaoDavNfse.SelectedItem = listLayoutDav.FirstOrDefault(i => i.Ide.Equals(selObject.LayoutDavNfse__Ide)) ?? new EtiquetaReport();

                    // fillTipoOperacao refills cbTipoSaidaOrEntrada for the direction chosen just
                    // above, so it has to run before the subtype value is selected.
                    fillTipoOperacao();
                    cbTipoSaidaOrEntrada.selectIndexFromStringValue(selObject.Tipo);
                    // A zero deduction type means none was stored, and the combo keeps whatever
                    // index it already had.
                    if (selObject.Tipo_Baixa_Estoque != 0)
                        cbTipoBaixaEstoque.selectIndexFromStringValue(selObject.Tipo_Baixa_Estoque.ToString());
                    chkInativo.IsChecked = selObject.Inativo;
                    txtCodigo.IsEnabled = false;
                    txtDescricao.EditValue = selObject.Descricao;
                    txtCashback.EditValue = selObject.Cashback;
                    txtValidadeCashback.EditValue = selObject.ValidadeMesesCashback;
                    chkNaoRecalcularPreco.IsChecked = selObject.NaoRecalcularPreco;
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Resets selObject to a new instance and returns every control to its defaults for a new
        /// record. The tax-calculation boxes and PercAproveitamento default to checked, while the
        /// emission, ticket and flag boxes default to unchecked.
        /// </summary>
        public void clearForm()
        {
            selObject = new Entity.Operacao();
            txtCodigo.Text = string.Empty;
            txtNome.Text = string.Empty;
            chkEstoque.IsChecked = false;
            chkBaixaParcial.IsChecked = false;
            chkFinanceiro.IsChecked = false;
            chkComissao.IsChecked = false;
            chkTotalSomaComissao.IsChecked = false;
            chkNota.IsChecked = false;
            cbTipoSaidaOrEntrada.SelectedIndex = 0;
            chkCalculaICMS.IsChecked = true;
            chkCalculaIPI.IsChecked = true;
            chkCalculaPIS.IsChecked = true;
            chkCalculaCOFINS.IsChecked = true;
            chkCalculaISS.IsChecked = true;
            chkCalculaIS.IsChecked = true;
            chkCalculaIbsCbs.IsChecked = true;
            chkPercAproveitamento.IsChecked = true;
            chkPermiteEmitirNfce.IsChecked = false;
            chkPermiteEmitirCfe.IsChecked = false;
            chkPermiteEmitirNFSe.IsChecked = false;
            txtObsFiscais.Text = string.Empty;
            txtInfAdFisco.EditValue = string.Empty;
            txtObsNFCe.Text = string.Empty;
            cbTipoOperacao.SelectedIndex = 0;
            chkTicket.IsChecked = false;
            chkSolicita_Impressora.IsChecked = false;
            chkSolicita_Ticket.IsChecked = false;
            chkImprimeAgrupado.IsChecked = false;
            // Unlike the boxes around it, this one takes its default from the fresh Operacao
            // instance instead of a literal.
            chkImprimeAgrupadoCozinha.IsChecked = selObject.ImprimeAgrupadoCozinha;
            cbTipoImpressaoTicket.SelectedIndex = 0;
            cbTicketOS.SelectedIndex = 0;
            chkLiberarMovimento.IsChecked = false;
            chkPermiteOSS.IsChecked = false;
            chkNotaSemReceb.IsChecked = false;
            chkInativo.IsChecked = false;
            cbTicketPosDroid.SelectedIndex = 0;
            cbTipoBaixaEstoque.SelectedIndex = 0;
            cbTipoOperacao.IsEnabled = true;
            cbTipoOperacao.SelectedIndex = 0;
            cbTicketCozinha.SelectedIndex = 0;
            cbTicketCozinhaCancelamento.SelectedIndex = 0;
            cbTicketNFe.SelectedIndex = (int)EtiquetaReport.TIPO.NONE;
            cbTicketNFeCancelamento.SelectedIndex = (int)EtiquetaReport.TIPO.NONE;
            cbTicketCarne.SelectedIndex = (int)EtiquetaReport.TIPO.NONE;
            cbTipoImpressaoDav.SelectedIndex = (int)EtiquetaReport.TIPO.NONE;
            cbTipoImpressaoDavNfse.SelectedIndex = (int)EtiquetaReport.TIPO.NONE;
            // Refills the subtype list for the direction reset just above and shows or hides the
            // Saída-only sections to match.
            fillTipoOperacao();
            txtCodigo.IsEnabled = true;
            txtCodigo.Focus();
            txtDescricao.EditValue = string.Empty;
            txtCashback.EditValue = decimal.Zero;
            txtValidadeCashback.EditValue = 0;
            chkNaoRecalcularPreco.IsChecked = false;
        }

        /// <summary>
        /// Saves the form; close chooses between save-and-close and save-and-continue. Every
        /// failure, including a permission refusal, ends in the catch block and is shown in the
        /// status bar, and the window stays open.
        /// </summary>
        void saveForm(bool close)
        {
            try
            {
                // Moving focus to the save button makes the edited control lose focus first, so
                // its LostFocus logic (such as the code lookup in txtCodigo_LostFocus) runs before
                // the values are read. If focus cannot be moved, the save is refused.
                if (!biSalvar.Focus()) throw new ExceptionFP("Registro inválido");
                bStatus.Content = "Aguarde salvando...";
                // Invoking an empty delegate at Background priority lets the dispatcher finish its
                // higher-priority work, such as rendering, so the "Aguarde" text appears before
                // the save blocks the UI thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(delegate { }));
                // Reloads the stored record by Ide so that properties this form does not edit keep
                // their stored values. The form then overwrites everything it shows.
                selObject = OperacaoBLL.get(selObject.Ide);
                selObject.Codigo = txtCodigo.DisplayText.toInt();
                selObject.Entrada_Saida = cbTipoOperacao.getStringValue();
                selObject.Nome = txtNome.Text;
                // IsChecked.Value is read directly on every checkbox, so a box left in the null
                // (indeterminate) state would throw and the save would stop with that error in the
                // status bar.
                selObject.Estoque = chkEstoque.IsChecked.Value;
                selObject.Permite_Baixa_Parcial_Estoque = chkBaixaParcial.IsChecked.Value;
                selObject.Financeiro = chkFinanceiro.IsChecked.Value;
                selObject.Comissao = chkComissao.IsChecked.Value;
                selObject.TotalSomaComissao = chkTotalSomaComissao.IsChecked.Value;
                selObject.Nota = chkNota.IsChecked.Value;
                selObject.CalculaICMS = chkCalculaICMS.IsChecked.Value;
                selObject.CalculaIPI = chkCalculaIPI.IsChecked.Value;
                selObject.CalculaPIS = chkCalculaPIS.IsChecked.Value;
                selObject.CalculaCOFINS = chkCalculaCOFINS.IsChecked.Value;
                selObject.CalculaISS = chkCalculaISS.IsChecked.Value;
                selObject.CalculaIs = chkCalculaIS.IsChecked.Value;
                selObject.CalculaIbsCbs = chkCalculaIbsCbs.IsChecked.Value;
                selObject.PercAproveitamento = chkPercAproveitamento.IsChecked.Value;
                selObject.CupomFiscal = chkPermiteEmitirNfce.IsChecked.Value;
                selObject.PermiteEmitirCfe = chkPermiteEmitirCfe.IsChecked.Value;
                selObject.PermiteEmitirNFSe = chkPermiteEmitirNFSe.IsChecked.Value;
                selObject.ObsFiscais = txtObsFiscais.Text;
                selObject.infAdFisco = txtInfAdFisco.getStringValue();
                selObject.ObsNFCe = txtObsNFCe.Text;
                selObject.Ticket = chkTicket.IsChecked.Value;
                selObject.Solicitar_Impressora = chkSolicita_Impressora.IsChecked.Value;
                selObject.Solicitar_Ticket = chkSolicita_Ticket.IsChecked.Value;
                selObject.Imprime_Agrupado = chkImprimeAgrupado.IsChecked.Value;
                selObject.ImprimeAgrupadoCozinha = chkImprimeAgrupadoCozinha.IsChecked.Value;
                selObject.Layout_Ticket = cbTipoImpressaoTicket.SelectedItem as LayoutImpressao ?? new LayoutImpressao();
                selObject.Solicita_Liberar_Movimento = chkLiberarMovimento.IsChecked.Value;
                selObject.Permite_Abertura_OS = chkPermiteOSS.IsChecked.Value;
                selObject.Emitir_NF_Sem_Receb = chkNotaSemReceb.IsChecked.Value;
                selObject.Inativo = chkInativo.IsChecked.Value;
                selObject.Descricao = txtDescricao.DisplayText;
                selObject.Tipo = cbTipoSaidaOrEntrada.getStringValue();
                // When work orders are not allowed, the OS layout is cleared regardless of what
                // the combo still shows.
                selObject.Layout_Ticket_OS = !selObject.Permite_Abertura_OS ? new LayoutImpressao() : cbTicketOS.SelectedItem as LayoutImpressao ?? new LayoutImpressao();
                // For Saída, the deduction type is kept only when stock is checked and the combo
                // value is a defined TIPO_BAIXA_ESTOQUE member; otherwise it is 0. For any other
                // direction, stock movement always means Normal. For example, an Entrada with
                // Estoque checked stores Normal whatever the hidden combo holds.
                if (selObject.Entrada_Saida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida.toString()))
                    selObject.Tipo_Baixa_Estoque = ((chkEstoque.IsChecked.HasValue && chkEstoque.IsChecked.Value) && Enum.IsDefined(typeof(Operacao.TIPO_BAIXA_ESTOQUE), cbTipoBaixaEstoque.getIntValue())) ? cbTipoBaixaEstoque.getIntValue() : 0;
                else
                    selObject.Tipo_Baixa_Estoque = (chkEstoque.IsChecked.HasValue && chkEstoque.IsChecked.Value) ? (int)Operacao.TIPO_BAIXA_ESTOQUE.Normal : 0;
                selObject.LayoutTicketPosDroid = cbTicketPosDroid.toObj<LayoutImpressao>();
                selObject.LayoutTicketCozinha = cbTicketCozinha.SelectedItem as LayoutImpressao ?? new LayoutImpressao();
                selObject.LayoutTicketCozinhaCancelamento = cbTicketCozinhaCancelamento.SelectedItem as LayoutImpressao ?? new LayoutImpressao();

                selObject.LayoutNFe = cbTicketNFe.toObj<EtiquetaReport>();
                selObject.LayoutNFeCancelamento = cbTicketNFeCancelamento.toObj<EtiquetaReport>();
                selObject.LayoutCarne = cbTicketCarne.toObj<EtiquetaReport>();
                selObject.Cashback = txtCashback.getDecimalValue();
                selObject.ValidadeMesesCashback = txtValidadeCashback.getIntValue();
                selObject.LayoutImpressaoDav = cbTipoImpressaoDav.toObj<EtiquetaReport>();
                selObject.LayoutImpressaoDavNfse = cbTipoImpressaoDavNfse.toObj<EtiquetaReport>();
                selObject.NaoRecalcularPreco = chkNaoRecalcularPreco.IsChecked.Value;

                // The write permission is checked only after the form has been copied into
                // selObject, and the log entry is written before OperacaoBLL.save is called.
                PermissionValidatorBLL.valPermissao(Tela.Operacao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Operacao.logGravou(selObject.Codigo.ToString()), Tela.Operacao, false);
                OperacaoBLL.save(selObject);
                // After a successful save the code can no longer be edited, so a save-and-continue
                // keeps working on the same record.
                txtCodigo.IsEnabled = false;
                bStatus.Content = "Gravado com sucesso!";
                if (close) base.Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Typing a code and leaving the field loads that record. fillForm then fills the form only
        /// if the result has a positive Codigo.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCodigo.Text.isNotEmpty())
            {
                selObject = OperacaoBLL.get(txtCodigo.getIntValue());
                fillForm();
            }
        }

        /// <summary>
        /// Rebuilds the subtype list for the current direction in cbTipoOperacao. For Saída it
        /// shows the stock-deduction and cashback sections and allows partial deduction. For any
        /// other value it hides both sections and forces partial deduction off.
        /// </summary>
        private void fillTipoOperacao()
        {
            cbTipoSaidaOrEntrada.Items.Clear();
            // The direction is compared with the enum value cast to char, turned into a
            // one-character string.
            if (cbTipoOperacao.getStringValue().Equals(((char)OperacaoTipoEntradaSaidaEnumerator.Saida).ToString()))
            {
                cbTipoSaidaOrEntrada.Items.AddRange(OperacaoBLL.listTipoOperacaoByEntradaSaida(OperacaoTipoEntradaSaidaEnumerator.Saida));
                llyTipoBaixaEstoque.Visibility = Visibility.Visible;
                llyCashback.Visibility = Visibility.Visible;
                chkBaixaParcial.IsEnabled = true;
            }
            else
            {
                cbTipoSaidaOrEntrada.Items.AddRange(OperacaoBLL.listTipoOperacaoByEntradaSaida(OperacaoTipoEntradaSaidaEnumerator.Entrada));
                llyTipoBaixaEstoque.Visibility = Visibility.Collapsed;
                llyCashback.Visibility = Visibility.Collapsed;
                // The chained assignment sets IsEnabled to false and then IsChecked to false.
                chkBaixaParcial.IsChecked = chkBaixaParcial.IsEnabled = false;
            }
        }

        private void cbTipoOperacao_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            fillTipoOperacao();
        }

        private void chkEstoque_Checked(object sender, RoutedEventArgs e)
        {
            habilitaCbTipoBaixaEstoque(true);
        }

        /// <summary>
        /// Enabling only unlocks the section. Disabling also moves the combo back to its first
        /// item, so no stale deduction type is left selected.
        /// </summary>
        private void habilitaCbTipoBaixaEstoque(bool habilita)
        {
            if (habilita) llyTipoBaixaEstoque.IsEnabled = true;
            else
            {
                llyTipoBaixaEstoque.IsEnabled = false;
                cbTipoBaixaEstoque.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Disabling also unchecks the box, so no note-without-receipt flag is left on when it
        /// cannot be edited.
        /// </summary>
        private void habilitachkNotaSemReceb(bool habilita)
        {
            if (habilita) chkNotaSemReceb.IsEnabled = true;
            else
            {
                chkNotaSemReceb.IsEnabled = false;
                chkNotaSemReceb.IsChecked = false;
            }
        }

        /// <summary>
        /// Disabling clears the OS ticket selection with index -1, which means no item at all,
        /// unlike clearForm, which picks the blank item at index 0.
        /// </summary>
        private void habilitaTicketOS(bool habilita)
        {
            if (habilita)
                llyTicketOS.IsEnabled = true;
            else
            {
                llyTicketOS.IsEnabled = false;
                cbTicketOS.SelectedIndex = -1;
            }
        }

        private void chkEstoque_Unchecked(object sender, RoutedEventArgs e)
        {
            habilitaCbTipoBaixaEstoque(false);
        }

        private void chkNota_Checked(object sender, RoutedEventArgs e)
        {
            habilitachkNotaSemReceb(true);
        }

        /// <summary>
        /// Keeps the note-without-receipt box enabled while any of NFC-e, note, CF-e or NFS-e
        /// issuing is still checked, and disables and unchecks it otherwise.
        /// </summary>
        private void chkNota_Unchecked(object sender, RoutedEventArgs e)
        {
            habilitachkNotaSemReceb((chkPermiteEmitirNfce.IsChecked.Value || chkNota.IsChecked.Value || chkPermiteEmitirCfe.IsChecked.Value || chkPermiteEmitirNFSe.IsChecked.Value));
        }

        private void chkPermiteOSS_Checked(object sender, RoutedEventArgs e)
        {
            habilitaTicketOS(true);
        }

        private void chkPermiteOSS_Unchecked(object sender, RoutedEventArgs e)
        {
            habilitaTicketOS(false);
        }

        public void Dispose()
        {
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => saveForm(false);

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => saveForm(true);

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/cadastro-de-operacoes/0da48f02-c79d-4331-bb2b-a73ec22897d9");

        /// <summary>
        /// Keyboard shortcuts for the toolbar actions: F2 saves and closes, F3 saves and stays
        /// open, F5 starts a new record.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2) saveForm(true);
            else if (e.Key == Key.F3) saveForm(false);
            else if (e.Key.Equals(Key.F5)) clearForm();
        }
    }
}
