/*
 * Keeps a per-employee queue of product labels waiting to be printed and shows it in a grid that
 * loads rows page by page. Labels enter the queue for a single product typed or searched in the
 * product field, or for every product matching the class, subclass, group, family, brand and
 * classification filters. The grid reads an InfiniteAsyncSource built in updateGrid, whose fetch
 * and summary handlers query by whatever selFuncionario holds at that moment, so the grid follows
 * a new employee only after updateGrid runs. Print, delete and change-quantity actions work either
 * on the grid selection, resolved by selecionaRegistros, or on every label of the employee. Button
 * and key handlers catch exceptions and show the message in the status bar, while the inner call*
 * methods let exceptions pass up to them.
 */
using DevExpress.Data.Filtering;
using DevExpress.Data.Linq;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes.FuncionarioUIs;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.MarcaUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Estoque.VarianteUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Entity;
using Util.Extensions;
using MibeVio.Estoque.FamiliaUIs;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interação lógica para GerenciarEtiquetasUI.xam
    /// </summary>
    public partial class GerenciarEtiquetasUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Per instance, so each open window keeps its own employee, and this window's FetchRows
        /// reads it.
        /// </summary>
        private Entity.Funcionario selFuncionario = new Entity.Funcionario();

        #region Initialize

        /// <summary>
        /// Opens with no employee: selFuncionario stays the empty instance and the grid has no
        /// source until updateGrid first runs.
        /// </summary>
        public GerenciarEtiquetasUI()
        {
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow must run first, because InitializeComponent creates the controls used
        /// below. qtdeProduto and tipoGeracaoEtiqueta are set before fillProdutosSelecionados
        /// because it passes both fields on; in the other order it would use the defaults 0 and
        /// comBase.
        /// </summary>
        public GerenciarEtiquetasUI(Entity.Funcionario funcionario, List<Entity.Movimento> listaMovimentos, Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta tipoGeracaoEtiqueta, int qtdeProdutosImpressao)
        {
            initializeWindow();
            selFuncionario = funcionario;
            fillFuncionario();
            this.qtdeProduto = qtdeProdutosImpressao;
            this.tipoGeracaoEtiqueta = tipoGeracaoEtiqueta;
            fillProdutosSelecionados(listaMovimentos);
        }

        /// <summary>
        /// Queues one scheduled print per stock movement, passing the employee, the
        /// DesabilitarGeracaoEtiquetaRelacionado config flag, the generation type and the quantity.
        /// The grid is rebuilt once after the loop, even when the list is empty.
        /// </summary>
        private void fillProdutosSelecionados(List<Entity.Movimento> listaProdutosImpressao)
        {
            foreach (Entity.Movimento item in listaProdutosImpressao)
                BLL.EtiquetaBLL.createAgendamentoImpressao(item, selFuncionario, this.DesabilitarGeracaoEtiquetaRelacionado, this.tipoGeracaoEtiqueta, this.qtdeProduto);

            updateGrid();
        }

        /// <summary>
        /// Order matters: controls first, then the Unloaded hook, the active-user check, the
        /// Acessar permission check and the access log. The filter combo is filled before
        /// fillCbFiltroItens so the date field starts enabled or disabled to match the first
        /// selection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0004:Remover conversão desnecessária", Justification = "<Pendente>")]
        private void initializeWindow()
        {
            this.InitializeComponent();
            // Disposes whichever source the field holds at unload; the null check covers a window
            // closed before any grid load.
            this.Unloaded += (o, e) => source?.Dispose();

            App.valCurrentUserActive(Entity.Keys.TIPO_SERIAL.COMERCIAL_MIBEVIO);

            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Etiqueta, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            // Runs only after valPermissao returns, so the access is logged after the permission
            // check.
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Entity.Tela.Etiqueta.logAcessou());

            this.cbFiltroItens.fillFrom_TIPO_DATA_REAJUSTE();
            this.fillCbFiltroItens();
        }
        #endregion Initialize

        #region Fill

        /// <summary>
        /// emptyIfZero leaves the field blank for an employee with code 0, such as the empty
        /// default instance, instead of showing 0.
        /// </summary>
        private void fillFuncionario()
        {
            txtFuncionario.EditValue = selFuncionario.Codigo.emptyIfZero();
            this.lblFuncionario__Nome.Label = selFuncionario.Nome;
        }

        /// <summary>
        /// Whatever the dialog returns replaces selFuncionario. This method does not rebuild the
        /// grid; the fetch handlers read the new employee the next time they run.
        /// </summary>
        private void callSearchFuncionario(string start_filtro)
        {
            using (FuncionarioUI_Search form = new FuncionarioUI_Search(start_filtro, true, FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO, false, false, false, false))
            {
                form.ShowDialog();
                selFuncionario = form.selectedObject;
                fillFuncionario();
            }
        }
        #endregion Fill

        #region DefinitionsGridControl

        /// <summary>
        /// Resolves the typed code to an employee and shows it. The grid is rebuilt only when the
        /// result has a non-empty Ide, so an unknown code leaves the old rows on screen. Lookup
        /// errors go to the status bar.
        /// </summary>
        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                selFuncionario = BLL.FuncionarioBLL.get(Entity.Extensions.getIntValue(txtFuncionario));
                fillFuncionario();

                if (selFuncionario.Ide.isNotEmpty())
                    updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The Down arrow opens the search dialog, with the typed text as the starting filter.
        /// </summary>
        private void txtFuncionario_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFuncionario(Entity.Extensions.getStringValue(txtFuncionario));
        }

        private void SearchFuncionario_Click(object sender, RoutedEventArgs e) => callSearchFuncionario(Entity.Extensions.getStringValue(txtFuncionario));

        /// <summary>
        /// The grid's current data source. updateGrid replaces it, and the Unloaded handler
        /// disposes it.
        /// </summary>
        private InfiniteAsyncSource source;
        /// <summary>
        /// A new source makes the grid fetch again from the first page. The handlers capture this
        /// window, so every fetch and summary query uses selFuncionario as it is when the query
        /// runs.
        /// </summary>
        private void updateGrid()
        {
            // Matches KeyProperty, so the grid can match rows by the same "Id" key when it
            // restores its state after the source changes.
            gridControl.RestoreStateKeyFieldName = "Id";

            // The old source is kept so it can be disposed only after the grid holds the new one.
            var previousSource = source;
            source = new InfiniteAsyncSource
            {
                ElementType = typeof(Entity.Etiqueta),
                KeyProperty = "Id"
            };

            // The source replaced here is disposed once the grid has the new one; the single
            // Unloaded handler disposes whichever source the field holds at unload.

            source.FetchRows += (o, e) =>
            {
                // e.Result takes the Task itself; the source awaits it, so the database call is
                // not blocked here.
                var t = FetchRows(e);
                e.Result = t;
            };

            source.GetTotalSummaries += (o, e) =>
            {
                e.Result = GetTotalSummaries(e);
            };

            // ItemsSource is assigned before the old source is disposed, so the grid never points
            // at a disposed source.
            gridControl.ItemsSource = source;
            previousSource?.Dispose();
        }

        /// <summary>
        /// Returns a one-element array: the total label quantity for the current employee, worked
        /// out on a thread-pool thread.
        /// </summary>
        public async Task<object[]> GetTotalSummaries(GetSummariesAsyncEventArgs e)
        {
            return await Task.Run(() => new object[] { BLL.EtiquetaBLL.sumQtdeEtiquetaByFuncionarioIde(selFuncionario.Ide) });
        }

        /// <summary>
        /// Holds only the page returned by the latest fetch, not the whole list.
        /// </summary>
        private List<Entity.Etiqueta> issues;
        /// <summary>
        /// Page size is e.Take when the grid gives one, else the user's Linhas setting, else 50.
        /// For example, with Skip 100, Take null and Linhas 30, rows 100 to 129 are asked for. If
        /// 30 come back, hasMoreRows is true; if 12 come back, it is false and scrolling stops.
        /// </summary>
        private async Task<FetchRowsResult> FetchRows(FetchRowsAsyncEventArgs e)
        {
            var take = e.Take ?? Entity.Login.get.User?.Linhas ?? 50;
            issues = await BLL.EtiquetaBLL.listByFuncionarioIde(selFuncionario.Ide, e.Skip, take);
            var rvalue = issues.ToArray();
            return new FetchRowsResult(rvalue, issues.Count.Equals(take), null);
        }
        #endregion DefinitionsGridControl

        #region Events
        /// <summary>
        /// selecionaRegistros throws when no row is selected, so the print window opens only for a
        /// non-empty selection; the rethrow hands the message to the button handler.
        /// </summary>
        private void callImprimirSelecionados()
        {
            try
            {
                selecionaRegistros();

                EtiquetaUI_PrintFast form = new EtiquetaUI_PrintFast(this.selEtiquetas);
                form.ShowDialog();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Loads every printable label of the employee, with prices, into selObject. An empty
        /// result throws a user message before any print window opens.
        /// </summary>
        private void callImprimirTudo()
        {
            try
            {
                this.selObject = BLL.EtiquetaBLL.listParaImpressaoByFuncionarioWithPrecos(selFuncionario);

                if (!this.selObject.Any())
                    throw new Util.Exceptions.ExceptionFP("Não há registros para imprimir");

                EtiquetaUI_PrintFast form = new EtiquetaUI_PrintFast(this.selObject);
                form.ShowDialog();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The Apagar permission is checked before the selection is read, and the delete is logged
        /// only after delList returns. The grid is then rebuilt so the deleted rows leave it.
        /// </summary>
        private void callApagarSelecionados()
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Etiqueta, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                selecionaRegistros();

                BLL.EtiquetaBLL.delList(selEtiquetas);

                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.Etiqueta.logApagou("Registros em lote"));
                bStatus.Content = "Etiquetas deletadas com sucesso";
                updateGrid();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Uses listByFuncionario, not the print query, to collect the rows to delete. With no rows
        /// it throws before anything is deleted or logged.
        /// </summary>
        private void callApagarTudo()
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Etiqueta, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                this.selObject = BLL.EtiquetaBLL.listByFuncionario(selFuncionario);

                if (!this.selObject.Any())
                    throw new Util.Exceptions.ExceptionFP("Não há registros para deletar");

                BLL.EtiquetaBLL.delList(selObject);

                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.Etiqueta.logApagou("Registros em lote"));
                bStatus.Content = "Etiquetas deletadas com sucesso";
                updateGrid();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Needs Gravar permission and a selection. Each selected label is saved on its own. The
        /// grid keeps its source and only reloads rows and the summary. Exceptions reach
        /// btnAlterarQtde_Click unchanged.
        /// </summary>
        private void callAlterarQtde()
        {
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Etiqueta, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            selecionaRegistros();

            this.selEtiquetas.ForEach(i =>
            {
                // txtQtde is read again for every label. Three selected labels with txtQtde 5 each
                // become Qtde 5 in three separate saves.
                i.Qtde = txtQtde.getIntValue();
                BLL.EtiquetaBLL.saveTransaction(i);
            });

            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Etiqueta.logGravou("Registros em lote"));
            bStatus.Content = "Quantidades alteradas com sucesso";
            // Resets the input to 1 only after all saves succeed; on an exception the typed value
            // stays.
            txtQtde.EditValue = 1;

            source.RefreshRows();
            source.UpdateSummaries();
        }

        /// <summary>
        /// Seleciona os registros na tela.
        /// </summary>
        private void selecionaRegistros()
        {
            try
            {
                // Starts a new list on each call, so labels from an earlier selection never carry
                // over.
                this.selEtiquetas = new List<Entity.Etiqueta>();
                // Each selected row handle gives the label's "Ide" value. The labels are then read
                // again from EtiquetaBLL, with prices, instead of being taken from the grid rows.
                var ids = gridControl.GetSelectedRowHandles().Select(i => gridControl.getGuidValueFromSelectedItem(i, "Ide")).ToList();

                // An empty selection throws the user message, and every caller stops at this
                // point.
                if (gridControl.GetSelectedRowHandles().Count().isGreaterThanZero())
                    this.selEtiquetas.AddRange(BLL.EtiquetaBLL.listParaImpressaoByIdeWithPrecos(ids));
                else
                    throw new Util.Exceptions.ExceptionFP("Selecione o(s) registro(s)");
            }
            catch
            {
                throw;
            }
        }
        #endregion Events

        /// <summary>
        /// Starts with the cursor in the employee field, since most actions need an employee.
        /// </summary>
        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e) => this.txtFuncionario.Focus();

        private void biFechar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.Close();

        private void cbFiltroItens_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillCbFiltroItens();

        /// <summary>
        /// The date filter is disabled when the combo value is "0" and enabled for any other value.
        /// </summary>
        private void fillCbFiltroItens() => this.txtSearch_Data.IsEnabled = this.cbFiltroItens.getStringValue().Equals("0") ? false : true;

        #region SearchClassesEtc

        #region Classe
        /// <summary>
        /// Classe, Subclasse, Grupo, Familia and Marca below share one pattern: the Down arrow or
        /// the search button opens a search dialog, leaving the field resolves the typed code
        /// through the BLL get, and fill shows the code (blank for 0) with its name. The chosen
        /// objects feed btnAdicionarItens_Click.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            using (ClasseSearchUI form = new ClasseSearchUI(start_filtro, false))
            {
                form.ShowDialog();
                selClasse = form.selectedObject;
                fillClasse();
            }
        }

        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.getStringValue());
        }

        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            selClasse = BLL.ClasseBLL.get(txtClasse.getIntValue());
            fillClasse();
        }

        private void fillClasse()
        {
            txtClasse.EditValue = this.selClasse.Codigo.emptyIfZero();
            this.lblClasse__Nome.Label = this.selClasse.Nome;
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e) => callSearchClasse(txtClasse.getStringValue());
        #endregion Classe

        #region Subclasse
        private void callSearchSubclasse(string start_filtro)
        {
            using (SubclasseSearchUI form = new SubclasseSearchUI(start_filtro))
            {
                form.ShowDialog();
                selSubclasse = form.selectedObject;
                fillSubclasse();
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.getStringValue());
        }

        /// <summary>
        /// Unlike the class and brand buttons, this button opens the search with an empty filter
        /// instead of the typed text.
        /// </summary>
        private void searchSubClasse_Click(object sender, RoutedEventArgs e) => callSearchSubclasse(string.Empty);

        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            selSubclasse = BLL.SubclasseBLL.get(txtSubclasse.getIntValue());
            fillSubclasse();
        }

        private void fillSubclasse()
        {
            txtSubclasse.EditValue = this.selSubclasse.Codigo.emptyIfZero();
            this.lblSubclasse__Nome.Label = this.selSubclasse.Nome;
        }
        #endregion Subclasse

        #region Grupo
        private void callSearchGrupo(string start_filtro)
        {
            using (GrupoSearchUI form = new GrupoSearchUI(start_filtro))
            {
                form.ShowDialog();
                selGrupo = form.selectedObject;
                fillGrupo();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.getStringValue());
        }

        /// <summary>
        /// Opens the search with an empty filter instead of the typed text.
        /// </summary>
        private void searchGrupo_Click(object sender, RoutedEventArgs e) => callSearchGrupo(string.Empty);

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            selGrupo = BLL.GrupoBLL.get(txtGrupo.getIntValue());
            fillGrupo();
        }

        private void fillGrupo()
        {
            txtGrupo.EditValue = this.selGrupo.Codigo.emptyIfZero();
            this.lblGrupo__Nome.Label = this.selGrupo.Nome;
        }
        #endregion Grupo

        #region Familia
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            selFamilia = BLL.FamiliaBLL.get(txtFamilia.getIntValue());
            fillFamilia();
        }

        private void fillFamilia()
        {
            txtFamilia.EditValue = this.selFamilia.Codigo.emptyIfZero();
            this.lblFamilia__Nome.Label = this.selFamilia.Nome;
        }

        private void callSearchFamilia(string start_filtro)
        {
            using (FamiliaSearchUI form = new FamiliaSearchUI(start_filtro))
            {
                form.ShowDialog();
                this.selFamilia = form.selectedObject;
                this.fillFamilia();
            }
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.getStringValue());
        }

        /// <summary>
        /// Opens the search with an empty filter instead of the typed text.
        /// </summary>
        private void searchFamilia_Click(object sender, RoutedEventArgs e) => callSearchFamilia(string.Empty);
        #endregion Familia

        #region Marca
        private void callSearchMarca(string start_filtro)
        {
            using (MarcaUISearch form = new MarcaUISearch(start_filtro))
            {
                form.ShowDialog();
                // This dialog hands back its choice through marcaSelected, not selectedObject.
                selMarca = form.marcaSelected;
                fillMarca();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.getStringValue());
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            selMarca = BLL.MarcaBLL.get(txtMarca.getIntValue());
            fillMarca();
        }

        private void fillMarca()
        {
            txtMarca.EditValue = this.selMarca.Codigo.emptyIfZero();
            this.lblMarca__Nome.Label = this.selMarca.Nome;
        }
        private void searchMarca_Click(object sender, RoutedEventArgs e) => callSearchMarca(txtMarca.getStringValue());
        #endregion Marca

        #region Classificacao_Mercadologica
        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e) => callSearchClassificao_Mercadologica(string.Empty);

        /// <summary>
        /// This filter has no code field and no lookup on focus loss; only the search dialog sets
        /// it, and only the name label is filled.
        /// </summary>
        private void callSearchClassificao_Mercadologica(string start_filtro)
        {
            using (Classificacao_Mercadologica_SearchUI form = new Classificacao_Mercadologica_SearchUI(start_filtro, false))
            {
                form.ShowDialog();
                this.selClassificacao_Mercadologica = form.selectedObject;
                this.fillClassificacao_Mercadologica();
            }
        }

        private void fillClassificacao_Mercadologica() => this.lbltxtClassificacao_Mecadologica_Nome.Label = this.selClassificacao_Mercadologica.getNome;
        #endregion Classificacao_Mercadologica
        #endregion SearchClassesEtc

        /// <summary>
        /// Adds labels for every product matching all the filters, across all price tables, using
        /// the date filter and date type. A quantity of 0 or blank becomes 1, and 3 stays 3. The
        /// labels are created with the logged-in user and Guid.Empty, not with selFuncionario.
        /// </summary>
        private void btnAdicionarItens_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                int qtde = this.txtQtdeSelecao.getIntValue().isZero() ? 1 : txtQtdeSelecao.getIntValue();
                var tipoData = (Entity.Produto.TIPO_DATA_REAJUSTE)this.cbFiltroItens.getIntValue(false);
                // The date type is the combo's value cast to TIPO_DATA_REAJUSTE.
                var objects = BLL.ProdutoBLL.listProdutoByClassificacao(selClasse, selSubclasse, selGrupo, selFamilia, selMarca, selClassificacao_Mercadologica, BLL.TabelaPrecoBLL.listAll(true), this.txtSearch_Data.toDateTime(), tipoData);

                BLL.EtiquetaBLL.criarEtiquetasClassificao(objects, qtde, Entity.Login.get.User, Guid.Empty);

                // The message depends on the product count: 0 gives "Nenhum item adicionado", 1
                // the singular text and 2 or more the plural.
                if (objects.Count.isZero())
                    bStatus.Content = "Nenhum item adicionado";
                else if (objects.Count.Equals(1))
                    bStatus.Content = $"Foi adicionado {objects.Count} item";
                else
                    bStatus.Content = $"Foram adicionados {objects.Count} itens";

                updateGrid();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The Delete key runs the same path as the delete button, with errors shown in the status
        /// bar.
        /// </summary>
        private void gridControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    bStatus.Content = string.Empty;
                    callApagarSelecionados();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Filtros
        /// <summary>
        /// Passed unchanged to every product search dialog opened from this window.
        /// </summary>
        private Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter
                          = new Entity.Parameter.SuperBuscaProdutoParameter(null, false, false, false);

        /// <summary>
        /// selObject holds the "all labels" lists and selEtiquetas the current grid selection; each
        /// is replaced on every action that uses it.
        /// </summary>
        private List<Entity.Etiqueta> selObject = new List<Entity.Etiqueta>();
        private List<Entity.Etiqueta> selEtiquetas = new List<Entity.Etiqueta>();
        private Entity.Produto selProduto = new Entity.Produto();
        private Entity.Classe selClasse = new Entity.Classe();
        private Entity.Subclasse selSubclasse = new Entity.Subclasse();
        private Entity.Grupo selGrupo = new Entity.Grupo();
        private Entity.Familia selFamilia = new Entity.Familia();
        private Entity.Marca selMarca = new Entity.Marca();
        private Entity.Classificacao_Mercadologica selClassificacao_Mercadologica
            = new Entity.Classificacao_Mercadologica();

        /// <summary>
        /// While true, the next focus loss of the product code field skips the product lookup once
        /// and sets it back to false.
        /// </summary>
        private bool _handler = false;
        #endregion Filtros

        /// <summary>
        /// A grade product must already have a grade chosen, otherwise the user is told to press
        /// Up. A variant product opens the variation dialog, which calls fillItem again with its
        /// choice.
        /// </summary>
        private void fillItem()
        {
            if (selProduto.isGrade())
            {
                if (this.selProduto.SelectedGrade.Codigo.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Produto de grade. Pressione seta para cima para escolher a grade.");
            }
            else if (selProduto.isVariante())
                callVariacaoProduto(selProduto);

            // A zero quantity becomes 1 and any other value is kept, so 0 gives 1 and 4 stays 4.
            txtQtdeProduto.EditValue = this.txtQtdeProduto.getDecimalValue().isZero() ? 1 : this.txtQtdeProduto.EditValue;

            txtCodProduto.EditValue = selProduto.getCodigo_PadraoFilial;
            lblProduto_Nome.Label = selProduto.getNome;
            bStatus.Content = string.Empty;
        }

        /// <summary>
        /// Read once from the entry config when the window is created, before either constructor
        /// body runs.
        /// </summary>
        private bool DesabilitarGeracaoEtiquetaRelacionado = BLL.Configs.Entrada_ConfigBLL.get().DesabilitarGeracaoEtiquetaRelacionado;
        #region Events

        private void txtSearchProduto_Click(object sender, RoutedEventArgs e) => callSearchProduto();

        /// <summary>
        /// Down opens the full product search. Up looks the typed code up and, for a grade or
        /// variant product, opens the dialog to choose one; a code that is not found gives a status
        /// message.
        /// </summary>
        private void txtCodProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                if (e.Key.Equals(Key.Down))
                    callSearchProduto();
                else if (e.Key.Equals(Key.Up))
                {
                    selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(Entity.Extensions.getStringValue(txtCodProduto));
                    if (selProduto.Ide.isNotEmpty())
                    {
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante())
                            callVariacaoProduto(selProduto);
                    }
                    else
                        throw new Util.Exceptions.ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Only the movement constructor sets these; otherwise they keep 0 and comBase.
        /// </summary>
        private int qtdeProduto = 0;
        private Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta tipoGeracaoEtiqueta = Entity.Enumerators.EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta.comBase;
        private void txtCodProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this._handler)
                {
                    this._handler = false;
                    return;
                }

                // Reloads the product from whatever code is in the field, so a code edited by hand
                // replaces the earlier choice.
                this.selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(Entity.Extensions.getStringValue(this.txtCodProduto));

                fillItem();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        #endregion Events

        /// <summary>
        /// The typed code is the starting filter. The dialog's result replaces selProduto, and its
        /// standard branch code is written back into the field.
        /// </summary>
        private void callSearchProduto()
        {
            try
            {
                using (ProdutoSearchUI form = new ProdutoSearchUI(Entity.Extensions.getStringValue(this.txtCodProduto), superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.SAIDA))
                {
                    form.ShowDialog();
                    this.selProduto = form.selectedObject;
                    this.txtCodProduto.EditValue = this.selProduto.getCodigo_PadraoFilial;
                    this.fillItem();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The dialog is owned by this window. Afterwards the code field shows the chosen grade's
        /// code, not the parent product's code.
        /// </summary>
        private void callGradeProduto()
        {
            try
            {
                using (ProdutosUI_SearchGrade form = new ProdutosUI_SearchGrade(selProduto, false, 0, true))
                {
                    form.Owner = this;
                    form.ShowDialog();
                    this.selProduto = form.selProduto;
                    this.txtCodProduto.EditValue = this.selProduto.SelectedGrade.Codigo;
                    fillItem();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens on selProduto and replaces it with the dialog's result. There is no catch here;
        /// callers catch, either directly or through fillItem.
        /// </summary>
        private void callVariacaoProduto(Entity.Produto produto)
        {
            using (VariacoesUISearch form = new VariacoesUISearch(selProduto))
            {
                form.ShowDialog();
                this.selProduto = form.selProduto;
                this.txtCodProduto.EditValue = this.selProduto.Codigo;
                fillItem();
            }
        }

        /// <summary>
        /// Enter both looks up and adds. A leading "*" is removed and focus moves to the quantity
        /// field, so "*789" looks up "789". Lookup and add then run straight away.
        /// </summary>
        private void txtCodProduto_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return))
                {
                    if (txtCodProduto.DisplayText.isNotEmpty())
                    {
                        string barra = txtCodProduto.DisplayText.Clone().ToString();

                        if (barra.Substring(0, 1).Equals("*"))
                        {
                            barra = barra.Substring(1);
                            this.txtQtdeProduto.Focus();
                        }

                        this.selProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(barra);
                        fillItem();

                        this.addItem();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The button handlers below share one shape: clear the status, run the action, and show
        /// any exception message in the status bar.
        /// </summary>
        private void btnApagar_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                callApagarSelecionados();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnImprimirSelecionados_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                callImprimirSelecionados();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnImprimirTudo_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                callImprimirTudo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnAlterarQtde_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                callAlterarQtde();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnApagarTudo_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;

            try
            {
                callApagarTudo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter in the quantity field adds the current product with that quantity.
        /// </summary>
        private void txtQtdeProduto_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                this.addItem();
        }

        /// <summary>
        /// Moving focus to the add button raises LostFocus on the field that had it; from the code
        /// field, this reloads the product before the checks run. If focus cannot move, the add is
        /// refused. The product must be active and an employee chosen before one product is queued
        /// with txtQtdeProduto's quantity.
        /// </summary>
        private void addItem()
        {
            try
            {
                if (!this.btnAdicinonar_Produto.Focus())
                    throw new Util.Exceptions.ExceptionFP("Registro inválido");

                if (selProduto.Inativo)
                    throw new Util.Exceptions.ExceptionFP("Não é possível incluir um produto inativo.");

                if (selFuncionario.Ide.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Selecione um funcionário.");

                BLL.EtiquetaBLL.agendarImpressoes(new List<Entity.Produto> { this.selProduto }, this.txtQtdeProduto.getIntValue(), selFuncionario);

                updateGrid();
                clearBusca();
                // Set after clearBusca, which empties the status bar.
                bStatus.Content = "Adicionado";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnAdicinonar_Produto_Click(object sender, RoutedEventArgs e) => this.addItem();

        /// <summary>
        /// Resets the product to an empty instance and runs fillItem on it to clear the code and
        /// name. Focus goes back to the code field, and both quantity fields are set back to 1.
        /// </summary>
        private void clearBusca()
        {
            this.bStatus.Content = string.Empty;

            this.lblProduto_Nome.Label = string.Empty;
            this.selProduto = new Entity.Produto();

            this.fillItem();

            this.txtCodProduto.Focus();
            this.txtQtdeProduto.EditValue = 1;
            this.txtQtde.EditValue = 1;
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://ajuda.example/publico/post/gerenciamento-de-etiquetas/004093c5-fc87-435a-99c6-8bda90f7bfd2");
    }
}
