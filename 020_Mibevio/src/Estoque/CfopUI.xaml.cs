/*
 * Edits a single CFOP record: its code, its name and, for output CFOPs only, a grid that maps
 * destination CFOPs to lists of operation ids. The window loads entrada operations for the grid's
 * combo, checks access permission and binds itself as DataContext. fillForm and
 * txtCodigo_LostFocus push a Cfop into the controls and call showGrid, which turns the JSON stored
 * in cfop.CfopOperacoes into CfopOperacoesContainer rows. saveForm validates the form, serializes
 * those rows back to JSON, writes a log entry and saves through CfopBLL. The grid handlers allow
 * editing only in the new-item row, require both cells, and hide operations already used in other
 * rows.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.Input.CfopInputModels;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Extensions;
using OperacaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Interaction logic for CfopUI.xaml
    /// </summary>
    public partial class CfopUI : ThemedWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for CfopOperacoes; initializeWindow sets it directly, without raising a
        /// change notification.
        /// </summary>
        private ObservableCollection<CfopOperacoesContainer> _cfopOperacoes;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ObservableCollection<CfopOperacoesContainer> CfopOperacoes
        {
            get { return _cfopOperacoes; }
            // Replacing the collection raises PropertyChanged so the grid rebinds; showGrid relies
            // on this each time it builds a new collection.
            set
            {
                _cfopOperacoes = value;
                OnPropertyChanged(nameof(CfopOperacoes));
            }
        }

        public List<Operacao> ListaOperacoes { get; set; }

        /// <summary>
        /// The record being edited; clearForm, txtCodigo_LostFocus and the Cfop constructor replace
        /// it, and saveForm fills it from the controls.
        /// </summary>
        public Cfop cfop = new Cfop();

        public CfopUI()
        {
            initializeWindow();
        }

        public CfopUI(CfopView pai)
        {
            initializeWindow();
        }

        public CfopUI(Cfop _cfop)
        {
            this.initializeWindow();
            this.cfop = _cfop;
            this.fillForm();
            this.txtNome.focusAndSelectAll();
        }

        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            // Only operations of the Entrada type are offered, ordered by Codigo, as choices for
            // the grid's combo.
            List<Operacao> result = OperacaoBLL.list("", new List<string>() { OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada.toString() });
            ListaOperacoes = result.OrderBy(i => i.Codigo).ToList();

            _cfopOperacoes = new ObservableCollection<CfopOperacoesContainer>();
            InitializeComponent();
            // The operations group stays hidden until showGrid finds an output CFOP.
            lgCfopOperacoes.Visibility = Visibility.Collapsed;

            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.CFOP, TipoPermissionEnumerator.Acessar, null);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.CFOP.logAcessou(), Tela.CFOP, false);

            // Set last so that bindings read ListaOperacoes and CfopOperacoes already filled;
            // ListaOperacoes raises no change notification, so it must be filled before this
            // point.
            DataContext = this;
        }

        private void clearForm()
        {
            // Resets to a new empty Cfop; fillForm then shows a blank, editable code and calls
            // showGrid with code 0.
            bStatus.resetContent(); cfop = new Cfop(); fillForm(); txtCodigo.IsEnabled = true;
            this.txtCodigo.focusAndSelectAll();
        }

        private bool validForm()
        {
            if (String.IsNullOrEmpty(this.txtCodigo.Text))
            {
                this.bStatus.Content = "Código é obrigatório."; this.txtCodigo.Focus();
                return false;
            }

            // The check accepts 1 to 9999, as the message says, and the spin editor
            // allows up to 9999.
            if (this.txtCodigo.getIntValue() < 1 || this.txtCodigo.getIntValue() > 9999)
            {
                this.bStatus.Content = "Código deve ser entre 1 e 9999."; this.txtCodigo.Focus();
                return false;
            }

            if (String.IsNullOrEmpty(this.txtNome.Text))
            {
                this.bStatus.Content = "Nome é obrigatório"; this.txtNome.Focus();
                return false;
            }

            return true;
        }

        private void saveForm(bool close)
        {
            try
            {
                if (validForm())
                {
                    // Commits a pending grid edit so that a row still being typed is included in
                    // the serialized list.
                    this.tableViewCfopOperacoes.CommitEditing();
                    List<CfopOperacoesInputModel> cfopOperacoesInputModels = new List<CfopOperacoesInputModel>();

                    // The JSON is rewritten only while the grid is visible; otherwise
                    // cfop.CfopOperacoes keeps whatever value it already had.
                    if (lgCfopOperacoes.IsVisible)
                    {
                        if (CfopOperacoes.Any())
                        {
                            foreach (var item in this.CfopOperacoes)
                            {
                                // Operacoes holds the selected values as objects, and each is cast
                                // back to Guid; a row with destino "1102" and two operations
                                // becomes a model with CfopDestino 1102 and a list of those two
                                // Guids.
                                var operacoes = item.Operacoes as IEnumerable<object>;
                                cfopOperacoesInputModels.Add(new CfopOperacoesInputModel
                                {
                                    CfopDestino = item.CfopDestino.toInt(),
                                    Operacoes = operacoes.Cast<Guid>().ToList(),
                                });
                            }
                        }

                        // An empty grid still serializes, producing an empty JSON array.
                        cfop.CfopOperacoes = JsonConvert.SerializeObject(cfopOperacoesInputModels);
                    }

                    cfop.Codigo = this.txtCodigo.getIntValue();
                    cfop.Nome = this.txtNome.getStringValue();

                    // The permission check runs before the log entry and the save, and any
                    // exception from these steps is shown in the status bar.
                    PermissionValidatorBLL.valPermissao(Tela.CFOP, TipoPermissionEnumerator.Gravar, null);

                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.CFOP.logGravou(cfop.Codigo.ToString()), Tela.CFOP, false);
                    CfopBLL.save(cfop);

                    // After a successful save the code field is locked, so later saves keep the
                    // same code.
                    this.txtCodigo.IsEnabled = false;
                    this.bStatus.Content = "Gravado.";
                    if (close)
                        this.Close();
                }
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void fillForm()
        {
            try
            {
                // A zero code shows as blank, and the code field is editable only for a new
                // record, where the code is 0.
                this.txtCodigo.EditValue = this.cfop.Codigo.emptyIfZero();
                this.txtNome.EditValue = this.cfop.Nome;
                this.txtCodigo.IsEnabled = (this.cfop.Codigo.isZero());

                this.showGrid(cfop.Codigo);
            }
            catch (Exception ex)
            {
                this.bStatus.setExceptionMessage(ex);
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            // Leaving the code field loads the record with that code and replaces cfop with the
            // result; a positive code fills the whole form, otherwise the typed code alone decides
            // whether the grid is shown.
            this.cfop = CfopBLL.get(this.txtCodigo.getIntValue());
            if (this.cfop.Codigo.isGreaterThanZero())
                this.fillForm();
            else
                this.showGrid(this.txtCodigo.getIntValue());
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 starts a new record.
            if (e.Key.Equals(Key.F2))
                this.saveForm(true);
            else if (e.Key.Equals(Key.F3))
                this.saveForm(false);
            else if (e.Key.Equals(Key.F5))
                this.clearForm();
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e) => this.saveForm(true);

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e) => this.saveForm(false);

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e) => this.clearForm();

        private void tableViewCfopOperacoes_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.Delete))
                {
                    this.bStatus.resetContent();
                    this.gridCfopOperacoes.validSelectedRow();

                    var selectedItem = this.gridCfopOperacoes.getSelectedItem<CfopOperacoesContainer>();
                    if (selectedItem != null)
                    {
                        // Removal is queued on the dispatcher so that it runs after the grid
                        // finishes handling the key event.
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CfopOperacoes.Remove(selectedItem);
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void tableViewCfopOperacoes_ValidateRow(object sender, GridRowValidationEventArgs e)
        {
            try
            {
                var container = this.tableViewCfopOperacoes.toObjectFromRowIndex<CfopOperacoesContainer>(e.RowHandle);

                if (container == null)
                    return;

                // Read as List<object>, the type showGrid builds for each row.
                var operacoes = container.Operacoes as List<object>;

                // A row missing either the destino or at least one operation has its edit
                // cancelled, and the message goes to the status bar.
                if (container.CfopDestino.isEmpty() || operacoes.isEmpty())
                {
                    throw new Exception("Preencha todos os campos da grid");
                }

            }
            catch (Exception ex)
            {
                this.tableViewCfopOperacoes.CancelRowEdit();
                bStatus.setExceptionMessage(ex);
            }
        }

        private void tableViewCfopOperacoes_ValidateCell(object sender, GridCellValidationEventArgs e)
        {
            try
            {
                // A non-empty destino must pass Cfop.isCfopEntrada; an empty value passes this
                // check and is caught by ValidateRow instead.
                if (e.Column.Equals(colCfopDestino) && e.Value.toString().isNotEmpty() && !Cfop.isCfopEntrada(e.Value.toInt()))
                {
                    throw new Exception("O CFOP de destino deve ser de entrada.");
                }
            }
            catch (Exception ex)
            {
                this.tableViewCfopOperacoes.CancelRowEdit();
                bStatus.setExceptionMessage(ex);
            }
        }

        private void tableViewCfopOperacoes_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // Editors open only in the new-item row, so existing rows are read-only and can only
            // be removed with Delete.
            if (e.RowHandle.isNotEquals(GridControl.NewItemRowHandle))
                e.Cancel = true;
        }

        private void tableViewCfopOperacoes_ShownEditor(object sender, EditorEventArgs e)
        {
            if (e.Column.FieldName.Equals("Operacoes"))
            {
                ComboBoxEdit comboEdit = e.Editor as ComboBoxEdit;

                if (comboEdit != null)
                {
                    var ids = new List<Guid>();
                    // Collects the operation ids chosen in every other row; the row being edited
                    // is skipped so that its own choices stay visible.
                    foreach (var item in CfopOperacoes)
                    {
                        if (item != e.Row)
                        {
                            var itens = item.Operacoes as IEnumerable;
                            var list = itens?.Cast<Guid>();
                            if (list != null)
                                ids.AddRange(list);
                        }
                    }

                    if (ids.Any())
                    {
                        // Ids a and b give "Not(Ide='a') And Not(Ide='b')", which hides both from
                        // this row's combo, so each operation can be picked in only one row.
                        var lists = ids.Select(id => $"Not(Ide='{id}')");
                        var combinedSearch = String.Join(" And ", lists);

                        comboEdit.FilterCriteria = DevExpress.Data.Filtering.CriteriaOperator.Parse(combinedSearch);
                    }
                    else
                    {
                        // When no other row has operations, the combo shows every operation.
                        comboEdit.FilterCriteria = null;
                    }
                }
            }
        }
        private void tableViewCfopOperacoes_HiddenEditor(object sender, EditorEventArgs e)
        {
            if (e.Column.FieldName.Equals("Operacoes"))
            {
                var combo = e.Editor as ComboBoxEdit;
                if (combo != null)
                {
                    // Clears the filter when the editor closes, so it does not carry over to the
                    // next row edited.
                    combo.FilterCriteria = null;
                }
            }
        }

        private void showGrid(int codigo)
        {
            // Only output CFOPs, as judged by Cfop.isCfopSaida, get the operations grid; any other
            // code hides it and empties the rows.
            if (Cfop.isCfopSaida(codigo))
            {
                lgCfopOperacoes.Visibility = Visibility.Visible;
                if (cfop.CfopOperacoes.isNotEmpty())
                {
                    List<CfopOperacoesInputModel> cfopOperacoesInputModels = JsonConvert.DeserializeObject<List<CfopOperacoesInputModel>>(cfop.CfopOperacoes);
                    // Each stored model becomes a container with CfopDestino as a string and the
                    // Guids boxed into a List<object>, matching what saveForm and ValidateRow read
                    // back.
                    CfopOperacoes = new ObservableCollection<CfopOperacoesContainer>(cfopOperacoesInputModels.Select(i => new CfopOperacoesContainer
                    {
                        CfopDestino = i.CfopDestino.ToString(),
                        Operacoes = i.Operacoes.Cast<object>().ToList(),
                    }));
                }
                else
                {
                    CfopOperacoes = new ObservableCollection<CfopOperacoesContainer>();
                }
            }
            else
            {
                lgCfopOperacoes.Visibility = Visibility.Collapsed;
                CfopOperacoes = new ObservableCollection<CfopOperacoesContainer>();
            }
        }
    }
}
