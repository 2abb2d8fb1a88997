/*
 * Drives a window that applies one field change to a batch of products at once. The constructor
 * takes the parent product screen and the product list, then fills the field combo. Picking an
 * entry in cbCampo stores it in campos and shows only the panels for that field. Each panel has a
 * "current value" lookup and a "new value" lookup, and these write into paired fields such as
 * selGrupo and novoGrupo. saveForm reads campos, runs the campaign check in isValid, and sends the
 * matching pair or control value to the BLL update for the whole list. Errors never leave the
 * window: they are written to the bStatus bar.
 */
using DevExpress.Xpf.Core;
using Entity;
using Util.Exceptions;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using Entity.Enumerators;
using Entity.Enumerators.CommonEnumerators;
using Entity.Enumerators.ProdutoEnumerators;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System.Collections.Generic;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.Estoque.GrupoUIs;
using MibeVio.Estoque.FamiliaUIs;
using MibeVio.Estoque.ClasseUIs;
using MibeVio.Estoque.SubclasseUIs;
using MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.MarcaUIs;
using BLL;
using Entity.Models.View.FilialViewModels;
using static Entity.Extensions;
using Util.Extensions;
using Util.CustomClasses;
using Entity.Models.View;
using System.Windows.Controls;

namespace MibeVio.Estoque.ProdutoUIs
{
    public partial class ProdutoUI_EditarSequencia : ThemedWindow, IDisposable
    {
        #region Var

        public string produtoOriginal;
        public string produtoClonado;
        /// <summary>
        /// Parent screen whose grid is refreshed in win_Closed when this window closes. It may be
        /// null, and the close handler checks for that before calling updateGrid.
        /// </summary>
        private Produto_View formPai;
        /// <summary>
        /// Products every save applies to. The constructor replaces this initial empty list with
        /// the caller's list, and that list object itself is handed to the BLL calls. The name
        /// preview in the Nome panel also writes NomeAlterar straight onto these same Produto
        /// objects.
        /// </summary>
        private List<Produto> loProdutos = new List<Produto>();
        /// <summary>
        /// Field chosen in cbCampo. It is set only in callAtualizaCampos and starts as 0. saveForm
        /// and isValid both branch on it, and saveForm refuses to run while it equals Nenhum.
        /// </summary>
        private CamposForAlteracaoLoteEnumerator campos = 0;

        //Classe
        private Classe selClasse, novaClasse;

        //Subclasse
        private Subclasse selSubclasse, novaSubclasse;

        //Grupo
        private Grupo selGrupo, novoGrupo;

        //Familia
        private Familia selFamilia, novaFamilia;

        //Marca
        private Marca selMarca, novaMarca;

        //Area_Impressao
        private Area_Impressao selArea_Impressao, novaArea_Impressao;

        //Classificacao_Mercadologica
        private Classificacao_Mercadologica selClassificacao_Mercadologica, novaClassificacao_Mercadologica;

        //Classe_Imposto
        private ClasseImposto selClasse_Imposto, novaClasse_Imposto;

        //CEST
        private Cest selCEST, novaCEST;

        //UnidadeMedida
        private UnidadeMedida selUnidade, novaUnidade;

        /// <summary>
        /// The NCM pair is kept as raw text, not as an entity. The two LostFocus handlers in the
        /// NCM region copy the box text into these fields. clearForm resets both fields to
        /// string.Empty.
        /// </summary>
        private string selNCM, novaNCM;

        #endregion

        #region Tags

        /// <summary>
        /// Literal marker the user types inside the new product name. It is found with a
        /// case-insensitive IndexOf, so "[tag]" and "[Tag]" both switch the preview into
        /// per-product mode.
        /// </summary>
        private const string TAG = "[TAG]";
        /// <summary>
        /// Regex pattern for the same marker with the square brackets escaped. Unescaped brackets
        /// would form a character class matching any single one of the letters T, A or G. With
        /// IgnoreCase, "Caixa [TAG]" and a row tag of "Azul" give "Caixa Azul".
        /// </summary>
        private const string TAGREPLACE = "\\[TAG\\]";

        #endregion

        #region Funções

        /// <summary>
        /// The body is empty, so disposing releases nothing of its own. It exists to satisfy
        /// IDisposable, which lets callers wrap the window in a using block, the same way this
        /// class wraps its lookup dialogs.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Construtor

        /// <summary>
        /// Order matters here. initializeWindow performs the bridge-mode and permission checks and
        /// builds the controls. The fields are stored only after that, and preencheComboCampo must
        /// run last because it reads loProdutos to build the field options.
        /// </summary>
        public ProdutoUI_EditarSequencia(Produto_View pai, List<Produto> produtosAlterar)
        {
            // If this throws (bridge mode, inactive user or denied permission), the constructor
            // never finishes, so the caller gets the exception and never receives a window.
            initializeWindow();
            formPai = pai;
            loProdutos = produtosAlterar;
            // Has to come after loProdutos is assigned, because the BLL builds the list of
            // editable fields from the products actually passed in.
            preencheComboCampo();
        }

        /// <summary>
        /// Runs the access checks and the XAML setup, then resets the form. clearForm runs here
        /// while loProdutos is still the empty initial list, which is fine because it only reads
        /// entity fields and controls.
        /// </summary>
        private void initializeWindow()
        {
            // This check runs before InitializeComponent, so in bridge mode no controls are ever
            // created.
            if (Login.get.ModoBridge)
            {
                throw new ExceptionFP("Não possível abrir no modo bridge.");
            }

            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            // The permission check comes after InitializeComponent. The access log entry is
            // written only if valPermissao returns without throwing.
            PermissionValidatorBLL.valPermissao(Tela.AcessarTelaEdicaoEmLote, TipoPermissionEnumerator.Permitir);
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.AcessarTelaEdicaoEmLote.logAcessou(), Tela.AcessarTelaEdicaoEmLote, false);
            // Brings every panel into its collapsed state and fills every lookup with an empty
            // entity. Without this, the XAML defaults would decide which panels show on first
            // display.
            clearForm();
        }

        #endregion

        #region Preenche Combos

        /// <summary>
        /// Fills the combos that depend on data: the field list, the branch combos for stock
        /// posting, and the markup price-table combo. It is called once, from the constructor.
        /// clearForm does not refill these combos, so they keep their items for the whole life of
        /// the window.
        /// </summary>
        private void preencheComboCampo()
        {
            // Items are appended with AddRange and never cleared here, so calling this method a
            // second time would list the fields twice.
            cbCampo.Items.AddRange(BLL.ProdutoBLL.fillGridAlteracaoLote(loProdutos));
            // Starts with Nenhum selected. saveForm refuses that value, so the user has to pick a
            // real field before anything is saved.
            cbCampo.selectIndexFromStringValue(CamposForAlteracaoLoteEnumerator.Nenhum.toInt().ToString());

            // A single branch query feeds both branch combos below, so they offer the same base
            // set of branches.
            var lstf = FilialBLL.listAllFilialBase();

            this.cbeFilialEditarEfetivaEstoque.ItemsSource = FilialBaseViewModel.toItemComboBox(lstf);

            // The target-branch combo gets the same items after they pass through
            // Estoque_AtualBLL.createComboForFilialEfetivaEstoque, so its list can differ from the
            // source-branch combo above it.
            this.cbeFilialEfetivaEstoque.ItemsSource = Estoque_AtualBLL.createComboForFilialEfetivaEstoque(FilialBaseViewModel.toItemComboBox(lstf));

            // Binds the price tables using Nome as the display text and Ide as the value. saveForm
            // reads the selected Ide values from here for the markup update.
            cbTabelaMarkup.listToComboBoxEditItem(TabelaPrecoBLL.listAll(false), "Nome", "Ide");
        }

        #endregion

        #region Metodos Auxiliares

        /// <summary>
        /// Resets the whole editing area. resetCampo is false when it is called from
        /// callAtualizaCampos, so the field the user just picked is kept and only the panels and
        /// values are cleared. F5 and the New button pass the default true and also go back to
        /// Nenhum.
        /// </summary>
        private void clearForm(bool resetCampo = true)
        {
            // Skipped when resetCampo is false. Otherwise the reset would overwrite the selection
            // that triggered it.
            if (resetCampo)
                cbCampo.selectIndexFromStringValue(CamposForAlteracaoLoteEnumerator.Nenhum.toInt().ToString());

            // Every panel is collapsed first. callAtualizaCampos then makes visible only the one
            // or two panels for the chosen field, so each field change starts from a blank layout.
            llyLabel.Visibility = Visibility.Collapsed;
            llyNatPisCofins.Visibility = Visibility.Collapsed;
            llyClasse.Visibility = Visibility.Collapsed;
            llySubClasse.Visibility = Visibility.Collapsed;
            llyGrupo.Visibility = Visibility.Collapsed;
            llyFamilia.Visibility = Visibility.Collapsed;
            llyMarca.Visibility = Visibility.Collapsed;
            llyImpressao.Visibility = Visibility.Collapsed;
            llyClassificacao.Visibility = Visibility.Collapsed;
            llyClasseImposto.Visibility = Visibility.Collapsed;
            llyUnidade.Visibility = Visibility.Collapsed;
            llyCEST.Visibility = Visibility.Collapsed;
            llyNCM.Visibility = Visibility.Collapsed;
            llyNovaLabel.Visibility = Visibility.Collapsed;
            llyNovaClasse.Visibility = Visibility.Collapsed;
            llyNovaSubClasse.Visibility = Visibility.Collapsed;
            llyNovoGrupo.Visibility = Visibility.Collapsed;
            llyNovaFamilia.Visibility = Visibility.Collapsed;
            llyNovaMarca.Visibility = Visibility.Collapsed;
            llyNovaImpressao.Visibility = Visibility.Collapsed;
            llyNovaClassificacao.Visibility = Visibility.Collapsed;
            llyNovaClasseImposto.Visibility = Visibility.Collapsed;
            llyNovaUnidade.Visibility = Visibility.Collapsed;
            llyNovoCEST.Visibility = Visibility.Collapsed;
            llyNovaNCM.Visibility = Visibility.Collapsed;

            llyNovoNomeProduto.Visibility = Visibility.Collapsed;
            llyNovoPreco.Visibility = Visibility.Collapsed;
            llyNovoFracionado.Visibility = Visibility.Collapsed;
            llyNovoBalanca.Visibility = Visibility.Collapsed;
            llyNovoBloqueadoParaMovimento.Visibility = Visibility.Collapsed;
            llyNovoBloqueadoParaVenda.Visibility = Visibility.Collapsed;
            llyNovoInativo.Visibility = Visibility.Collapsed;
            llyNovoCydaroFiliais.Visibility = Visibility.Collapsed;
            llyNovoTipoItemSped.Visibility = Visibility.Collapsed;
            llyNaoGeraCashback.Visibility = Visibility.Collapsed;
            llyOrigem.Visibility = Visibility.Collapsed;
            llyNovaOrigem.Visibility = Visibility.Collapsed;
            llyImpressaoIndividual.Visibility = Visibility.Collapsed;
            llyDepartamento.Visibility = Visibility.Collapsed;
            llyExigirSenha.Visibility = Visibility.Collapsed;
            llyNovoInsumo.Visibility = Visibility.Collapsed;
            llyFilialEfetivaEstoque.Visibility = Visibility.Collapsed;
            llyNovoMarkup.Visibility = Visibility.Collapsed;
            llyControlarEstoque.Visibility = Visibility.Collapsed;
            llySincronizarMercos.Visibility = Visibility.Collapsed;

            // Clears any earlier "Atualizado." or error message, so a stale status never shows
            // against a new selection.
            bStatus.resetContent();

            // Each chained assignment gives the sel and nova fields of a pair the same new empty
            // object. That is harmless because the lookup handlers always replace these references
            // and never change the objects in place.
            selNCM = novaNCM = string.Empty;
            selCEST = novaCEST = new Cest();
            selMarca = novaMarca = new Marca();
            selGrupo = novoGrupo = new Grupo();
            selClasse = novaClasse = new Classe();
            selFamilia = novaFamilia = new Familia();
            selUnidade = novaUnidade = new UnidadeMedida();
            selSubclasse = novaSubclasse = new Subclasse();
            selArea_Impressao = novaArea_Impressao = new Area_Impressao();
            selClasse_Imposto = novaClasse_Imposto = new ClasseImposto();
            selClassificacao_Mercadologica = novaClassificacao_Mercadologica = new Classificacao_Mercadologica();

            // Both origin combos are emptied before fillOrigem and fillNovaOrigem fill them again
            // below, so each reset starts from an empty item list.
            cbOrigem.Items.Clear();
            cbNovaOrigem.Items.Clear();

            // These calls write the freshly reset entities back into the text boxes and labels. An
            // entity with Codigo 0 shows as an empty box, which is how the "nothing chosen" state
            // is displayed.
            fillClasse();
            fillSubclasse();
            fillGrupo();
            fillFamilia();
            fillMarca();
            fillAreaImpressao();
            fillClassificacaoMercadologica();
            fillClasseImposto();
            fillUnidade();
            fillCEST();
            fillOrigem();
            txtNCM.Text = string.Empty;

            // Same refresh for the new-value side, plus the combos that only exist on that side:
            // price table, branches, SPED item type and origin.
            fillNovaClasse();
            fillNovaSubclasse();
            fillNovoGrupo();
            fillNovaFamilia();
            fillNovaMarca();
            fillNovaAreaImpressao();
            fillNovaClassificacaoMercadologica();
            fillNovaClasseImposto();
            fillNovaUnidade();
            fillNovaCEST();
            fillNovaTabelaPreco();
            fillNovaCydaroFiliais();
            fillNovoTipoItemSped();
            fillNovaOrigem();

            // Resets the simple value editors to neutral values: a price of 0.00, an empty name
            // and NCM, and every checkbox unchecked.
            txtNovoPreco.EditValue = 0.00m;
            txtNovaNCM.EditValue = string.Empty;
            txtNovoNomeProduto.EditValue = string.Empty;

            // chkNovoFracionado is unchecked here and the decimals box is also reset by hand just
            // below. Setting IsChecked to false when it is already false raises no Unchecked
            // event, so chkNovoFracionado_Unchecked cannot be relied on to do the reset.
            chkNovoExportarBalanca.IsChecked = false;
            chkNovoFracionado.IsChecked = false;
            txtNovoQtdDecimais.EditValue = 0;
            txtNovoQtdDecimais.IsEnabled = false;
            chkNovoBloqueadoParaMovimento.IsChecked = false;
            chkNovoBloqueadoParaVenda.IsChecked = false;
            chkNovoInativo.IsChecked = false;
            chkImpressaoIndividual.IsChecked = false;
            chkExigirSenha.IsChecked = false;
            chkNovoInsumo.IsChecked = false;
            txtNovoMarkup.EditValue = string.Empty;
            cbTabelaMarkup.EditValue = null;
            chkControlarEstoque.IsChecked = false;
            chkSincronizaWeb.IsChecked = false;
            chkVariavel.IsChecked = false;
        }

        /// <summary>
        /// Applies the chosen field change to every product in loProdutos. Steps run in order:
        /// commit any grid edit, validate, reject Nenhum, then make exactly one BLL call picked by
        /// campos. Any exception from validation, from the BLL or from reading a control ends the
        /// method, and its message goes to bStatus instead of being thrown on.
        /// </summary>
        private void saveForm()
        {
            try
            {
                // Commits a tag cell that is still being edited in the name preview grid. Its
                // value then reaches the Produto row, and tableViewProdutos_CellValueChanged can
                // recompute NomeAlterar before the update reads it.
                tableViewProdutos.CloseEditor();

                // Must run before any update. It can block a class change and it moves focus to
                // the edit button, and either of these can stop the save by throwing.
                isValid();

                // Stops with a message when no field has been picked. With Nenhum selected none of
                // the branches below would match, and the status would still say "Atualizado."
                if (campos.Equals(CamposForAlteracaoLoteEnumerator.Nenhum))
                {
                    throw new ExceptionFP("Informe o campo que deseja alterar.");
                }

                // For the entity lookups, both halves of the pair are passed along with campos.
                // The sel value is whatever the current-value lookup holds, or an empty entity
                // when that panel stayed hidden. How the BLL uses it is decided inside
                // updateCamposEmLote.
                if (campos.Equals(CamposForAlteracaoLoteEnumerator.Classe))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selClasse, novaClasse, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Subclasse))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selSubclasse, novaSubclasse, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Grupo))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selGrupo, novoGrupo, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Familia))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selFamilia, novaFamilia, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Marca))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selMarca, novaMarca, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.AreaIpressao))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selArea_Impressao, novaArea_Impressao, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ClassificacaoMercadologica))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selClassificacao_Mercadologica, novaClassificacao_Mercadologica, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ClasseImposto))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selClasse_Imposto, novaClasse_Imposto, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.UnidadeMedida))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selUnidade, novaUnidade, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.CEST))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selCEST, novaCEST, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.NCM))
                {
                    // NCM travels as the two plain strings captured on LostFocus. Text typed into
                    // the box is used only after the box has lost focus.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, selNCM, novaNCM, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Nome))
                {
                    // Only the template text is passed here. The per-product names built from
                    // [TAG] already sit in NomeAlterar on the Produto objects in loProdutos.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, txtNovoNomeProduto.DisplayText, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Preco))
                {
                    // Price goes to ProdutoPrecoBLL instead of ProdutoBLL. It is packed into one
                    // ProdutoPreco that holds the table picked in cbxNovaTabela and the typed
                    // value. If no table is picked, the SelectedItem cast passes null through.
                    BLL.ProdutoPrecoBLL.updateCamposEmLote(campos, loProdutos, new ProdutoPreco()
                    {
                        TabelaPreco = (TabelaPreco)cbxNovaTabela.SelectedItem,
                        Preco = txtNovoPreco.getDecimalValue()
                    });
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Fracionado))
                {
                    // Both settings travel together in a template Produto: the flag, and the
                    // decimal count that the Checked and Unchecked handlers set to 3 or 0.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, new Produto()
                    {
                        Fracionado = chkNovoFracionado.IsChecked.Value,
                        Qtde_Decimal = txtNovoQtdDecimais.getIntValue()
                    }, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ExportarBalanca))
                {
                    // For the checkbox fields, the value read is IsChecked.Value. A checkbox left
                    // in the indeterminate (null) state would make .Value throw, and the catch
                    // below would show that message in bStatus.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkNovoExportarBalanca.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.BloqueadoParaMovimento))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkNovoBloqueadoParaMovimento.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.BloqueadoParaVenda))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkNovoBloqueadoParaVenda.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Inativo))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkNovoInativo.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Insumo))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkNovoInsumo.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.CydaroFiliais))
                {
                    // Sends the ids of the branches ticked in cbListFilialEstoque as a list of
                    // integers.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, cbListFilialEstoque.getSelectedFromListInt(true), loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.TipoItemSped))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, cbListTipoItemSped.getIntValue(), loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.NaoGeraCashback))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkNovoNaoGeraCashback.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Origem))
                {
                    // Origin is the only non-entity field that sends a current value as well as
                    // the new one. Both values are read as integers from the two origin combos
                    // filled by fillOrigem and fillNovaOrigem.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, cbOrigem.getIntValue(), cbNovaOrigem.getIntValue(), loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ImpressaoIndividual))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkImpressaoIndividual.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Departamento))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, txtNovoDepartamento.getIntValue(), loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ExigirSenha))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, chkExigirSenha.IsChecked.Value, loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.FilialEfetivaEstoue))
                {
                    // Stock posting is handled by Estoque_AtualBLL. It receives the products
                    // together with the integer values of the two branch combos, in the order:
                    // branch to edit, then target branch. An empty selection makes toObj fail, and
                    // the resulting error ends up in the status bar.
                    BLL.Estoque_AtualBLL.updateCamposEmLote(loProdutos,
                                                                          this.cbeFilialEditarEfetivaEstoque.toObj<ItemCombobox>().ValueInt,
                                                                          this.cbeFilialEfetivaEstoque.toObj<ItemCombobox>().ValueInt);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.PrecoMarkup))
                {
                    // Shows a splash screen before the markup update, which runs over every
                    // product and every selected price table. Nothing in this method closes the
                    // splash.
                    DXSplashScreen.Show<SplashScreen_View>();

                    BLL.ProdutoPrecoBLL.updateCamposEmLote(campos, loProdutos, txtNovoMarkup.getDecimalValue(), cbTabelaMarkup.getSelectedGuidValues(ReturnAllSelectEnumerator.OnlyIde));
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.NaturezaRecPisConfins))
                {
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, txtNatRecPisCofins.getStringValue(), loProdutos);
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ControlarEstoque))
                {
                    // Despite its name, lyExcluir holds the products that can control stock,
                    // meaning those that are neither a service nor a variant. Example: of 5
                    // products, 2 are services, so lyExcluir holds 3.
                    var lyExcluir = loProdutos.Where(i => i.isNotServico() && i.isNotVariante()).ToList();

                    // When every product is eligible, the whole list is updated without asking. An
                    // empty loProdutos also lands here, because 0 equals 0.
                    if (lyExcluir.Count.Equals(loProdutos.Count))
                    {
                        BLL.ProdutoBLL.updateCamposEmLote(campos, null, this.chkControlarEstoque.IsChecked.Value, loProdutos);
                    }
                    else if (lyExcluir.isNotEmpty() && MessageBox.Show("Existem produtos que não podem controlar estoque, deseja continuar a edição em lote?", "Edição em lote - controle de estoque", MessageBoxButton.YesNo, MessageBoxImage.Question).Equals(MessageBoxResult.Yes))
                    {
                        // With a mix of products, the user is asked first. A Yes answer updates
                        // only the eligible products. In the example above, that is the 3
                        // non-service products.
                        BLL.ProdutoBLL.updateCamposEmLote(campos, null, this.chkControlarEstoque.IsChecked.Value, lyExcluir);
                    }
                    else
                    {
                        // Reached when no product is eligible, or when the user answers No. The
                        // exception skips the success message and its text is shown in bStatus.
                        throw new ExceptionFP("Não foi possível fazer a edição em lote");
                    }
                }
                else if (campos.Equals(CamposForAlteracaoLoteEnumerator.SincronizarMercos))
                {
                    // The two checkbox values travel together in one template Produto, in the same
                    // way the Fracionado settings do.
                    BLL.ProdutoBLL.updateCamposEmLote(campos, null, new Produto()
                    {
                        SincronizaWeb = chkSincronizaWeb.IsChecked.Value,
                        Variavel = chkVariavel.IsChecked.Value,
                    }, loProdutos);
                }

                // Shown only when the branch above returned without throwing. A campos value that
                // no branch matches also falls through to this message.
                bStatus.Content = "Atualizado.";
            }
            catch (Exception ex)
            {
                // Uses getExceptionMessage. The grid cell handler uses getCompleteExceptionMessage
                // instead, so the two handlers can show different detail.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Throws ExceptionFP to block the save, and returns quietly when it passes. The only
        /// field-specific rule covers Classe, while the focus check at the end runs for every
        /// field.
        /// </summary>
        private void isValid()
        {
            if (campos.Equals(CamposForAlteracaoLoteEnumerator.Classe))
            {
                // A class change is blocked if any of three things holds: the current class is in
                // an active promotion, the new class is in one, or any product's Classe__Ide
                // appears in the list of classes with an active promotion. Empty Ide values skip
                // the first two lookups. The list in the third test is fetched again for each
                // product until one matches.
                if ((selClasse.Ide.isNotEmpty() && BLL.CampanhaPromocionalBLL.getIdeCampanhaPromocionalAtivaByClasse(selClasse.Ide).isNotEmpty()) ||
                    (novaClasse.Ide.isNotEmpty() && BLL.CampanhaPromocionalBLL.getIdeCampanhaPromocionalAtivaByClasse(novaClasse.Ide).isNotEmpty()) ||
                    loProdutos.Exists(i => BLL.CampanhaPromocionalBLL.listClasseIdeFromCampanhaAtiva().Contains(i.Classe__Ide)))
                {
                    throw new ExceptionFP("Não é possível alterar a classe. Produtos ou classes estão em campanha promocional");
                }
            }

            // Moving keyboard focus to the edit button raises LostFocus on whichever lookup box
            // had focus. That box's handler then resolves the typed code into its sel or nova
            // field before the update reads it. If focus cannot be moved, Focus returns false and
            // the save is refused.
            if (!btnEditarLote.Focus())
            {
                throw new ExceptionFP("Registro inválido");
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Same entry point as the F3 shortcut in ThemedWindow_KeyUp.
        /// </summary>
        private void btnEditarLote_Click(object sender, RoutedEventArgs e)
        {
            this.saveForm();
        }

        /// <summary>
        /// Refreshes the parent grid on every close, whether or not anything was saved, so the list
        /// it shows reflects any batch update.
        /// </summary>
        private void win_Closed(object sender, EventArgs e)
        {
            if (formPai != null)
            {
                formPai.updateGrid();
            }
        }

        /// <summary>
        /// Every change of the field combo rebuilds the panels through callAtualizaCampos.
        /// </summary>
        private void CbCampo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            callAtualizaCampos();
        }

        #region Atualiza Campos

        /// <summary>
        /// Turns the combo value into campos and shows only the panels for that field. Each field
        /// change also resets the values typed for the previous field, because clearForm runs here
        /// too.
        /// </summary>
        private void callAtualizaCampos()
        {
            // The combo's integer value is cast straight to the enum. A number with no matching
            // branch below leaves every field panel collapsed, with only the label rows shown.
            campos = (CamposForAlteracaoLoteEnumerator)cbCampo.getIntValue(false);

            // Passes false so the reset does not put cbCampo back to Nenhum, which would undo the
            // choice being handled.
            clearForm(false);

            // The "current value" column is visible only when loProdutos is empty. With products
            // present only the "new value" side shows, so the sel values stay the empty entities
            // set by clearForm.
            llyLabel.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
            llyNovaLabel.Visibility = Visibility.Visible;

            // With Nenhum chosen both label rows are hidden again, which leaves an empty panel
            // area.
            if (campos.Equals(CamposForAlteracaoLoteEnumerator.Nenhum))
            {
                llyLabel.Visibility = Visibility.Collapsed;
                llyNovaLabel.Visibility = Visibility.Collapsed;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Classe))
            {
                // For every field with a lookup pair, the same rule applies: the current-value
                // panel follows the empty-list rule above, and the new-value panel is always
                // visible. Example: choosing Grupo with 3 products shows only llyNovoGrupo.
                llyClasse.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaClasse.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Subclasse))
            {
                llySubClasse.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaSubClasse.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Grupo))
            {
                llyGrupo.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovoGrupo.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Familia))
            {
                llyFamilia.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaFamilia.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Marca))
            {
                llyMarca.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaMarca.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.AreaIpressao))
            {
                llyImpressao.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaImpressao.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ClassificacaoMercadologica))
            {
                llyClassificacao.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaClassificacao.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ClasseImposto))
            {
                llyClasseImposto.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaClasseImposto.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.UnidadeMedida))
            {
                llyUnidade.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaUnidade.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.CEST))
            {
                llyCEST.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovoCEST.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.NCM))
            {
                llyNCM.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaNCM.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Nome))
            {
                // The name field has no current-value side. Instead the product grid is bound to
                // loProdutos, so each row's tag and computed NomeAlterar can be previewed and
                // edited.
                llyNovoNomeProduto.Visibility = Visibility.Visible;
                gridProdutos.DataContext = loProdutos;
                this.gridProdutos.RefreshData();
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Origem))
            {
                // Origin follows the same paired rule as the entity lookups, and saveForm reads
                // both origin combos.
                llyOrigem.Visibility = loProdutos.Any() ? Visibility.Collapsed : Visibility.Visible;
                llyNovaOrigem.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Preco))
            {
                // From here on, each field has a single new-value panel, and its control is read
                // directly by saveForm.
                llyNovoPreco.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Fracionado))
            {
                llyNovoFracionado.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ExportarBalanca))
            {
                llyNovoBalanca.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.BloqueadoParaMovimento))
            {
                llyNovoBloqueadoParaMovimento.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.BloqueadoParaVenda))
            {
                llyNovoBloqueadoParaVenda.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Inativo))
            {
                llyNovoInativo.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.CydaroFiliais))
            {
                llyNovoCydaroFiliais.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.TipoItemSped))
            {
                llyNovoTipoItemSped.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.NaoGeraCashback))
            {
                llyNaoGeraCashback.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ImpressaoIndividual))
            {
                llyImpressaoIndividual.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Departamento))
            {
                llyDepartamento.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ExigirSenha))
            {
                llyExigirSenha.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.Insumo))
            {
                llyNovoInsumo.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.FilialEfetivaEstoue))
            {
                llyFilialEfetivaEstoque.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.PrecoMarkup))
            {
                llyNovoMarkup.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.NaturezaRecPisConfins))
            {
                llyNatPisCofins.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.ControlarEstoque))
            {
                llyControlarEstoque.Visibility = Visibility.Visible;
            }
            else if (campos.Equals(CamposForAlteracaoLoteEnumerator.SincronizarMercos))
            {
                llySincronizarMercos.Visibility = Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// A full reset, the same as F5: the field combo goes back to Nenhum and all panels
        /// collapse.
        /// </summary>
        private void btnNovo_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        #endregion

        #region Outros Eventos

        /// <summary>
        /// Rebuilds NomeAlterar for every product whenever the template name changes, then
        /// refreshes the grid. If the template contains [TAG], each product gets its own name.
        /// Otherwise every product gets the template verbatim.
        /// </summary>
        private void TxtNovoNomeProduto_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // A case-insensitive search for the literal marker. It uses IndexOf rather than Regex,
            // so the brackets need no escaping here.
            if (this.txtNovoNomeProduto.Text.IndexOf(TAG, StringComparison.CurrentCultureIgnoreCase).isGreaterThanEqualToZero())
            {
                colNomeNovoTag.Visible = true;

                foreach (Produto p in loProdutos)
                {
                    // Replaces each occurrence of the marker with that product's NomeAlterarTag.
                    // Example: template "Suco [TAG] 1L" and tag "Uva" give "Suco Uva 1L". A
                    // template with two markers gets the tag in both places.
                    p.NomeAlterar = Regex.Replace(this.txtNovoNomeProduto.Text,
                                                                              TAGREPLACE,
                                                                              p.NomeAlterarTag,
                                                                              RegexOptions.IgnoreCase);
                }
            }
            else
            {
                // With no marker in the template, the tag column is hidden, because tags would
                // have no effect on the result.
                colNomeNovoTag.Visible = false;

                foreach (Produto p in loProdutos)
                {
                    p.NomeAlterar = this.txtNovoNomeProduto.Text;
                }
            }
            // The grid needs an explicit refresh, because NomeAlterar was changed on the objects
            // directly and not through the grid.
            this.gridProdutos.RefreshData();
        }

        /// <summary>
        /// Keeps a single row's preview in step when the user edits its tag cell. Edits to other
        /// columns only clear the status.
        /// </summary>
        private void tableViewProdutos_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                // Only changes to the tag column trigger a rebuild. The column is matched by its
                // field name string, so renaming the property would silently stop this handler
                // from running.
                if (e.Column.FieldName.Equals("NomeAlterarTag"))
                {
                    var obj = e.Row as Produto;

                    // Recomputes from the current template. When the template has no marker,
                    // Regex.Replace returns it unchanged, which matches what the bulk handler
                    // above assigns in that case.
                    obj.NomeAlterar = Regex.Replace(this.txtNovoNomeProduto.Text,
                                                                      TAGREPLACE,
                                                                      obj.NomeAlterarTag,
                                                                      RegexOptions.IgnoreCase);

                    this.gridProdutos.RefreshData();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        #region Classe

        /// <summary>
        /// Opens the modal class search pre-filtered with start_filtro. After the dialog closes,
        /// whatever it exposes as selectedObject becomes the current class and is shown. The using
        /// block disposes the dialog, and any failure is reported in bStatus.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            try
            {
                using (var ui = new ClasseSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    // Assigned without a check, so the outcome of a cancelled search depends on
                    // what selectedObject holds at that point.
                    selClasse = ui.selectedObject;
                    fillClasse();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The Down arrow opens the search filtered by what is already typed. PreviewKeyDown is
        /// used so the key is seen before the text box handles it.
        /// </summary>
        private void txtClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasse(txtClasse.Text);
        }

        /// <summary>
        /// Turns a typed class code into an entity when the box loses focus. This is also the path
        /// isValid relies on when it moves focus to the edit button.
        /// </summary>
        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            // Only numeric text is looked up. Example: "12" loads class 12, while "" or "abc"
            // resets to an empty Classe, and fillClasse then clears the box.
            if (!string.IsNullOrEmpty(txtClasse.Text) && int.TryParse(txtClasse.Text, out int value))
                selClasse = BLL.ClasseBLL.get(int.Parse(txtClasse.Text));
            else
                selClasse = new Classe();

            fillClasse();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(txtClasse.Text);
        }

        /// <summary>
        /// Writes the current class back into the box and its label. A Codigo of 0, the empty
        /// entity, shows as blank, not as "0".
        /// </summary>
        private void fillClasse()
        {
            txtClasse.Text = selClasse.Codigo.Equals(0) ? string.Empty : selClasse.Codigo.ToString();
            lblClasse__Nome.Label = selClasse.Nome;
        }

        /// <summary>
        /// Opens the class creation dialog. A class is adopted only if the dialog produced one with
        /// a non-zero code, so closing it without saving keeps the previous selection.
        /// </summary>
        private void newClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClasseUI ui = new ClasseUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selClasse = ui.obj;
                        txtClasse.Text = selClasse.Codigo.ToString();
                        lblClasse__Nome.Label = selClasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Classe

        /// <summary>
        /// New-value counterpart of the class lookup. It works the same way as the current-value
        /// side but writes novaClasse, which saveForm sends as the value to apply and which isValid
        /// checks against active promotions.
        /// </summary>
        private void callSearchNovaClasse(string start_filtro)
        {
            try
            {
                using (var ui = new ClasseSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    novaClasse = ui.selectedObject;
                    fillNovaClasse();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaClasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaClasse(txtNovaClasse.Text);
        }

        /// <summary>
        /// Same numeric rule as txtClasse_LostFocus: numeric text is looked up, anything else
        /// resets novaClasse to an empty Classe.
        /// </summary>
        private void txtNovaClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovaClasse.Text) && int.TryParse(txtNovaClasse.Text, out int value))
                novaClasse = BLL.ClasseBLL.get(int.Parse(txtNovaClasse.Text));
            else
                novaClasse = new Classe();

            fillNovaClasse();
        }

        private void searchNovaClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaClasse(txtNovaClasse.Text);
        }

        private void fillNovaClasse()
        {
            txtNovaClasse.Text = novaClasse.Codigo.Equals(0) ? string.Empty : novaClasse.Codigo.ToString();
            lblNovaClasse__Nome.Label = novaClasse.Nome;
        }

        private void newNovaClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ClasseUI ui = new ClasseUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        novaClasse = ui.obj;
                        txtNovaClasse.Text = novaClasse.Codigo.ToString();
                        lblNovaClasse__Nome.Label = novaClasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Subclasse

        /// <summary>
        /// The subclass lookup follows the same search, type-in, fill and create pattern as the
        /// class lookup, applied to the selSubclasse and novaSubclasse pair.
        /// </summary>
        private void callSearchSubclasse(string start_filtro)
        {
            try
            {
                using (var ui = new SubclasseSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    selSubclasse = ui.selectedObject;
                    fillSubclasse();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchSubclasse(txtSubclasse.Text);
        }

        /// <summary>
        /// Unlike the class and brand buttons, this search button ignores the typed text and opens
        /// the search unfiltered. The Down arrow path still passes the text.
        /// </summary>
        private void searchSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(string.Empty);
        }

        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtSubclasse.Text) && int.TryParse(txtSubclasse.Text, out int value))
                selSubclasse = BLL.SubclasseBLL.get(int.Parse(txtSubclasse.Text));
            else
                selSubclasse = new Subclasse();

            fillSubclasse();
        }

        private void fillSubclasse()
        {
            txtSubclasse.Text = selSubclasse.Codigo.Equals(0) ? string.Empty : selSubclasse.Codigo.ToString();
            lblSubclasse__Nome.Label = selSubclasse.Nome;
        }

        private void newSubClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SubclasseUI ui = new SubclasseUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selSubclasse = ui.obj;
                        txtSubclasse.Text = selSubclasse.Codigo.ToString();
                        lblSubclasse__Nome.Label = selSubclasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Subclasse

        private void callSearchNovaSubclasse(string start_filtro)
        {
            try
            {
                using (var ui = new SubclasseSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    novaSubclasse = ui.selectedObject;
                    fillNovaSubclasse();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaSubclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaSubclasse(txtNovaSubclasse.Text);
        }

        private void searchNovaSubClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaSubclasse(string.Empty);
        }

        private void txtNovaSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovaSubclasse.Text) && int.TryParse(txtNovaSubclasse.Text, out int value))
                novaSubclasse = BLL.SubclasseBLL.get(int.Parse(txtNovaSubclasse.Text));
            else
                novaSubclasse = new Subclasse();

            fillNovaSubclasse();
        }

        private void fillNovaSubclasse()
        {
            txtNovaSubclasse.Text = novaSubclasse.Codigo.Equals(0) ? string.Empty : novaSubclasse.Codigo.ToString();
            lblNovaSubclasse__Nome.Label = novaSubclasse.Nome;
        }

        private void newNovaSubClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (SubclasseUI ui = new SubclasseUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        novaSubclasse = ui.obj;
                        txtNovaSubclasse.Text = novaSubclasse.Codigo.ToString();
                        lblNovaSubclasse__Nome.Label = novaSubclasse.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Grupo

        /// <summary>
        /// The group lookup uses the same pattern on selGrupo and novoGrupo. Its search button also
        /// opens unfiltered, and its create dialog is accepted only with a non-zero code.
        /// </summary>
        private void callSearchGrupo(string start_filtro)
        {
            try
            {
                using (var ui = new GrupoSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    selGrupo = ui.selectedObject;
                    fillGrupo();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchGrupo(txtGrupo.Text);
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(string.Empty);
        }

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtGrupo.Text) && int.TryParse(txtGrupo.Text, out int value))
                selGrupo = BLL.GrupoBLL.get(int.Parse(txtGrupo.Text));
            else
                selGrupo = new Grupo();

            fillGrupo();
        }

        private void fillGrupo()
        {
            txtGrupo.Text = selGrupo.Codigo.Equals(0) ? string.Empty : selGrupo.Codigo.ToString();
            lblGrupo__Nome.Label = selGrupo.Nome;
        }

        private void newGrupo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (GrupoUI ui = new GrupoUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selGrupo = ui.obj;
                        txtGrupo.Text = selGrupo.Codigo.ToString();
                        lblGrupo__Nome.Label = selGrupo.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Grupo

        private void callSearchNovoGrupo(string start_filtro)
        {
            try
            {
                using (var ui = new GrupoSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    novoGrupo = ui.selectedObject;
                    fillNovoGrupo();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovoGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovoGrupo(txtNovoGrupo.Text);
        }

        private void searchNovoGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovoGrupo(string.Empty);
        }

        private void txtNovoGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovoGrupo.Text) && int.TryParse(txtNovoGrupo.Text, out int value))
                novoGrupo = BLL.GrupoBLL.get(int.Parse(txtNovoGrupo.Text));
            else
                novoGrupo = new Grupo();

            fillNovoGrupo();
        }

        private void fillNovoGrupo()
        {
            txtNovoGrupo.Text = novoGrupo.Codigo.Equals(0) ? string.Empty : novoGrupo.Codigo.ToString();
            lblNovoGrupo__Nome.Label = novoGrupo.Nome;
        }

        private void newNovoGrupo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (GrupoUI ui = new GrupoUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        novoGrupo = ui.obj;
                        txtNovoGrupo.Text = novoGrupo.Codigo.ToString();
                        lblNovoGrupo__Nome.Label = novoGrupo.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Familia

        /// <summary>
        /// The family lookup uses the same pattern for selFamilia and novaFamilia. Only numeric
        /// text is resolved on LostFocus, and anything else resets the selection to an empty
        /// Familia.
        /// </summary>
        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtFamilia.Text) && int.TryParse(txtFamilia.Text, out int value))
                selFamilia = BLL.FamiliaBLL.get(int.Parse(txtFamilia.Text));
            else
                selFamilia = new Familia();

            fillFamilia();
        }

        private void fillFamilia()
        {
            txtFamilia.Text = selFamilia.Codigo.Equals(0) ? string.Empty : selFamilia.Codigo.ToString();
            lblFamilia__Nome.Label = selFamilia.Nome;
        }

        private void callSearchFamilia(string start_filtro)
        {
            try
            {
                using (var ui = new FamiliaSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    selFamilia = ui.selectedObject;
                    fillFamilia();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchFamilia(txtFamilia.Text);
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(string.Empty);
        }

        private void newFamilia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FamiliaUI ui = new FamiliaUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        selFamilia = ui.obj;
                        txtFamilia.Text = selFamilia.Codigo.ToString();
                        lblFamilia__Nome.Label = selFamilia.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Familia

        private void txtNovaFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovaFamilia.Text) && int.TryParse(txtNovaFamilia.Text, out int value))
                novaFamilia = BLL.FamiliaBLL.get(int.Parse(txtNovaFamilia.Text));
            else
                novaFamilia = new Familia();

            fillNovaFamilia();
        }

        private void fillNovaFamilia()
        {
            txtNovaFamilia.Text = novaFamilia.Codigo.Equals(0) ? string.Empty : novaFamilia.Codigo.ToString();
            lblNovaFamilia__Nome.Label = novaFamilia.Nome;
        }

        private void callSearchNovaFamilia(string start_filtro)
        {
            try
            {
                using (var ui = new FamiliaSearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    novaFamilia = ui.selectedObject;
                    fillNovaFamilia();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaFamilia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaFamilia(txtNovaFamilia.Text);
        }

        private void searchNovaFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaFamilia(string.Empty);
        }

        private void newNovaFamilia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (FamiliaUI ui = new FamiliaUI())
                {
                    ui.ShowDialog();
                    if (ui.obj.Codigo.isNotZero())
                    {
                        novaFamilia = ui.obj;
                        txtNovaFamilia.Text = novaFamilia.Codigo.ToString();
                        lblNovaFamilia__Nome.Label = novaFamilia.Nome;
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Marca

        /// <summary>
        /// The brand search exposes its choice as marcaSelected, not selectedObject. Both brand
        /// search paths, button and Down arrow, pass the typed text as the filter.
        /// </summary>
        private void callSearchMarca(string start_filtro)
        {
            try
            {
                using (var ui = new MarcaUISearch(start_filtro))
                {
                    ui.ShowDialog();
                    selMarca = ui.marcaSelected;
                    fillMarca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchMarca(txtMarca.Text);
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtMarca.Text) && int.TryParse(txtMarca.Text, out int value))
                selMarca = BLL.MarcaBLL.get(int.Parse(txtMarca.Text));
            else
                selMarca = new Marca();

            fillMarca();
        }

        private void fillMarca()
        {
            txtMarca.Text = selMarca.Codigo.Equals(0) ? string.Empty : selMarca.Codigo.ToString();
            lblMarca__Nome.Label = selMarca.Nome;
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchMarca(txtMarca.Text);
        }

        /// <summary>
        /// Unlike the other create buttons, this one adopts ui.marca with no non-zero check. It
        /// then writes the code straight into the box, without going through fillMarca.
        /// </summary>
        private void newMarca_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MarcaUI ui = new MarcaUI())
                {
                    ui.ShowDialog();
                    selMarca = ui.marca;
                    txtMarca.Text = selMarca.Codigo.ToString();
                    lblMarca__Nome.Label = selMarca.Nome;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Marca

        private void callSearchNovaMarca(string start_filtro)
        {
            try
            {
                using (var ui = new MarcaUISearch(start_filtro))
                {
                    ui.ShowDialog();
                    novaMarca = ui.marcaSelected;
                    fillNovaMarca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaMarca_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaMarca(txtNovaMarca.Text);
        }

        private void txtNovaMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovaMarca.Text) && int.TryParse(txtNovaMarca.Text, out int value))
                novaMarca = BLL.MarcaBLL.get(int.Parse(txtNovaMarca.Text));
            else
                novaMarca = new Marca();

            fillNovaMarca();
        }

        private void fillNovaMarca()
        {
            txtNovaMarca.Text = novaMarca.Codigo.Equals(0) ? string.Empty : novaMarca.Codigo.ToString();
            lblNovaMarca__Nome.Label = novaMarca.Nome;
        }

        private void searchNovaMarca_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaMarca(txtNovaMarca.Text);
        }

        private void newNovaMarca_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MarcaUI ui = new MarcaUI())
                {
                    ui.ShowDialog();
                    novaMarca = ui.marca;
                    txtNovaMarca.Text = novaMarca.Codigo.ToString();
                    lblNovaMarca__Nome.Label = novaMarca.Nome;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Area_Impressao

        /// <summary>
        /// The print-area lookup follows the same pattern as the others. Its create dialog exposes
        /// selObject and is opened with a constructor flag of true.
        /// </summary>
        private void txtAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchAreaImpressao(txtArea_Impressao.Text);
        }

        private void txtAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtArea_Impressao.Text) && int.TryParse(txtArea_Impressao.Text, out int value))
                selArea_Impressao = BLL.Area_ImpressaoBLL.get(int.Parse(txtArea_Impressao.Text));
            else
                selArea_Impressao = new Area_Impressao();

            fillAreaImpressao();
        }

        private void searchAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            callSearchAreaImpressao(string.Empty);
        }

        /// <summary>
        /// The value returned by the dialog is passed through fillAreaImpressao. That way a code of
        /// 0 still shows as a blank box.
        /// </summary>
        private void newAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ui = new Area_ImpressaoUI(true))
                {
                    ui.ShowDialog();
                    selArea_Impressao = ui.selObject;
                    fillAreaImpressao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchAreaImpressao(string start_filtro)
        {
            try
            {
                using (var ui = new Area_Impressao_SearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    selArea_Impressao = ui.selectedObject;
                    fillAreaImpressao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillAreaImpressao()
        {
            txtArea_Impressao.Text = selArea_Impressao.Codigo.Equals(0) ? string.Empty : selArea_Impressao.Codigo.ToString();
            lblArea_Impressao__Nome.Label = selArea_Impressao.Nome;
        }

        #endregion

        #region Area_Impressao

        private void txtNovaAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaAreaImpressao(txtNovaArea_Impressao.Text);
        }

        private void txtNovaAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovaArea_Impressao.Text) && int.TryParse(txtNovaArea_Impressao.Text, out int value))
                novaArea_Impressao = BLL.Area_ImpressaoBLL.get(int.Parse(txtNovaArea_Impressao.Text));
            else
                novaArea_Impressao = new Area_Impressao();

            fillNovaAreaImpressao();
        }

        private void searchNovaAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaAreaImpressao(string.Empty);
        }

        private void newNovaAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Area_ImpressaoUI ui = new Area_ImpressaoUI(true))
                {
                    ui.ShowDialog();
                    novaArea_Impressao = ui.selObject;
                    fillNovaAreaImpressao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callSearchNovaAreaImpressao(string start_filtro)
        {
            try
            {
                using (var ui = new Area_Impressao_SearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    novaArea_Impressao = ui.selectedObject;
                    fillNovaAreaImpressao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillNovaAreaImpressao()
        {
            txtNovaArea_Impressao.Text = novaArea_Impressao.Codigo.Equals(0) ? string.Empty : novaArea_Impressao.Codigo.ToString();
            lblNovaArea_Impressao__Nome.Label = novaArea_Impressao.Nome;
        }

        #endregion

        #region CEST

        /// <summary>
        /// The CEST lookup differs from the numeric lookups. The search opens with a second
        /// argument of true, and typed text is resolved as a string, with no numeric check.
        /// </summary>
        private void txtCEST_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCEST(txtCEST.Text);
        }

        private void callSearchCEST(string start_filtro)
        {
            try
            {
                using (var ui = new CestUISearch(start_filtro, true))
                {
                    ui.ShowDialog();
                    selCEST = ui.selectedObject;
                    fillCEST();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The typed text is always sent to CestBLL.get, even when it is empty. The result replaces
        /// selCEST directly, with no fallback to an empty Cest here.
        /// </summary>
        private void txtCEST_LostFocus(object sender, RoutedEventArgs e)
        {
            selCEST = BLL.CestBLL.get(txtCEST.getStringValue(), true);
            fillCEST();
        }

        private void searchCEST_Click(object sender, RoutedEventArgs e)
        {
            callSearchCEST(txtCEST.Text);
        }

        private void newCEST_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CestUI ui = new CestUI())
                {
                    ui.ShowDialog();
                    selCEST = ui.obj;
                    fillCEST();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Shows the current CEST. The label is first cleared when Ide is Guid.Empty, then set from
        /// Nome. The code box gets Codigo.ToString() with no blanking of an empty value.
        /// </summary>
        private void fillCEST()
        {
            if (selCEST.Ide.Equals(Guid.Empty))
                lblCEST__Nome.Label = string.Empty;

            txtCEST.Text = selCEST.Codigo.ToString();

            this.lblCEST__Nome.Label = selCEST.Nome;
        }

        #endregion

        #region CEST

        private void txtNovaCEST_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callNovaSearchCEST(txtNovaCEST.Text);
        }

        private void callNovaSearchCEST(string start_filtro)
        {
            try
            {
                using (var ui = new CestUISearch(start_filtro, true))
                {
                    ui.ShowDialog();
                    novaCEST = ui.selectedObject;
                    fillNovaCEST();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaCEST_LostFocus(object sender, RoutedEventArgs e)
        {
            novaCEST = BLL.CestBLL.get(txtNovaCEST.getStringValue(), true);
            fillNovaCEST();
        }

        private void searchNovaCEST_Click(object sender, RoutedEventArgs e)
        {
            callNovaSearchCEST(txtNovaCEST.Text);
        }

        private void newNovaCEST_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (CestUI ui = new CestUI())
                {
                    ui.ShowDialog();
                    novaCEST = ui.obj;
                    fillNovaCEST();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// New-value CEST display, filled from novaCEST's Codigo and Nome.
        /// </summary>
        private void fillNovaCEST()
        {
            txtNovaCEST.Text = novaCEST.Codigo.ToString().Equals(0) ? string.Empty : this.novaCEST.Codigo.ToString();
            lblNovaCEST__Nome.Label = this.novaCEST.Nome;
        }

        #endregion

        #region Classificação Mercadologica

        /// <summary>
        /// Market classifications are identified by a Guid Ide, not a typed code. There is no
        /// LostFocus handler for them, so they can only be picked through the search dialog or
        /// cleared with the remove button.
        /// </summary>
        private void callSearchClassificao_Mercadologica(string start_filtro)
        {
            try
            {
                using (var ui = new Classificacao_Mercadologica_SearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    selClassificacao_Mercadologica = ui.selectedObject;
                    fillClassificacaoMercadologica();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Builds a breadcrumb label from the classification's hierarchy and stops at the first
        /// empty level. Example: Classe "Bebidas", Subclasse "Sucos", Grupo empty and Familia
        /// "Lata" give "Bebidas &gt; Sucos", because Familia is checked only when Grupo is present.
        /// All four navigation properties must be non-null.
        /// </summary>
        private string montaNomeClassificacaoMercadologica(Classificacao_Mercadologica obj)
        {
            string nome = obj.Classe.Nome;

            // A missing subclass ends the name at the class alone, whatever the lower levels hold.
            if (!string.IsNullOrEmpty(obj.Subclasse.Nome))
            {
                nome += $" > {obj.Subclasse.Nome}";

                if (!string.IsNullOrEmpty(obj.Grupo.Nome))
                {
                    nome += $" > {obj.Grupo.Nome}";

                    if (!string.IsNullOrEmpty(obj.Familia.Nome))
                    {
                        nome += $" > {obj.Familia.Nome}";
                    }
                }
            }
            return nome;
        }

        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassificao_Mercadologica(string.Empty);
        }

        /// <summary>
        /// Clears the current classification back to an empty entity, which blanks both the box and
        /// the breadcrumb.
        /// </summary>
        private void removeClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            selClassificacao_Mercadologica = new Classificacao_Mercadologica();
            fillClassificacaoMercadologica();
        }

        /// <summary>
        /// Shows the Ide as text, or blank when it is empty, next to the breadcrumb built by
        /// montaNomeClassificacaoMercadologica.
        /// </summary>
        private void fillClassificacaoMercadologica()
        {
            txtClassificacao_Mecadologica.EditValue = selClassificacao_Mercadologica.Ide.emptyStringIfEmpty();
            lbltxtClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(selClassificacao_Mercadologica);
        }

        #endregion

        #region Classificação Mercadologica

        private void callSearchNovaClassificao_Mercadologica(string start_filtro)
        {
            try
            {
                using (var ui = new Classificacao_Mercadologica_SearchUI(start_filtro))
                {
                    ui.ShowDialog();
                    novaClassificacao_Mercadologica = ui.selectedObject;
                    fillNovaClassificacaoMercadologica();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchtxtNovaClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaClassificao_Mercadologica(string.Empty);
        }

        /// <summary>
        /// Creates a classification and adopts it as the new value only if it was saved.
        /// </summary>
        private void newNovaClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ui = new Classificacao_MercadologicaUI())
                {
                    ui.ShowDialog();
                    // An empty Ide means nothing was saved. The early return leaves
                    // novaClassificacao_Mercadologica as it was, and the using block still
                    // disposes the dialog.
                    if (ui.obj.Ide.Equals(Guid.Empty))
                        return;
                    novaClassificacao_Mercadologica = ui.obj;
                    fillNovaClassificacaoMercadologica();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void removeNovaClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            novaClassificacao_Mercadologica = new Classificacao_Mercadologica();
            fillNovaClassificacaoMercadologica();
        }

        private void fillNovaClassificacaoMercadologica()
        {
            txtNovaClassificacao_Mecadologica.EditValue = novaClassificacao_Mercadologica.Ide.emptyStringIfEmpty();
            lbltxtNovaClassificacao_Mecadologica_Nome.Label = montaNomeClassificacaoMercadologica(this.novaClassificacao_Mercadologica);
        }

        #endregion

        #region NCM

        /// <summary>
        /// NCM is captured only on LostFocus. A value typed and never left does not reach selNCM or
        /// novaNCM, except through the focus move done in isValid.
        /// </summary>
        private void TxtNCM_LostFocus(object sender, RoutedEventArgs e)
        {
            selNCM = txtNCM.Text;
        }

        private void TxtNovaNCM_LostFocus(object sender, RoutedEventArgs e)
        {
            novaNCM = txtNovaNCM.Text;
        }

        #endregion

        #region Unidade

        private void searchUnidade_Click(object sender, RoutedEventArgs e)
        {
            callSearchUnidade(txtUnidade.Text);
        }

        /// <summary>
        /// Units are looked up by their text code through getUnidade, so no numeric check applies.
        /// An empty box resets to an empty UnidadeMedida.
        /// </summary>
        private void txtUnidade_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lookup result is assigned as returned. fillUnidade then writes its Codigo into
            // the editor and its Nome into the label.
            if (!string.IsNullOrEmpty(txtUnidade.Text))
                selUnidade = BLL.UnidadeMedidaBLL.getUnidade(txtUnidade.Text);
            else
                selUnidade = new UnidadeMedida();

            fillUnidade();
        }

        private void callSearchUnidade(string filtro)
        {
            try
            {
                using (var ui = new MibeVio.Estoque.UnidadesUI.Unidade_SearchUI(filtro))
                {
                    ui.ShowDialog();
                    selUnidade = ui.selectedObject;
                    fillUnidade();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtUnidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchUnidade(txtUnidade.Text);
        }

        private void fillUnidade()
        {
            txtUnidade.EditValue = selUnidade.Codigo;
            lblUnidade.Label = selUnidade.Nome;
        }

        #endregion

        #region Unidade

        private void searchNovaUnidade_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaUnidade(txtNovaUnidade.Text);
        }

        /// <summary>
        /// New-value unit resolution. It strips any "*" from the displayed text, and
        /// fillNovaUnidade then overwrites the editor value with the resolved unit's code.
        /// </summary>
        private void txtNovaUnidade_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtNovaUnidade.Text))
            {
                novaUnidade = BLL.UnidadeMedidaBLL.getUnidade(txtNovaUnidade.Text);
                txtNovaUnidade.EditValue = txtNovaUnidade.DisplayText.Replace("*", "");
            }
            else
            {
                novaUnidade = new UnidadeMedida();
            }

            fillNovaUnidade();
        }

        private void callSearchNovaUnidade(string filtro)
        {
            try
            {
                using (var ui = new MibeVio.Estoque.UnidadesUI.Unidade_SearchUI(filtro))
                {
                    ui.ShowDialog();
                    novaUnidade = ui.selectedObject;
                    fillNovaUnidade();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaUnidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaUnidade(txtNovaUnidade.Text);
        }

        /// <summary>
        /// Adopts the dialog's selObj as the new unit without a check. The result of cancelling
        /// depends on what the dialog leaves in selObj.
        /// </summary>
        private void newNovaUnidade_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.Estoque.UnidadesUI.UnidadeUI ui = new MibeVio.Estoque.UnidadesUI.UnidadeUI())
                {
                    ui.ShowDialog();
                    novaUnidade = ui.selObj;
                    fillNovaUnidade();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillNovaUnidade()
        {
            txtNovaUnidade.EditValue = novaUnidade.Codigo;
            lblNovaUnidade.Label = novaUnidade.Nome;
        }

        #endregion

        #region Classe Imposto

        /// <summary>
        /// The tax-class lookup resolves typed codes with getByCodigo, and both search paths open
        /// the dialog with a second argument of false.
        /// </summary>
        private void callSearchClasseImposto(string start_filtro)
        {
            try
            {
                using (var ui = new ClasseImpostoSearchUI(start_filtro, false))
                {
                    ui.ShowDialog();
                    selClasse_Imposto = ui.selectedObject;
                    fillClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtClasse_Imposto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchClasseImposto(txtClasse_Imposto.Text);
        }

        private void searchCalsse_Imposto_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasseImposto(string.Empty);
        }

        private void txtClasse_Imposto_LostFocus(object sender, RoutedEventArgs e)
        {
            // The numeric test uses the text, but the code passed on is re-read through
            // getIntValue. The other side passes the parsed value directly.
            if (!string.IsNullOrEmpty(txtClasse_Imposto.Text) && int.TryParse(txtClasse_Imposto.Text, out int value))
                selClasse_Imposto = BLL.ClasseImpostoBLL.getByCodigo(txtClasse_Imposto.getIntValue());
            else
                selClasse_Imposto = new ClasseImposto();

            fillClasseImposto();
        }

        private void fillClasseImposto()
        {
            txtClasse_Imposto.Text = selClasse_Imposto.Codigo.Equals(0) ? string.Empty : selClasse_Imposto.Codigo.ToString();
            lblClasse_Imposto__Nome.Label = selClasse_Imposto.Nome;
        }

        #endregion

        #region Atalhos Teclado

        /// <summary>
        /// Keyboard shortcuts on key release: F3 runs the same save as the edit button, and F5 does
        /// a full reset that also clears the chosen field.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3))
                this.saveForm();
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        #endregion

        #region Classe Imposto

        private void callSearchNovaClasseImposto(string start_filtro)
        {
            try
            {
                using (var ui = new ClasseImpostoSearchUI(start_filtro, false))
                {
                    ui.ShowDialog();
                    novaClasse_Imposto = ui.selectedObject;
                    fillNovaClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtNovaClasse_Imposto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchNovaClasseImposto(txtNovaClasse_Imposto.Text);
        }

        private void searchNovaCalsse_Imposto_Click(object sender, RoutedEventArgs e)
        {
            callSearchNovaClasseImposto(string.Empty);
        }

        private void txtNovaClasse_Imposto_LostFocus(object sender, RoutedEventArgs e)
        {
            // Here the value parsed by TryParse is reused, so the text is parsed only once.
            if (!string.IsNullOrEmpty(txtNovaClasse_Imposto.Text) && int.TryParse(txtNovaClasse_Imposto.Text, out int value))
                novaClasse_Imposto = BLL.ClasseImpostoBLL.getByCodigo(value);
            else
                novaClasse_Imposto = new ClasseImposto();

            fillNovaClasseImposto();
        }

        private void fillNovaClasseImposto()
        {
            txtNovaClasse_Imposto.Text = novaClasse_Imposto.Codigo.Equals(0) ? string.Empty : novaClasse_Imposto.Codigo.ToString();
            lblNovaClasse_Imposto__Nome.Label = novaClasse_Imposto.Nome;
        }

        /// <summary>
        /// Adopts the dialog's classeImposto without a non-zero check. fillNovaClasseImposto blanks
        /// the box when the code is 0.
        /// </summary>
        private void NewNovaClasseImposto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ui = new ClasseImpostoUI())
                {
                    ui.ShowDialog();
                    novaClasse_Imposto = ui.classeImposto;
                    fillNovaClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        #region Fracionado

        /// <summary>
        /// Turning fractional on enables the decimals editor and suggests 3 decimal places.
        /// saveForm sends that number in Qtde_Decimal along with the flag.
        /// </summary>
        private void chkNovoFracionado_Checked(object sender, RoutedEventArgs e)
        {
            txtNovoQtdDecimais.IsEnabled = true;
            txtNovoQtdDecimais.EditValue = 3;
        }

        /// <summary>
        /// Turning fractional off forces 0 decimals and locks the editor, so a non-fractional
        /// update never carries a leftover decimal count.
        /// </summary>
        private void chkNovoFracionado_Unchecked(object sender, RoutedEventArgs e)
        {
            txtNovoQtdDecimais.IsEnabled = false;
            txtNovoQtdDecimais.EditValue = 0;
        }

        #endregion

        #region Nova TabelaPreco

        /// <summary>
        /// The price-table combo for the Preco field is listed with listAll(true), while the markup
        /// combo in preencheComboCampo uses listAll(false). saveForm casts the selected item to
        /// TabelaPreco.
        /// </summary>
        private void fillNovaTabelaPreco()
        {
            cbxNovaTabela.ItemsSource = TabelaPrecoBLL.listAll(true);
            cbxNovaTabela.RefreshData();
        }

        #endregion

        #region Nova listFilialEstoque

        /// <summary>
        /// The branch list for the CydaroFiliais field. saveForm reads the ticked entries as
        /// integer ids through getSelectedFromListInt(true).
        /// </summary>
        private void fillNovaCydaroFiliais()
        {
            cbListFilialEstoque.ItemsSource = FilialBLL.toComboBoxEditItem();
            cbListFilialEstoque.RefreshData();
        }

        #endregion

        #region Origem
        
        /// <summary>
        /// Metodo para preencher origem
        /// </summary>
        private void fillNovaOrigem() => cbNovaOrigem.fillFrom_ORIGEM_MERCADORIA();

        /// <summary>
        /// The current-value origin combo is filled from the same source as the new-value one.
        /// clearForm empties both before calling these fill methods.
        /// </summary>
        private void fillOrigem() => cbOrigem.fillFrom_ORIGEM_MERCADORIA();

        #endregion

        #region Novo Tipo Item Sped

        /// <summary>
        /// The SPED item type options are built from the TipoMercadoriaProduto enum. saveForm sends
        /// the chosen entry's integer value.
        /// </summary>
        private void fillNovoTipoItemSped()
        {
            cbListTipoItemSped.ItemsSource = Util.Enum<TipoMercadoriaProduto>.toItemCombobox;
            cbListTipoItemSped.RefreshData();
        }

        #endregion

        #endregion
    }
}
