/*
 * Shows a DevExpress ribbon window for creating and editing one vehicle record, including a list
 * of up to three linked trailer vehicles. Every constructor runs initializeWindow, which checks
 * the user, fills the combo boxes, clears the form and binds the trailer grid. Leaving the code
 * field loads the stored vehicle through VeiculoBLL.get. Saving copies every control back into the
 * shared obj field, stores the trailers' Ide values as JSON and calls VeiculoBLL.saveLog. A plate
 * lookup can fill brand, model, years and plate state from an external plate API, and closing the
 * window refreshes the parent list view.
 */
using BLL;
using BLL.ApiPlacas;
using DAL.Repositorys;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.TransporteEnumerators;
using static Entity.Keys;
using Entity.Models.View.ApiPlacasViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using WpfKb.Controls;

namespace MibeVio.Outros.GourmetUIs.VeiculoUIs
{
    public partial class VeiculoUI : DevExpress.Xpf.Ribbon.DXRibbonWindow, IDisposable
    {
        /// <summary>
        /// Parent list view, refreshed through updateLinq when this window closes; stays null when
        /// the parameterless constructor is used.
        /// </summary>
        Veiculo_View formPai = null;
        /// <summary>
        /// Trailer found by the search dialog or by a code lookup; it is used only to show its code
        /// in txtReboque, because adicionarReboque fetches the trailer again from the typed code.
        /// </summary>
        Veiculo selReboque = new Veiculo();
        /// <summary>
        /// Item source of gridReboques, kept in the order the trailers were added; adicionarReboque
        /// caps it at three entries and rejects a repeated Ide.
        /// </summary>
        public ObservableCollection<Veiculo> listVeiculoByIde = new ObservableCollection<Veiculo>();

        /// <summary>
        /// Vehicle being edited. clearForm and fillForm() replace it, and saveForm writes the
        /// control values into it before saving.
        /// </summary>
        public Entity.Veiculo obj;
        private List<Entity.Veiculo> listVeiculo;

        /// <summary>
        /// New-record constructor; obj is assigned after initializeWindow because clearForm inside
        /// it replaces obj.
        /// </summary>
        public VeiculoUI(Veiculo_View pai)
        {
            initializeWindow(pai);
            obj = new Entity.Veiculo();
        }

        /// <summary>
        /// Edit constructor: obj must be set after initializeWindow, whose clearForm would
        /// overwrite it; fillForm then shows it only if its Codigo is above zero.
        /// </summary>
        public VeiculoUI(Entity.Veiculo o, Veiculo_View pai)
        {
            initializeWindow(pai);
            obj = o;
            fillForm(obj);
        }

        public VeiculoUI()
        {
            obj = new Entity.Veiculo();
            initializeWindow();
        }

        /// <summary>
        /// The theme is set before InitializeComponent creates the controls, and the combos are
        /// filled before clearForm, because clearForm selects index 0 of each.
        /// </summary>
        void initializeWindow(Veiculo_View pai = null)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            App.valCurrentUserActive(TIPO_SERIAL.BLOQUEADO);

            CommonBLL.verifBlockedByModoBridge();

            if (pai != null) formPai = pai;

            // The plate-import ribbon item is visible only when the current branch has a plate API
            // token.
            biImportarPlaca.IsVisible = Login.get.Filial.TokenApiPlacas.isNotEmpty();

            Entity.Extensions.fillFrom_TIPO_COMBUSTIVEL(cbCombustivel);
            cbCategoriaVeicular.fillByEnum<CategoriaCombinacaoVeicularEnumerator>();
            cbTipoVeiculo.fillFrom_TIPO_VEICULO();
            cbModalidade.fillByEnum<Veiculo.MODALIDADE>();
            cbTipoRodado.fillByEnum<Veiculo.TIPO_RODADO>();
            cbTipoCarroceria.fillByEnum<Veiculo.TIPO_CARROCERIA>();

            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Veiculo);
            BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Veiculo.logAcessou(), Tela.Veiculo, false);

            clearForm();

            // RegisterClassHandler applies to every TextEdit in the application, not to one
            // window, so the static flag keeps a second window from adding the same handler again.
            // SelectAll is queued through the Dispatcher so it runs after the focus change has
            // finished.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit), GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    TextEdit tb = (TextEdit)s;
                    tb.Dispatcher.BeginInvoke(new SimpleDelegate(tb.SelectAll));
                }));
            }

            // XAML bindings resolve against the window itself.
            DataContext = this;

            // The grid is bound to the ObservableCollection, so Add, Remove and Clear on it update
            // the rows directly.
            gridReboques.ItemsSource = listVeiculoByIde;
        }

        /// <summary>
        /// Resets the window to a blank new record, with a new obj, an empty trailer list and
        /// category NENHUM.
        /// </summary>
        void clearForm()
        {
            bStatus.Content = string.Empty;
            obj = new Entity.Veiculo();

            // The code field is re-enabled here because fillForm and saveForm lock it once a
            // record is loaded or saved.
            txtCodigo.IsEnabled = true;
            txtCodigo.Text = string.Empty;
            cbTipoVeiculo.SelectedIndex = 0;

            txtMarca.Text = string.Empty;
            txtModelo.Text = string.Empty;
            txtRNTC.Text = string.Empty;
            cbCombustivel.SelectedIndex = 0;
            txtPlaca.Text = string.Empty;
            txtUFPlaca.Text = string.Empty;
            txtAnoModelo.Text = string.Empty;
            txtAnoFabricacao.Text = string.Empty;
            cbModalidade.SelectedIndex = 0;
            cbTipoRodado.SelectedIndex = 0;
            cbTipoCarroceria.SelectedIndex = 0;
            txtRenavam.Text = string.Empty;
            txtCodigoInternoVeiculo.Text = string.Empty;

            txtCapacidadeM3.Text = string.Empty;
            txtCapacidadeKG.Text = string.Empty;
            txtTara.Text = string.Empty;

            cbCategoriaVeicular.selectIndexFromIntValue(CategoriaCombinacaoVeicularEnumerator.NENHUM.toInt());

            selReboque = new Entity.Veiculo();
            listVeiculoByIde.Clear();

            txtCodigo.Focus();
        }

        /// <summary>
        /// Loads by the typed code; any exception is rethrown to txtCodigo_LostFocus, which reports
        /// it. The overload leaves the form unchanged unless the returned vehicle has Codigo above
        /// zero.
        /// </summary>
        void fillForm()
        {
            try
            {
                if (!string.IsNullOrEmpty(txtCodigo.Text))
                {
                    obj = BLL.VeiculoBLL.get(txtCodigo.getIntValue());
                    fillForm(obj);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fills the controls only for a stored vehicle (Codigo &gt; 0). Combos are selected by the
        /// string form of the stored int values, and the code field is then locked. ExceptionFP
        /// goes to the status bar and other errors go to a message box.
        /// </summary>
        void fillForm(Veiculo o)
        {
            try
            {
                if (o.Codigo > 0)
                {
                    txtCodigo.EditValue = o.Codigo;
                    cbTipoVeiculo.selectIndexFromStringValue(o.Tipo.ToString());

                    txtMarca.EditValue = o.Marca;
                    txtModelo.EditValue = o.Modelo;
                    txtRNTC.EditValue = o.RNTC;
                    cbCombustivel.selectIndexFromStringValue(o.Combustivel.ToString());

                    txtPlaca.EditValue = o.Placa;
                    txtUFPlaca.EditValue = o.Placa_UF;
                    txtAnoModelo.EditValue = o.Ano_Modelo;
                    txtAnoFabricacao.EditValue = o.Ano_Fabricacao;

                    cbModalidade.selectIndexFromStringValue(o.Modalidade.ToString());
                    cbTipoRodado.selectIndexFromStringValue(o.TipoRodado.ToString());
                    cbTipoCarroceria.selectIndexFromStringValue(o.TipoCarroceria.ToString());

                    txtRenavam.EditValue = o.Renavam;
                    txtCodigoInternoVeiculo.EditValue = o.CodigoInternoVeiculo;

                    txtCapacidadeKG.EditValue = o.CapacidadeKG;
                    txtCapacidadeM3.EditValue = o.CapacidadeM3;
                    txtTara.EditValue = o.Tara;

                    cbCategoriaVeicular.selectIndexFromIntValue(o.CategoriaVeicular.toInt());

                    listVeiculoByIde.Clear();
                    // ReboquesRelacionados holds a JSON array of Guid values; an array of two
                    // Guids, for example, yields two vehicles fetched by
                    // VeiculoBLL.listVeiculoByIde and added to the grid.
                    if (o.ReboquesRelacionados.isNotEmpty()) BLL.VeiculoBLL.listVeiculoByIde(JsonConvert.DeserializeObject<List<Guid>>(o.ReboquesRelacionados)).ForEach(listVeiculoByIde.Add);

                    txtCodigo.IsEnabled = false;
                }
            }
            catch (ExceptionFP e)
            {
                bStatus.Content = e.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Throws ExceptionFP and focuses the faulty control when the code is empty or zero, or
        /// when no vehicle type is selected. Text such as "0" fails the first test, and non-numeric
        /// text makes int.Parse throw a FormatException, which callers show in a message box.
        /// </summary>
        void validSaveForm()
        {
            if (string.IsNullOrWhiteSpace(txtCodigo.Text) || int.Parse(txtCodigo.Text).Equals(0))
            {
                txtCodigo.Focus();
                throw new ExceptionFP("Código é obrigatório");
            }
            if (cbTipoVeiculo.SelectedIndex.Equals(-1))
            {
                cbTipoVeiculo.Focus();
                throw new ExceptionFP("O tipo do veículo é obrigatório");
            }
        }

        /// <summary>
        /// Validation runs first, so a failed check leaves obj untouched. Text fields are read
        /// through DisplayText and the capacity and tare fields through getDecimalValue.
        /// </summary>
        void saveForm(bool close)
        {
            UnitOfWork unit = null;
            try
            {
                bStatus.Content = "Aguarde salvando...";

                validSaveForm();

                obj.Codigo = txtCodigo.getIntValue();
                obj.Tipo = cbTipoVeiculo.getIntValue();

                obj.Marca = txtMarca.DisplayText;
                obj.Modelo = txtModelo.DisplayText;
                obj.RNTC = txtRNTC.DisplayText;
                obj.Combustivel = cbCombustivel.getIntValue();

                obj.Placa = txtPlaca.DisplayText;
                obj.Placa_UF = txtUFPlaca.DisplayText;
                obj.Ano_Modelo = txtAnoModelo.DisplayText;
                obj.Ano_Fabricacao = txtAnoFabricacao.DisplayText;

                obj.Modalidade = cbModalidade.getIntValue();
                obj.TipoRodado = cbTipoRodado.getIntValue();
                obj.TipoCarroceria = cbTipoCarroceria.getIntValue();
                obj.Renavam = txtRenavam.DisplayText;
                obj.CodigoInternoVeiculo = txtCodigoInternoVeiculo.DisplayText;

                obj.CapacidadeKG = txtCapacidadeKG.getDecimalValue();
                obj.CapacidadeM3 = txtCapacidadeM3.getDecimalValue();
                obj.Tara = txtTara.getDecimalValue();

                obj.CategoriaVeicular = cbCategoriaVeicular.getIntValue();
                // The trailers' Ide values are stored as JSON in grid order; fillForm reads them
                // back with JsonConvert.
                obj.ReboquesRelacionados = listVeiculoByIde.Select(i => i.Ide).toJson();

                VeiculoBLL.saveLog(obj);

                // After a save the code is locked, so later saves from this window write to the
                // same record.
                txtCodigo.IsEnabled = false;
                bStatus.Content = "Gravado.";

                if (close) this.Close();
            }
            catch (Exception)
            {
                if (unit != null) unit.Rollback();
                // Rethrown so the click and key handlers can show the message.
                throw;
            }
        }

        /// <summary>
        /// Asks VeiculoBLL for the next code only while the code field is enabled, that is, while
        /// no stored record is loaded.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCodigo.IsEnabled)
                {
                    txtCodigo.Text = VeiculoBLL.nextCodigo().ToString();
                    cbTipoVeiculo.Focus();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Saves and keeps the window open for further edits.
        /// </summary>
        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                saveForm(false);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Saves and closes the window.
        /// </summary>
        private void btnGravar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                saveForm(true);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void biNovo_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        private void biImportarPlaca_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => importarPlaca();

        /// <summary>
        /// Hyphens are removed from the plate before the lookup, so "AAA-0000" is sent as
        /// "AAA0000". A null result leaves the form unchanged, and null fields, including a missing
        /// extra block, become empty strings. Only five fields are filled, errors go to the status
        /// bar, and the splash screen is hidden in finally.
        /// </summary>
        private void importarPlaca()
        {
            try
            {
                App.initializeSplashScreen("Buscando informações do veículo pela placa, aguarde...");
                ApiPlacasViewModel placa = ApiPlacasBLL.GetDadosPlaca(txtPlaca.DisplayText.Replace("-",string.Empty), Login.get.Filial.TokenApiPlacas);

                if (placa != null)
                {
                    txtMarca.EditValue = placa.marca ?? string.Empty;
                    txtModelo.EditValue = placa.modelo ?? string.Empty;
                    txtAnoModelo.EditValue = placa.anoModelo ?? string.Empty;
                    txtAnoFabricacao.EditValue = placa.extra?.ano_fabricacao ?? string.Empty;
                    txtUFPlaca.EditValue = placa.extra?.uf_placa ?? string.Empty;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            finally
            {
                CommonVr.hideSplashScreen();
            }
        }

        /// <summary>
        /// F2 saves and closes, F3 saves and stays open, F5 clears the form and F8 runs the plate
        /// lookup.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.F2)
                {
                    saveForm(true);
                }
                if (e.Key == Key.F3)
                {
                    saveForm(false);
                }
                else if (e.Key.Equals(Key.F5))
                {
                    clearForm();
                }
                else if (e.Key.Equals(Key.F8))
                {
                    importarPlaca();
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Refreshes the parent list so it shows what was saved here.
        /// </summary>
        private void DXRibbonWindow_Closed(object sender, EventArgs e)
        {
            if (formPai != null) formPai.updateLinq();
        }

        /// <summary>
        /// Leaving the code field loads the matching stored vehicle, if there is one.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                fillForm();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Holds nothing to release; the method only satisfies IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The trailer entry, the vehicle information group and the tire type share one visibility,
        /// computed by toVisibilityInverse from whether the selected type equals REBOQUE.
        /// </summary>
        private void cbTipoVeiculo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            liReboque.Visibility = lgInformacoesVeiculo.Visibility = liTipoRodado.Visibility = cbTipoVeiculo.getIntValue().Equals((int)Veiculo.TIPO_VEICULO.REBOQUE).toVisibilityInverse();
        }

        /// <summary>
        /// Enter or Tab adds the typed trailer. Marking the key handled stops Tab from moving
        /// focus, so adicionarReboque can keep focus in the field.
        /// </summary>
        private void txtReboque_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Tab))
                {
                    adicionarReboque();
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Opens the search dialog with the typed text and takes SelObject whatever the dialog
        /// returns. Only the code is shown; the trailer is added later by Enter, Tab or OK.
        /// </summary>
        private void callSearchReboque()
        {
            try
            {
                using (VeiculoUI_Search search = new VeiculoUI_Search(txtReboque.getStringValue(), true))
                {
                    bool? searchResult = search.ShowDialog();
                    selReboque = search.SelObject;
                    fillReboque();
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Looks up the typed code and rewrites the field from the result, so a zero code shows as
        /// empty.
        /// </summary>
        private void txtReboque_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selReboque = VeiculoBLL.get(txtReboque.getIntValue());
                fillReboque();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fillReboque() => txtReboque.EditValue = selReboque.Codigo.emptyIfZero();

        private void searchReboque_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchReboque();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Delete removes the selected row from the bound collection, which also removes it from
        /// the grid.
        /// </summary>
        private void tableViewReboques_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete)) listVeiculoByIde.Remove((Veiculo)gridReboques.SelectedItem);
        }

        /// <summary>
        /// The checks run in a fixed order. An unknown code (empty Ide) returns silently, then the
        /// limit of three is checked, then duplicates, then the REBOQUE type. With three trailers
        /// listed, a fourth is refused for the limit even if it is a duplicate. On success the
        /// field is cleared and refocused for the next entry.
        /// </summary>
        private void adicionarReboque()
        {
            try
            {
                Veiculo reboque = VeiculoBLL.get(txtReboque.getIntValue());
                if (reboque.Ide.isEmpty()) return;
                if (listVeiculoByIde.Count >= 3) throw new ExceptionFP("É permitido adicionar no máximo 3 reboques.");
                if (listVeiculoByIde.Any(i => i.Ide.Equals(reboque.Ide))) throw new ExceptionFP("Este reboque já foi adicionado.");
                if (reboque.Tipo.isNotEquals((int)Veiculo.TIPO_VEICULO.REBOQUE))
                {
                    txtReboque.EditValue = string.Empty;
                    throw new ExceptionFP("Não é possível adicionar um veículo que não é do tipo reboque.");
                }

                listVeiculoByIde.Add(reboque);
                txtReboque.EditValue = null;
                txtReboque.Focus();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e) => adicionarReboque();

        /// <summary>
        /// Delegate used to queue TextEdit.SelectAll through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so it is shared by every VeiculoUI window in the process.
        /// </summary>
        private static bool selectAllRegistrado;
    }
}
