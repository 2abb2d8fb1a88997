/*
 * Collects the filters for a family of sales-by-customer reports and opens the chosen one in a
 * separate result window. On construction it checks the user's access, logs the visit and fills
 * the report-type, mailing-group and operation combos. Picking a report type reshapes the form:
 * fillTipoRel shows only the panels that report uses, loads its sort choices and sets the
 * favourite buttons. Each lookup field (branch, seller, customer, classe, subclasse, grupo,
 * família, marca) stores its pick in a sel* field and redraws its code and label. Printing reads
 * those fields at that moment, builds the parameter object for the selected report and shows the
 * result window.
 */
using BLL;
using Entity;
using Entity.Collections;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorClienteParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Entity.Reports.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using System.Windows.Interop;

namespace MibeVio.Comercial.RelatorioUIs
{
    /// <summary>
    /// Interaction logic for VendaClienteRelatorioUI.xaml
    /// </summary>
    public partial class VendaClienteRelatorioUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Branch used by validForm and passed to every report. It starts as the login's branch
        /// copy and is replaced by the search dialog or by the lost-focus lookup.
        /// </summary>
        Entity.Filial selFilial;
        /// <summary>
        /// Every exit-type operation as entities, loaded once at startup. fillOperacao uses it to
        /// turn the codes checked in cbOperacao back into Operacao objects.
        /// </summary>
        List<Entity.Operacao> operacoesSaida;

        /// <summary>
        /// These selections start as new instances, so the fill methods and the report parameters
        /// have an object to read before the user picks anything.
        /// </summary>
        Entity.Funcionario selFuncionario = new Entity.Funcionario();
        Entity.Cli_For selCliente = new Entity.Cli_For();
        /// <summary>
        /// Rebuilt from cbOperacao by fillOperacao each time Imprimir is clicked, so it always
        /// reflects the checks at print time.
        /// </summary>
        List<Entity.Operacao> selOperacao = new List<Entity.Operacao>();
        Entity.Classe selClasse = new Entity.Classe();
        Entity.Subclasse selSubclasse = new Entity.Subclasse();
        Entity.Grupo selGrupo = new Entity.Grupo();
        Entity.Familia selFamilia = new Entity.Familia();
        Entity.Marca selMarca = new Entity.Marca();
        /// <summary>
        /// Only removeFavorito sets and reads this, holding the stored favourite it is about to
        /// delete.
        /// </summary>
        Entity.FuncionarioRelatorioFavorito relFavorito = new Entity.FuncionarioRelatorioFavorito();
        /// <summary>
        /// Items bound to cbGrupo, with an extra blank entry inserted at index 0 during
        /// initialisation.
        /// </summary>
        List<Grupo_Mala_Direta> selGrupoMalaDireta = new List<Grupo_Mala_Direta>();

        /// <summary>
        /// Report types offered in cbTipo, built from the menu items for this report group. The int
        /// constructor searches it to preselect a type.
        /// </summary>
        List<ItemCombobox> loTipo = new List<ItemCombobox>();

        /// <summary>
        /// Opens with no report type preselected, so fillTipoRel leaves all optional panels
        /// collapsed until the user picks one.
        /// </summary>
        public VendaClienteRelatorioUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// Preselects the report whose ItemCombobox Value equals the number as text. For example, 3
        /// matches Value "3". If nothing matches, FirstOrDefault yields null and no type is
        /// selected. fillTipoRel then runs again so the panels match the preselected type.
        /// </summary>
        public VendaClienteRelatorioUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            cbTipo.SelectedItem =  loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            fillTipoRel();
        }

        /// <summary>
        /// Shared setup for both constructors. InitializeComponent must run first because every
        /// following step touches named controls. The user and permission checks come before the
        /// access log and before any data is loaded.
        /// </summary>
        private void initializeWindow()
        {
            this.InitializeComponent();
            App.valCurrentUserActive();
            // The permission check runs before the access is logged and before any lookup data is
            // queried.
            PermissionValidatorBLL.valPermissao(Entity.Tela.Saida_Rel_Vendas_Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            //
            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.Saida_Rel_Vendas_Cliente.logAcessou(), Entity.Tela.Saida_Rel_Vendas_Cliente);
            //
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.ComercialRelVendasCliente);

            cbTipo.ItemsSource = loTipo;
            //
            selGrupoMalaDireta = Grupo_Mala_DiretaBLL.listAll();
            // Adds a first entry with Codigo 0 and an empty name, so the group combo offers a
            // blank choice ahead of the real groups.
            selGrupoMalaDireta.Insert(0, new Entity.Grupo_Mala_Direta() { Codigo = 0, Nome = string.Empty });
            //
            cbGrupo.ItemsSource = selGrupoMalaDireta;
            // Refreshes the grid combo so the blank entry added after binding is displayed.
            cbGrupo.RefreshData();
            //
            fillOperacoes();
            // At this point cbTipo usually has no selection, so no report branch matches and only
            // the reset part of fillTipoRel takes effect.
            fillTipoRel();
            //
            cbTipo.Focus();
            //
            selFilial = new Entity.Filial();
            //
            cbShortcutData.fillShortcutData();
            //
            selFilial = Login.get.copyFilial;
            //
            fillFilial();
        }

        /// <summary>
        /// Fills two separate sources: the entity list kept in operacoesSaida and the combo items
        /// from another call. fillOperacao links them by operation code.
        /// </summary>
        private void fillOperacoes()
        {
            // Loads operations whose entry/exit type is Saida, so only exit operations can be
            // mapped back at print time.
            operacoesSaida = OperacaoBLL.list("", new List<string> { Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida.toString() });
            cbOperacao.ItemsSource = OperacaoBLL.listAllOperacaoSaidaForComboBoxItem();
        }

        /// <summary>
        /// Copies the chosen date shortcut into both the start and end date edits.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }

        /// <summary>
        /// validForm runs before the button is disabled, so a failed branch check goes straight to
        /// the catch and the status bar. The finally block re-enables the button on success and on
        /// error. If the type code matches none of the five reports, nothing opens and the status
        /// text is cleared.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                btnImprimir.IsEnabled = false;
                //
                fillOperacao();
                //
                bStatus.Content = "Aguarde, gerando relatório...";
                // Lets the window repaint so the waiting message is visible while the report
                // parameters are built.
                App.DoEvents();
                //
                if (cbTipo.getIntValue().Equals(MenuReportItem.VendasPorCliente.Codigo))//Vendas por cliente
                    callVendasCliente();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ClientesAbc.Codigo))
                    callAbc();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.VendasPorProduto.Codigo))
                    callProduto();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.VendasPorMovimento.Codigo))
                    callMovimento();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.NfPorClientes.Codigo))
                    callNfPorClientes();
                //
                bStatus.Content = string.Empty;
            }
            catch (Exception ex)
            {
                // The error replaces the waiting message, so the user sees why no report opened.
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                btnImprimir.IsEnabled = true;
            }
        }

        /// <summary>
        /// The only check before printing is the branch test done by the logged user's checkFilial
        /// with PermissaoAcessoFilial.Nenhum. Dates and the other filters are passed on as entered.
        /// </summary>
        private void validForm()
        {
            Login.get.User.checkFilial(PermissaoAcessoFilial.Nenhum, selFilial);
        }

        /// <summary>
        /// Builds the vendas-por-cliente parameters from the branch and the two date edits, plus
        /// the five classification selections, the operations, the customer and the mailing group.
        /// The customer is assigned to the Fornecedor property. The order value comes from cbOrdem,
        /// which fillTipoRel loads with 3 or 4 for this report. The result window is opened with
        /// Show, so this form stays usable.
        /// </summary>
        private void callVendasCliente()
        {
            //Selecionar relatório e instanciar o objeto para passagem de parâmetros.
            Entity.Parameters.Reports.Comercial.VendaPorClienteRelatorioParameter rptParameter = new Entity.Parameters.Reports.Comercial.VendaPorClienteRelatorioParameter(selFilial,
                                                                 new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
            {
                //
                Classificacao = new ClassificacaoCollection { Classe = selClasse, Subclasse = selSubclasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca },
                Operacao = selOperacao,
                Fornecedor = selCliente,
                Ordem = (VendaPorClienteRelatorioBaseParameter.ORDEM_REL_VENDA)cbOrdem.getIntValue(),
                GrupoCliente = (Entity.Grupo_Mala_Direta)cbGrupo.SelectedItem
            };
            //
            new VendaClienteRelatorioUIResult(rptParameter).Show();
        }

        /// <summary>
        /// The ABC report uses the seller instead of the customer and takes no classification. Its
        /// order is one of the values 1, 5 or 2 loaded for this type. ClasseA and ClasseB are read
        /// as decimals from their edits.
        /// </summary>
        private void callAbc()
        {
            Entity.Parameters.Reports.Comercial.RelVendaPorClienteAbcParameter relVendaAbcParameter =
                new RelVendaPorClienteAbcParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
                {
                    //
                    Operacao = selOperacao,
                    Vendedor = selFuncionario,
                    OrdemRelatorioClienteAbc = (RelVendaParameter.ORDEM_REL_VENDA_CLIENTE_ABC)cbOrdem.getIntValue(),
                    ClasseA = txtClasseA.getDecimalValue(),
                    ClasseB = txtClasseB.getDecimalValue()
                };
            //
            new VendaClienteRelatorioUIResult(relVendaAbcParameter).Show();
            //
        }

        /// <summary>
        /// Same filters as vendas por cliente except that there is no sort order and no mailing
        /// group. The customer again goes into Fornecedor.
        /// </summary>
        private void callProduto()
        {
            Entity.Parameters.Reports.Comercial.RelVendaPorClienteProdutoParameter relVendasPorCliente =
                new RelVendaPorClienteProdutoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
                {
                    Operacao = selOperacao,
                    Fornecedor = selCliente,
                    Classificacao = new ClassificacaoCollection { Classe = selClasse, Subclasse = selSubclasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca }
                };
            //
            new VendaClienteRelatorioUIResult(relVendasPorCliente).Show();
        }

        /// <summary>
        /// Identical filter set to callProduto; only the parameter type sent to the result window
        /// differs.
        /// </summary>
        private void callMovimento()
        {
            Entity.Parameters.Reports.Comercial.RelVendaPorClienteMovimentoParameter relVendaMov =
                new RelVendaPorClienteMovimentoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
                {
                    Operacao = selOperacao,
                    Fornecedor = selCliente,
                    Classificacao = new ClassificacaoCollection { Classe = selClasse, Subclasse = selSubclasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca }
                };
            //
            new VendaClienteRelatorioUIResult(relVendaMov).Show();
        }

        /// <summary>
        /// The order value is 0 or 1 from the items loaded for this type, cast to
        /// RelClientesPorNFParameter.ORDEM. Unlike the other reports, the customer goes into the
        /// Cliente property.
        /// </summary>
        private void callNfPorClientes()
        {
            Entity.Parameters.Reports.Comercial.RelClientesPorNFParameter relClientesPorNF =
             new RelClientesPorNFParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()))
             {
                 Operacao = selOperacao,
                 Ordem = (RelClientesPorNFParameter.ORDEM)cbOrdem.getIntValue(),
                 Cliente = selCliente,
                 Classificacao = new ClassificacaoCollection { Classe = selClasse, Subclasse = selSubclasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca }
             };

            new VendaClienteRelatorioUIResult(relClientesPorNF).Show();
        }
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            fillTipoRel();
        }

        /// <summary>
        /// First collapses every optional panel and clears cbOrdem, then re-shows only what the
        /// selected report uses, so switching types never leaves stale panels or sort items. Each
        /// matched branch also reloads the current user's stored favourite for that report to set
        /// the add and remove buttons. If no branch matches, the favourite buttons keep their
        /// previous state.
        /// </summary>
        private void fillTipoRel()
        {
            llyOrdem.Visibility = Visibility.Collapsed;
            tabSelecao.Visibility = Visibility.Collapsed;
            tabSelecaoProdutos.Visibility = Visibility.Collapsed;
            llyCliente.Visibility = Visibility.Collapsed;
            lygClassificacaoAbc.Visibility = Visibility.Collapsed;
            lygVendedor.Visibility = Visibility.Collapsed;
            llyGrupo.Visibility = Visibility.Collapsed;
            //
            cbOrdem.Items.Clear();
            //
            if (cbTipo.getIntValue().Equals(MenuReportItem.ClientesAbc.Codigo))
            {
                llyOrdem.Visibility = Visibility.Visible;
                lygClassificacaoAbc.Visibility = Visibility.Visible;
                lygVendedor.Visibility = Visibility.Visible;
                tabSelecao.Visibility = Visibility.Visible;
                //
                cbOrdem.Items.Add(new ItemCombobox { Text = "Ranking Qtde Produtos", Value = "1" });
                cbOrdem.Items.Add(new ItemCombobox { Text = "Ranking Qtde Vendas", Value = "5" });
                cbOrdem.Items.Add(new ItemCombobox { Text = "Valor", Value = "2" });
                //
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.ClientesAbc.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.VendasPorProduto.Codigo))
            {
                llyCliente.Visibility = Visibility.Visible;
                tabSelecaoProdutos.Visibility = Visibility.Visible;
                //
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.VendasPorProduto.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.VendasPorMovimento.Codigo))
            {
                llyCliente.Visibility = Visibility.Visible;
                tabSelecaoProdutos.Visibility = Visibility.Visible;
                //
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.VendasPorMovimento.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.NfPorClientes.Codigo))
            {
                llyCliente.Visibility = Visibility.Visible;
                tabSelecaoProdutos.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                //
                cbOrdem.Items.Add(new ItemCombobox { Text = "Codigo", Value = "0" });
                cbOrdem.Items.Add(new ItemCombobox { Text = "Nome", Value = "1" });
                // The final SelectedIndex = 0 overrides this, so "Codigo" (Value 0) becomes the
                // default.
                cbOrdem.selectIndexFromIntValue(-1);
                //
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.NfPorClientes.Codigo));
            }
            else if (cbTipo.getIntValue().Equals(MenuReportItem.VendasPorCliente.Codigo))
            { //Relatorio Vendas por Cliente
                // lgrOperacao is not in the reset list above, so this branch only ever makes it
                // visible.
                lgrOperacao.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Visible;
                tabSelecaoProdutos.Visibility = Visibility.Visible;
                llyCliente.Visibility = Visibility.Visible;
                llyGrupo.Visibility = Visibility.Visible;
                //
                cbOrdem.Items.Add(new ItemCombobox { Text = "Codigo", Value = "3" });
                cbOrdem.Items.Add(new ItemCombobox { Text = "Nome", Value = "4" });
                cbOrdem.selectIndexFromIntValue(-1);
                //
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, MenuReportItem.VendasPorCliente.Codigo));
            }
            //
            cbOrdem.SelectedIndex = 0;//Ordem padrão
        }

        #region Filial

        /// <summary>
        /// Shows the branch search as a modal dialog seeded with the typed text. Whatever
        /// filialSelected holds when it closes replaces selFilial, and the dialog is disposed on
        /// leaving the using block.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (MibeVio.Configuracoes.FilialUI_Search uiSearch = new Configuracoes.FilialUI_Search(start_filtro))
            {
                uiSearch.ShowDialog();
                //
                selFilial = uiSearch.filialSelected;
                //
                fillFilial();
            }
        }

        /// <summary>
        /// The Down arrow opens the search with the current text as the starting filter. The same
        /// pattern is used by every lookup field in this window.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// Clears any earlier error message, then reloads the branch by the typed code so the label
        /// always matches the code in the box.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            //
            selFilial = FilialBLL.get(txtFilial.getIntValue(), false);
            //
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.DisplayText);
        }

        /// <summary>
        /// A zero code is shown as an empty box. The name label is always copied as is.
        /// </summary>
        private void fillFilial()
        {
            txtFilial.EditValue = selFilial.Codigo.isZero() ? string.Empty : selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;
        }
        #endregion

        #region Vendedor
        /// <summary>
        /// A zero code is shown as an empty box, as for the branch and the customer.
        /// </summary>
        private void fillVendedor()
        {
            txtVendedor.EditValue = selFuncionario.Codigo.isZero() ? string.Empty : selFuncionario.Codigo.ToString();
            lblVendedor__Nome.Label = selFuncionario.Nome;
        }

        /// <summary>
        /// The seller chosen in the dialog is read later only by callAbc, the only report with a
        /// seller filter.
        /// </summary>
        private void callSearchFuncionario(string start_filtro)
        {
            using (var uiSearch = new MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search(start_filtro))
            {
                uiSearch.ShowDialog();
                //
                selFuncionario = uiSearch.selectedObject;
                //
                fillVendedor();
            }
        }

        private void txtVendedor_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callSearchFuncionario(txtVendedor.DisplayText);
        }

        /// <summary>
        /// Resolves the typed code into selFuncionario and redraws the code and name.
        /// </summary>
        private void txtVendedor_LostFocus(object sender, RoutedEventArgs e)
        {
            selFuncionario = FuncionarioBLL.get(txtVendedor.getIntValue());
            fillVendedor();
        }

        private void searchVendedor_Click(object sender, RoutedEventArgs e)
        {
            callSearchFuncionario(txtVendedor.DisplayText);
        }
        #endregion

        #region Cliente

        /// <summary>
        /// Each key released in Classe A copies both the Classe A and Classe B texts into their
        /// labels.
        /// </summary>
        private void txtClasseA_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            lblClasseA.Content = txtClasseA.DisplayText;
            lblClasseB.Content = txtClasseB.DisplayText;
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callClienteSearch(txtCliente.DisplayText);
        }

        private void txtCliente_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callClienteSearch(txtCliente.DisplayText);
        }

        /// <summary>
        /// Customer codes are read as long, unlike the int codes used by the other lookups.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
            //
            fillCliente();
        }

        /// <summary>
        /// Unlike the other search dialogs, this one is given this window as Owner. It opens
        /// restricted to Cli_For.TIPO.CLIENTE with the default search window setup.
        /// </summary>
        private void callClienteSearch(string start_filtro)
        {
            using (MibeVio.CRM.Cliente_SearchUI uiSearch = new MibeVio.CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.PADRAO, null, true))
            {
                uiSearch.Owner = this;
                uiSearch.ShowDialog();
                //
                selCliente = uiSearch.selectedObject;
                //
                fillCliente();
            }
        }

        /// <summary>
        /// Shows an empty code box for a zero code and copies the customer's name to the label.
        /// </summary>
        private void fillCliente()
        {
            txtCliente.EditValue = selCliente.Codigo.isZero() ? string.Empty : selCliente.Codigo.ToString();
            lblCliente.Label = selCliente.Nome;
        }

        #endregion

        /// <summary>
        /// Keeps the operations whose Codigo is among the codes checked in cbOperacao. For example,
        /// checks on 5 and 7 give the entities with codes 5 and 7. Codes not found in
        /// operacoesSaida are dropped, and no checks give an empty list.
        /// </summary>
        private void fillOperacao()
        {
            selOperacao = operacoesSaida.Where(i => cbOperacao.getSelectedFromListInt(false).Contains(i.Codigo)).ToList();
        }

        #region Classe

        /// <summary>
        /// Unlike the branch, seller and customer labels, the name is also blanked when the code is
        /// zero.
        /// </summary>
        private void fillClasse()
        {
            txtClasse.EditValue = selClasse.Codigo.isZero() ? string.Empty : selClasse.Codigo.ToString();
            lblClasse__Nome.Label = selClasse.Codigo.isZero() ? string.Empty : selClasse.Nome;
        }

        /// <summary>
        /// The dialog's pick replaces selClasse even if it is the same one, then the box and label
        /// are redrawn.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            using (MibeVio.Estoque.ClasseUIs.ClasseSearchUI uiSearch = new MibeVio.Estoque.ClasseUIs.ClasseSearchUI(start_filtro, false))
            {
                uiSearch.ShowDialog();
                //
                selClasse = uiSearch.selectedObject;
                //
                fillClasse();
            }
        }

        private void txtClasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.DisplayText);
        }

        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            selClasse = ClasseBLL.get(txtClasse.getIntValue());
            fillClasse();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(txtClasse.DisplayText);
        }
        #endregion

        #region Sub Classe
        /// <summary>
        /// Shows an empty code box and an empty name when the code is zero, like fillClasse.
        /// </summary>
        private void fillSubClasse()
        {
            txtSubclasse.EditValue = selSubclasse.Codigo.isZero() ? string.Empty : selSubclasse.Codigo.ToString();
            lblSubclasse__Nome.Label = selSubclasse.Codigo.isZero() ? string.Empty : selSubclasse.Nome;
        }
        private void callSearchSubclasse(string start_filtro)
        {
            using (MibeVio.Estoque.SubclasseUIs.SubclasseSearchUI uiSearch = new Estoque.SubclasseUIs.SubclasseSearchUI(start_filtro))
            {
                uiSearch.ShowDialog();
                //
                selSubclasse = uiSearch.selectedObject;
                //
                fillSubClasse();
            }
        }

        private void txtSubclasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.DisplayText);
        }

        /// <summary>
        /// The button opens the subclasse search with an empty filter, while the Down arrow passes
        /// the typed text.
        /// </summary>
        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(string.Empty);
        }

        /// <summary>
        /// Resolves the typed code into selSubclasse and redraws the code and name.
        /// </summary>
        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            selSubclasse = SubclasseBLL.get(txtSubclasse.getIntValue());
            //
            fillSubClasse();
        }
        #endregion

        #region Grupo
        /// <summary>
        /// Shows an empty code box and an empty name when the code is zero, like fillClasse.
        /// </summary>
        private void fillGrupo()
        {
            txtGrupo.EditValue = selGrupo.Codigo.isZero() ? string.Empty : selGrupo.Codigo.ToString();
            lblGrupo__Nome.Label = selGrupo.Codigo.isZero() ? string.Empty : selGrupo.Nome;
        }

        private void callSearchGrupo(string start_filtro)
        {
            using (MibeVio.Estoque.GrupoUIs.GrupoSearchUI uiSearch = new Estoque.GrupoUIs.GrupoSearchUI(start_filtro))
            {
                uiSearch.ShowDialog();
                //
                selGrupo = uiSearch.selectedObject;
                //
                fillGrupo();
            }
        }

        private void txtGrupo_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.DisplayText);
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            // Like the subclasse button, this opens the search unfiltered instead of using the box
            // text.
            callSearchGrupo(string.Empty);
        }

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Resolves the typed code into selGrupo and redraws the code and name.
            selGrupo = GrupoBLL.get(txtGrupo.getIntValue());
            fillGrupo();
        }
        #endregion

        #region Família
        /// <summary>
        /// Shows an empty code box and an empty name when the code is zero, like fillClasse.
        /// </summary>
        private void fillFamilia()
        {
            txtFamilia.EditValue = selFamilia.Codigo.isZero() ? string.Empty : selFamilia.Codigo.ToString();
            lblFamilia__Nome.Label = selFamilia.Codigo.isZero() ? string.Empty : selFamilia.Nome;
        }

        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            selFamilia = FamiliaBLL.get(txtFamilia.getIntValue());
            fillFamilia();
        }

        private void callSearchFamilia(string start_filtro)
        {
            using (MibeVio.Estoque.FamiliaUIs.FamiliaSearchUI uiSearch = new Estoque.FamiliaUIs.FamiliaSearchUI(start_filtro))
            {
                uiSearch.ShowDialog();
                //
                selFamilia = uiSearch.selectedObject;
                //
                fillFamilia();
            }
        }

        private void txtFamilia_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.DisplayText);
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            // Opens the família search with an empty filter, unlike the Down-arrow path.
            callSearchFamilia(string.Empty);
        }

        #endregion

        #region Marca

        /// <summary>
        /// Shows an empty code box and an empty name when the code is zero, like fillClasse.
        /// </summary>
        private void fillMarca()
        {
            txtMarca.EditValue = selMarca.Codigo.isZero() ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Codigo.isZero() ? string.Empty : selMarca.Nome;
        }

        private void callSearchMarca(string start_filtro)
        {
            // The marca dialog returns its choice through marcaSelected, not selectedObject as the
            // other search dialogs do.
            using (MibeVio.Estoque.MarcaUIs.MarcaUISearch uiSearch = new Estoque.MarcaUIs.MarcaUISearch(start_filtro))
            {
                uiSearch.ShowDialog();
                //
                selMarca = uiSearch.marcaSelected;
                //
                fillMarca();
            }
        }

        private void txtMarca_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            //
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.DisplayText);
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            selMarca = MarcaBLL.get(txtMarca.getIntValue());
            fillMarca();
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the subclasse, grupo and família buttons, this search starts with the typed
            // text.
            callSearchMarca(txtMarca.DisplayText);
        }

        #endregion

        #region Favoritos
        /// <summary>
        /// Exactly one of the two buttons is shown. Add appears when the favourite's Ide is empty,
        /// and remove appears otherwise.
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
        /// Saves a favourite that links the current user to the selected report type, then sets the
        /// buttons from the same object. Remove shows only if that object's Ide is non-empty after
        /// the save. Errors go to the status bar and leave the buttons as they were.
        /// </summary>
        private void salvaFavorito()
        {
            try
            {
                var relatorioFavorito = new FuncionarioRelatorioFavorito
                {
                    Funcionario__Ide = Entity.Login.get.copyUser.Ide,
                    RelatorioId = cbTipo.getIntValue(),
                };
                FuncionarioRelatorioFavoritoBLL.save(relatorioFavorito);
                //
                fillFavorito(relatorioFavorito);
                //
            }
            catch (Exception ex)
            {

                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reloads the stored favourite for this user and report type so the delete uses its Ide,
        /// then resets the buttons with a new instance. A failure at either step is shown in the
        /// status bar and the buttons stay unchanged.
        /// </summary>
        private void removeFavorito()
        {
            try
            {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Entity.Login.get.copyUser.Ide, cbTipo.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                //
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {

                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion
    }
}
