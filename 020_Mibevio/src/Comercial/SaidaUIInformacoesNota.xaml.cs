/*
 * Lets the user edit a sales movement's extra invoice data: references, service city,
 * final-consumer flag, government-entity reduction, fiscal observations, agricultural defensives
 * and guide details. The constructor checks the movement and loads every control from it through
 * fillForm. The city handlers write the chosen city into the movement as soon as it is picked.
 * saveForm, reached from the button or F2, runs validForm and then copies the remaining fields
 * back, storing the fiscal info and defensives as JSON. The two grids edit the class's lists in
 * place, so saveForm serializes whatever those lists hold at that moment.
 */
using BLL;
using DevExpress.Xpf.Editors;
using Entity;
using static Entity.Enumerators.DfeEnumerators;
using Entity.Enumerators.MovimentoEnumerators;
using Entity.Models.View.InformacoesFiscoViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators;
using MibeVio.CRM.CidadesUIs;

namespace MibeVio.Comercial
{
    public partial class SaidaUIInformacoesNota : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Bound to the observations grid; fillInformacoesFisco may replace it with the
        /// deserialized list, and saveForm serializes its current contents.
        /// </summary>
        public List<ObsFiscoViewModel> listObservacaoFisco = new List<ObsFiscoViewModel>();
        /// <summary>
        /// Grid source for defensives; rows typed here are saved only if they also reach
        /// listDefensivosValidos.
        /// </summary>
        public List<DefensivosAgricolas> listDefensivos = new List<DefensivosAgricolas>();
        /// <summary>
        /// Receives rows accepted during row validation plus any loaded from the movement; only
        /// this list is written back on save.
        /// </summary>
        public List<DefensivosAgricolas> listDefensivosValidos = new List<DefensivosAgricolas>();

        public Movimento selMovimento;
        /// <summary>
        /// Set by fillInformacoesFisco; saveForm declares a local with the same name that hides
        /// this field.
        /// </summary>
        InformacaoFiscoViewModel infoFisco;
        public SaidaUIInformacoesNota(Movimento movimento)
        {
            // Runs before InitializeComponent, so any exception it raises leaves the constructor
            // before any control exists.
            MovimentoBLL.isValidOperacoesBridge(movimento, false);

            InitializeComponent();
            selMovimento = movimento;
            fillForm();

            // F2 still reaches saveForm when this is disabled, so on that path the isNotEditable
            // check in validForm is what blocks saving.
            biSalvar.IsEnabled = !movimento.Efetivado;
        }

        /// <summary>
        /// Throws ExceptionFP on the first broken rule, which saveForm shows in the status bar. A
        /// chosen entity type needs a non-zero percentage, and the guide fields must be filled
        /// together. Example: guide type chosen, UF "SP" and an empty number fails the second guide
        /// clause.
        /// </summary>
        private void validForm()
        {
            if (selMovimento.isNotEditable) throw new ExceptionFP("Movimento já efetivado.");
            if (cbTipoEnte.getIntValue(false).isNotZero() && txtPercEnteGov.getDecimalValue().isZero()) throw new ExceptionFP("É necessário preencher o percentual de redução");

            if (((txtNumeroGuia.getIntValue().isNotZero() && (cbTipoGuia.getIntValue(false).isZero() || txtUfGuia.getStringValue().isEmpty())) ||
                (cbTipoGuia.getIntValue(false).isNotZero() && (txtNumeroGuia.getStringValue().isEmpty() || txtUfGuia.getStringValue().isEmpty())))) throw new ExceptionFP("É necessário preencher todas as informações obrigatórias de informações agropecuárias");
        }
        private void btnSalvar_Click(object sender, RoutedEventArgs e) => saveForm();
        private void searchCidade_Click(object sender, RoutedEventArgs e) => callCidadeSearch(txtCidade.DisplayText);
        /// <summary>
        /// Opens the city search modally, pre-filtered with the typed text.
        /// </summary>
        private void callCidadeSearch(string start_filtro)
        {
            using (CidadesSearch c = new CidadesSearch(start_filtro))
            {
                c.ShowDialog();
                // Assigned however the dialog was closed, and written to the movement at once
                // rather than at save.
                selMovimento.CidadePrestacao = c.selObj;
                fillCidade();
            }
        }
        private void fillCidade()
        {
            txtCidade.EditValue = selMovimento.CidadePrestacao.Cidade;
            txtUF.EditValue = selMovimento.CidadePrestacao.UF;
        }
        private void txtCidade_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callCidadeSearch(txtCidade.DisplayText);
        }
        private void txtCidade_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Looks up the city by UF plus name first, and falls back to the name alone when that
            // finds nothing (empty Ide).
            selMovimento.CidadePrestacao = CidadesBLL.get(txtUF.DisplayText, txtCidade.DisplayText);

            if (selMovimento.CidadePrestacao.Ide.isEmpty()) selMovimento.CidadePrestacao = CidadesBLL.get(txtCidade.DisplayText);
            // The UF box is overwritten with the found city's UF, so a city typed with the wrong
            // UF gets its UF corrected when the fallback finds it by name.
            txtUF.EditValue = selMovimento.CidadePrestacao.UF;
        }
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2)) saveForm();
        }
        private void saveForm()
        {
            try
            {
                // Validation comes before any assignment, so an invalid form leaves these fields
                // of the movement untouched.
                validForm();
                selMovimento.Ref_Interna = txtReferenciaInterna.DisplayText;
                selMovimento.xNEmp = txtNotaDeEmpenho.DisplayText;
                selMovimento.xPed = txtPedido.DisplayText;
                selMovimento.xCont = txtContrato.DisplayText;
                selMovimento.IndicadorConsumidorFinal = cbIndFinal.getIntValue(false);

                selMovimento.tpEnteGov = cbTipoEnte.getIntValue(false);
                selMovimento.tpOperGov = cbTipoOperacao.getIntValue(false);
                selMovimento.pRedutor = txtPercEnteGov.getDecimalValue();

                InformacaoFiscoViewModel infoFisco = new InformacaoFiscoViewModel() { infAdFisco = txtInfAdFisco.getStringValue(), listObsFisco = listObservacaoFisco };
                selMovimento.InformacoesFisco = infoFisco.toJson();

                // An empty list is stored as an empty string, which fillDefensivos reads as no
                // stored data on the next load.
                selMovimento.DefensivosAgricolas = listDefensivosValidos.isNotEmpty() ? listDefensivosValidos.toJson() : string.Empty;

                // Guide fields are written when a guide number is present, or when no guide type
                // is chosen, so a cleared guide is removed from the movement.
                if (txtNumeroGuia.getStringValue().isNotEmpty() || cbTipoGuia.getIntValue(false).isZero())
                {
                    selMovimento.tpGuia = cbTipoGuia.getIntValue(false);
                    selMovimento.UfGuia = txtUfGuia.getStringValue();
                    selMovimento.SerieGuia = txtSerieGuia.getStringValue();
                    selMovimento.NumeroGuia = txtNumeroGuia.getStringValue();
                }

                // Set only after every write succeeds; this closes the window and reports success
                // to the caller.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void fillForm()
        {
            txtReferenciaInterna.EditValue = selMovimento.Ref_Interna;
            txtContrato.EditValue = selMovimento.xCont;
            txtPedido.EditValue = selMovimento.xPed;
            txtNotaDeEmpenho.EditValue = selMovimento.xNEmp;
            txtCidade.EditValue = selMovimento.CidadePrestacao.Cidade;
            txtUF.EditValue = selMovimento.CidadePrestacao.UF;

            // Each combo is filled before its value is selected, since the selection looks up an
            // item by its int value.
            cbIndFinal.Items.AddRange(EnumExtends<IndicadorConsumidorFinalEnumerator>.toList(false, true).Select(i => i.getItemFromEnum()).ToArray());
            cbIndFinal.selectIndexFromIntValue(selMovimento.IndicadorConsumidorFinal);
            cbTipoEnte.fillByEnum<TipoEnteGovernamentalEnumerator>(false, false, false);
            cbTipoEnte.selectIndexFromIntValue(selMovimento.tpEnteGov);
            cbTipoOperacao.fillByEnum<TipoOperacaoEnteGovernamentalEnumerator>(true, false, false);
            cbTipoOperacao.selectIndexFromIntValue(selMovimento.tpOperGov);
            txtPercEnteGov.EditValue = selMovimento.pRedutor;
            // Called after cbTipoEnte has its value, because visibility and height depend on it.
            fillEnteGov();

            fillInformacoesFisco();
            fillDefensivos();

            cbTipoGuia.fillByEnum<TipoGuiaInformacoesAgriculasEnumerator>(false, false, false);
            cbTipoGuia.selectIndexFromIntValue(selMovimento.tpGuia);
            txtUfGuia.EditValue = selMovimento.UfGuia;
            txtSerieGuia.EditValue = selMovimento.SerieGuia;
            txtNumeroGuia.EditValue = selMovimento.NumeroGuia;
        }

        private void fillEnteGov()
        {
            lgEnteGov.Visibility = cbTipoEnte.getIntValue(false).isNotEquals(((int)TipoEnteGovernamentalEnumerator.Nenhum)).toVisibility(false);
            // The window grows from 555 to 615 to make room for the entity group when a type other
            // than Nenhum is chosen.
            InformacaoNota.Height = cbTipoEnte.getIntValue(false).isNotEquals(((int)TipoEnteGovernamentalEnumerator.Nenhum)) ? 615 : 555;
        }

        private void fillInformacoesFisco()
        {
            // Stored JSON takes precedence; otherwise the operation's default text is shown along
            // with the empty list.
            if (selMovimento.InformacoesFisco.isNotEmpty())
            {
                infoFisco = JsonConvert.DeserializeObject<InformacaoFiscoViewModel>(selMovimento.InformacoesFisco);
                txtInfAdFisco.EditValue = infoFisco.infAdFisco;
                // The chained assignment makes the grid and the field share one list, so grid
                // edits land in what saveForm saves.
                gridObsFisco.ItemsSource = listObservacaoFisco = infoFisco.listObsFisco;
            }
            else
            {
                txtInfAdFisco.EditValue = selMovimento.Operacao.infAdFisco;
                gridObsFisco.ItemsSource = listObservacaoFisco;
            }
        }
        private void fillDefensivos()
        {
            if (selMovimento.DefensivosAgricolas.isNotEmpty())
            {
                // The deserialized list is shared by the movement, the grid and listDefensivos.
                selMovimento.listDefensivosAgricolas = JsonConvert.DeserializeObject<List<DefensivosAgricolas>>(selMovimento.DefensivosAgricolas);
                gridDefensivos.ItemsSource = listDefensivos = selMovimento.listDefensivosAgricolas;
                // Loaded rows are copied into the valid list, so they are saved again without
                // passing row validation.
                listDefensivosValidos.AddRange(selMovimento.listDefensivosAgricolas);
            }
            else gridDefensivos.ItemsSource = listDefensivos;
        }
        private void cbTipoEnte_SelectedIndexChanged(object sender, RoutedEventArgs e) => fillEnteGov();
        private void tableViewObsFisco_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    bStatus.resetContent();
                    // Runs before Remove; a failure here is caught below and shown without
                    // changing the list.
                    gridObsFisco.validSelectedRow();

                    listObservacaoFisco.Remove(gridObsFisco.getSelectedItem<ObsFiscoViewModel>());
                    // Redraws the grid from the list that was just changed.
                    gridObsFisco.RefreshData();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void tableViewObsFisco_ValidateCell(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // Campo and Valor cells must be non-empty; an edit to any other column when 20
                // observations exist only posts a message in the status bar.
                if (e.Column.FieldName.Equals("Campo") || e.Column.FieldName.Equals("Valor"))
                {
                    if ((e.Value as string).isEmpty())
                    {
                        e.IsValid = false;
                        throw new ExceptionFP("Campo do observação do fisco inválido");
                    }
                }
                else if (listObservacaoFisco.Count.Equals(20)) throw new ExceptionFP($"Quantidade máxima de observações do fisco atingida ({20})");
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void tableViewDefensivos_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    bStatus.resetContent();
                    gridDefensivos.validSelectedRow();

                    listDefensivos.Remove(gridDefensivos.getSelectedItem<DefensivosAgricolas>());
                    // Removed from both lists so the deleted row is neither shown nor saved.
                    listDefensivosValidos.Remove(gridDefensivos.getSelectedItem<DefensivosAgricolas>());
                    gridDefensivos.RefreshData();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        private void tableViewDefensivos_ValidateRow(object sender, DevExpress.Xpf.Grid.GridRowValidationEventArgs e)
        {
            try
            {
                bStatus.resetContent();
                // Each finished row is handed to the business layer together with the valid list;
                // any exception marks the row invalid and shows its message.
                MovimentoBLL.validAndInsertDefensivosAgricolas(e.Row as DefensivosAgricolas, listDefensivosValidos);
                // Commits the row's edit once the business layer has accepted it.
                tableViewDefensivos.CommitEditing();
            }
            catch (Exception ex)
            {
                e.IsValid = false;
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// NoAction suppresses the grid's own invalid-row message, leaving the status bar as the
        /// only feedback.
        /// </summary>
        private void tableViewDefensivos_InvalidRowException(object sender, DevExpress.Xpf.Grid.InvalidRowExceptionEventArgs e) => e.ExceptionMode = DevExpress.Xpf.Grid.ExceptionMode.NoAction;
    }
}
