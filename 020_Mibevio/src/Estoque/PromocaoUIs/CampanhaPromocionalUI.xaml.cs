/*
 * Provides a window for creating, editing and closing a promotional campaign: a set of promotions
 * of one type applied to a list of products, or to all products of one class. The form's values
 * are copied into the `campanha` object only when saving, while promotions and products are added
 * to its lists as the user works. Saving follows a fixed order: copy the form, reload class
 * products when needed, validate, resolve conflicts with other promotions and prices, then
 * persist. Rows are deleted by marking their status Apagado. Which editors and grid columns are
 * shown depends on the selected promotion type.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MibeVio;
using MibeVio.Configuracoes.Components;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators.PromocaoEnumerators;
using Entity.Models.View.ProdutoViewModel;
using MibeVio.Estoque;
using MibeVio.Estoque.VarianteUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Collections;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Util.CustomClasses.AbrirNavegador;

namespace MibeVio.Estoque.PromocaoUIs
{
    public partial class CampanhaPromocionalUI : ThemedWindow
    {
        /// <summary>
        /// The campaign being edited; every handler reads and writes this instance, and `fillForm`
        /// or `clearForm` replaces it.
        /// </summary>
        private CampanhaPromocional campanha;
        /// <summary>
        /// Empty filter objects used when the matching classification selector returns null, so the
        /// product query always receives a non-null filter.
        /// </summary>
        private Classe selClasse;
        private Subclasse selSubclasse;
        private Marca selMarca;
        private Grupo selGrupo;
        private Familia selFamilia;
        /// <summary>
        /// Search options passed to the product search dialog; created once per window with all
        /// four flags false.
        /// </summary>
        private Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter;

        /// <summary>
        /// Shows the empty campaign built by `initializeWindow`, whose period starts and ends
        /// today.
        /// </summary>
        public CampanhaPromocionalUI()
        {
            initializeWindow();
            fillForm(campanha);
        }

        /// <summary>
        /// Fails early through the mode-block and permission checks before the campaign or the
        /// combos are set up, and logs the access. `setTabVisibility` and `fillTipoPromocao` run
        /// last because they read the combos that were just filled.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.CampanhaPromocional, TipoPermissionEnumerator.Permitir, null);
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.CampanhaPromocional.logAcessou(), Tela.CampanhaPromocional, false);
            colCodigo.SortFieldName = ProdutoCampanhaPromocionalViewModel.getSortFieldForCodigo();
            campanha = new CampanhaPromocional();
            campanha.Periodo = new DateRangeVr(DateTime.Now.Date, DateTime.Now.Date);
            cbTipoCampanha.Items.AddRange(EnumExtends<TipoCampanhaPromocionalEnumerator>.toList(true, true).Select(i => i.getItemFromEnum()).ToArray());
            cbTabelaPromocao.ItemsSource = TabelaPrecoBLL.listAll(false, false, true, true);
            cbTipoPromocao.Items.AddRange(ProdutoPromocaoBLL.getPromocoesPorTempoItemCombobox());
            selClasse = new Classe();
            selSubclasse = new Subclasse();
            selMarca = new Marca();
            selGrupo = new Grupo();
            selFamilia = new Familia();
            setTabVisibility();
            fillTipoPromocao();

            superBuscaProdutoParameter = new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false);
        }

        /// <summary>
        /// Loads an existing campaign; `initializeWindow` still creates a blank campaign first, and
        /// `fillForm` then replaces it.
        /// </summary>
        public CampanhaPromocionalUI(CampanhaPromocional campanhaSelecionada)
        {
            initializeWindow();
            fillForm(campanhaSelecionada);
        }

        /// <summary>
        /// Binds a campaign to the controls. The promotion type is selected before
        /// `fillTipoPromocao`, which copies the combo value back into `campanha.TipoPromocao`; in
        /// the other order the loaded type would be overwritten. That call also clears the
        /// promotion entry fields.
        /// </summary>
        private void fillForm(CampanhaPromocional campanhaCarregada)
        {
            bStatus.resetContent();

            campanha = campanhaCarregada;
            txtNomeCampanha.EditValue = campanha.Nome;
            cbTipoCampanha.selectIndexFromIntValue(campanha.Tipo);
            cbTipoPromocao.selectIndexFromIntValue(campanha.TipoPromocao);
            fillTipoPromocao();
            fillClasseCampanha();

            // A default (unset) date is shown as today, so a new campaign opens with a one-day
            // period.
            txtDataFinal.EditValue = campanha.Periodo.EndDate.isDefaultDate() ? DateTime.Now.Date : campanha.Periodo.EndDate;
            txtDataInicial.EditValue = campanha.Periodo.StartDate.isDefaultDate() ? DateTime.Now.Date : campanha.Periodo.StartDate;

            gridPromocao.ItemsSource = campanha.PromocoesOnlyActiveOrEncerrado;
            grdProdutos.ItemsSource = campanha.ProdutosOnlyActiveOrEncerrado;

            // Runs after the grids are bound so the locks and the Finish button reflect the loaded
            // campaign.
            fillDetailsCampanha();
        }

        /// <summary>
        /// Closing is only offered for a campaign that has been saved (non-empty Ide) and is not
        /// already closed.
        /// </summary>
        private void checkEncerrado() => biFinish.IsEnabled = campanha.Ide.isNotEmpty() && !campanha.Encerrado;

        private void fillClasseCampanha()
        {
            if (campanha.Classe__Ide.isNotEmpty())
                selClasseComponent.Classe = ClasseBLL.get(campanha.Classe__Ide);
        }

        /// <summary>
        /// A class campaign takes its products from the chosen class, so the class selector is
        /// shown and the item tabs are hidden. Any other type resets the class selector, so
        /// `fillDadosCampanhaForSave` does not store a class left over from an earlier choice.
        /// </summary>
        private void setTabVisibility()
        {
            bool isClasseCampanha =
                cbTipoCampanha.getIntValue().Equals(TipoCampanhaPromocionalEnumerator.Classe.toInt());
            if (!isClasseCampanha)
                selClasseComponent.Classe = new Classe();

            llyClasse.Visibility = isClasseCampanha ? Visibility.Visible : Visibility.Collapsed;
            tbItensPromocao.Visibility = isClasseCampanha ? Visibility.Collapsed : Visibility.Visible;
            // The products ribbon group is shown only for item campaigns and only while the
            // products tab has focus.
            rpgProdutos.IsVisible = !isClasseCampanha && tbProdutos.IsFocused;
        }

        /// <summary>
        /// Any exception, whether from validation, a conflict check or the save itself, ends up in
        /// the status bar, and the campaign stays open for correction.
        /// </summary>
        private void saveForm(bool closeAfterSaving)
        {
            try
            {
                fillDadosCampanhaForSave();

                // A class campaign rebuilds its product list from the class on every save. This
                // runs before `isValid`, so the "no products" check sees the reloaded list.
                if (campanha.isCampanhaPorClasse() && campanha.Classe__Ide.isNotEmpty())
                    getProdutosParaCampanhaPromocional(selClasseComponent.Classe, new Subclasse(), new Grupo(), new Familia(), new Marca(), new Classificacao_Mercadologica(), false);

                isValid();

                // True means the user kept the conflicting products, so the save is abandoned with
                // no message.
                if (checkProdutosEmConflito())
                    return;

                App.initializeSplashScreen("Aguarde, salvando...");
                CampanhaPromocionalBLL.saveTransaction(campanha);
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.CampanhaPromocional.logGravou(campanha.Sequencia.ToString()), Tela.CampanhaPromocional, false);
                // Refreshes the sequence shown and locks the campaign and promotion types, now
                // that the campaign has an Ide.
                fillDetailsCampanha();
                bStatus.Content = "Salvo com sucesso!";
                if (closeAfterSaving)
                    this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                // Runs on every path, including failures that happen before the splash screen was
                // opened.
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// Each save marks the campaign as active. When the class selector holds null, `Guid.Empty`
        /// is stored.
        /// </summary>
        private void fillDadosCampanhaForSave()
        {
            campanha.Nome = txtNomeCampanha.getStringValue();
            campanha.Status = Util.Enumerators.Registro.Status.Ativo.toInt();
            campanha.Periodo.StartDate = txtDataInicial.getDateTimeValue();
            campanha.Periodo.EndDate = txtDataFinal.getDateTimeValue();
            campanha.Tipo = cbTipoCampanha.getIntValue();
            campanha.TipoPromocao = cbTipoPromocao.getIntValue();
            campanha.Classe__Ide = selClasseComponent.Classe?.Ide ?? Guid.Empty;
        }

        /// <summary>
        /// Returns true when the save must stop. Conflicts are products already in another
        /// promotion, plus products whose prices `CampanhaPromocionalBLL.isValidPrecos` reports. If
        /// the dialog's remove option is chosen, matching non-deleted entries are taken out of
        /// `Produtos` entirely rather than being marked deleted, and saving continues.
        /// </summary>
        private bool checkProdutosEmConflito()
        {
            var produtosEmConflito =
                new List<ProdutoCampanhaPromocionalViewModel>();
            produtosEmConflito.AddRange(getAndSetProdutosEmConflitoPromocao());
            produtosEmConflito.AddRange(getAndSetProdutosEmConflitoPreco());

            if (produtosEmConflito.isEmpty())
                return false;

            var campanhaPromocionalProdutosEmConflitoUi = new CampanhaPromocionalProdutosEmConflitoUI(produtosEmConflito, campanha.isCampanhaPadrao());
            campanhaPromocionalProdutosEmConflitoUi.ShowDialog();

            if (!campanhaPromocionalProdutosEmConflitoUi.isExcluirProdutos)
                return true;

            // Example: with active products A, B and C, where B conflicts on promotion, only B is
            // removed; A and C stay and the save goes on.
            campanha.Produtos.RemoveAll(i => produtosEmConflito.Exists(j =>
            j.Ide.Equals(i.Ide) && i.Status.isNotApagado()));

            refreshGridProdutos();

            // If every product conflicted, nothing is left to save, so this aborts with the same
            // message as `isValid`.
            if (campanha.ProdutosOnlyActive.isEmpty())
                throw new ExceptionFP("Esta campanha não possui produtos cadastrados. Por favor, insira pelo menos um produto.");

            return false;
        }

        /// <summary>
        /// For a class campaign, another active campaign for the same class blocks the save
        /// outright. A matching Ide means the campaign being edited is that campaign, and the save
        /// continues. The remaining check asks the BLL which of this campaign's active product Ides
        /// already have a promotion, excluding this campaign's own, and tags those view models as
        /// promotion conflicts.
        /// </summary>
        private List<ProdutoCampanhaPromocionalViewModel> getAndSetProdutosEmConflitoPromocao()
        {
            if (campanha.isCampanhaPorClasse())
            {
                //verifica se existe campanha para esta classe, 
                //ou então, se ela está sendo editada recebe um false
                var ideCampanhaCadastradaParaMesmaClasse =
                    CampanhaPromocionalBLL.getIdeCampanhaPromocionalAtivaByClasse(campanha.Classe__Ide);
                if (ideCampanhaCadastradaParaMesmaClasse.isNotEmpty() &&
                    campanha.Ide.isNotEquals(ideCampanhaCadastradaParaMesmaClasse))
                    throw new Exception("Já existe uma campanha de classe ativa para esta classe!");
            }

            List<Guid> ideProdutoComPromocao =
                ProdutoPromocaoBLL.listByProdutosIdes(campanha.getIdeProdutosOnlyActive(), campanha.Ide);

            var produtosComPromocoesEmConflito = campanha.ProdutosOnlyActive
                .Where(i => ideProdutoComPromocao.Exists(j => j.Equals(i.Ide)))
                .ToList();


            produtosComPromocoesEmConflito.ForEach(i => i.TipoConflitoProduto = TipoConflitoProdutoEnumerator.Promocao);

            return produtosComPromocoesEmConflito;
        }

        /// <summary>
        /// A product is a price conflict when its Ide appears among the `Produto__Ide` values that
        /// `CampanhaPromocionalBLL.isValidPrecos` returns for the whole campaign. `isValidPrecos`
        /// is called inside the filter, once per active product.
        /// </summary>
        private List<ProdutoCampanhaPromocionalViewModel> getAndSetProdutosEmConflitoPreco()
        {
            List<ProdutoCampanhaPromocionalViewModel> produtosComPrecoEmConflito =
                campanha.ProdutosOnlyActive.Where(i =>
                    CampanhaPromocionalBLL.isValidPrecos(campanha)
                        .Select(j => j.Produto__Ide)
                        .Contains(i.Ide)).ToList();

            produtosComPrecoEmConflito.ForEach(i => i.TipoConflitoProduto = TipoConflitoProdutoEnumerator.Preco);

            return produtosComPrecoEmConflito;
        }

        /// <summary>
        /// The promotion type can only change while no active promotions exist, so every promotion
        /// in a campaign shares one type.
        /// </summary>
        private void checkLockTipoPromocao() =>
            cbTipoPromocao.IsEnabled = campanha.PromocoesOnlyActive.Count.isLessThanEqualToZero();

        /// <summary>
        /// The campaign type and class can only be chosen before the first save; once the campaign
        /// has an Ide, both controls are disabled.
        /// </summary>
        private void checkLockTipoCampanha() =>
            cbTipoCampanha.IsEnabled = selClasseComponent.IsEnabled = campanha.Ide.isEmpty();

        /// <summary>
        /// The class selector is reset explicitly because `fillForm` sets it only when the campaign
        /// has a class.
        /// </summary>
        private void clearForm()
        {
            campanha = new CampanhaPromocional();
            selClasseComponent.Classe = new Classe();
            fillForm(campanha);
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => saveForm(true);

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => saveForm(false);

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => clearForm();

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => padrao("https://ajuda.example/publico/post/campanha-promocional/597f6835-8a1e-4c34-9daf-5130e01d0d88");

        private void chkTodos_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) =>
            fillDiasSemana();

        private void fillDiasSemana()
        {
            chkDomingo.IsChecked = chkSabado.IsChecked = chkSexta.IsChecked = chkQuinta.IsChecked =
            chkQuarta.IsChecked = chkTerca.IsChecked = chkSegunda.IsChecked = chkTodos.IsChecked.Value;
        }

        private void btnAddPromocao_Click(object sender, RoutedEventArgs e) => addPromocao();

        /// <summary>
        /// Delete marks the selected promotion as Apagado instead of removing it, so the save can
        /// persist the deletion. Rebinding to the active-only list hides it, and removing the last
        /// one unlocks the promotion type.
        /// </summary>
        private void gridPromocao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                bStatus.resetContent();

                if (!e.Key.Equals(Key.Delete))
                    return;

                gridPromocao.validSelectedRow();
                gridPromocao.getSelectedItem<ProdutoPromocao>().Status =
                    Util.Enumerators.Registro.Status.Apagado.toInt();
                gridPromocao.ItemsSource = campanha.PromocoesOnlyActive;
                gridPromocao.RefreshData();

                checkLockTipoPromocao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Enter in an entry field adds the promotion, the same as the add button.
        /// </summary>
        private void addPromocao(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addPromocao();
        }

        /// <summary>
        /// Builds a promotion from the entry fields with a new Ide. Its dates come from the
        /// campaign's period fields, not from separate promotion dates. The BLL checks it against
        /// the existing active promotions and the selected type and throws on a clash, so nothing
        /// is added and the message goes to the status bar.
        /// </summary>
        private void addPromocao()
        {
            try
            {
                bStatus.resetContent();

                ProdutoPromocao promocao = new ProdutoPromocao
                {
                    Ide = Guid.NewGuid(),
                    Tipo = cbTipoPromocao.getIntValue(),
                    DataIn = txtDataInicial.getDateTimeValue(),
                    DataFn = txtDataFinal.getDateTimeValue(),
                    QtdeMaxima = txtPromocaoQtdeMaxima.getIntValue(),
                    Tabela = (TabelaPreco)cbTabelaPromocao.SelectedItem,
                    HoraIn = txtHoraINPromo.getHourValue(),
                    HoraFn = txtHoraFNPromo.getHourValue(),
                    Qtde = txtPromocaoQtde.getDecimalValue(),
                    QtdeAPagar = txtPromocaoQtdeAPagar.getDecimalValue(),
                    Perc = txtPromocaoDescontoPerc.getDecimalValue(),
                    Valor = txtPromocaoDescontoValor.getDecimalValue(),
                    DiaSemana = getDiaSemana()
                };

                isValidPromocao(promocao);

                campanha.Promocoes.Add(promocao);

                // Adding the first promotion locks the promotion type.
                checkLockTipoPromocao();

                gridPromocao.ItemsSource = campanha.PromocoesOnlyActive;
                gridPromocao.RefreshData();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Runs on start, on load and on every type change. It stores the type on the campaign,
        /// hides and clears everything, sets the quantity label, then shows only the editors and
        /// columns the type uses. The integer is cast directly to `ProdutoPromocao.TIPO`. Business
        /// errors go to the status bar; other errors open a message box.
        /// </summary>
        private void fillTipoPromocao()
        {
            try
            {
                campanha.TipoPromocao = cbTipoPromocao.getIntValue();

                resetLayoutGridPromocao();
                setLabellitQtdePromocao((ProdutoPromocao.TIPO)campanha.TipoPromocao);
                showLayoutGridPromocao();
                fillDiasSemana();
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
        /// Collapses every optional editor and column, restores the column order and resets the
        /// inputs: hours empty, amounts 0, first price table and all days checked. Each
        /// `showLayout...` method then only turns on what it needs.
        /// </summary>
        private void resetLayoutGridPromocao()
        {
            lygDiasEHora.Visibility =
            litQtdePromocao.Visibility =
            litQtdeAPagar.Visibility =
            litPromocaoDescontoPerc.Visibility =
            litPromocaoDescontoValor.Visibility = Visibility.Collapsed;

            tblPromocao.Grid.Columns["HoraIn"].Visible =
            tblPromocao.Grid.Columns["HoraFn"].Visible =
            tblPromocao.Grid.Columns["getDia_Semana"].Visible =
            tblPromocao.Grid.Columns["Qtde"].Visible =
            tblPromocao.Grid.Columns["QtdeAPagar"].Visible =
            tblPromocao.Grid.Columns["Perc"].Visible =
            tblPromocao.Grid.Columns["Valor"].Visible = false;

            tblPromocao.Grid.Columns["HoraIn"].VisibleIndex = 1;
            tblPromocao.Grid.Columns["HoraFn"].VisibleIndex = 2;
            tblPromocao.Grid.Columns["getDia_Semana"].VisibleIndex = 3;
            tblPromocao.Grid.Columns["Qtde"].VisibleIndex = 4;
            tblPromocao.Grid.Columns["Perc"].VisibleIndex = 5;
            tblPromocao.Grid.Columns["Valor"].VisibleIndex = 6;

            txtHoraINPromo.EditValue = txtHoraFNPromo.EditValue = string.Empty;
            txtPromocaoQtdeMaxima.EditValue = txtPromocaoQtde.EditValue = txtPromocaoDescontoValor.EditValue = txtPromocaoDescontoPerc.EditValue = txtPromocaoQtdeAPagar.EditValue = 0m;
            cbTabelaPromocao.SelectedIndex = 0;
            chkTodos.IsChecked = true;
        }

        /// <summary>
        /// The two plain Atacarejo types (AtacarejoAPartir, AtacarejoCada) match no branch here.
        /// With them, only the quantity label changes and all optional editors and columns stay
        /// hidden.
        /// </summary>
        private void showLayoutGridPromocao()
        {
            if (isPromocaoPorQuantidade())
                showLayoutPromocaoQuantidade();
            else if (isPromocaoPorTempo())
                showLayoutPromocaoPorTempo();
            else if (isPromocaoAtacarejoPorTempo())
                showLayoutPromocaoAtacarejoPorTempo();
            else if (isPromocaoLevePague())
                showLayoutLevePague();
        }

        private bool isPromocaoLevePague() => cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.LevePague.toInt());

        /// <summary>
        /// True for the two time-bound Atacarejo types: from a quantity onward, or for every
        /// multiple of a quantity.
        /// </summary>
        private bool isPromocaoAtacarejoPorTempo() => new List<int>
                        {
                            ProdutoPromocao.TIPO.AtacarejoPorTemporAPartir.toInt(),
                            ProdutoPromocao.TIPO.AtacarejoPorTemporCada.toInt()
                        }.Contains(cbTipoPromocao.getIntValue());

        /// <summary>
        /// A quantity promotion uses the hour range, weekdays, quantity and both discount forms
        /// (percentage and value).
        /// </summary>
        private void showLayoutPromocaoQuantidade()
        {
            tblPromocao.Grid.Columns["HoraIn"].Visible =
            tblPromocao.Grid.Columns["HoraFn"].Visible =
            tblPromocao.Grid.Columns["getDia_Semana"].Visible =
            tblPromocao.Grid.Columns["Qtde"].Visible =
            tblPromocao.Grid.Columns["Perc"].Visible =
            tblPromocao.Grid.Columns["Valor"].Visible = true;

            lygDiasEHora.Visibility = Visibility.Visible;
            litQtdePromocao.Visibility =
            litPromocaoDescontoPerc.Visibility =
            litPromocaoDescontoValor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Leve-pague ("take N, pay M") shows the quantity to take and the quantity to pay, plus
        /// the weekday group. The hour columns stay hidden in the grid.
        /// </summary>
        private void showLayoutLevePague()
        {
            tblPromocao.Grid.Columns["Qtde"].Visible =
            tblPromocao.Grid.Columns["QtdeAPagar"].Visible = true;

            litQtdePromocao.Visibility = litQtdeAPagar.Visibility =
            lygDiasEHora.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Time-bound Atacarejo shows quantity and both discount forms, but the days-and-hours
        /// group stays collapsed.
        /// </summary>
        private void showLayoutPromocaoAtacarejoPorTempo()
        {
            tblPromocao.Grid.Columns["Qtde"].Visible =
            tblPromocao.Grid.Columns["Perc"].Visible =
            tblPromocao.Grid.Columns["Valor"].Visible = true;

            litQtdePromocao.Visibility =
            litPromocaoDescontoPerc.Visibility =
            litPromocaoDescontoValor.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A time promotion uses hours, weekdays and the discounts, with no quantity.
        /// </summary>
        private void showLayoutPromocaoPorTempo()
        {
            tblPromocao.Grid.Columns["HoraIn"].Visible =
            tblPromocao.Grid.Columns["HoraFn"].Visible =
            tblPromocao.Grid.Columns["getDia_Semana"].Visible =
            tblPromocao.Grid.Columns["Perc"].Visible =
            tblPromocao.Grid.Columns["Valor"].Visible = true;

            lygDiasEHora.Visibility = Visibility.Visible;
            litPromocaoDescontoPerc.Visibility =
            litPromocaoDescontoValor.Visibility = Visibility.Visible;
        }

        private bool isPromocaoPorTempo() => cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.PorTempo.toInt());

        private bool isPromocaoPorQuantidade() =>
            cbTipoPromocao.getIntValue().Equals(ProdutoPromocao.TIPO.PorQtde.toInt());

        /// <summary>
        /// True when the selected type is AtacarejoAPartir or AtacarejoCada, the Atacarejo types
        /// without a time window.
        /// </summary>
        private bool isPromocaoAtacarejoAPartirOuCada() => new List<int>
                        {
                            ProdutoPromocao.TIPO.AtacarejoAPartir.toInt(),
                            ProdutoPromocao.TIPO.AtacarejoCada.toInt()
                        }.Contains(cbTipoPromocao.getIntValue());

        /// <summary>
        /// Relabels the shared quantity editor to match the type's rule. Example: AtacarejoCada
        /// reads "A cada". PorTempo matches no branch and keeps the previous label, but its
        /// quantity editor is hidden anyway.
        /// </summary>
        private void setLabellitQtdePromocao(ProdutoPromocao.TIPO tipoPromocao)
        {
            if (tipoPromocao.Equals(ProdutoPromocao.TIPO.AtacarejoCada) || tipoPromocao.Equals(ProdutoPromocao.TIPO.AtacarejoPorTemporCada))
                litQtdePromocao.Label = "A cada";
            else
             if (tipoPromocao.Equals(ProdutoPromocao.TIPO.AtacarejoAPartir) || tipoPromocao.Equals(ProdutoPromocao.TIPO.AtacarejoPorTemporAPartir))
                litQtdePromocao.Label = "A partir de";
            else if (tipoPromocao.Equals(ProdutoPromocao.TIPO.PorQtde))
                litQtdePromocao.Label = "Qtde";
            else if (tipoPromocao.Equals(ProdutoPromocao.TIPO.LevePague))
                litQtdePromocao.Label = "Qtde a levar";
        }

        private void cbTipoPromocao_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillTipoPromocao();

        /// <summary>
        /// Adds every product that matches the classification filters. Empty filter objects stand
        /// in for selectors left blank, and inactive products can be left out. The first tab is
        /// then selected so the added products are visible.
        /// </summary>
        private void btnAdicionarItens_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                getProdutosParaCampanhaPromocional(getClasse(), getSubclasse(), getGrupo(), getFamilia(), getMarca(),
                    getClassificacaoMercadologica(), chkNaoIncluirProdutosInativos.IsChecked.Value);

                refreshGridProdutos();
                tabItensCampanha.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// These fallbacks return the shared empty field objects, not new ones, whenever a selector
        /// returns null.
        /// </summary>
        private Classe getClasse() => compClasse.Classe ?? selClasse;

        private Subclasse getSubclasse() => compSubclasse.Subclasse ?? selSubclasse;

        private Grupo getGrupo() => compGrupo.Grupo ?? selGrupo;

        private Familia getFamilia() => compFamilia.Familia ?? selFamilia;

        private Marca getMarca() => compMarca.Marca ?? selMarca;

        private Classificacao_Mercadologica getClassificacaoMercadologica() => compClassificacaoMercadologica.classificacaoMercadologica ?? new Classificacao_Mercadologica();

        private void btnAddProduto_Click(object sender, RoutedEventArgs e) => addProduto();

        private void btnSearchCodigo_Click(object sender, RoutedEventArgs e) => buscaProduto();

        /// <summary>
        /// Down opens the search dialog. Up looks up the typed code: grade products are ignored,
        /// variant products open the variation picker, and an unknown code shows an error. Any
        /// other product found this way is left for Enter to add.
        /// </summary>
        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Down))
                    buscaProduto();

                else if (e.Key.Equals(Key.Up))
                {
                    Produto produto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());

                    if (produto.Ide.isNotEmpty())
                    {
                        if (produto.isGrade())
                            return;
                        if (produto.isVariante())
                            callVariacaoProduto(produto);
                    }
                    else
                    {
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The chosen variation is only displayed in the code and name fields; it is added when the
        /// user then presses Enter or the add button.
        /// </summary>
        private void callVariacaoProduto(Produto produto)
        {
            using VariacoesUISearch variacoesUi = new VariacoesUISearch(produto, Guid.Empty);
            variacoesUi.ShowDialog();
            fillProduto(variacoesUi.selProduto);
        }

        /// <summary>
        /// The dialog starts from the typed code. A multi-selection is wrapped in view models and
        /// added directly, skipping products already active in the campaign. A single selection
        /// goes through `addProduto`, which checks the code, variant status and duplicates.
        /// </summary>
        private void buscaProduto()
        {
            using ProdutoSearchUI produtoSearchUi = new ProdutoSearchUI(txtCodigo.getStringValue(),
                superBuscaProdutoParameter, Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, true);
            bStatus.resetContent();
            produtoSearchUi.ShowDialog();

            if (produtoSearchUi.retornouLista)
            {
                campanha.Produtos.AddRange(produtoSearchUi.produtosSelecionados
                    .Where(i => !campanha.ProdutosOnlyActive.Exists(j => j.Ide.Equals(i.Ide)))
                    .Select(i => new ProdutoCampanhaPromocionalViewModel(i))
                    .ToList());
                refreshGridProdutos();
            }
            else
            {
                var selProduto = produtoSearchUi.selectedObject as Produto;
                fillProduto(selProduto);
                addProduto(selProduto);
            }
        }

        private void txtCodigo_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                addProduto();
        }

        /// <summary>
        /// Does nothing when the code field is empty. A passed product with an Ide is used as is;
        /// otherwise the product is looked up by the typed code. Not-found, variant and
        /// already-active products are rejected with a status message.
        /// </summary>
        private void addProduto(Produto selProduto = null)
        {
            try
            {
                if (txtCodigo.getStringValue().isEmpty())
                    return;

                Produto produto = selProduto == null || selProduto.Ide.isEmpty() ? ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue()) : selProduto;

                if (produto.Ide.isEmpty())
                    throw new ExceptionFP("Produto não encontrado");

                if (produto.isVariante())
                    throw new ExceptionFP("Produto variante. Pressione seta para cima para escolher as variações.");

                if (campanha.ProdutosOnlyActive.Any(i => i.Ide.Equals(produto.Ide)))
                    throw new Exception("Produto já adicionado a campanha!");

                addProdutoOnCampanha(produto);
                refreshGridProdutos();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void addProdutoOnCampanha(Produto produto)
        {
            // A new entry is added only when no entry with this Ide exists at all; an existing
            // entry marked deleted is made active again.
            var produtoCampanha =
                campanha.Produtos.FirstOrDefault(i => i.Ide.Equals(produto.Ide));
            if (produtoCampanha == null)
                campanha.Produtos.Add(new ProdutoCampanhaPromocionalViewModel(produto));
            else if (!produtoCampanha.Status.isNotApagado())
                produtoCampanha.Status = Util.Enumerators.Registro.Status.Ativo.toInt();

            // Clears the code and name fields so the next code can be typed straight away.
            clearInfoProduto();
            bStatus.Content = "Adicionado ou atualizado item: " + produto.Nome;
        }

        /// <summary>
        /// The tabs are switched when the campaign type combo loses focus, not on every selection
        /// change.
        /// </summary>
        private void cbTipoCampanha_LostFocus(object sender, RoutedEventArgs e) => setTabVisibility();

        /// <summary>
        /// For a class campaign the list is first cleared completely, including deleted entries,
        /// and the loaded products are flagged as not new, so the class query becomes the whole
        /// product set. Products are then appended only when no active entry shares their Ide.
        /// Example: with active A and deleted B, a query returning A, B and C adds new entries for
        /// B and C next to the old deleted B.
        /// </summary>
        private void getProdutosParaCampanhaPromocional(Classe classe, Subclasse subclasse, Grupo grupo, Familia familia, Marca marca, Classificacao_Mercadologica classificacaoMercadologica, bool naoIncluirProdutosInativos = false)
        {
            List<ProdutoCampanhaPromocionalViewModel> produtos = ProdutoBLL.listProdutoViewModelByClassificacao(classe, subclasse, grupo, familia, marca, classificacaoMercadologica, naoIncluirProdutosInativos);

            if (campanha.isCampanhaPorClasse())
            {
                campanha.Produtos.Clear();
                produtos.ForEach(i => i.IsNovo = false);
            }

            var idesDaCampanha = campanha.getIdeProdutosOnlyActive();
            campanha.Produtos.AddRange(produtos.Where(i => !idesDaCampanha.Contains(i.Ide)));
        }

        /// <summary>
        /// Each failed rule throws, which `saveForm` turns into a status message. The checks are
        /// write permission, campaign not closed, at least one active promotion and one active
        /// product, and a class with an Ide for a class campaign; the period's own check runs last.
        /// </summary>
        private void isValid()
        {
            PermissionValidatorBLL.valPermissao(Tela.CampanhaPromocional, TipoPermissionEnumerator.Gravar, null);

            if (campanha.Encerrado)
                throw new Exception("Não é possível alterar uma campanha encerrada.");

            if (campanha.PromocoesOnlyActive.isEmpty())
                throw new Exception("Esta campanha não possui promoções cadastradas. Por favor, insira pelo menos uma promoção.");

            if (campanha.ProdutosOnlyActive.isEmpty())
                throw new Exception("Esta campanha não possui produtos cadastrados. Por favor, insira pelo menos um produto.");

            if (campanha.isCampanhaPorClasse() && (selClasseComponent.Classe ?? new Classe()).Ide.isEmpty())
                throw new Exception("Não foi possível identificar a classe selecionada");

            campanha.Periodo.isValid();
        }

        /// <summary>
        /// The BLL checks the new promotion against the campaign's active promotions and the
        /// selected type, and throws when it is not accepted.
        /// </summary>
        private void isValidPromocao(ProdutoPromocao promocao)
        {
            ProdutoPromocaoBLL.isValidPromocao(promocao, campanha.PromocoesOnlyActive, cbTipoPromocao.getIntValue(), null);
        }

        private int getDiaSemana() => Util.Tool.getFlagDia_Semana(chkTodos.IsChecked.Value, chkSegunda.IsChecked.Value, chkTerca.IsChecked.Value, chkQuarta.IsChecked.Value, chkQuinta.IsChecked.Value, chkSexta.IsChecked.Value, chkSabado.IsChecked.Value, chkDomingo.IsChecked.Value);

        /// <summary>
        /// Delete marks every selected product as Apagado. The row handles are read before the grid
        /// is rebound, because rebinding changes the rows; the selection then moves to the row
        /// above the first deleted one.
        /// </summary>
        private void GrdProdutos_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!e.Key.Equals(Key.Delete))
                    return;

                grdProdutos.validSelectedRows();

                var selectedRows = grdProdutos.GetSelectedRowHandles();

                foreach (ProdutoCampanhaPromocionalViewModel produtos in grdProdutos.SelectedItems)
                    produtos.Status = Util.Enumerators.Registro.Status.Apagado.toInt();

                refreshGridProdutos();

                grdProdutos.selectRowAbove(selectedRows[0]);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void biEncerrar_ItemClick(object sender, ItemClickEventArgs e) => encerrarCampanhaPromocional();

        /// <summary>
        /// Checks permission and the mode block, and asks for confirmation before closing the
        /// campaign. The Finish button is then re-evaluated from the campaign's state after the BLL
        /// call.
        /// </summary>
        private void encerrarCampanhaPromocional()
        {
            try
            {
                isValidEncerrar();
                if (DXMessageBox.Show("Deseja encerrar esta campanha?", string.Empty,
                    MessageBoxButton.YesNo).Equals(MessageBoxResult.No))
                    return;
                CampanhaPromocionalBLL.encerrarCampanhaTransacion(campanha);
                checkEncerrado();
                bStatus.Content = "Campanha encerrada.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void isValidEncerrar()
        {
            PermissionValidatorBLL.valPermissao(Tela.CampanhaPromocional, TipoPermissionEnumerator.Gravar, null);
            CommonBLL.verifBlockedByModoBridge();
        }

        /// <summary>
        /// Keyboard shortcuts: F2 saves and closes, F3 saves and stays open, F5 starts a new
        /// campaign.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm(false);
            else if (e.Key.Equals(Key.F5))
                clearForm();
        }

        /// <summary>
        /// Leaving the code field looks the code up again and shows the product's standard code and
        /// name. When nothing is found, the fields show whatever the lookup returned.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e) =>
            fillProduto(ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue()));

        private void fillProduto(Produto produto)
        {
            txtCodigo.EditValue = produto.getCodigo_PadraoFilial;
            lblProduto__Nome.Label = produto.Nome;
        }

        private void clearInfoProduto()
        {
            txtCodigo.EditValue = string.Empty;
            lblProduto__Nome.Label = string.Empty;
        }

        private void biSelectAll_ItemClick(object sender, ItemClickEventArgs e) => grdProdutos.SelectAll();

        private void biClearSelection_ItemClick(object sender, ItemClickEventArgs e) => grdProdutos.UnselectAll();

        private void biAbrirProduto_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                grdProdutos.validRegistroSelecionado();

                var produtoCampanha = grdProdutos.getSelectedItem<ProdutoCampanhaPromocionalViewModel>();

                new ProdutoUI(ProdutoBLL.get(produtoCampanha.Ide)).ShowDialog();
            }
            catch (Exception exception)
            {
                bStatus.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// The products ribbon group is shown only while the tab at index 1 is selected.
        /// </summary>
        private void DXTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e) => rpgProdutos.IsVisible = e.NewSelectedIndex.Equals(1);

        /// <summary>
        /// Rebinding is needed because the `...OnlyActiveOrEncerrado` property builds its list from
        /// `Produtos`, so changes to `Produtos` only appear after rebinding and refreshing.
        /// </summary>
        private void refreshGridProdutos()
        {
            grdProdutos.ItemsSource = campanha.ProdutosOnlyActiveOrEncerrado;
            grdProdutos.RefreshData();
        }

        /// <summary>
        /// An unsaved campaign has sequence 0, which is shown as an empty field.
        /// </summary>
        private void fillSequenciaCampanha() => txtSequencia.EditValue = campanha.Sequencia.emptyIfZero();

        /// <summary>
        /// Called after every load and save so the sequence, the type locks and the Finish button
        /// all match the current campaign.
        /// </summary>
        private void fillDetailsCampanha()
        {
            fillSequenciaCampanha();

            checkLockTipoCampanha(); checkLockTipoPromocao(); checkEncerrado();
        }

        /// <summary>
        /// Lets other code put a message in this window's status bar; with no argument it clears
        /// it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
