/*
 * Lets the user edit a product search filter on a private deep copy and writes the result back
 * into the caller's object only when the form is confirmed. The constructor keeps the caller's
 * instance, clones it, fills the combo boxes and then calls fillForm to push the copy into the
 * controls. Lookup fields (tax class, unit, CEST, mercadological classification, print area)
 * change the copy through a typed code on lost focus or through a search dialog, and each then
 * refreshes its own text and label. confirmForm copies control values and those lookup objects
 * onto the caller's instance and sets DialogResult; closing any other way leaves the caller's
 * instance untouched.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes.Components;
using MibeVio.Estoque.Classificacao_MercadologicaUIs;
using MibeVio.Estoque.UnidadesUI;
using Entity;
using Entity.Parameter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using static Entity.ProdutoPromocao;
using MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Interaction logic for ProdutoSearchUISuperBusca.xaml
    /// </summary>
    public partial class ProdutoSearchUISuperBusca : ThemedWindow, IDisposable
    {
        /// <summary>
        /// The caller's own instance. Only confirmForm assigns to it, and the caller sees the new
        /// values through this shared reference.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameterConfirmado;
        /// <summary>
        /// Working copy that fillForm, the lookup handlers and clearForm read and change; it is
        /// dropped when the window closes.
        /// </summary>
        SuperBuscaProdutoParameter superBuscaProdutoParameter;
        public ProdutoSearchUISuperBusca(SuperBuscaProdutoParameter superBuscaProdutoParameter)
        {
            // Applies the user's theme to the window before InitializeComponent builds the
            // controls.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            // Keeping the reference and editing a clone is what makes cancelling work: lookups
            // change only the clone, so Escape leaves the caller's filter as it was.
            superBuscaProdutoParameterConfirmado = superBuscaProdutoParameter;
            this.superBuscaProdutoParameter = superBuscaProdutoParameter.deepCloneByExpressionTree();

            // The items must be loaded before fillForm runs, because fillForm selects entries by
            // value among the items that are already present.
            cbClasse.Items.AddRange(ClasseBLL.listClasseComboBox());
            cbSubclasse.Items.AddRange(SubclasseBLL.listSubclasseComboBox());
            cbGrupo.Items.AddRange(GrupoBLL.listGrupoComboBox());
            cbFamilia.Items.AddRange(FamiliaBLL.listFamiliaComboBox());
            cbMarca.Items.AddRange(MarcaBLL.listMarcaComboBox());
            cbTipoPromocao.Items.Add(new ItemCombobox(TIPO.NONE.toInt(), "Todos"));
            cbTipoPromocao.fillByEnum<TIPO>(true);

            // Unlike the other combos, the branch list is bound through ItemsSource rather than by
            // adding items.
            cbListFilialCydaro.ItemsSource = FilialBLL.toComboBoxEditItem();

            // Called last, so every list and editor it writes into already exists.
            fillForm();

        }
        /// <summary>
        /// Keyboard shortcuts: Escape closes without confirming, F2 does what the Confirmar button
        /// does, and F5 does what the Limpar button does.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                Close();
            }
            else if (e.Key.Equals(Key.F2))
            {
                confirmForm();
            }
            else if (e.Key.Equals(Key.F5))
            {
                clearForm();
            }
        }
        /// <summary>
        /// Pushes every field of the working copy into the controls. It runs when the window opens
        /// and again after a reset. Nullable lookups (tax class, unit, classification) show blank
        /// when null through ?. access. Cest and AreaImpressao are read without a null check, so
        /// the copy must hold objects for them.
        /// </summary>
        private void fillForm()
        {
            cbTipo.selectIndexFromStringValue(superBuscaProdutoParameter.TipoProduto.toStringDescription());
            chkInsumo.IsChecked = superBuscaProdutoParameter.Insumo;
            chkInativo.IsChecked = superBuscaProdutoParameter.Inativo;
            chkBloqueado.IsChecked = superBuscaProdutoParameter.Bloqueado;
            chkFracionado.IsChecked = superBuscaProdutoParameter.ProdutoFracionado;
            chkExportarBalanca.IsChecked = superBuscaProdutoParameter.ExportarBalanca;
            chkProdutoFabricado.IsChecked = superBuscaProdutoParameter.ProdutoFabricado;
            chkDesagregado.IsChecked = superBuscaProdutoParameter.Desagregado;
            chkAdicional.IsChecked = superBuscaProdutoParameter.Adicional;
            chkKit.IsChecked = superBuscaProdutoParameter.Kit;
            chkCouvert.IsChecked = superBuscaProdutoParameter.Couvert;
            chkImpressaoIndividual.IsChecked = superBuscaProdutoParameter.ImpressaoIndividual;
            chkControlaEstoque.IsChecked = superBuscaProdutoParameter.ControlaEstoque;
            chkPreCadastro.IsChecked = superBuscaProdutoParameter.PreCadastro;
            // A zero id is shown as an empty box instead of "0"; for example, IdMercos 0 leaves
            // txtFiltroIdMercos blank.
            txtFiltroIdMercos.EditValue = superBuscaProdutoParameter.IdMercos.emptyIfZero();
            fillClasseImposto();
            fillUnidade();
            fillClassificacaoMercadoligca();
            fillFieldsForClasse();
            fillFieldsForSubclasse();
            fillFieldsForGrupo();
            fillFieldsForFamilia();
            fillFieldsForMarca();
            fillCest();
            cbTipoPromocao.selectIndexFromIntValue(superBuscaProdutoParameter.TipoPromocao.toInt());
            cbStatusImendes.selectIndexFromStringValue(superBuscaProdutoParameter.StatusSinconizacaoImendes.toStringDescription());
            txtFiltroIdImendes.EditValue = superBuscaProdutoParameter.IdImendes.emptyIfZero();
            // The return-reason enum is turned into its integer and then into a string, because
            // the combo is matched on that text form.
            cbDevolucaoImendes.EditValue = superBuscaProdutoParameter.MotivoDevolucaoImendes.toInt().ToString();
            // If the copy has no DataCadastro range, the ?. chain yields null and both date
            // editors stay empty.
            txtDataCadastroIn.EditValue = superBuscaProdutoParameter?.DataCadastro?.StartDate.toDateTimeOrNull();
            txtDataCadastroFn.EditValue = superBuscaProdutoParameter?.DataCadastro?.EndDate.toDateTimeOrNull();
            txtNcm.EditValue = superBuscaProdutoParameter.Ncm.toString();
            cbListFilialCydaro.setSelectedFromListIntForFiltro(superBuscaProdutoParameter.FiliaisCydaroFiltro);
            // A missing supplier id becomes Guid.Empty before the light lookup loads the
            // component's person.
            fornecedorComponent.Pessoa = Cli_ForBLL.getLight(superBuscaProdutoParameter?.Fornecedor__Ide ?? Guid.Empty);
            txtNatRecPisCofins.EditValue = superBuscaProdutoParameter.NaturezaPisCofins;
            txtArea_Impressao.EditValue = superBuscaProdutoParameter.AreaImpressao.Codigo.emptyIfZero();
            lblArea_Impressao__Nome.Label = superBuscaProdutoParameter.AreaImpressao.Nome;
        }
        /// <summary>
        /// Writes the form's state onto the caller's instance. Plain fields are read straight from
        /// the controls. Lookup objects (tax class, unit, classification, CEST, print area) are
        /// taken from the working copy, because their text boxes hold only a code. Those objects
        /// are whatever the last lost-focus handler or search dialog put in the copy. A code still
        /// being typed when F2 is pressed has not raised LostFocus yet.
        /// </summary>
        private void confirmForm()
        {
            // The combo's char value is cast directly to the product-type enum, so the combo
            // values must match that enum's underlying chars.
            superBuscaProdutoParameterConfirmado.TipoProduto =       (Entity.Produto.TIPO)            cbTipo      .getCharValue();
            superBuscaProdutoParameterConfirmado.ClasseImposto =           superBuscaProdutoParameter     .ClasseImposto;
            superBuscaProdutoParameterConfirmado.UnidadeVenda =            superBuscaProdutoParameter     .UnidadeVenda;
            superBuscaProdutoParameterConfirmado.TipoPromocao =      (Entity.ProdutoPromocao.TIPO)    cbTipoPromocao.getIntValue(false);
            superBuscaProdutoParameterConfirmado.ClassesSelecionadasParaFiltro =  cbClasse.getIntValues  (false);
            superBuscaProdutoParameterConfirmado.SubclassesSelecionadasParaFiltro =  cbSubclasse.getIntValues  (false);
            superBuscaProdutoParameterConfirmado.GruposSelecionadasParaFiltro =  cbGrupo.getIntValues       (false);
            superBuscaProdutoParameterConfirmado.FamiliasSelecionadasParaFiltro = cbFamilia.getIntValues     (false);
            // Brands are read back as Guids, while fillFieldsForMarca selects them through their
            // string form.
            superBuscaProdutoParameterConfirmado.MarcasSelecionadasParaFiltro =   cbMarca.getGuidValues      ();
            superBuscaProdutoParameterConfirmado.ClassificacaoMercadologica =     superBuscaProdutoParameter.ClassificacaoMercadologica;
            // A fresh range object is built from the two date editors on every confirm.
            superBuscaProdutoParameterConfirmado.DataCadastro =                    new DateRangeVr(txtDataCadastroIn.getDateTimeValue(), txtDataCadastroFn.getDateTimeValue());
            superBuscaProdutoParameterConfirmado.Ncm =                                txtNcm.getStringValue();
            superBuscaProdutoParameterConfirmado.Cest =     superBuscaProdutoParameter.Cest;
            superBuscaProdutoParameterConfirmado.Insumo =                             chkInsumo.IsChecked;
            superBuscaProdutoParameterConfirmado.Inativo =                             chkInativo.IsChecked;
            superBuscaProdutoParameterConfirmado.Bloqueado =                           chkBloqueado.IsChecked;
            superBuscaProdutoParameterConfirmado.ProdutoFracionado =                   chkFracionado.IsChecked;
            superBuscaProdutoParameterConfirmado.ExportarBalanca =                     chkExportarBalanca.IsChecked;
            superBuscaProdutoParameterConfirmado.ProdutoFabricado =                    chkProdutoFabricado.IsChecked;
            superBuscaProdutoParameterConfirmado.Desagregado =                         chkDesagregado.IsChecked;
            superBuscaProdutoParameterConfirmado.Adicional =                           chkAdicional.IsChecked;
            superBuscaProdutoParameterConfirmado.Kit =                                 chkKit.IsChecked;
            superBuscaProdutoParameterConfirmado.Couvert =                             chkCouvert.IsChecked;
            superBuscaProdutoParameterConfirmado.ImpressaoIndividual =                 chkImpressaoIndividual.IsChecked;
            superBuscaProdutoParameterConfirmado.ControlaEstoque =                     chkControlaEstoque.IsChecked;
            superBuscaProdutoParameterConfirmado.PreCadastro =                         chkPreCadastro.IsChecked;
            superBuscaProdutoParameterConfirmado.IdMercos =                            txtFiltroIdMercos.getIntValue();
            superBuscaProdutoParameterConfirmado.StatusSinconizacaoImendes =      (Entity.ProdutoImendes.StatusSinconizacaoImendes) cbStatusImendes.getCharValue();
            superBuscaProdutoParameterConfirmado.IdImendes =                           txtFiltroIdImendes.getIntValue();
            superBuscaProdutoParameterConfirmado.MotivoDevolucaoImendes =              cbDevolucaoImendes  .getIntValue(false);
            superBuscaProdutoParameterConfirmado.FiliaisCydaroFiltro =              cbListFilialCydaro.getSelectedFromListInt(true);
            // Only the supplier's Ide is stored, not the Pessoa object shown in the component.
            superBuscaProdutoParameterConfirmado.Fornecedor__Ide =                     fornecedorComponent.Pessoa.Ide;
            superBuscaProdutoParameterConfirmado.NaturezaPisCofins =                   txtNatRecPisCofins.getStringValue();
            superBuscaProdutoParameterConfirmado.AreaImpressao =                       superBuscaProdutoParameter.AreaImpressao;
            // In WPF, setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            confirmForm();
        }
        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }
        /// <summary>
        /// Resets only the working copy and redraws it. The caller's filter keeps its values until
        /// the next confirm, so Limpar followed by Escape changes nothing for the caller.
        /// </summary>
        private void clearForm()
        {
            superBuscaProdutoParameter.resetBuscaDefault();
            fillForm();
        }
        private void fillClasseImposto()
        {
            txtClasseImposto.EditValue = superBuscaProdutoParameter.ClasseImposto?.Codigo.emptyIfZero();
            lblClasseImposto.Label = superBuscaProdutoParameter.ClasseImposto?.Nome;
        }
        /// <summary>
        /// Commits a typed tax-class code by looking it up and redrawing the box and label with
        /// whatever object the lookup returned.
        /// </summary>
        private void txtClasseImposto_LostFocus(object sender, RoutedEventArgs e)
        {
            superBuscaProdutoParameter.ClasseImposto = ClasseImpostoBLL.getByCodigo(txtClasseImposto.getIntValue());
            fillClasseImposto();
        }
        /// <summary>
        /// The dialog result is ignored: selectedObject is stored whether the user picked a row or
        /// closed the dialog. Any exception is shown in the status bar instead of propagating.
        /// </summary>
        private void callSearchClasseImposto(string start_filtro)
        {
            try
            {
                using (ClasseImpostoSearchUI window = new ClasseImpostoSearchUI(start_filtro))
                {
                    var result = window.ShowDialog();
                    superBuscaProdutoParameter.ClasseImposto = window.selectedObject;
                    fillClasseImposto();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The Down arrow opens the search seeded with the text already typed, while the search
        /// button starts with an empty filter.
        /// </summary>
        private void txtClasseImposto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchClasseImposto(txtClasseImposto.DisplayText);
            }
        }

        private void searchClasseImposto_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasseImposto(string.Empty);
        }

        /// <summary>
        /// Unlike the tax-class button, the unit search button passes the current text as the
        /// starting filter.
        /// </summary>
        private void searchUnidade_Click(object sender, RoutedEventArgs e) => callSearchUnidade(txtUnidade.getStringValue());

        /// <summary>
        /// Looks up the typed unit code and redraws, so the box ends up showing the code of the
        /// stored object, or blank when it is null.
        /// </summary>
        private void txtUnidade_LostFocus(object sender, RoutedEventArgs e)
        {
            superBuscaProdutoParameter.UnidadeVenda = UnidadeMedidaBLL.getUnidade(txtUnidade.getStringValue());
            fillUnidade();
        }
        /// <summary>
        /// Stores the dialog's selectedObject however the dialog was closed, then redraws the unit
        /// field.
        /// </summary>
        private void callSearchUnidade(string filtro)
        {
            try
            {
                using (MibeVio.Estoque.UnidadesUI.Unidade_SearchUI window = new MibeVio.Estoque.UnidadesUI.Unidade_SearchUI(filtro))
                {
                    window.ShowDialog();
                    superBuscaProdutoParameter.UnidadeVenda = window.selectedObject;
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
            {
                callSearchUnidade(txtUnidade.getStringValue());
            }
        }

        private void fillUnidade()
        {
            txtUnidade.EditValue = superBuscaProdutoParameter.UnidadeVenda?.Codigo;
            lblUnidade.Label = superBuscaProdutoParameter.UnidadeVenda?.Nome;
        }
        /// <summary>
        /// Like the other searches, it takes selectedObject without checking how the dialog closed
        /// and reports failures in the status bar.
        /// </summary>
        private void callSearchCest(string filtro)
        {
            try
            {
                using (CestUISearch window = new CestUISearch(filtro))
                {
                    window.ShowDialog();
                    superBuscaProdutoParameter.Cest = window.selectedObject;
                    fillCest();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillCest()
        {
            txtCest.EditValue = superBuscaProdutoParameter.Cest.Codigo;
            lblCest.Label = superBuscaProdutoParameter.Cest.Nome;
        }

        private void searchCest_Click(object sender, RoutedEventArgs e) => callSearchCest(txtCest.getStringValue());

        /// <summary>
        /// Commits the typed CEST code through CestBLL and redraws. fillCest reads Codigo with no
        /// null check, so this lookup must return an object.
        /// </summary>
        private void txtCest_LostFocus(object sender, RoutedEventArgs e)
        {
            superBuscaProdutoParameter.Cest = CestBLL.getByCodigo(txtCest.getStringValue());
            fillCest();
        }

        private void txtCest_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchCest(txtCest.getStringValue());
            }
        }
        /// <summary>
        /// Ids are turned into strings to match the combo values, and a null list becomes an empty
        /// one, so nothing is selected. Failures show the full exception message in the status bar
        /// instead of stopping fillForm.
        /// </summary>
        private void fillFieldsForClasse()
        {
            try
            {
                // Example: ClassesSelecionadasParaFiltro {3, 7} becomes ["3", "7"], and those two
                // entries are selected.
                cbClasse.selectIndexFromStringValues(superBuscaProdutoParameter.ClassesSelecionadasParaFiltro?.Select(i => i.ToString()).ToList() ?? new());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void fillFieldsForSubclasse()
        {
            try
            {
                cbSubclasse.selectIndexFromStringValues(superBuscaProdutoParameter.SubclassesSelecionadasParaFiltro?.Select(i => i.ToString()).ToList() ?? new());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void fillFieldsForGrupo()
        {
            try
            {
                cbGrupo.selectIndexFromStringValues(superBuscaProdutoParameter.GruposSelecionadasParaFiltro?.Select(i => i.ToString()).ToList() ?? new());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillFieldsForFamilia()
        {
            try
            {
                cbFamilia.selectIndexFromStringValues(superBuscaProdutoParameter.FamiliasSelecionadasParaFiltro?.Select(i => i.ToString()).ToList() ?? new());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillFieldsForMarca()
        {
            try
            {
                // Brand Guids go through ToString, so the combo's values must use the same Guid
                // text format.
                cbMarca.selectIndexFromStringValues(superBuscaProdutoParameter.MarcasSelecionadasParaFiltro?.Select(i => i.ToString()).ToList() ?? new());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }


        /// <summary>
        /// Only the default MERCADOLOGICA kind stores the chosen row. Any other kind opens the
        /// dialog and leaves the working copy unchanged.
        /// </summary>
        private void callSearchClassificao_Mercadologica(string start_filtro, ProdutoUI.TIPO_CLASSIFICACAO busca = ProdutoUI.TIPO_CLASSIFICACAO.MERCADOLOGICA)
        {
            try
            {
                using (Classificacao_Mercadologica_SearchUI window = new Classificacao_Mercadologica_SearchUI(start_filtro))
                {
                    window.ShowDialog();
                    if (busca.Equals(ProdutoUI.TIPO_CLASSIFICACAO.MERCADOLOGICA))
                    {
                        superBuscaProdutoParameter.ClassificacaoMercadologica = window.selectedObject;
                        fillClassificacaoMercadoligca();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillClassificacaoMercadoligca()
        {
            // An empty Ide is shown as an empty string, so a cleared classification does not show
            // an all-zero Guid.
            txtClassificacao_Mecadologica.EditValue = superBuscaProdutoParameter.ClassificacaoMercadologica?.Ide.emptyStringIfEmpty();
            lbltxtClassificacao_Mecadologica_Nome.Label = superBuscaProdutoParameter.ClassificacaoMercadologica?.Nome;
        }

        /// <summary>
        /// Unlike the other lookups, the Down arrow here ignores the typed text and opens the
        /// search with an empty filter.
        /// </summary>
        private void txtClassificacao_Mecadologica_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchClassificao_Mercadologica(string.Empty);
            }
        }

        private void searchtxtClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            callSearchClassificao_Mercadologica(string.Empty);
        }

        /// <summary>
        /// Opens the classification editor and stores its obj as the chosen classification,
        /// whatever ShowDialog returned.
        /// </summary>
        private void newClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var window = new Classificacao_MercadologicaUI())
                {
                    bool? result = window.ShowDialog();
                    superBuscaProdutoParameter.ClassificacaoMercadologica = window.obj;
                    fillClassificacaoMercadoligca();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Stores a new empty object rather than null and blanks both controls directly, giving the
        /// same display that fillClassificacaoMercadoligca produces for an empty Ide.
        /// </summary>
        private void removeClassificacao_Mecadologica_Click(object sender, RoutedEventArgs e)
        {
            superBuscaProdutoParameter.ClassificacaoMercadologica = new Classificacao_Mercadologica();
            txtClassificacao_Mecadologica.EditValue = string.Empty;
            lbltxtClassificacao_Mecadologica_Nome    .Label = string.Empty;
        }

        private void txtAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
            {
                callSearchAreaImpressao(txtArea_Impressao.getStringValue());
            }
        }

        /// <summary>
        /// A code is looked up only when the text is non-empty and parses to a value above zero.
        /// Anything else resets the print area to a new empty object and clears both controls.
        /// Example: "5" loads area 5, and the box is blanked if the returned Codigo is zero; "" or
        /// "0" takes the reset branch.
        /// </summary>
        private void txtAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtArea_Impressao.getStringValue().isNotEmpty() && txtArea_Impressao.getIntValue().isGreaterThanZero())
            { 
                superBuscaProdutoParameter.AreaImpressao = Area_ImpressaoBLL.get(txtArea_Impressao.getIntValue());
                // Writes the box from the loaded object, so the displayed code is the one that was
                // actually found.
                txtArea_Impressao.EditValue =superBuscaProdutoParameter.AreaImpressao.Codigo.isZero() ? string.Empty : superBuscaProdutoParameter.AreaImpressao.Codigo.ToString();
                lblArea_Impressao__Nome.Label = superBuscaProdutoParameter.AreaImpressao.Nome;

            }
            else
            {
                superBuscaProdutoParameter.AreaImpressao = new();
                txtArea_Impressao.EditValue = string.Empty;
                lblArea_Impressao__Nome.Label = string.Empty ;
            }

         }

        private void searchAreaImpressao_Click(object sender, RoutedEventArgs e) => callSearchAreaImpressao(string.Empty);

        /// <summary>
        /// Stores selectedObject whatever the dialog result, then writes its code and name straight
        /// into the controls instead of calling fillForm.
        /// </summary>
        private void callSearchAreaImpressao(string start_filtro)
        {
            try
            {
                using (Area_Impressao_SearchUI window = new Area_Impressao_SearchUI(start_filtro))
                {
                    window.ShowDialog();
                    superBuscaProdutoParameter.AreaImpressao = window.selectedObject;
                    txtArea_Impressao.EditValue = superBuscaProdutoParameter.AreaImpressao.Codigo.ToString();
                    lblArea_Impressao__Nome.Label = superBuscaProdutoParameter.AreaImpressao.Nome;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Holds no resources; implementing IDisposable lets callers wrap the window in a using
        /// block, as this class does with its own search dialogs.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Called with no argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
