/*
 * A DevExpress window that gathers filters for the outgoing-movement reports and opens a result
 * window built from them. It starts in initializeWindow, which checks the user and the screen
 * permission, logs the access and fills the report-type, date and search-mode combos. Each lookup
 * box keeps its chosen entity in a sel field. A typed code is resolved when the box loses focus,
 * while the Down key or a button opens a search dialog, and the matching fill method writes the
 * code and name back. On print, validForm runs first and then one of three call methods copies the
 * sel fields into a report parameter and shows SaidaMovimentoRelatorioUIResult. The favorite
 * buttons are toggled from the favorite record stored for the current user and the selected report
 * type.
 */
using DevExpress.Xpf.Bars;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Configuracoes.OperacaoUIs;
using MibeVio.CRM;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Financeiro.CaixaUIs;
using Entity;
using Entity.Collections;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using static BLL.FuncionarioRelatorioFavoritoBLL;
using MibeVio.Estoque.FamiliaUIs;

namespace MibeVio.Comercial.RelatorioUIs
{
    public partial class SaidaMovimentoRelatorioUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Each sel field holds the entity chosen for one filter. It starts as a fresh instance, is
        /// replaced by the LostFocus and search handlers, and is handed as is to the report
        /// parameter by the call methods.
        /// </summary>
        private Filial selFilial = new Filial();
        private Operacao selOperacao = new Operacao();
        private Caixa selCaixa = new Caixa();
        private Classe selClasse = new Classe();
        private Subclasse selSubclasse = new Subclasse();
        private Grupo selGrupo = new Grupo();
        private Familia selFamilia = new Familia();
        private Funcionario selFuncionario = new Funcionario();
        private Funcionario selOperadorCaixa = new Funcionario();
        private Marca selMarca = new Marca();
        private Cli_For selCliente = new Cli_For();
        /// <summary>
        /// Read from cbTipo_Data at the start of each print, before validation, and copied into the
        /// parameter by whichever call method runs.
        /// </summary>
        private TipoData tipoData;
        /// <summary>
        /// The leading blank entry is kept at index 0. fillForm rebuilds the list the same way and
        /// selects that index.
        /// </summary>
        public List<MotivoCancelamento> listMotivos = new List<MotivoCancelamento>() { new MotivoCancelamento() };
        /// <summary>
        /// Assigned only in removeFavorito. salvaFavorito uses a local variable of the same name
        /// instead.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report-type items shown in cbTipo. The int constructor looks up its preselected entry
        /// here by Value.
        /// </summary>
        private List<Util.CustomClasses.ItemCombobox> loTipo = new List<Util.CustomClasses.ItemCombobox>();

        /// <summary>
        /// Opens with no report type chosen by the caller, so cbTipo keeps whatever selection it
        /// has after loading.
        /// </summary>
        public SaidaMovimentoRelatorioUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// Preselects a report type by its code. For example, 3 selects the item whose Value equals
        /// the string "3".
        /// </summary>
        public SaidaMovimentoRelatorioUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            // If no item matches, FirstOrDefault returns null and that becomes the selected item.
            // fillTipoRel is called again because initializeWindow already ran it for the earlier
            // selection.
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// The order matters: controls must exist before the checks, the combos must be filled
        /// before fillTipoRel and fillForm read them, and fillForm runs last.
        /// </summary>
        private void initializeWindow()
        {
            // Creates the XAML controls, which every later line uses.
            InitializeComponent();

            // The user and permission checks run before any combo is filled or any data is loaded.
            // The access is then recorded in the log.
            App.valCurrentUserActive();

            BLL.PermissionValidatorBLL.valPermissao(Tela.Saida_Rel_Movimentos, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Saida_Rel_Movimentos.logAcessou(), Tela.Saida_Rel_Movimentos);

            // Report items for the SaidaMovimentos submenu, converted into combobox items.
            loTipo = BLL.CommonBLL.convertMenuReportItensToItemCombobox(Entity.Reports.Enums.MenuModuloSub.SaidaMovimentos);
            cbTipo.ItemsSource = loTipo;
            // Sets the favorite buttons for whatever cbTipo holds straight after its items are
            // assigned.
            fillTipoRel();

            cbTipo.Focus();
            cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
            cbShortcutData.fillShortcutData();

            // The branch filter starts as a copy of the logged-in filial, so a branch is already
            // filled when the window opens.
            selFilial = Login.get.copyFilial;
            fillFilial();

            cbTipo.Focus();
            cbTipoBuscaMovimento.fillFrom_TIPO_BUSCA_MOVIMENTO(true, true, false);
            // Selects the entry whose int value is 0 as the starting search mode. fillForm below
            // reads it.
            cbTipoBuscaMovimento.selectIndexFromIntValue(0);

            // Runs last so the reason list and the visibility rules follow the search mode just
            // selected.
            fillForm();
        }

        /// <summary>
        /// The shortcut combo writes its date range into both the start and end edits.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }

        /// <summary>
        /// Throws an Exception carrying a user-facing message. btnImprimir_Click catches it and
        /// shows it in bStatus. The checks run in order: branch present, both dates present, start
        /// not after end, then the user's right to query that branch.
        /// </summary>
        private void validForm()
        {
            if (selFilial.Codigo.isZero())
                throw new Exception("Filial é obrigatório.");
            // A date equal to Tool.getDefaultDateTime is treated as no date entered.
            if (txtDataIN.getDateTimeValue().Equals(Tool.getDefaultDateTime()))
                throw new Exception("Data inicial é obrigatória.");
            if (txtDataFN.getDateTimeValue().Equals(Tool.getDefaultDateTime()))
                throw new Exception("Data final é obrigatória.");
            // Equal dates pass, so a single-day range is allowed.
            if (txtDataIN.getDateTimeValue() > txtDataFN.getDateTimeValue())
                throw new Exception("A data inicial não pode ser maior que a data final.");

            // The branch permission is checked only after all form fields have passed.
            Login.get.User.checkFilial(Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.Consultar, selFilial);
        }

        /// <summary>
        /// Called at start-up and on every change of cbTipoBuscaMovimento. It resets both extra
        /// controls to collapsed and rebuilds the reason list each time.
        /// </summary>
        public void fillForm()
        {
            linkApagadoToolTip.Visibility = Visibility.Collapsed;
            llyMotivoCancelamento.Visibility = Visibility.Collapsed;

            // The list is recreated rather than appended to, so repeated calls don't pile up
            // duplicate reasons.
            listMotivos = new List<MotivoCancelamento>() { new MotivoCancelamento() };
            listMotivos.AddRange(BLL.MotivoCancelamentoBLL.listByTipo(MotivoCancelamento.TIPO_CANCELAMENTO.Movimento.toInt()));
            cbMotivoCancelamento.ItemsSource = listMotivos;
            // After a refresh, index 0 (the blank entry) is selected, so changing the search mode
            // always clears any chosen reason.
            cbMotivoCancelamento.RefreshData();
            cbMotivoCancelamento.SelectedIndex = 0;

            // The Cancelada mode shows the reason panel and the Apagada mode shows the tooltip
            // link. Any other mode leaves both collapsed.
            if (cbTipoBuscaMovimento.getIntValue().Equals(Movimento.TIPO_BUSCA_MOVIMENTO.Cancelada.toInt()))
                llyMotivoCancelamento.Visibility = Visibility.Visible;
            else if (cbTipoBuscaMovimento.getIntValue().Equals(Movimento.TIPO_BUSCA_MOVIMENTO.Apagada.toInt()))
                linkApagadoToolTip.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Disables the button while the report is built so a second click can't start another.
        /// DoEvents lets the status text paint before the work begins.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                btnImprimir.IsEnabled = false;

                // The date type is captured here, before validForm, so the call methods read the
                // value shown when the button was pressed.
                tipoData = (TipoData)cbTipo_Data.getIntValue();
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();

                validForm();

                // Dispatches on the report-type code. If the code matches none of the three items,
                // no window opens and the status is simply cleared.
                if (cbTipo.getIntValue().Equals(MenuReportItem.AgrupadoPorMovimento.Codigo))
                    callPorMovimento();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.AgrupadoPorProduto.Codigo))
                    callPorProduto();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ProdutoResumido.Codigo))
                    callPorProdutoResumido();

                bStatus.Content = string.Empty;
            }
            catch (Exception ex)
            {
                // Catches failures from validForm, from the parameter's isValid and from opening
                // the result window, and shows the message.
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on success and on failure, so the button can always be used again.
                btnImprimir.IsEnabled = true;
                App.DoEvents();
            }
        }

        /// <summary>
        /// Builds the per-product parameter from the same filters the other two call methods use.
        /// Unlike callPorMovimento, it passes the selected reason with no fallback instance.
        /// </summary>
        private void callPorProduto()
        {
            // The date range is taken straight from the two edits, which validForm has already
            // checked for presence and order.
            RelMovimentoPorProdutoParameter oParameter = new RelMovimentoPorProdutoParameter(MenuReportItem.AgrupadoPorProduto, selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            // The five product classification filters are grouped into one collection. An unset
            // filter keeps its fresh instance.
            oParameter.Classificacao = new ClassificacaoCollection()
            {
                Classe = selClasse,
                Subclasse = selSubclasse,
                Grupo = selGrupo,
                Familia = selFamilia,
                Marca = selMarca
            };
            oParameter.Operacao = selOperacao;
            oParameter.Caixa = selCaixa;
            oParameter.Vendedor = selFuncionario;
            oParameter.OperadorCx = selOperadorCaixa;
            oParameter.Cliente = selCliente;
            oParameter.TipoData = tipoData;
            // The combo's int value is cast straight to the search-mode enum.
            oParameter.Efetivacao = (Movimento.TIPO_BUSCA_MOVIMENTO)cbTipoBuscaMovimento.getIntValue();
            oParameter.Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItem;
            // Runs before the window opens. An exception raised here reaches the catch in
            // btnImprimir_Click.
            oParameter.isValid();

            // Show is not modal, so several result windows can stay open while the filter window
            // remains usable.
            SaidaMovimentoRelatorioUIResult oReportResult = new SaidaMovimentoRelatorioUIResult(oParameter);
            oReportResult.Show();
        }

        /// <summary>
        /// Fills the same fields as the other call methods, with
        /// MenuReportItem.AgrupadoPorMovimento as the report item.
        /// </summary>
        private void callPorMovimento()
        {
            RelMovimentoPorMovimentoParameter oParameter = new RelMovimentoPorMovimentoParameter(MenuReportItem.AgrupadoPorMovimento, selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            oParameter.Classificacao = new ClassificacaoCollection()
            {
                Classe = selClasse,
                Subclasse = selSubclasse,
                Grupo = selGrupo,
                Familia = selFamilia,
                Marca = selMarca
            };
            oParameter.Operacao = selOperacao;
            oParameter.Caixa = selCaixa;
            oParameter.Vendedor = selFuncionario;
            oParameter.OperadorCx = selOperadorCaixa;
            oParameter.Cliente = selCliente;
            oParameter.TipoData = tipoData;
            oParameter.Efetivacao = (Movimento.TIPO_BUSCA_MOVIMENTO)cbTipoBuscaMovimento.getIntValue();
            // If nothing is selected in the reason combo, the cast yields null and an empty
            // MotivoCancelamento is passed instead.
            oParameter.Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItem ?? new MotivoCancelamento();
            oParameter.isValid();

            SaidaMovimentoRelatorioUIResult oReportResult = new SaidaMovimentoRelatorioUIResult(oParameter);
            oReportResult.Show();
        }

        /// <summary>
        /// Fills the same fields as callPorProduto, with MenuReportItem.ProdutoResumido as the
        /// report item.
        /// </summary>
        private void callPorProdutoResumido()
        {
            RelMovimentoPorProdutoResumidoParameter oParameter = new RelMovimentoPorProdutoResumidoParameter(MenuReportItem.ProdutoResumido, selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()));
            oParameter.Classificacao = new ClassificacaoCollection()
            {
                Classe = selClasse,
                Subclasse = selSubclasse,
                Grupo = selGrupo,
                Familia = selFamilia,
                Marca = selMarca
            };
            oParameter.Operacao = selOperacao;
            oParameter.Caixa = selCaixa;
            oParameter.Vendedor = selFuncionario;
            oParameter.OperadorCx = selOperadorCaixa;
            oParameter.Cliente = selCliente;
            oParameter.TipoData = tipoData;
            oParameter.Efetivacao = (Movimento.TIPO_BUSCA_MOVIMENTO)cbTipoBuscaMovimento.getIntValue();
            oParameter.Motivo = (MotivoCancelamento)cbMotivoCancelamento.SelectedItem;
            oParameter.isValid();

            SaidaMovimentoRelatorioUIResult oReportResult = new SaidaMovimentoRelatorioUIResult(oParameter);
            oReportResult.Show();
        }

        /// <summary>
        /// Loads the favorite record for the current user and the selected report code and updates
        /// the buttons. A code outside the three known items leaves the buttons as they are.
        /// </summary>
        private void fillTipoRel()
        {
            if (cbTipo.getIntValue().Equals(MenuReportItem.AgrupadoPorMovimento.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AgrupadoPorMovimento.Codigo));
            else if (cbTipo.getIntValue().Equals(MenuReportItem.AgrupadoPorProduto.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.AgrupadoPorProduto.Codigo));
            else if (cbTipo.getIntValue().Equals(MenuReportItem.ProdutoResumido.Codigo))
                fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ProdutoResumido.Codigo));
        }

        /// <summary>
        /// Opens the branch search modally, starting from the typed text. Its result replaces
        /// selFilial, and the using block disposes the dialog.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search oReturn = new FilialUI_Search(start_filtro))
            {
                oReturn.ShowDialog();
                selFilial = oReturn.filialSelected;
                fillFilial();
            }
        }

        /// <summary>
        /// Down on key-up opens the search. The caixa and vendedor boxes use key-up too, and the
        /// remaining boxes use key-down.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// Clears any old status, then resolves the typed code through FilialBLL.get with the false
        /// flag. An empty box resets the filter to a fresh Filial.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            if (txtFilial.DisplayText.isNotEmpty())
                selFilial = BLL.FilialBLL.get(txtFilial.getIntValue(), false);
            else
                selFilial = new Filial();

            // Rewrites the box from the resolved entity, so the text and the name label match what
            // will be sent to the report.
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// A zero code shows an empty box; otherwise the code is shown as text, for example 12
        /// becomes "12". The name label always follows the entity.
        /// </summary>
        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : string.Empty;
            lblFilial__Nome.Label = selFilial.Nome;
        }

        /// <summary>
        /// Hides the date panel, sets the date type to "Data" and resets both masks to date only.
        /// </summary>
        private void atualizaComboBoxTipoData()
        {
            llyData.Visibility = Visibility.Collapsed;
            cbTipo_Data.EditValue = "Data";
            changeMaskData(true);
        }

        /// <summary>
        /// With setDefault, both masks become date only. Otherwise the mask follows the selected
        /// date type.
        /// </summary>
        private void changeMaskData(bool setDefault = false)
        {
            if (setDefault)
            {
                txtDataIN.Mask = "dd/MM/yyyy";
                txtDataFN.Mask = "dd/MM/yyyy";
            }
            else
            {
                switch ((TipoData)cbTipo_Data.getIntValue())
                {
                    case TipoData.Emissao:
                        txtDataIN.Mask = "dd/MM/yyyy";
                        txtDataFN.Mask = "dd/MM/yyyy";
                        break;
                    // Transacao and Ultimo use masks that include the time. The start edit gets
                    // getStartOfDay and the end edit gets getEndOfDay of their current values.
                    case TipoData.Transacao:
                    case TipoData.Ultimo:

                        txtDataIN.Mask = "dd/MM/yyyy HH:mm:ss";
                        txtDataFN.Mask = "dd/MM/yyyy HH:mm:ss";

                        DateTime dtIN = txtDataIN.getStartOfDay();
                        DateTime dtFN = txtDataFN.getEndOfDay();

                        // A result whose year is 1900 is not written back, so that value never
                        // replaces the field's content.
                        if (!dtIN.Year.Equals(1900))
                            txtDataIN.EditValue = dtIN;

                        if (!dtFN.Year.Equals(1900))
                            txtDataFN.EditValue = dtFN;

                        break;
                    default:
                        break;
                }
            }
        }

        private void cbTipo_Data_SelectedIndexChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            changeMaskData();
        }

        /// <summary>
        /// Opens the cash-register search modally. Its result replaces selCaixa and is shown
        /// through fillCaixa.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search oReturn = new CaixaUI_Search(start_filtro))
            {
                oReturn.ShowDialog();
                selCaixa = oReturn.selectedObject;
                fillCaixa();
            }
        }

        private void txtCaixa_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCaixa(txtCaixa.DisplayText);
        }

        /// <summary>
        /// Clears the status, then resolves a typed code through CaixaBLL.get. An empty box resets
        /// to a fresh Caixa.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            if (txtCaixa.DisplayText.isNotEmpty())
                selCaixa = BLL.CaixaBLL.get(txtCaixa.getIntValue());
            else
                selCaixa = new Caixa();

            fillCaixa();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.DisplayText);
        }

        /// <summary>
        /// Same display rule as fillFilial: a zero code gives an empty box.
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.EditValue = selCaixa.Codigo.isNotZero() ? selCaixa.Codigo.ToString() : string.Empty;
            lblCaixa__Nome.Label = selCaixa.Nome;
        }

        /// <summary>
        /// Writes the code first and blanks it when it is zero, which ends the same way as the
        /// conditional form used by the other fill methods.
        /// </summary>
        private void fillVendedor()
        {
            txtVendedor.EditValue = selFuncionario.Codigo.ToString();
            lblVendedor__Nome.Label = selFuncionario.Nome;

            if (selFuncionario.Codigo.isZero())
                txtVendedor.EditValue = string.Empty;
        }

        /// <summary>
        /// Salesperson search with tipo_busca MIBEVIO. callSearchOperador opens the same dialog
        /// with the same type.
        /// </summary>
        private void callSearchVendedor(string start_filtro)
        {
            using (FuncionarioUI_Search oReturn = new FuncionarioUI_Search(start_filtro, tipo_busca: FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                oReturn.ShowDialog();
                selFuncionario = oReturn.selectedObject;
                fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchVendedor(txtVendedor.DisplayText);
        }

        /// <summary>
        /// Unlike the branch and caixa handlers, this one leaves bStatus untouched.
        /// </summary>
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtVendedor.DisplayText.isNotEmpty())
                selFuncionario = BLL.FuncionarioBLL.get(txtVendedor.getIntValue());
            else
                selFuncionario = new Funcionario();

            fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchVendedor(txtVendedor.DisplayText);
        }

        /// <summary>
        /// Classe, Subclasse, Grupo, Familia and Marca all follow the same fill, search, key and
        /// LostFocus pattern. Their results feed the ClassificacaoCollection built in the call
        /// methods.
        /// </summary>
        private void fillClasse()
        {
            txtClasse.EditValue = selClasse.Codigo.isNotZero() ? selClasse.Codigo.ToString() : string.Empty;
            lblClasse__Nome.Label = selClasse.Nome;
        }

        private void callSearchClasse(string start_filtro)
        {
            using (ClasseSearchUI oReturn = new ClasseSearchUI(start_filtro))
            {
                oReturn.ShowDialog();
                selClasse = oReturn.selectedObject;
                fillClasse();
            }
        }

        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.DisplayText);
        }

        /// <summary>
        /// Resolves a typed code through ClasseBLL.get. An empty box resets to a fresh Classe,
        /// which clears the filter.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtClasse.DisplayText.isNotEmpty())
                selClasse = BLL.ClasseBLL.get(txtClasse.getIntValue());
            else
                selClasse = new Classe();

            fillClasse();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(txtClasse.DisplayText);
        }

        private void fillSubclasse()
        {
            txtSubclasse.EditValue = selSubclasse.Codigo.isNotZero() ? selSubclasse.Codigo.ToString() : string.Empty;
            lblSubclasse__Nome.Label = selSubclasse.Nome;
        }

        private void callSearchSubclasse(string start_filtro)
        {
            using (SubclasseSearchUI oReturn = new SubclasseSearchUI(start_filtro))
            {
                oReturn.ShowDialog();
                selSubclasse = oReturn.selectedObject;
                fillSubclasse();
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.DisplayText);
        }

        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(txtSubclasse.DisplayText);
        }

        /// <summary>
        /// An empty box resets selSubclasse to a fresh instance; otherwise the typed code is looked
        /// up.
        /// </summary>
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtSubclasse.DisplayText.isNotEmpty())
                selSubclasse = BLL.SubclasseBLL.get(txtSubclasse.getIntValue());
            else
                selSubclasse = new Subclasse();

            fillSubclasse();
        }

        private void fillGrupo()
        {
            txtGrupo.EditValue = selGrupo.Codigo.isNotZero() ? selGrupo.Codigo.ToString() : string.Empty;
            lblGrupo__Nome.Label = selGrupo.Nome;
        }

        private void callSearchGrupo(string start_filtro)
        {
            using (GrupoSearchUI oReturn = new GrupoSearchUI(start_filtro))
            {
                oReturn.ShowDialog();
                selGrupo = oReturn.selectedObject;
                fillGrupo();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.DisplayText);
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(txtGrupo.DisplayText);
        }

        /// <summary>
        /// An empty box resets selGrupo; otherwise GrupoBLL.get resolves the code.
        /// </summary>
        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtGrupo.DisplayText.isNotEmpty())
                selGrupo = BLL.GrupoBLL.get(txtGrupo.getIntValue());
            else
                selGrupo = new Grupo();

            fillGrupo();
        }

        private void fillFamilia()
        {
            txtFamilia.EditValue = selFamilia.Codigo.isNotZero() ? selFamilia.Codigo.ToString() : string.Empty;
            lblFamilia__Nome.Label = selFamilia.Nome;
        }

        /// <summary>
        /// An empty box resets selFamilia; otherwise FamiliaBLL.get resolves the code.
        /// </summary>
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtFamilia.DisplayText.isNotEmpty())
                selFamilia = BLL.FamiliaBLL.get(txtFamilia.getIntValue());
            else
                selFamilia = new Familia();

            fillFamilia();
        }

        private void callSearchFamilia(string start_filtro)
        {
            using (FamiliaSearchUI oReturn = new FamiliaSearchUI(start_filtro))
            {
                oReturn.ShowDialog();
                selFamilia = oReturn.selectedObject;
                fillFamilia();
            }
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.DisplayText);
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(txtFamilia.DisplayText);
        }

        /// <summary>
        /// Shows the cash operator, which is kept apart from the salesperson in selOperadorCaixa
        /// even though both are Funcionario.
        /// </summary>
        private void fillOperador()
        {
            txtOperadorCaixa.EditValue = selOperadorCaixa.Codigo.isNotZero() ? selOperadorCaixa.Codigo.ToString() : string.Empty;
            lblOperadorCaixa__Nome.Label = selOperadorCaixa.Nome;
        }

        private void callSearchOperador(string start_filtro)
        {
            using (FuncionarioUI_Search oReturn = new FuncionarioUI_Search(start_filtro, tipo_busca: FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO))
            {
                oReturn.ShowDialog();
                selOperadorCaixa = oReturn.selectedObject;
                fillOperador();
            }
        }

        private void txtOperadorCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperador(txtOperadorCaixa.DisplayText);
        }

        /// <summary>
        /// Resolves the operator code through FuncionarioBLL.get, the same lookup the salesperson
        /// box uses.
        /// </summary>
        private void txtOperadorCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtOperadorCaixa.DisplayText.isNotEmpty())
                selOperadorCaixa = BLL.FuncionarioBLL.get(txtOperadorCaixa.getIntValue());
            else
                selOperadorCaixa = new Funcionario();

            fillOperador();
        }

        private void searchOperadorCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperador(txtOperadorCaixa.DisplayText);
        }

        private void callSearchMarca(string start_filtro)
        {
            using (MarcaUISearch oReturn = new MarcaUISearch(start_filtro))
            {
                oReturn.ShowDialog();
                // The Marca dialog returns its choice through marcaSelected rather than
                // selectedObject.
                selMarca = oReturn.marcaSelected;
                fillMarca();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.DisplayText);
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtMarca.DisplayText.isNotEmpty())
                selMarca = BLL.MarcaBLL.get(txtMarca.getIntValue());
            else
                selMarca = new Marca();

            fillMarca();
        }

        private void fillMarca()
        {
            // The condition is the reverse of the other fill methods, but the result is the same:
            // a zero code gives an empty box.
            txtMarca.EditValue = selMarca.Codigo.isZero() ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(txtMarca.DisplayText);
        }

        /// <summary>
        /// The only lookup wrapped in try/catch. If resolving fails, the operation filter falls
        /// back to a fresh Operacao, the box is refreshed and the error text is shown.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtOperacao.DisplayText.isNotEmpty())
                    selOperacao = BLL.OperacaoBLL.get(txtOperacao.getIntValue());
                else
                    selOperacao = new Operacao();

                fillOperacao();
            }
            catch (Exception ex)
            {
                selOperacao = new Operacao();
                fillOperacao();

                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacao(txtOperacao.DisplayText);
        }

        private void fillOperacao()
        {
            txtOperacao.EditValue = selOperacao.Codigo.isNotZero() ? selOperacao.Codigo.ToString() : string.Empty;
            lblOperacao__Nome.Label = selOperacao.Nome;
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.DisplayText);
        }

        /// <summary>
        /// The search is limited by the Saida value of the entry/exit enumerator, passed as a
        /// string.
        /// </summary>
        private void callSearchOperacao(string start_filtro)
        {
            using (OperacaoSearchUI oReturn = new OperacaoSearchUI(start_filtro, ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida.toString()))
            {
                oReturn.ShowDialog();
                selOperacao = oReturn.selectedObject;
                fillOperacao();
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callClienteSearch(txtCliente.DisplayText);
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callClienteSearch(txtCliente.DisplayText);
        }

        /// <summary>
        /// Customer codes are read as long (getLongValue), while the other boxes use getIntValue.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCliente.DisplayText.isNotEmpty())
                selCliente = BLL.Cli_ForBLL.get(txtCliente.getLongValue());
            else
                selCliente = new Cli_For();

            fillCliente();
        }

        private void callClienteSearch(string start_filtro)
        {
            // Customer search for type Cliente in the CRM_VIEW configuration. It is the only
            // search dialog here that is given this window as its Owner.
            using (Cliente_SearchUI oReturn = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.Cliente, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.CRM_VIEW, null, true))
            {
                oReturn.Owner = this;
                oReturn.ShowDialog();
                selCliente = oReturn.selectedObject;
                fillCliente();
            }
        }

        /// <summary>
        /// Each change of search mode reruns fillForm, which reloads the reasons and sets the extra
        /// controls' visibility.
        /// </summary>
        private void cbTipoBuscaMovimento_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            fillForm();
        }

        private void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.isNotZero() ? selCliente.Codigo.ToString() : string.Empty;
            lblCliente.Label = selCliente.Nome;
        }

        /// <summary>
        /// Exactly one button is visible: Add when the record's Ide is empty, Remove when it is
        /// not.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
        {
            salvaFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
        {
            removeFavorito();
        }

        /// <summary>
        /// Saves a favorite for the current user and the selected report code, then refreshes the
        /// buttons from the same object, so they reflect whatever Ide it holds after save. Errors
        /// go to the status bar.
        /// </summary>
        private void salvaFavorito()
        {
            try
            {
                FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito()
                {
                    Funcionario__Ide = Login.get.copyUser.Ide,
                    RelatorioId = cbTipo.getIntValue()
                };

                BLL.FuncionarioRelatorioFavoritoBLL.save(relFavorito);
                fillFavorito(relFavorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The chained assignment makes all four controls visible together, then the buttons are
        /// refreshed for the newly selected report type.
        /// </summary>
        private void CbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            tabSelecao.Visibility = tabselecao.Visibility = llyData.Visibility = cbTipo_Data.Visibility = Visibility.Visible;
            fillFavorito(BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue()));
        }

        /// <summary>
        /// Fetches the favorite again for the user and report type, deletes it by its Ide, then
        /// passes a fresh record so the Add button comes back.
        /// </summary>
        private void removeFavorito()
        {
            try
            {
                relFavorito = BLL.FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue());
                BLL.FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);

                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
