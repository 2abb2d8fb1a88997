/*
 * Collects filters for a family of commission and sales-by-seller reports, shows or hides filter
 * groups for the report type chosen in cbTipo, and opens a ComissaoRelatorioUIResult window with a
 * report-specific parameter object when printing. Each lookup filter (branch, seller, class,
 * subclass, group, family, brand, product, customer) keeps its choice in a sel* field. That field
 * is set by typing a code and leaving the box, or by pressing Down or a search button to open a
 * modal search, and a fill* method copies it back to the box and name label. Printing reads those
 * fields, the date boxes and the combos at that moment, so whatever the fields hold then is what
 * the report gets. Switching report type rebuilds the layout, clears classification picks in
 * several branches and refreshes the favourite buttons for the logged-in user.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BLL;

using Entity;
using Entity.Collections;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Parameter;
using Entity.Parameters;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Comercial;
using Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter;
using Entity.Reports;
using Entity.Reports.Enums;

using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

using MibeVio.CRM;
using MibeVio.Configuracoes;
using MibeVio.Estoque;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Estoque.VarianteUIs;
using Util.Enumerators;

using Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using MibeVio.Estoque.FamiliaUIs;

namespace MibeVio.Comercial.RelatorioUIs
{
    public partial class ComissaoRelatorioUI : ThemedWindow
    {
        /// <summary>
        /// Selections start as empty new instances rather than null, so fill* methods and parameter
        /// constructors can read Codigo, Nome or Ide without null checks; an empty entity stands
        /// for "no filter" wherever the code tests a zero Codigo or an empty Ide.
        /// </summary>
        Filial selFilial = new Filial();
        Funcionario selFuncionario = new Funcionario();
        Classe selClasse = new Classe();
        Subclasse selSubclasse = new Subclasse();
        Grupo selGrupo = new Grupo();
        Familia selFamilia = new Familia();
        Marca selMarca = new Marca();
        Produto selProduto = new Produto();
        Cli_For selCliente = new Cli_For();
        /// <summary>
        /// Only removeFavorito writes this field, and it reloads it from the BLL right before
        /// deleting, so its starting value is never read.
        /// </summary>
        FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
        /// <summary>
        /// Holds the report-type items; it is both cbTipo's ItemsSource and the list the int
        /// constructor searches by Value.
        /// </summary>
        List<ItemCombobox> loTipo = new List<ItemCombobox>();

        /// <summary>
        /// The same instance is handed to every product search opened from this window.
        /// </summary>
        Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);


        #region Inicialização
        /// <summary>
        /// Leaves the report type as whatever cbTipo holds after initializeWindow.
        /// </summary>
        public ComissaoRelatorioUI()
        {
            initializeWindow();
        }
        /// <summary>
        /// Preselects a report type by matching the item whose Value string equals the number's
        /// text, e.g. 12 matches Value "12"; if no item matches, FirstOrDefault yields null and
        /// SelectedItem is set to null.
        /// </summary>
        public ComissaoRelatorioUI(int selectedTipoRelatorio)
        {
            initializeWindow();
            cbTipo.SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            // Applies the layout for the preselected type directly instead of relying on the
            // combo's selection event.
            fillTipoRel();
        }
        void initializeWindow()
        {
            // Must come first: every later step reads or writes named controls created here.
            InitializeComponent();

            // The active-user and Rel_Comissoes permission checks run before the access is logged
            // and before any report list is loaded.
            App.valCurrentUserActive();
            PermissionValidatorBLL.valPermissao(Tela.Rel_Comissoes);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Rel_Comissoes.logAcessou(), Tela.Rel_Comissoes, false);
            // The report types offered are the menu items of the Comercial_Vendas_Comissoes
            // submenu, so a report appears here only if that submenu lists it.
            loTipo = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.Comercial_Vendas_Comissoes);
            cbTipo.ItemsSource = loTipo;

            fillTipoRel();

            cbTipo.Focus();

            fillTipoRel();

            // Starts with empty classification and product picks, fills the date-shortcut combo,
            // and defaults the branch filter to the logged-in user's branch before showing it
            // through fillFilial.
            fillEmptyObjects();
            Extensions.fillShortcutData(cbShortcutData);
            selFilial = Login.get.copyFilial;
            fillFilial();
            cbTipo.Focus();
        }
        #endregion


        #region Métodos
        /// <summary>
        /// Picking a shortcut writes the matching start and end values into txtDataIN and
        /// txtDataFN.
        /// </summary>
        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) { Extensions.setDataEdits(cbShortcutData, txtDataIN, txtDataFN); }
        /// <summary>
        /// Every change of report type rebuilds the filter layout.
        /// </summary>
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) { fillTipoRel(); }
        /// <summary>
        /// First resets every group to a base layout (ordering and date visible, everything else
        /// hidden), then the matching branch turns on its own groups. Matching compares cbTipo's
        /// int value with each MenuReportItem Codigo; a type matching none keeps the base layout.
        /// Every matched branch ends by loading the user's favourite for that report, so the
        /// add/remove favourite buttons always follow the selected type.
        /// </summary>
        private void fillTipoRel()
        {
            llyOrdem.Visibility = Visibility.Visible;
            tabSelecao.Visibility = Visibility.Hidden;
            lgClasse.Visibility = Visibility.Hidden;
            lgSubclasse.Visibility = Visibility.Hidden;
            lgGrupo.Visibility = Visibility.Hidden;
            lgFamilia.Visibility = Visibility.Hidden;
            lgMarca.Visibility = Visibility.Hidden;
            lgProduto.Visibility = Visibility.Hidden;
            llcClassificacaoABC.Visibility = Visibility.Hidden;
            llyOrdemComissaoResumido.Visibility = Visibility.Hidden;
            llyOrdemComissaoVendedorABC.Visibility = Visibility.Hidden;
            llyVendedor.Visibility = Visibility.Hidden;
            llyVendedoresComissao.Visibility = Visibility.Hidden;
            llyCliente.Visibility = Visibility.Hidden;
            llyFiltrarPor.Visibility = Visibility.Hidden;
            llyData.Visibility = Visibility.Visible;

            // Clearing before refilling keeps the enum items from piling up, since this method
            // runs on every type change and twice during initialization.
            cbeVendedoresComissao.Items.Clear();
            cbeVendedoresComissao.fillByEnum<VendedorForComissaoEnumerator>();


            // Only this type shows all classification groups and the Filtrar por group, and it
            // defaults the commission-seller combo to Vendedor_da_venda. It does not call
            // fillEmptyObjects, so class through product picks made earlier survive switching to
            // it.
            if (cbTipo.getIntValue() == MenuReportItem.ComissaoPorProduto.Codigo)
            {
                //Itens do relatório de comissão por produto
                llyVendedor.Visibility = Visibility.Visible;
                cbeVendedoresComissao.selectIndexFromIntValue(VendedorForComissaoEnumerator.Vendedor_da_venda.toInt());
                llyVendedoresComissao.Visibility = Visibility.Visible;
                llyFiltrarPor.Visibility = Visibility.Visible;

                // Chooses which date types cbTipo_Data offers; ComissaoPorCliente is the one type
                // here that uses the shorter fillFrom_TIPO_DATA list.
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                lgClasse.Visibility = Visibility.Visible;
                lgSubclasse.Visibility = Visibility.Visible;
                lgGrupo.Visibility = Visibility.Visible;
                lgFamilia.Visibility = Visibility.Visible;
                lgMarca.Visibility = Visibility.Visible;
                lgProduto.Visibility = Visibility.Visible;
                tabSelecao.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoPorProduto.Codigo));
            }
            else if (cbTipo.getIntValue() == MenuReportItem.ComissaoResumoPorVendedor.Codigo)
            {
                //Itens do relatório de comissão por Vendedor
                llyVendedoresComissao.Visibility = Visibility.Visible;
                // Shows only the product group inside the selection tab; fillEmptyObjects here
                // resets the class through product fields, but not their text boxes or labels.
                llyVendedor.Visibility = Visibility.Visible;
                llyData.Visibility = Visibility.Visible;
                fillEmptyObjects();
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                lgProduto.Visibility = Visibility.Visible;
                tabSelecao.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoResumoPorVendedor.Codigo));
            }
            else if (cbTipo.getIntValue() == MenuReportItem.ComissaoPorVenda.Codigo)
            {
                // Itens do relatório de comissão por venda
                llyVendedoresComissao.Visibility = Visibility.Visible;
                llyVendedor.Visibility = Visibility.Visible;
                // Per-sale report: ordering and product groups hidden, classification picks reset.
                llyOrdem.Visibility = Visibility.Hidden;
                lgProduto.Visibility = Visibility.Hidden;
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                fillEmptyObjects();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoPorVenda.Codigo));
            }

            else if (cbTipo.getIntValue() == MenuReportItem.ComissaoPorCliente.Codigo)
            {
                // Itens do relatório de comissão por Cliente
                llyCliente.Visibility = Visibility.Visible;
                // Shows the customer filter instead of the seller filter.
                llyOrdem.Visibility = Visibility.Hidden;
                lgProduto.Visibility = Visibility.Hidden;
                cbTipo_Data.fillFrom_TIPO_DATA();
                fillEmptyObjects();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoPorCliente.Codigo));
            }

            else if (cbTipo.getIntValue() == MenuReportItem.ComissaoPorRecebiveisEfetivados.Codigo)
            {
                // Receivables report: seller mode defaults to Vendedor_da_venda and the date group
                // is hidden, but callPrintComissoesRecebiveis still builds its range from
                // txtDataIN/txtDataFN, so the range sent is whatever those hidden boxes hold.
                cbeVendedoresComissao.selectIndexFromIntValue(VendedorForComissaoEnumerator.Vendedor_da_venda.toInt());
                llyVendedoresComissao.Visibility = Visibility.Visible;
                llyVendedor.Visibility = Visibility.Visible;
                tabSelecao.Visibility = Visibility.Hidden;
                llyOrdem.Visibility = Visibility.Hidden;
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                llyData.Visibility = Visibility.Hidden;
                fillEmptyObjects();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoPorRecebiveisEfetivados.Codigo));
            }

            else if (cbTipo.getIntValue() == MenuReportItem.ComissaoResumido.Codigo)
            {
                // Uses its own ordering combo (cbOrdemComissaoResumido) instead of cbOrdem, and
                // keeps the product group in the selection tab.
                llyVendedor.Visibility = Visibility.Visible;
                fillEmptyObjects();
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                llyOrdem.Visibility = Visibility.Hidden;
                llyOrdemComissaoResumido.Visibility = Visibility.Visible;
                lgProduto.Visibility = Visibility.Visible;
                tabSelecao.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoResumido.Codigo));
            }

            else if (cbTipo.getIntValue() == MenuReportItem.VendedorAbc.Codigo)
            {
                // ABC report: hides the date group, re-hides classification and product groups,
                // and shows the A/B threshold inputs plus its own ordering combo; selections are
                // not reset here.
                llyData.Visibility = Visibility.Hidden;
                lgClasse.Visibility = Visibility.Hidden;
                lgSubclasse.Visibility = Visibility.Hidden;
                lgGrupo.Visibility = Visibility.Hidden;
                lgFamilia.Visibility = Visibility.Hidden;
                lgMarca.Visibility = Visibility.Hidden;
                lgProduto.Visibility = Visibility.Hidden;
                tabSelecao.Visibility = Visibility.Visible;
                llcClassificacaoABC.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Hidden;
                llyOrdemComissaoVendedorABC.Visibility = Visibility.Visible;
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendedorAbc.Codigo));
            }

            else if (cbTipo.getIntValue() == MenuReportItem.ComissoesPorClienteComissionado.Codigo)
            {
                // Itens do relatório de comissão por Cliente
                llyCliente.Visibility = Visibility.Visible;
                // Shows the customer filter with the full date-type list; unlike
                // ComissaoPorCliente it does not reset classification picks.
                llyOrdem.Visibility = Visibility.Hidden;
                lgProduto.Visibility = Visibility.Hidden; 
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissoesPorClienteComissionado.Codigo));
            }

            else if (cbTipo.getIntValue() == MenuReportItem.ComissaoPorVendaLiquido.Codigo)
            {
                // Net-per-sale report: seller filter only, ordering hidden, classification picks
                // reset.
                llyVendedor.Visibility= Visibility.Visible;
                llyOrdem.Visibility = Visibility.Hidden;
                lgProduto.Visibility = Visibility.Hidden;
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                fillEmptyObjects();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComissaoPorVendaLiquido.Codigo));
            }
            else if (cbTipo.getIntValue() == MenuReportItem.VendaDiariaPorVendedor.Codigo) {
                // Daily-sales-per-seller report, laid out the same way as the net-per-sale report.
                llyVendedor.Visibility = Visibility.Visible;
                llyOrdem.Visibility = Visibility.Hidden;
                lgProduto.Visibility = Visibility.Hidden;
                cbTipo_Data.fillFrom_TIPO_DATA_COMPLETO();
                fillEmptyObjects();
                fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.VendaDiariaPorVendedor.Codigo));
            }
        }
        /// <summary>
        /// Replaces the six product-classification selections with new empty entities; branch,
        /// seller and customer stay as they are, and no text box or label is touched.
        /// </summary>
        public void fillEmptyObjects()
        {
            selClasse = new Classe();
            selSubclasse = new Subclasse();
            selGrupo = new Grupo();
            selFamilia = new Familia();
            selMarca = new Marca();
            selProduto = new Produto();
        }
        void btnImprimir_Click(object sender, RoutedEventArgs e) { callPrint(); }
        /// <summary>
        /// Checks the branch permission before touching the UI, so a failure there leaves the
        /// button enabled and nothing generated. DoEvents lets the waiting message paint before the
        /// report is built on this same thread. Any exception from validation or the parameter
        /// objects lands in the status bar, and finally re-enables the button on both paths.
        /// </summary>
        private void callPrint()
        {
            try
            {
                validForm();

                btnImprimir.IsEnabled = false;
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();
                
                // ComissaoPorCliente is tested in its own if; after callPrintCliente returns, the
                // else-if chain below is still evaluated against the same value.
                if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoPorCliente.Codigo))
                    callPrintCliente();

                if (cbTipo.getIntValue().Equals(MenuReportItem.ComissoesPorClienteComissionado.Codigo))
                    callPrintClienteComissionado();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoResumoPorVendedor.Codigo))
                    callPrintResumoPorVendedor();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoPorProduto.Codigo))
                    callPrintPorProduto();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoPorVenda.Codigo))
                    callPrintPorVenda();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoPorRecebiveisEfetivados.Codigo))
                    callPrintComissoesRecebiveis();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoResumido.Codigo))
                    callPrintComissaoResumido();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.VendedorAbc.Codigo))
                    callVendedorAbc();
                else if (cbTipo.getIntValue().Equals(MenuReportItem.ComissaoPorVendaLiquido.Codigo))
                    callPrintPorVendaLiquido();
                else if (cbTipo.getIntValue().Equals((int)MenuReportItem.VendaDiariaPorVendedor))
                    callPrintVendaDiariaPorVendedor();


                // Status is reset only on success; after a failure the exception message set in
                // the catch stays visible.
                bStatus.resetContent();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                btnImprimir.IsEnabled = true;
                App.DoEvents();
            }
        }
        void validForm()
        {
            // Only the branch is validated here: the user must hold Emitir_relatorio_ate_filial
            // for selFilial. Each callPrint* method then validates its own parameter object.
            Login.get.User.checkFilial(PermissaoAcessoFilial.Emitir_relatorio_ate_filial, selFilial);
        }
        void callPrintComissoesRecebiveis()
        {
            // Sends Situacao as the description of Financeiro_Conta.SITUACAO.ABERTA, and the
            // ordering comes from cbOrdem even though this type hides llyOrdem. The result window
            // opens with Show, not ShowDialog, so several result windows can be open at once.
            var loParameters = new RelComissaoRecebivelNaoEfetivadoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue(), cbeVendedoresComissao.getIntValue());
            loParameters.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
            loParameters.OrderBy = cbOrdem.getIntValue();
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintPorVenda()
        {
            var loParameters = new RelComissaoPorVendaParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue(),cbeVendedoresComissao.getIntValue());
            loParameters.OrderBy = cbOrdem.getIntValue();
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintPorProduto()
        {
            // Classification picks travel together in a ClassificacaoCollection, and TipoItem
            // comes from cbeFiltro in the Filtrar por group.
            var loParameters = new RelComissaoPorProdutoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue(), cbeVendedoresComissao.getIntValue());
            loParameters.Classificacao = new ClassificacaoCollection() { Classe = selClasse, Subclasse = selSubclasse, Grupo = selGrupo, Familia = selFamilia, Marca = selMarca };
            loParameters.Produto = selProduto;
            loParameters.OrderBy = cbOrdem.getIntValue();
            loParameters.TipoItem = cbeFiltro.getIntValue();
            loParameters.isValid();
            // Beyond isValid this report also requires a seller: an empty Vendedor Ide on the
            // parameter stops it with an ExceptionFP, which callPrint shows in the status bar.
            if (loParameters.Vendedor.Ide.isEmpty())
                throw new ExceptionFP("Vendedor é obrigatório");
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintResumoPorVendedor()
        {
            var loParameters = new RelComissaoResumoPorVendedorParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue(), cbeVendedoresComissao.getIntValue());
            loParameters.Produto = selProduto;
            loParameters.OrderBy = cbOrdem.getIntValue();
            // Uses isValidOnlyDate instead of isValid, the only report here validated that way.
            loParameters.isValidOnlyDate();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintCliente()
        {
            // Unlike the seller reports, no commission-seller mode is passed; the customer comes
            // from selCliente.
            var loParameters = new RelComissaoClienteParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue());
            loParameters.OrderBy = cbOrdem.getIntValue();
            loParameters.Cliente = selCliente;
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintClienteComissionado()
        {
            // Passes a new empty Funcionario instead of selFuncionario and sets no ordering, so
            // the seller field has no effect on this report.
            var loParameters = new RelComissaoClienteComissionadoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), new Funcionario(), (TipoData)cbTipo_Data.getIntValue());
            loParameters.Cliente = selCliente;
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintComissaoResumido()
        {
            var loParameters = new RelComissaoResumidoParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue());
            loParameters.Produto = selProduto;
            // Ordering comes from cbOrdemComissaoResumido, the combo shown only for this type.
            loParameters.OrderBy = cbOrdemComissaoResumido.getIntValue();
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callVendedorAbc()
        {
            var loParameters = new RelVendaPorVendedorAbcParameter(selFilial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), selFuncionario, (TipoData)cbTipo_Data.getIntValue());
            // ABC thresholds are read as decimals from txtClasseA and txtClasseB, with ordering
            // from the ABC-specific combo.
            loParameters.ClasseA = txtClasseA.getDecimalValue();
            loParameters.ClasseB = txtClasseB.getDecimalValue();
            loParameters.OrderBy = cbOrdemComissaoVendedorABC.getIntValue();
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }

        void callPrintPorVendaLiquido()
        {
            // Always passes Vendedor_da_venda as the seller mode instead of reading
            // cbeVendedoresComissao.
            var loParameters = new ComissaoPorVendaLiquidaRelatorioParameter(
                selFilial,
                new DateRangeVr(txtDataIN.getDateTimeValue(), 
                    txtDataFN.getDateTimeValue()), 
                selFuncionario, 
                (TipoData)cbTipo_Data.getIntValue(),
                VendedorForComissaoEnumerator.Vendedor_da_venda.toInt());
            loParameters.OrderBy = cbOrdem.getIntValue();
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        void callPrintVendaDiariaPorVendedor()
        {
            // No seller mode is passed; only branch, range, seller and date type go into the
            // constructor.
            var loParameters = new RelComissaoVendaDiariaPorVendedorParameter(
                selFilial,
                new DateRangeVr(txtDataIN.getDateTimeValue(),
                    txtDataFN.getDateTimeValue()),
                selFuncionario,
                (TipoData)cbTipo_Data.getIntValue());
            loParameters.OrderBy = cbOrdem.getIntValue();
            loParameters.isValid();
            ComissaoRelatorioUIResult loUI = new ComissaoRelatorioUIResult(loParameters);
            loUI.Show();
        }
        #endregion


        #region Filtros - FuncionarioComponent
        /// <summary>
        /// Opens the branch search modally, prefilled with the typed text; after it closes,
        /// whatever filialSelected holds replaces selFilial and is shown again. The using block
        /// disposes the search window.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search loUI = new FilialUI_Search(start_filtro))
            {
                loUI.ShowDialog();
                this.selFilial = loUI.filialSelected;
                fillFilial();
            }
        }
        /// <summary>
        /// Down arrow in the branch box opens the search with the current text.
        /// </summary>
        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(this.txtFilial.DisplayText);
        }
        /// <summary>
        /// Clears any old status message, then a typed code loads that branch by its int value, and
        /// an empty box resets to an empty Filial, which is what validForm later checks.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            if (this.txtFilial.DisplayText.isNotEmpty())
                this.selFilial = FilialBLL.get(this.txtFilial.getIntValue());
            else
                this.selFilial = new Filial();

            fillFilial();
        }
        private void searchFilial_Click(object sender, RoutedEventArgs e) { this.callFilialSearch(this.txtFilial.DisplayText); }
        /// <summary>
        /// A zero code is shown as an empty box rather than "0".
        /// </summary>
        private void fillFilial()
        {
            this.txtFilial.EditValue = this.selFilial.Codigo.isNotZero() ? this.selFilial.Codigo.ToString() : string.Empty;
            this.lblFilial__Nome.Label = this.selFilial.Nome;
        }
        /// <summary>
        /// For CompetenciaDevedor the boxes take a date-only mask. For every other type they take a
        /// date-time mask, and values already entered are snapped: a start of 10:30 becomes
        /// 00:00:00 via getStartOfDay, and the end moves to getEndOfDay. Default (empty) dates are
        /// skipped, so blank boxes stay blank.
        /// </summary>
        void changeMaskData()
        {
            if (cbTipo_Data.getIntValue().Equals(TipoData.CompetenciaDevedor.toInt()))
            {
                txtDataIN.Mask = "dd/MM/yyyy";
                txtDataFN.Mask = "dd/MM/yyyy";
            }
            else
            {
                txtDataIN.Mask = "dd/MM/yyyy HH:mm:ss";
                txtDataFN.Mask = "dd/MM/yyyy HH:mm:ss";
                if (!txtDataIN.getDateTimeValue().isDefaultDate())
                    txtDataIN.EditValue = txtDataIN.getStartOfDay();
                if (!txtDataFN.getDateTimeValue().isDefaultDate())
                    txtDataFN.EditValue = txtDataFN.getEndOfDay();
            }
        }
        void cbTipo_Data_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            changeMaskData();
        }
        /// <summary>
        /// The print methods read selFuncionario, not the component, so this copy is how a seller
        /// change reaches the report.
        /// </summary>
        private void fieldVendedor_FuncionarioChanged()
        {
            this.selFuncionario = this.fieldVendedor.Funcionario;
        }
        #endregion

        #region Filtros Class/Subclass/Grupo/Familia
        /// <summary>
        /// A zero code shows an empty box, and the label always follows selClasse.Nome.
        /// </summary>
        private void fillClasse()
        {
            this.txtClasse.EditValue = this.selClasse.Codigo.isNotZero() ? this.selClasse.Codigo.ToString() : string.Empty;
            this.lblClasse__Nome.Label = this.selClasse.Nome;
        }
        /// <summary>
        /// Modal class search prefilled with the typed text; whatever selectedObject holds after
        /// closing becomes the class filter.
        /// </summary>
        void callSearchClasse(string start_filtro)
        {
            using (ClasseSearchUI loUI = new ClasseSearchUI(start_filtro))
            {
                loUI.ShowDialog();

                this.selClasse = loUI.selectedObject;
                fillClasse();
            }
        }
        void txtClasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(this.txtClasse.DisplayText);
        }
        /// <summary>
        /// A typed code loads the class by int value; an empty box resets to an empty Classe. The
        /// label set in each branch is then rewritten by fillClasse from the same field.
        /// </summary>
        void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtClasse.DisplayText.isNotEmpty())
            {
                selClasse = ClasseBLL.get(this.txtClasse.getIntValue());
                this.lblClasse__Nome.Label = this.selClasse.Nome;
            }
            else
            {
                selClasse = new Classe();
                this.lblClasse__Nome.Label = string.Empty;
            }
            fillClasse();
        }
        void searchClasse_Click(object sender, RoutedEventArgs e) { this.callSearchClasse(this.txtClasse.DisplayText); }
        #endregion

        #region Filtros Subclasse
        /// <summary>
        /// Same display rule as fillClasse, applied to the subclass.
        /// </summary>
        void fillSubclasse()
        {
            this.txtSubclasse.EditValue = this.selSubclasse.Codigo.isNotZero() ? this.selSubclasse.Codigo.ToString() : string.Empty;
            this.lblSubclasse__Nome.Label = this.selSubclasse.Nome;
        }
        /// <summary>
        /// Modal subclass search; its selectedObject replaces selSubclasse.
        /// </summary>
        void callSearchSubclasse(string start_filtro)
        {
            using (SubclasseSearchUI loUI = new SubclasseSearchUI(start_filtro))
            {
                loUI.ShowDialog();

                this.selSubclasse = loUI.selectedObject;
                fillSubclasse();
            }
        }
        void txtSubclasse_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(this.txtSubclasse.DisplayText);
        }
        void searchSubClasse_Click(object sender, RoutedEventArgs e) { this.callSearchSubclasse(this.txtSubclasse.DisplayText); }
        /// <summary>
        /// Loads the subclass for a typed code or resets it when the box is empty, then redraws
        /// through fillSubclasse.
        /// </summary>
        void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtSubclasse.DisplayText.isNotEmpty())
            {
                selSubclasse = SubclasseBLL.get(this.txtSubclasse.getIntValue());
                this.lblSubclasse__Nome.Label = this.selSubclasse.Nome;
            }
            else
            {
                selSubclasse = new Subclasse();
                this.lblSubclasse__Nome.Label = string.Empty;
            }

            fillSubclasse();
        }
        #endregion

        #region Filtros Grupo
        /// <summary>
        /// Shows the group code, or an empty box when the code is zero, plus the group name.
        /// </summary>
        void fillGrupo()
        {
            this.txtGrupo.EditValue = this.selGrupo.Codigo.isNotZero() ? this.selGrupo.Codigo.ToString() : string.Empty;
            this.lblGrupo__Nome.Label = this.selGrupo.Nome;
        }
        /// <summary>
        /// Modal group search; the choice replaces selGrupo and is redrawn.
        /// </summary>
        void callSearchGrupo(string start_filtro)
        {
            using (GrupoSearchUI loUI = new GrupoSearchUI(start_filtro))
            {
                loUI.ShowDialog();

                this.selGrupo = loUI.selectedObject;
                fillGrupo();
            }
        }
        void txtGrupo_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(this.txtGrupo.DisplayText);
        }
        void searchGrupo_Click(object sender, RoutedEventArgs e) { this.callSearchGrupo(this.txtGrupo.DisplayText); }
        /// <summary>
        /// Same load-or-reset rule as the other classification boxes, for the group.
        /// </summary>
        void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtGrupo.DisplayText.isNotEmpty())
            {
                selGrupo = GrupoBLL.get(this.txtGrupo.getIntValue());
                this.lblGrupo__Nome.Label = this.selGrupo.Nome;
            }
            else
            {
                selGrupo = new Grupo();
                this.lblGrupo__Nome.Label = string.Empty;
            }

            fillGrupo();
        }
        #endregion

        #region Filtros Familia
        /// <summary>
        /// Shows the family code, or an empty box for zero, plus the family name.
        /// </summary>
        void fillFamilia()
        {
            this.txtFamilia.EditValue = this.selFamilia.Codigo.isNotZero() ? this.selFamilia.Codigo.ToString() : string.Empty;
            this.lblFamilia__Nome.Label = this.selFamilia.Nome;
        }

        /// <summary>
        /// Loads the family for a typed code or resets to an empty Familia, then redraws.
        /// </summary>
        void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtFamilia.DisplayText.isNotEmpty())
            {
                selFamilia = FamiliaBLL.get(this.txtFamilia.getIntValue());
                this.lblFamilia__Nome.Label = this.selFamilia.Nome;
            }
            else
            {
                selFamilia = new Familia();
                this.lblFamilia__Nome.Label = string.Empty;
            }

            fillFamilia();
        }

        /// <summary>
        /// Modal family search; its selectedObject replaces selFamilia.
        /// </summary>
        void callSearchFamilia(string start_filtro)
        {
            using (FamiliaSearchUI loUI = new FamiliaSearchUI(start_filtro))
            {
                loUI.ShowDialog();

                this.selFamilia = loUI.selectedObject;
                fillFamilia();
            }
        }
        void txtFamilia_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(this.txtFamilia.DisplayText);
        }
        void searchFamilia_Click(object sender, RoutedEventArgs e) { this.callSearchFamilia(this.txtFamilia.DisplayText); }
        #endregion

        #region Filtros Marca
        /// <summary>
        /// The brand search exposes its result as marcaSelected rather than selectedObject.
        /// </summary>
        void callSearchMarca(string start_filtro)
        {
            using (MarcaUISearch loUI = new MarcaUISearch(start_filtro))
            {
                loUI.ShowDialog();

                this.selMarca = loUI.marcaSelected;
                fillMarca();
            }
        }
        void txtMarca_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(this.txtMarca.DisplayText);
        }
        /// <summary>
        /// Loads the brand for a typed code or resets to an empty Marca; fillMarca alone sets the
        /// label here.
        /// </summary>
        void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtMarca.DisplayText.isNotEmpty())
                selMarca = MarcaBLL.get(this.txtMarca.getIntValue());
            else
                selMarca = new Marca();

            fillMarca();
        }
        void fillMarca()
        {
            // Tests isZero with swapped branches, giving the same display as the other fill
            // methods.
            this.txtMarca.EditValue = this.selMarca.Codigo.isZero() ? string.Empty : this.selMarca.Codigo.ToString();
            this.lblMarca__Nome.Label = this.selMarca.Nome;
        }
        void searchMarca_Click(object sender, RoutedEventArgs e) { this.callSearchMarca(this.txtMarca.DisplayText); }
        #endregion

        #region Classificacao ABC
        /// <summary>
        /// On each key release in txtClasseA, both labels copy the current display text of both
        /// threshold boxes.
        /// </summary>
        void txtClasseA_PreviewKeyUp(object sender, KeyEventArgs e)
        {
           this.lblClasseA.Content = this.txtClasseA.DisplayText;
            this.lblClasseB.Content = this.txtClasseB.DisplayText;
        }
        #endregion

        #region Relatorio Favorito
        /// <summary>
        /// An empty Ide means no favourite is stored for this user and report: only the add button
        /// shows; otherwise only the remove button shows.
        /// </summary>
        private void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty() ? Visibility.Visible : Visibility.Collapsed;
            btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty() ? Visibility.Visible : Visibility.Collapsed;
        }
        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e) { salvaFavorito(); }
        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e) { removeFavorito(); }
        /// <summary>
        /// Builds a new favourite for the logged-in user and the selected report and saves it; the
        /// same object then drives the buttons, so their state follows whatever Ide it carries
        /// after save. Errors go to the status bar instead of propagating.
        /// </summary>
        private void salvaFavorito()
        {
            try
            {
                FuncionarioRelatorioFavorito favorito = new FuncionarioRelatorioFavorito();
                favorito.Funcionario__Ide = Login.get.copyUser.Ide;
                favorito.RelatorioId = cbTipo.getIntValue();
                FuncionarioRelatorioFavoritoBLL.save(favorito);
                fillFavorito(favorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Looks up the stored favourite for this user and report again, deletes it by Ide, then
        /// shows the add button by passing an empty favourite.
        /// </summary>
        private void removeFavorito()
        {
            try
            {
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbTipo.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion

        #region Filtros Cliente
        /// <summary>
        /// Unlike the other fill methods, the code is written without a zero check.
        /// </summary>
        void fillCliente()
        {
            this.txtCliente.EditValue = this.selCliente.Codigo.ToString();
            this.lblCliente__Nome.Label = this.selCliente.Nome;
        }
        /// <summary>
        /// Searches only Cli_For records of type Cliente, using the SAIDAS search-window setting;
        /// the result replaces selCliente.
        /// </summary>
        void callSearchCliente(string filtro)
        {
            using (Cliente_SearchUI loUI = new Cliente_SearchUI(filtro, Cli_For.TIPO.Cliente, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS))
            {
                loUI.ShowDialog();

                selCliente = loUI.selectedObject;

                fillCliente();
            }
        }
        /// <summary>
        /// The customer box reacts on key down, while the other lookup boxes react on key up.
        /// </summary>
        void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(this.txtCliente.DisplayText);
        }
        /// <summary>
        /// Always looks up by the box's long value, with no separate empty-box branch like the
        /// other lookups.
        /// </summary>
        void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            selCliente = Cli_ForBLL.get(this.txtCliente.getLongValue());
            fillCliente();
        }
        void searchCliente_Click(object sender, RoutedEventArgs e) { this.callSearchCliente(this.txtCliente.DisplayText); }
        #endregion

        #region Filtros Produto
        /// <summary>
        /// The product search starts from getStringValue rather than DisplayText.
        /// </summary>
        void searchProduto_Click(object sender, RoutedEventArgs e) { this.callSearchProduto(this.txtProduto.getStringValue()); }
        /// <summary>
        /// Resolves the typed text through getAllCodigoForMovimento, or resets to an empty Produto
        /// when the box is empty. Only ExceptionFP is caught and shown; other exceptions leave this
        /// handler.
        /// </summary>
        void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            this.bStatus.Content = string.Empty;
            try
            {
                if (txtProduto.DisplayText.isNotEmpty())
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtProduto.DisplayText);
                    fillItem();
                }
                else
                {
                    selProduto = new Produto();
                    fillItem();
                }
            }
            catch (ExceptionFP ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// Every key release re-resolves selProduto from the typed text before looking at the key,
        /// so the field follows the box even for ordinary typing. Down opens the search. Up opens
        /// the grade or variant picker and otherwise raises a not-found message. Return does the
        /// same but searches when nothing was found, and otherwise shows the product. Any exception
        /// is shown in the status bar.
        /// </summary>
        void txtProduto_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                selProduto = ProdutoBLL.getAllCodigoForMovimento(this.txtProduto.getStringValue());

                if (e.Key.Equals(Key.Down))
                    callSearchProduto(this.txtProduto.getStringValue());
                else if (e.Key.Equals(Key.Up))
                {
                    if (selProduto.isGrade())
                        callGradeProduto();
                    else if (selProduto.isVariante())
                        callVariacaoProduto(selProduto);
                    else throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
                else if (e.Key.Equals(Key.Return))
                {
                    if (selProduto.isGrade())
                        callGradeProduto();
                    else if (selProduto.isVariante())
                        callVariacaoProduto(selProduto);
                    else if (selProduto.Ide.isEmpty())
                        callSearchProduto(this.txtProduto.getStringValue());
                    else fillItem();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The grade picker receives the current product and fixed flags; afterwards the box shows
        /// the chosen grade's code instead of the product code.
        /// </summary>
        void callGradeProduto()
        {
            using (ProdutosUI_SearchGrade loUI = new ProdutosUI_SearchGrade(selProduto, false, 0, true))
            {
                loUI.ShowDialog();
                selProduto = loUI.selProduto;

                this.txtProduto.EditValue = selProduto.SelectedGrade.Codigo.ToString();
                fillItem();
            }
        }
        void callVariacaoProduto(Produto produto)
        {
            // The picker receives selProduto and an empty Guid; the chosen product and its code
            // replace the current ones.
            using (VariacoesUISearch loUI = new VariacoesUISearch(selProduto, default(Guid)))
            {
                loUI.ShowDialog();
                selProduto = loUI.selProduto;
                this.txtProduto.EditValue = selProduto.Codigo;
                fillItem();
            }
        }
        /// <summary>
        /// For a found product, the code is written first. Then a grade product with no grade
        /// chosen, or any variant product, raises an ExceptionFP caught right here, which leaves
        /// the name label unchanged and puts the hint in the status bar. Otherwise the name is
        /// shown and the box text selected. An empty product clears both box and label.
        /// </summary>
        void fillItem()
        {
            try
            {
                if (selProduto.Ide.isNotEmpty())
                {
                    this.txtProduto.EditValue = this.selProduto.Codigo;
                    if (this.selProduto.isGrade() && this.selProduto.SelectedGrade.Codigo.isEmpty())
                        throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
                    if (this.selProduto.isVariante())
                        throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
                    this.lblProduto__Nome.Label = this.selProduto.getNome;
                    this.txtProduto.SelectAll();
                }
                else
                {
                    this.lblProduto__Nome.Label = string.Empty;
                    this.txtProduto.Text = string.Empty;
                }
            }
            catch (ExceptionFP ex) { this.bStatus.Content = ex.getExceptionMessage(); }
        }
        /// <summary>
        /// Modal product search using the shared SuperBuscaProdutoParameter and the PADRAO window
        /// setting; the result goes through fillItem so grade and variant checks still apply.
        /// </summary>
        void callSearchProduto(string startFiltro)
        {
            using (ProdutoSearchUI loUI = new ProdutoSearchUI(startFiltro, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO))
            {
                loUI.ShowDialog();

                this.selProduto = loUI.selectedObject;

                fillItem();
            }
        }
        #endregion

        /// <summary>
        /// Calling it with no argument clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
