/*
 * A window for choosing a fiscal-menu report, showing only the inputs that report needs and
 * passing their values to the MenuFiscalBLL generators for the session branch in Login.get.Filial.
 * The constructor sets the theme and the branch, fills the combos, then calls fillTipoRelatorio to
 * lay out the inputs. For the stock report's partial mode, product entry by typing, arrow keys,
 * the search button or leaving the field all replace selProduto and end in fillProduto.
 * fillProduto may open a grade or variation dialog, steered by the shared isWindowClosing flag.
 * Validation failures raised as ExceptionFP are caught and shown in the bStatus bar.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PdvEnumerators.MenuFiscalEnumerators;
using Entity.Parameter;
using Entity.Parameter.RelatorioParameter.MenuFiscal;
using MibeVio.Estoque;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.VarianteUIs;
using System;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace Mibevio.Outros
{
    public partial class MenuFiscalUI : IDisposable
    {

        /// <summary>
        /// Built only in the Registros branch of callGerarRelatorios, just before
        /// isValidGerarRelatorioRegistros reads it, so the validation must never run before that
        /// assignment.
        /// </summary>
        DateRangeVr intervaloData;
        /// <summary>
        /// Taken once when the window is created, so the Saidas defaults show the month and year
        /// the window opened in, not the time the report type was picked.
        /// </summary>
        DateTime date = DateTime.Now;
        /// <summary>
        /// The same search options go to every product search dialog this window opens.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);
        /// <summary>
        /// The product chosen for the partial stock filter; clearSelecao and every lookup replace
        /// it, and it is passed as-is to gerarRelatorioRegistros, even when it is an empty Produto.
        /// </summary>
        Produto selProduto = new Produto();
        /// <summary>
        /// Holds the last variation dialog's result; fillProduto opens that dialog only while this
        /// is false, and resets it to false afterwards, so the next fill of a variant product opens
        /// the dialog again.
        /// </summary>
        bool isWindowClosing;
        public void Dispose()
        {
        }

        /// <summary>
        /// isGourmet picks which configuration supplies the default branch; it is written into the
        /// shared Login session, which every report call here reads.
        /// </summary>
        public MenuFiscalUI(bool isGourmet = false)
        {
            InitializeComponent();
            // Falls back to the Seven theme when no user is logged in.
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Seven.toStringDescription());
            if (isGourmet)
                Login.get.Filial = FilialBLL.get(Gourmet_ConfigBLL.getFilialPadrao(), false);
            else
                Login.get.Filial = FilialBLL.get(Venda_Rapida_PDV_ConfigBLL.getFilial_Padrao(), false);

            txtVersao.Text = VersionMibeVio.versionAndCodeName();
            // The combos must be filled before fillTipoRelatorio, which reads the selected report
            // type.
            cbTipoRelatorio.fillByEnum<RelatoriosMenuFiscalEnumerator>(true, false, false);
            cbEstoque.fillByEnum<TipoEstoqueMenuFiscalEnumerator>(true, false, false);
            cbTipoDav.fillByEnum<ControleDavMenuFiscalEnumerator>(true, false, false);
            cbMes.fillByEnum<Util.Enumerators.MesEnumerator>(false, false, false);
            fillTipoRelatorio();
        }

        private void cbTipoRelatorio_SelectedIndexChanged(object sender, RoutedEventArgs e)
            => fillTipoRelatorio();
        /// <summary>
        /// Hides every optional group first, then reveals only those for the selected type;
        /// MesasAbertas, or any other value, leaves all of them hidden. liDataFinal is not in the
        /// reset list, so each branch that shows lgData sets it explicitly.
        /// </summary>
        private void fillTipoRelatorio()
        {
            liEstoque.Visibility =
                tabSelecao.Visibility =
                lgData.Visibility =
                lgPeriodo.Visibility =
                lgCpfCnpj.Visibility =
                liTipoDav.Visibility =
                Visibility.Collapsed;

            if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.Registros.toInt()))
            {
                liEstoque.Visibility =
                    lgData.Visibility =
                    liDataFinal.Visibility =
                    Visibility.Visible;

                liDataInicial.Label = "Data Inicial";

            }
            else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.Saidas.toInt()))
            {
                lgCpfCnpj.Visibility =
                    lgPeriodo.Visibility =
                        Visibility.Visible;

                // Defaults the period to the window's opening month, e.g. a date in March selects
                // the month entry with value 3.
                cbMes.selectIndexFromIntValue(date.Month);
                txtAno.EditValue = date.Year;
                txtCpf.IsReadOnly = true;
            }
            else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.Requisicao.toInt()))
            {
                lgData.Visibility = Visibility.Visible;
                liDataFinal.Visibility = Visibility.Collapsed;

                // The start-date field is relabelled as a single date because the end date is
                // hidden for this type.
                liDataInicial.Label = "Data";
            }
            else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.ControleDav.toInt()))
            {
                lgData.Visibility =
                    liTipoDav.Visibility =
                        liDataFinal.Visibility =
                            Visibility.Visible;
                liDataInicial.Label = "Data Inicial";
            }
        }

        /// <summary>
        /// Any earlier filters are dropped when the stock type changes, so a Total report carries
        /// no hidden selections; the filter tab is shown only for Parcial.
        /// </summary>
        private void cbEstoque_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            clearSelecao();
            tabSelecao.Visibility = cbEstoque.getIntValue(false).Equals(TipoEstoqueMenuFiscalEnumerator.Parcial.toInt()) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Selectors get fresh empty entities rather than null, so the report call below sends
        /// their Ide instead of Guid.Empty.
        /// </summary>
        private void clearSelecao()
        {
            selClasse.Classe = new Classe();
            selSubclasse.Subclasse = new Subclasse();
            selGrupo.Grupo = new Grupo();
            selFamilia.Familia = new Familia();
            selMarca.Marca = new Marca();

            txtProduto.EditValue = string.Empty;
            lblProduto__Nome.Label = string.Empty;
            selProduto = new Produto();
        }

        private void cbCpfCnpj_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            txtCpf.Text = string.Empty;
            txtCpf.IsReadOnly = cbCpfCnpj.getStringValue().Equals(Cli_For.FISICA_JURIDICA.TODOS.toStringDescription());
            if (cbCpfCnpj.getStringValue().Equals(Cli_For.FISICA_JURIDICA.JURIDICA.toStringDescription()))
                txtCpf.Mask = ">AA.AAA.AAA/AAAA-00";
            else
                txtCpf.Mask = "###.###.###-##";
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
            => callGerarRelatorios();
        /// <summary>
        /// Each report type reaches one generator. Only ExceptionFP is caught, and its message
        /// replaces the "please wait" text; on success resetContent clears it.
        /// </summary>
        private void callGerarRelatorios()
        {
            try
            {
                bStatus.Content = "Aguarde, gerando relatório...";
                //relatorio
                //relatorio de registros
                if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.Registros.toInt()))
                {
                    // The range is built before validation because isValidGerarRelatorioRegistros
                    // checks it.
                    intervaloData = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                    isValidGerarRelatorioRegistros();
                    // A selector holding null is sent as Guid.Empty.
                    MenuFiscalBLL.gerarRelatorioRegistros(Login.get.Filial, intervaloData, cbEstoque.getIntValue(false),
                          selClasse.Classe == null ? Guid.Empty : selClasse.Classe.Ide,
                          selSubclasse.Subclasse == null ? Guid.Empty : selSubclasse.Subclasse.Ide,
                          selGrupo.Grupo == null ? Guid.Empty : selGrupo.Grupo.Ide,
                          selFamilia.Familia == null ? Guid.Empty : selFamilia.Familia.Ide,
                          selMarca.Marca == null ? Guid.Empty : selMarca.Marca.Ide,
                          selProduto);
                }
                //relatorio de saidas
                else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.Saidas.toInt()))
                {
                    if (cbCpfCnpj.getStringValue().isNotEmpty() && !cbCpfCnpj.getStringValue().Equals(Cli_For.FISICA_JURIDICA.TODOS.toStringDescription()) && txtCpf.getStringValue().isEmpty())
                        throw new ExceptionFP("Informe o CPF/CNPJ");

                    // The month goes as the combo's string value and the year as the text of
                    // txtAno.
                    MenuFiscalBLL.gerarRelatorioSaidas(Login.get.Filial, cbMes.getStringValue(), txtAno.getStringValue(), txtCpf.getStringValue());
                }
                //relatorio de requisição
                else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.Requisicao.toInt()))
                    MenuFiscalBLL.gerarRelatorioRequisicoes(Login.get.Filial);
                //relatorio de mesas abertas
                else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.MesasAbertas.toInt()))
                    callRelatorioMesasAbertas();
                //relatorio de controle dav
                else if (cbTipoRelatorio.getIntValue(false).Equals(RelatoriosMenuFiscalEnumerator.ControleDav.toInt()))
                    MenuFiscalBLL.gerarRelatorioControleDav(Login.get.Filial, new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()), cbTipoDav.getIntValue(false));

                bStatus.resetContent();
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void callRelatorioMesasAbertas()
        {
            // Opens a separate, non-modal result window for the current branch.
            MesasAbertasRelatorioParameter parameter = new MesasAbertasRelatorioParameter(Login.get.Filial);

            new MibeVio.Outros.MenuFiscalUIs.RelatorioUIs.MesasAbertasMenuFiscalUIResult(parameter).Show();
        }

        //busca produtos
        private void callSearchProduto(string start_filtro)
        {
            // Replaces the session user with a blank Funcionario before opening the modal search;
            // the dialog's selection then becomes selProduto and is shown through fillProduto.
            Login.get.User = new Entity.Funcionario();
            using (ProdutoSearchUI view = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, false))
            {
                view.ShowDialog();
                selProduto = view.selectedObject;
                fillProduto(selProduto);
            }
        }
        /// <summary>
        /// Down opens the search with the typed text as the start filter. Up looks the text up
        /// directly: a grade product opens the grade dialog, and a variant goes to fillProduto,
        /// which opens the variation dialog. A lookup with an empty Ide raises the not-found
        /// message.
        /// </summary>
        private void txtProduto_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchProduto(txtProduto.getStringValue());
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = ProdutoBLL.getCodigoNomeProduto(txtProduto.getStringValue());
                    if (selProduto.Ide.isNotEmpty())
                    {
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante())
                            fillProduto(selProduto);
                    }
                    else
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }

            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Unlike the other handlers, this catches every exception, so grade dialog failures of any
        /// kind end up in the status bar.
        /// </summary>
        private void callGradeProduto()
        {
            try
            {
                Login.get.User = new Entity.Funcionario();
                using (var view = new ProdutosUI_SearchGrade(selProduto, false, 0, true))
                {
                    view.ShowDialog();
                    selProduto = view.selProduto;
                    fillProduto(selProduto);
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// Cancelling clears the product text and raises a message telling the user to press Up;
        /// confirming stores the chosen variation and shows its branch code.
        /// </summary>
        private bool callVariacaoProduto()
        {
            using (VariacoesUISearch view = new VariacoesUISearch(selProduto, Guid.Empty))
            {
                isWindowClosing = view.ShowDialog().Value;
                if (isWindowClosing == false)
                {
                    txtProduto.EditValue = string.Empty;
                    throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");
                }
                else
                {
                    selProduto = view.selProduto;
                    txtProduto.EditValue = selProduto.getCodigo_PadraoFilial;
                    return isWindowClosing;
                }
            }
        }

        /// <summary>
        /// Runs whenever the field loses focus, so the typed text is looked up again and replaces
        /// any product chosen earlier.
        /// </summary>
        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            selProduto = ProdutoBLL.getAllCodigoForMovimento(txtProduto.getStringValue());
            fillProduto(selProduto);
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e)
            => callSearchProduto(txtProduto.getStringValue());

        /// <summary>
        /// Shows the passed product but checks selProduto, which is the same object in every call
        /// here. A grade product without a chosen grade code raises a message; a variant opens the
        /// variation dialog, and its errors land in this catch.
        /// </summary>
        private void fillProduto(Produto produto)
        {
            try
            {
                bStatus.resetContent();
                txtProduto.EditValue = produto.getCodigo_PadraoFilial;
                lblProduto__Nome.Label = produto.Nome;
                if (selProduto.isGrade() && string.IsNullOrEmpty(selProduto.SelectedGrade.Codigo))
                    throw new ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
                else if (selProduto.isVariante() && isWindowClosing == false)
                {
                    callVariacaoProduto();
                    isWindowClosing = false;
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// The information tab has nothing to generate, so the button is hidden there and shown
        /// again on the other two tabs.
        /// </summary>
        private void tabInformacoes_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => btnGerar.Visibility = Visibility.Collapsed;

        private void tabRelatorios_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => btnGerar.Visibility = Visibility.Visible;

        private void tabSelecao_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => btnGerar.Visibility = Visibility.Visible;

        /// <summary>
        /// A partial-stock report needs at least one filter: a classification selector that is not
        /// null, or a product text whose integer value is not zero. Only then is the date range
        /// checked.
        /// </summary>
        private void isValidGerarRelatorioRegistros()
        {
            if (cbEstoque.getIntValue(false).Equals(TipoEstoqueMenuFiscalEnumerator.Parcial.toInt()) &&
                selClasse.Classe == null &&
                selSubclasse.Subclasse == null &&
                selGrupo.Grupo == null &&
                selFamilia.Familia == null &&
                selMarca.Marca == null &&
                txtProduto.getIntValue().isZero())
                throw new ExceptionFP("Estoque parcial sem seleção de produto.");

            intervaloData.isValidRange();

        }

        /// <summary>
        /// Lets other code put a message in the status bar; called with no argument it clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
