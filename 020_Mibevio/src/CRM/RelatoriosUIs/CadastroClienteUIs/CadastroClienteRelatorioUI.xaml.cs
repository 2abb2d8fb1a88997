/*
 * Window where the user picks one of five CRM client reports, sets its filters and opens a result
 * window. The report-type combo controls the rest of the form. Each change calls fillTipoRel,
 * which rebuilds the sort options, clears the date editors, switches which date block is visible
 * and loads the current user's favorite state for that report. City and salesperson lookups store
 * their picks in the selCidade and selFuncionario fields, which the print methods later read.
 * Printing builds a report-specific parameter object, calls isValid and opens
 * CadastroClienteRelatorioUIResult, and any exception is shown in bStatus.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using Entity.Reports;
using Entity.Reports.Enums;
using MibeVio.Configuracoes.FuncionarioUIs;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using static Entity.Cli_For;
using MibeVio.CRM.CidadesUIs;

#endregion

namespace MibeVio.CRM.RelatoriosUIs.CadastroClienteUIs {
    /// <summary>
    ///     Interaction logic for CadastroClienteRelatorioUI.xaml
    /// </summary>
    public partial class CadastroClienteRelatorioUI {
        /// <summary>
        /// Starts as an empty Cidades, so a report can be printed without a city search. It is
        /// replaced by the search dialog result or by the LostFocus lookup.
        /// </summary>
        private Cidades selCidade          = new Cidades();
        /// <summary>
        /// Same pattern as selCidade. The print methods pass it as the salesperson filter, and
        /// fillVendedor shows it on screen.
        /// </summary>
        private Funcionario selFuncionario = new Funcionario();
        /// <summary>
        /// Holds the mailing groups bound to cbGrupo, with a blank entry (Codigo 0, empty Nome)
        /// inserted at index 0 during initialization.
        /// </summary>
        private List<Grupo_Mala_Direta> selGrupos = new List<Grupo_Mala_Direta>();
        /// <summary>
        /// Copied from chkClientesAtivos at print time, not when the checkbox changes.
        /// </summary>
        private bool showOnlyAtivos;
        /// <summary>
        /// The current user's favorite record for the selected report. fillFavorito uses whether
        /// its Ide is empty to decide whether the add or the remove button is shown.
        /// </summary>
        private FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Report-type items bound to cbTipo. The int constructor searches this list by its string
        /// Value.
        /// </summary>
        private List<ItemCombobox> loTipo = new List<ItemCombobox>();
        public CadastroClienteRelatorioUI() { initializeWindow(); }

        /// <summary>
        /// Preselects a report type by comparing each item's Value to the number as text, so 7
        /// matches Value "7". If nothing matches, FirstOrDefault gives null. fillTipoRel is then
        /// called again so the form reflects the chosen type.
        /// </summary>
        public CadastroClienteRelatorioUI(int selectedTipoRelatorio) {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        #region initialize Funcs
        /// <summary>
        /// The login check runs before the XAML controls exist. The permission check and the access
        /// log run before any combo is filled, so an exception from either stops the window before
        /// data is loaded.
        /// </summary>
        public void initializeWindow() {
            //valida Login
            App.valCurrentUserActive();
            InitializeComponent();
            //validacoes de acesso via permissao
            PermissionValidatorBLL.valPermissao(Tela.Rel_Cad_Cliente);
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Rel_Cad_Cliente.logAcessou(), Tela.Rel_Cad_Cliente);
            // The report types come from the CRMDemandas menu entries and are converted into
            // ItemCombobox items for cbTipo.
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.CRMDemandas);
            cbTipo.ItemsSource = loTipo;
            fillTipoRel();
            cbTipo.Focus();
            selGrupos = Grupo_Mala_DiretaBLL.listAll();
            // Adds the blank first group, so with no other choice SelectedItem is this entry and
            // not a real group.
            selGrupos.Insert(0, new Grupo_Mala_Direta { Codigo = 0, Nome = string.Empty });
            cbGrupo.ItemsSource = selGrupos;
            cbGrupo.RefreshData();
            cbMes.Items.Add(new ItemCombobox { Text = "Todos", Value = "0" });
            cbMes.fillByEnum<Util.Enumerators.MesEnumerator>();
            cbMes.SelectedIndex = 0;
            // Runs again now that the group and month combos are filled.
            fillTipoRel();
        }
        #endregion

        #region Buttons
        private void btnImprimir_Click(object sender, RoutedEventArgs e) { printRelatorio(); }

        /// <summary>
        /// Dispatches on cbTipo's integer value. A code that matches none of the five report codes
        /// does nothing and leaves bStatus empty. Any exception from building, validating or
        /// opening a report ends up in bStatus.
        /// </summary>
        private void printRelatorio() {
            try {
                bStatus.Content = string.Empty;
                showOnlyAtivos  = chkClientesAtivos.IsChecked.Value;
                if (cbTipo.getIntValue().Equals(MenuReportItem.CrmDependente.Codigo)) {
                    callPrintDependente();
                } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmTelefone.Codigo)) {
                    callPrintTelefones();
                } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmDetalhado.Codigo)) {
                    callPrintDetalhado();
                } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmCidade.Codigo)) {
                    callPrintCidade();
                } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmBairro.Codigo)) {
                    callPrintBairro();
                }
            } catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }

        private void callPrintDependente() {
            // TIPO is built from the character code of cbTipoCliente's value (a char 'A' becomes
            // 65). ORDEM is built from the number stored in cbOrdem's Value by fillComboOrdem. A
            // nonzero month m becomes the first day of month m in the current year, so 3 gives 1
            // March.
            CadastroClienteDependenteRelatorioParameter p = new CadastroClienteDependenteRelatorioParameter((TIPO)(int)cbTipoCliente.getCharValue(), (ClienteRelatorioParameter.ORDEM)cbOrdem.getIntValue()) {
                DataNascimento      = cbMes.getIntValue().isNotZero() ? new DateTime(DateTime.Now.Year, cbMes.getIntValue(), 1) : Tool.getDefaultDateTime(),
                Grupo               = (Grupo_Mala_Direta)cbGrupo.SelectedItem,
                Cidade              = selCidade,
                DataLembrete        = new DateRangeVr(txtLembrete.getDateTimeValue(), txtDtLembreFim.getDateTimeValue()),
                DataMovimentacao    = new DateRangeVr(txtMovDtInicio.getDateTimeValue(), txtMovDtFim.getDateTimeValue()),
                Funcionario         = selFuncionario,
                ShowOnlyAtivos      = showOnlyAtivos
            };
            // The return value of isValid is not used. Only an exception it throws stops the
            // result window from opening, and that exception reaches bStatus through
            // printRelatorio's catch.
            p.isValid();
            new CadastroClienteRelatorioUIResult(p).Show();
        }

        /// <summary>
        /// Takes the same filters as the dependent report, including both date ranges. For this
        /// report fillTipoRel hides the movement range and has already cleared it.
        /// </summary>
        private void callPrintTelefones() {
            CadastroClientePorTelefoneRelatorioParameter p = new CadastroClientePorTelefoneRelatorioParameter((TIPO) (int)cbTipoCliente.getCharValue(), (ClienteRelatorioParameter.ORDEM)cbOrdem.getIntValue()) {
                DataNascimento      = cbMes.getIntValue().isNotZero() ? new DateTime(DateTime.Now.Year, cbMes.getIntValue(), 1) : Tool.getDefaultDateTime(),
                Grupo               = (Grupo_Mala_Direta)cbGrupo.SelectedItem,
                Cidade              = selCidade,
                DataLembrete        = new DateRangeVr(txtLembrete.getDateTimeValue(), txtDtLembreFim.getDateTimeValue()),
                DataMovimentacao    = new DateRangeVr(txtMovDtInicio.getDateTimeValue(), txtMovDtFim.getDateTimeValue()),
                Funcionario         = selFuncionario,
                ShowOnlyAtivos      = showOnlyAtivos
            };
            p.isValid();
            new CadastroClienteRelatorioUIResult(p).Show();
        }

        /// <summary>
        /// Same filter mapping, wrapped in the detailed-report parameter type. The four sort
        /// options for this report are set in fillComboOrdem.
        /// </summary>
        private void callPrintDetalhado() {
            CadastroClienteDetalhadoRelatorioParameter p = new CadastroClienteDetalhadoRelatorioParameter((TIPO) (int)cbTipoCliente.getCharValue(), (ClienteRelatorioParameter.ORDEM)cbOrdem.getIntValue()) {
                DataNascimento      = cbMes.getIntValue().isNotZero() ? new DateTime(DateTime.Now.Year, cbMes.getIntValue(), 1) : Tool.getDefaultDateTime(),
                Grupo               = (Grupo_Mala_Direta)cbGrupo.SelectedItem,
                Cidade              = selCidade,
                DataLembrete        = new DateRangeVr(txtLembrete.getDateTimeValue(), txtDtLembreFim.getDateTimeValue()),
                DataMovimentacao    = new DateRangeVr(txtMovDtInicio.getDateTimeValue(), txtMovDtFim.getDateTimeValue()),
                Funcionario         = selFuncionario,
                ShowOnlyAtivos      = showOnlyAtivos
            };
            p.isValid();
            new CadastroClienteRelatorioUIResult(p).Show();
        }

        /// <summary>
        /// Same filter mapping for the per-city report. For this report cbOrdem offers bairro, code
        /// and name.
        /// </summary>
        private void callPrintCidade() {
            CadastroClientePorCidadeRelatorioParameter p = new CadastroClientePorCidadeRelatorioParameter((TIPO) (int)cbTipoCliente.getCharValue(), (ClienteRelatorioParameter.ORDEM)cbOrdem.getIntValue()) {
                DataNascimento      = cbMes.getIntValue().isNotZero() ? new DateTime(DateTime.Now.Year, cbMes.getIntValue(), 1) : Tool.getDefaultDateTime(),
                Grupo               = (Grupo_Mala_Direta)cbGrupo.SelectedItem,
                Cidade              = selCidade,
                DataLembrete        = new DateRangeVr(txtLembrete.getDateTimeValue(), txtDtLembreFim.getDateTimeValue()),
                DataMovimentacao    = new DateRangeVr(txtMovDtInicio.getDateTimeValue(), txtMovDtFim.getDateTimeValue()),
                Funcionario         = selFuncionario,
                ShowOnlyAtivos      = showOnlyAtivos
            };
            p.isValid();
            new CadastroClienteRelatorioUIResult(p).Show();
        }

        /// <summary>
        /// Same filter mapping for the per-neighbourhood report. For this report cbOrdem offers
        /// only bairro and city.
        /// </summary>
        private void callPrintBairro() {
            CadastroClientePorBairroRelatorioParameter p = new CadastroClientePorBairroRelatorioParameter((TIPO) (int)cbTipoCliente.getCharValue(), (ClienteRelatorioParameter.ORDEM)cbOrdem.getIntValue()) {
                DataNascimento      = cbMes.getIntValue().isNotZero() ? new DateTime(DateTime.Now.Year, cbMes.getIntValue(), 1) : Tool.getDefaultDateTime(),
                Grupo               = (Grupo_Mala_Direta)cbGrupo.SelectedItem,
                Cidade              = selCidade,
                DataLembrete        = new DateRangeVr(txtLembrete.getDateTimeValue(), txtDtLembreFim.getDateTimeValue()),
                DataMovimentacao    = new DateRangeVr(txtMovDtInicio.getDateTimeValue(), txtMovDtFim.getDateTimeValue()),
                Funcionario         = selFuncionario,
                ShowOnlyAtivos      = showOnlyAtivos
            };
            p.isValid();
            new CadastroClienteRelatorioUIResult(p).Show();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) { Close(); }

        #endregion

        #region Search
        /// <summary>
        /// The Down arrow opens the city search, using the text already typed as the starting
        /// filter.
        /// </summary>
        private void txtCidade_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down)) callSearchCidade(txtCidade.DisplayText);
        }

        private void callSearchCidade(string start_filtro) {
            // The using block disposes the dialog after it closes. Whatever selObj holds at that
            // point replaces selCidade and is shown by fillCidade.
            using (CidadesSearch search = new CidadesSearch(start_filtro)) {
                search.ShowDialog();
                selCidade = search.selObj;
                fillCidade();
            }
        }

        private void fillCidade() {
            // Writes the id back as text, so the LostFocus handler can look up the same city again
            // from the box.
            txtCidade.EditValue = selCidade.Id.ToString();
            lblCidade__Nome.Label = selCidade.Cidade;
            lblUF__Nome.Label = selCidade.UF;
        }

        private void txtCidade_LostFocus(object sender, RoutedEventArgs e) {
            // Looks the city up again by the typed id every time focus leaves the box, so typing a
            // number works without opening the search dialog.
            selCidade = CidadesBLL.get(txtCidade.getIntValue());
            fillCidade();
        }

        private void searchCidade_Click(object sender, RoutedEventArgs e) {
            callSearchCidade(txtCidade.DisplayText);
        }

        private void fillVendedor() {
            // A salesperson code of zero shows an empty box instead of "0".
            txtVendedor.EditValue = selFuncionario.Codigo.isNotZero() ? selFuncionario.Codigo.ToString() : string.Empty;
            lblVendedor__Nome.Label = selFuncionario.Nome;
        }

        private void callSearchFuncionario(string start_filtro) {
            using (FuncionarioUI_Search search = new FuncionarioUI_Search(start_filtro)) {
                search.ShowDialog();
                // As with cities, the dialog's selectedObject replaces the current salesperson
                // before the dialog is disposed.
                selFuncionario = search.selectedObject;
                fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Down)) callSearchFuncionario(txtVendedor.DisplayText);
        }

        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e) {
            // Reloads the salesperson from the typed code each time focus leaves the box, then
            // refreshes the code and name display.
            selFuncionario = FuncionarioBLL.get(txtVendedor.getIntValue());
            fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e) {
            callSearchFuncionario(txtVendedor.DisplayText);
        }
        #endregion

        /// <summary>
        /// Every report-type change clears the date filters and reloads the sort options and
        /// favorite state.
        /// </summary>
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) { fillTipoRel(); }

        private void fillTipoRel() {
            fillComboOrdem();
            // The chained assignment clears all four date editors, because each print method reads
            // all four whether they are visible or not.
            txtMovDtInicio.EditValue = txtMovDtFim.EditValue = txtLembrete.EditValue = txtDtLembreFim.EditValue = string.Empty;
            // By default the movement date range is shown and the reminder range is hidden. Only
            // the phone report swaps them.
            llyMovimentacao.Visibility = Visibility.Visible;
            llyLembrete.Visibility = Visibility.Collapsed;
            if (cbTipo.getIntValue().Equals(MenuReportItem.CrmTelefone.Codigo)) {
                llyMovimentacao.Visibility = Visibility.Collapsed;
                llyLembrete.Visibility = Visibility.Visible;
                // Each branch asks for the current user's favorite for its own report code and
                // updates the add and remove buttons to match.
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.CrmTelefone.Codigo);
                fillFavorito(relFavorito);
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmDependente.Codigo)) {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.CrmDependente.Codigo);
                fillFavorito(relFavorito);
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmDetalhado.Codigo)) {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.CrmDetalhado.Codigo);
                fillFavorito(relFavorito);
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmCidade.Codigo)) {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.CrmCidade.Codigo);
                fillFavorito(relFavorito);
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmBairro.Codigo)) {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.CrmBairro.Codigo);
                fillFavorito(relFavorito);
            }
        }

        /// <summary>
        /// Builds the sort options for the selected report. Each Value is the ORDEM enum as an int
        /// string, which the print methods cast back. A report type not listed here leaves the
        /// combo empty.
        /// </summary>
        public void fillComboOrdem() {
            cbOrdem.Items.Clear();
            if (cbTipo.getIntValue().Equals(MenuReportItem.CrmBairro.Codigo)) {
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.BAIRRO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.BAIRRO.toInt().ToString() });
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.CIDADE.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.CIDADE.toInt().ToString() });
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmCidade.Codigo) || cbTipo.getIntValue().Equals(MenuReportItem.CrmDependente.Codigo)) {
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.BAIRRO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.BAIRRO.toInt().ToString() });
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.CODIGO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.CODIGO.toInt().ToString() });
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.NOME.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.NOME.toInt().ToString() });
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmDetalhado.Codigo)) {
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.BAIRRO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.BAIRRO.toInt().ToString() });  
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.CODIGO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.CODIGO.toInt().ToString() });
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.NOME.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.NOME.toInt().ToString() });
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.CONTATO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.CONTATO.toInt().ToString() });
            } else if (cbTipo.getIntValue().Equals(MenuReportItem.CrmTelefone.Codigo)) {
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.CODIGO.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.CODIGO.toInt().ToString() });
                cbOrdem.Items.Add(new ItemCombobox { Text = ClienteRelatorioParameter.ORDEM.NOME.toStringDescription(), Value = ClienteRelatorioParameter.ORDEM.NOME.toInt().ToString() });
            }
            // Selects the first option of the rebuilt list, for example BAIRRO for the
            // per-neighbourhood report.
            cbOrdem.SelectedIndex = 0;
        }

        #region Relatorio Favorito
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito) {
            // The add and remove buttons depend on the same Ide test, so exactly one of them is
            // visible.
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }
        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) { salvaFavorito(); }
        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) { removeFavorito(); }

        private void salvaFavorito() {
            try {
                // The new favorite is keyed by the current user's Ide and the selected report
                // code. relFavorito is not updated here.
                FuncionarioRelatorioFavorito o = new FuncionarioRelatorioFavorito { Funcionario__Ide = Login.get.copyUser.Ide, RelatorioId = cbTipo.getIntValue() };
                FuncionarioRelatorioFavoritoBLL.save(o);
                fillFavorito(o);
            } catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        private void removeFavorito() {
            try {
                // Reloads the favorite from the store before deleting it, so removal does not
                // depend on relFavorito being current after a save.
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                // Passes a newly constructed record instead of the deleted one, so the buttons
                // show that no favorite is stored.
                fillFavorito(new FuncionarioRelatorioFavorito());
            } catch (Exception ex) { bStatus.Content = ex.getExceptionMessage(); }
        }
        #endregion
    }
}
