/*
 * Edits one permission group: its code, name, superuser and all-branches flags, its tree of screen
 * permissions, and its lists of allowed branches, operations and sales price tables. A constructor
 * optionally loads the group, then initializeWindow runs the access checks and calls fillForm.
 * fillForm reloads the permissions and the three link lists from the BLL for selObj and redraws
 * the grids through clearObj and fillObj. Adding and deleting links only changes the in-memory
 * lists: a deletion marks the row's Status, and the grids hide deleted rows. saveForm copies the
 * form into selObj through fillObjSave and saves it in one transaction, while import and export
 * move the whole group as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using BLL;
using Util;
using System.Windows.Input;
using System.Windows;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity.Enumerators;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Data;
using Util.Exceptions;
using System.IO;
using Newtonsoft.Json;
using Microsoft.Win32;
using Util.CustomClasses;
using Util.Enumerators;
using System.Collections.ObjectModel;

namespace MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs
{
    public partial class PermissaoGrupoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// The group being edited. A fresh instance has an empty Ide, and fillForm and
        /// callFuncionarios read that empty Ide as "not saved yet".
        /// </summary>
        Permissao_Grupo selObj = new Permissao_Grupo();
        /// <summary>
        /// Working copies of the group's links. Rows marked deleted stay in these lists, so the
        /// deletion can travel with selObj when fillObjSave assigns the lists to it; only the grids
        /// filter those rows out.
        /// </summary>
        List<Permissao_Grupo_Filial> selPermissoesFiliais = new List<Permissao_Grupo_Filial>();
        List<Permissao_Grupo_Operacao> selPermissoesOperacoes = new List<Permissao_Grupo_Operacao>();
        List<PermissaoGrupoTabelaPreco> selPermissoesTabelasPreco = new List<PermissaoGrupoTabelaPreco>();
        Filial selFilial;
        /// <summary>
        /// The last operation resolved by txtOperacao_LostFocus or callSearchOperacao.
        /// addPermissao_Operacao attaches this object to a new link but takes the code from the
        /// text box, so the two must describe the same operation.
        /// </summary>
        Operacao selOperacao = new Operacao();
        TabelaPreco selTabelaPreco = new TabelaPreco();
        ObservableCollection<Permissao> collectionPermissoes = new ObservableCollection<Permissao>();
        /// <summary>
        /// Every screen ordered by name, loaded once. fillPermissoes builds the full permission
        /// tree from it, and buscarPermissoes uses a filtered set instead.
        /// </summary>
        List<Tela> allTelas = new List<Tela>();
        /// <summary>
        /// Source for cbTabelaPreco. Index 0 is an empty TabelaPreco acting as "no selection":
        /// addPermissaoTabelaPreco rejects it by its empty Ide and resets the combo to it after
        /// each add.
        /// </summary>
        List<TabelaPreco> tabelasPrecoVenda = new List<TabelaPreco>();

        /// <summary>
        /// New group: selObj keeps its empty Ide, so fillForm leaves the fields alone and only
        /// loads the lists and the tree for that empty id.
        /// </summary>
        public PermissaoGrupoUI()
        {
            initializeWindow();
        }

        public PermissaoGrupoUI(Guid ide)
        {
            // The group must be loaded before initializeWindow, because initializeWindow ends with
            // fillForm, which reads selObj.
            selObj = PermissaoGrupoBLL.get(ide);
            initializeWindow();
            this.DataContext = this;
        }

        /// <summary>
        /// Runs the user and mode checks, the permission check and the access log before any data
        /// is loaded. The controls must exist (InitializeComponent) before the combo source is set
        /// and fillForm fills them.
        /// </summary>
        void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.Grupo_Permissoes);
            LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Grupo_Permissoes.logAcessou(), Tela.Grupo_Permissoes);
            allTelas = Tela.TelasOrderByNome;
            // Only sales price tables are listed. The empty entry is inserted at index 0 so the
            // combo can show no choice.
            tabelasPrecoVenda = TabelaPrecoBLL.listAll(true, false, true);
            tabelasPrecoVenda.Insert(0, new TabelaPreco());
            cbTabelaPreco.ItemsSource = tabelasPrecoVenda;
            fillForm();
        }

        /// <summary>
        /// close is true for F2 and Salvar, which close the window on success, and false for F3 and
        /// "save and continue". Here, as everywhere below, ExceptionFP messages go to the status
        /// bar and any other exception opens a message box.
        /// </summary>
        void saveForm(bool close)
        {
            try
            {
                setStatusBar("Aguarde, salvando...");
                // The form is copied into selObj before the write permission check, so selObj
                // already holds the form values even if the save is then refused.
                fillObjSave();
                PermissionValidatorBLL.valPermissao(Tela.Grupo_Permissoes, TipoPermissionEnumerator.Gravar);
                PermissaoGrupoBLL.saveTransaction(selObj, false, true);
                setStatusBar("Gravado com sucesso!");

                if (close)
                    Close();
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Three cases. A saved group (non-empty Ide) fills the fields and locks Codigo. An unsaved
        /// group with clear set resets the fields and unlocks Codigo. An unsaved group without
        /// clear leaves the fields as they are. In every case the permissions and links are read
        /// again from the BLL for selObj.Ide, which replaces any unsaved list edits.
        /// </summary>
        void fillForm(bool clear = false)
        {
            try
            {
                if (selObj.Ide.isNotEmpty())
                {
                    txtCodigo.EditValue = selObj.Codigo.ToString();
                    txtNome.EditValue = selObj.Nome;
                    chkSuperusuario.IsChecked = selObj.Superusuario;
                    chkAcessarTodasFiliais.IsChecked = selObj.Acessa_Todas_Filiais;
                    // Once the group exists its code is fixed. newCodigo_Click checks IsEnabled,
                    // so it won't overwrite this code.
                    txtCodigo.IsEnabled = false;
                }
                else if (clear)
                {
                    // clearForm has just replaced selObj, so these are a new group's default code
                    // and name.
                    txtCodigo.EditValue = selObj.Codigo.ToString();
                    txtNome.EditValue = selObj.Nome;
                    chkSuperusuario.IsChecked = false;
                    chkAcessarTodasFiliais.IsChecked = false;
                    txtCodigo.IsEnabled = true;
                    txtBuscarPermissao.EditValue = string.Empty;
                }

                // The permission list is rebuilt against every screen ordered by name before
                // fillObj draws the tree from it.
                selObj.Permissoes = PermissaoBLL.listPermissao(selObj.Ide, Tela.TelasOrderByNome);
                var permissoesFilial = PermissaoGrupoFilialBLL.listByGrupoJoin(selObj);
                var permissoesOp = PermissaoGrupoOperacaoBLL.listByGrupoJoin(selObj);
                var tabelaPrecoPermitida = PermissaoGrupoTabelaPrecoBLL.listByGrupoJoin(selObj);
                selPermissoesFiliais = permissoesFilial;
                selPermissoesOperacoes = permissoesOp;
                selPermissoesTabelasPreco = tabelaPrecoPermitida;
                // clearObj empties the status bar and the branch and operation entry fields before
                // fillObj rebinds the grids and the tree.
                clearObj();
                fillObj();
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// CommitEditing pushes a tree cell that is still being edited before anything is copied.
        /// Permissoes is not assigned here, because view_CellValueChanged_2 keeps selObj.Permissoes
        /// current as cells change.
        /// </summary>
        void fillObjSave()
        {
            view.CommitEditing();
            selObj.Codigo = txtCodigo.getIntValue();
            selObj.Nome = txtNome.DisplayText;
            selObj.Filiais = selPermissoesFiliais;
            selObj.Operacoes = selPermissoesOperacoes;
            selObj.Superusuario = chkSuperusuario.IsChecked.Value;
            selObj.Acessa_Todas_Filiais = chkAcessarTodasFiliais.IsChecked.Value;
            selObj.TabelaPrecoPermitida = selPermissoesTabelasPreco;
        }

        /// <summary>
        /// Redraws the three grids from the current lists and rebuilds the tree from
        /// selObj.Permissoes.
        /// </summary>
        void fillObj()
        {
            fillListFilial();
            fillListOperacao();
            fillPermissoes();
            fillListTabelaPreco();
        }

        /// <summary>
        /// Starts a new group: replaces selObj with an empty one and redraws with clear set, so the
        /// fields reset and Codigo unlocks.
        /// </summary>
        void clearForm()
        {
            try
            {
                selObj = new Permissao_Grupo();
                fillForm(true);
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void clearObj()
        {
            setStatusBar("");
            clearFieldsPermissaoFilial();
            clearCamposPermissaoOperacao();
        }

        void setStatusBar(string msg = "") => this.bStatus.Content = msg;

        /// <summary>
        /// F2 saves and closes, F3 saves and keeps the window open, F5 starts a new group.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
            {
                saveForm(true);
            }
            else if (e.Key.Equals(Key.F3))
            {
                saveForm(false);
            }
            else if (e.Key.Equals(Key.F5))
            {
                clearForm();
            }
        }

        /// <summary>
        /// Works only while the code is editable, which means a new group. It fills the next code
        /// from the BLL and moves focus to the name.
        /// </summary>
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCodigo.IsEnabled)
                {
                    txtCodigo.EditValue = PermissaoGrupoBLL.nextCodigo();
                    txtNome.Focus();
                }
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e) => saveForm(true);

        private void btnSalvarContinue_Click(object sender, RoutedEventArgs e) => saveForm(false);

        private void btnNovo_Click(object sender, RoutedEventArgs e) => clearForm();

        private void btnFuncionario_Click(object sender, RoutedEventArgs e) => callFuncionarios();

        void callFuncionarios()
        {
            try
            {
                // Employees are linked by the group's Ide, so an unsaved group (empty Ide) is
                // refused with a status message.
                if (selObj.Ide.isEmpty())
                    throw new ExceptionFP("Salve o grupo antes de associar funcionários");
                new PermissaoGrupoFuncionarioUI(selObj).ShowDialog();

            }
            catch (Exception ex)
            {
                setStatusBar(ex.getExceptionMessage());
            }
        }
        #region Codigo

        /// <summary>
        /// Looks up a group by the typed code. If one exists, the window switches to it and
        /// reloads, and edits not yet saved are lost. If none exists, the current state stays, so a
        /// new group can take that code.
        /// </summary>
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                var permissao = PermissaoGrupoBLL.get(txtCodigo.getIntValue());

                if (permissao.Ide.isNotEmpty())
                {
                    selObj = permissao;
                    fillForm();
                }
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #endregion

        #region Permissão Filial

        /// <summary>
        /// Opens the branch search modally, seeded with the typed text. A returned branch with code
        /// 0 means nothing was picked: the box is cleared, and the label shows that empty branch's
        /// name.
        /// </summary>
        private void callSearchFilial(string start_filtro)
        {
            try
            {
                using (var filial_search = new FilialUI_Search(start_filtro))
                {
                    filial_search.ShowDialog();
                    selFilial = filial_search.filialSelected;
                    txtPermissaoFilial.Text = selFilial.Codigo.ToString();
                    lblNomeFilial.Label = selFilial.Nome;

                    if (filial_search.filialSelected.Codigo == 0)
                        txtPermissaoFilial.Text = string.Empty;
                }
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Copies the selected grid row into the entry fields so that callAddFilial can change its
        /// report-only flag. The check column is read as text and compared with "Checked".
        /// </summary>
        void editPermissaoFilial()
        {
            try
            {
                gridPermissaoFilial.validSelectedRow();
                txtPermissaoFilial.EditValue = gridPermissaoFilial.getValueFromRow<int>(tblPermissaoFilial, "Filial.Codigo").toInt();
                lblNomeFilial.Label = gridPermissaoFilial.getValueFromRow<string>(tblPermissaoFilial, "Filial.Nome");
                chkSomenteRelatorio.IsChecked = gridPermissaoFilial.getValueFromRow<string>(tblPermissaoFilial, "Apenas_Relatorio").Equals("Checked");
            }
            catch (ExceptionFP old)
            {
                setStatusBar(old.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        void clearFieldsPermissaoFilial()
        {
            selFilial = new Filial();
            txtPermissaoFilial.Text = string.Empty;
            lblNomeFilial.Label = string.Empty;
            chkSomenteRelatorio.IsChecked = false;
        }

        /// <summary>
        /// Finds the link by the branch code of the selected row and marks it Deletado instead of
        /// removing it, so the save still carries the row. A code with no link gives the "select a
        /// record" message.
        /// </summary>
        void deletaPermissaoFilial()
        {
            try
            {
                gridPermissaoFilial.validSelectedRow();
                int codigo = gridPermissaoFilial.getValueFromRow<int>(tblPermissaoFilial, "Filial.Codigo");
                var deletaPermissao = selPermissoesFiliais.Where(l => l.Filial__Codigo.Equals(codigo)).FirstOrDefault();
                if (deletaPermissao == null) throw new ExceptionFP("Selecione ao menos um registro.");
                deletaPermissao.Status = Registro.Status.Deletado.toInt();
                fillListFilial();
                clearFieldsPermissaoFilial();
                setStatusBar("Filial removida. Clique em salvar para gravar as alterações");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Adds a branch link, or updates an existing one for the same code. The code comes from
        /// the text box, and zero is rejected.
        /// </summary>
        void callAddFilial()
        {
            try
            {
                int filial = txtPermissaoFilial.getIntValue();

                if (filial.isZero())
                    throw new ExceptionFP("Filial inválida.");

                //UNIQUE DATA FILIAL
                var filialPermissao = selPermissoesFiliais.Where(l => l.Filial__Codigo.Equals(filial)).FirstOrDefault() ?? new Permissao_Grupo_Filial();

                // No link for this code yet: a new one gets a new Guid and the group's Ide. For a
                // group not yet saved, that Ide is still empty.
                if (filialPermissao.Ide.isEmpty())
                {
                    var permissao_filial = new Permissao_Grupo_Filial()
                    {
                        Ide = Guid.NewGuid(),
                        Filial__Codigo = filial,
                        Grupo__Ide = selObj.Ide,
                        Apenas_Relatorio = chkSomenteRelatorio.IsChecked.Value,
                        Filial = FilialBLL.get(filial, false)
                    };

                    selPermissoesFiliais.Add(permissao_filial);
                }
                else
                {
                    // For an existing link, the report-only flag is updated, and a deleted link is
                    // revived as CadastroImportado. For example, deleting branch 3 and adding it
                    // again reuses the same row instead of adding a second one.
                    filialPermissao.Apenas_Relatorio = chkSomenteRelatorio.IsChecked.Value;

                    if (filialPermissao.Status.isApagado())
                        filialPermissao.Status = Registro.Status.CadastroImportado.toInt();
                }
                fillListFilial();
                clearFieldsPermissaoFilial();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void fillListFilial()
        {
            // ItemsSource is a lazy query over the list. RefreshData makes the grid evaluate it
            // again after the list or a Status changes. Deleted rows are hidden and the rest are
            // ordered by branch code.
            gridPermissaoFilial.ItemsSource = selPermissoesFiliais.Where(i => !i.Status.isApagado()).OrderBy(i => i.Filial__Codigo);
            gridPermissaoFilial.RefreshData();
        }

        #endregion

        #region Permissão Operação 

        void fillListOperacao()
        {
            gridPermissaoOperacao.ItemsSource = selPermissoesOperacoes.Where(i => !i.Status.isApagado()).OrderBy(i => i.Operacao__Codigo);
            gridPermissaoOperacao.RefreshData();
        }

        void fillListTabelaPreco()
        {
            // Same filter as the other grids, but without sorting, so rows keep the order they
            // were added in.
            gridPermissaoTabelaPreco.ItemsSource = selPermissoesTabelasPreco.Where(i => i.Status.isNotApagado());
            gridPermissaoTabelaPreco.RefreshData();
        }

        /// <summary>
        /// Resolves the typed code to a branch and shows its name. An unknown code (Codigo 0)
        /// clears the box and the report-only flag.
        /// </summary>
        private void txtPermissaoFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                selFilial = FilialBLL.get(txtPermissaoFilial.getIntValue(), false);
                lblNomeFilial.Label = selFilial.Nome;

                if (selFilial.Codigo.isZero())
                {
                    txtPermissaoFilial.Text = string.Empty;
                    chkSomenteRelatorio.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtPermissaoFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The down arrow opens the search seeded with the current text.
            if (e.Key.Equals(Key.Down))
                callSearchFilial(txtPermissaoFilial.getStringValue());
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) => callSearchFilial(txtPermissaoFilial.getStringValue());
        private void tblPermissaoFilial_MouseDoubleClick(object sender, MouseButtonEventArgs e) => editPermissaoFilial();

        private void tblPermissaoFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
                deletaPermissaoFilial();
        }

        private void btnAdicionarAbaFilial_Click(object sender, RoutedEventArgs e) => callAddFilial();

        #endregion

        #region Permissões
        /// <summary>
        /// Clears the tree and rebuilds it from selObj.Permissoes and all screens. Edits survive
        /// the rebuild because view_CellValueChanged_2 has already stored them in selObj.
        /// </summary>
        void fillPermissoes()
        {
            view.Nodes.Clear();
            PermissaoBLL.montarTreeViewPermissao(selObj, allTelas).ForEach(i => view.Nodes.Add(i));
        }

        void callLimparPermissoes()
        {
            try
            {
                fillPermissoes();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void callCheckAllPermissoes()
        {
            try
            {
                fillPermissoes();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
        /// <summary>
        /// Both states of the checkbox go through the methods above, and each of them rebuilds the
        /// tree.
        /// </summary>
        private void chkSelecionaTodasPermissoes_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var editor = new CheckEdit();
            editor = (CheckEdit)sender;
            if (editor.IsChecked.Value) callCheckAllPermissoes(); else callLimparPermissoes();
        }
        #endregion

        #region Permissões Operações
        /// <summary>
        /// Empty or non-numeric text clears the selection and the status bar. A number is looked up
        /// together with the entry/exit type. A code that resolves to Codigo 0 is cleared and
        /// reported.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                if (!string.IsNullOrEmpty(txtOperacao.Text))
                {
                    int num;
                    if (int.TryParse(txtOperacao.Text, out num))
                    {
                        // The type argument is the first character of cbTipo's text, cast to the
                        // enumerator, so the enumerator's values must match those characters.
                        selOperacao = OperacaoBLL.get(num, (ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator)cbTipo.getStringValue().First());
                        lblNomeOperacao.Label = selOperacao.Nome;

                        if (selOperacao.Codigo.isZero())
                        {
                            txtOperacao.Text = string.Empty;
                            setStatusBar("Não foi possível identificar a operação selecionada.");
                        }
                    }
                    else
                    {
                        selOperacao = new Operacao();
                        lblNomeOperacao.Label = string.Empty;
                        txtOperacao.Text = string.Empty;
                        setStatusBar("");
                    }
                }
                else
                {
                    selOperacao = new Operacao();
                    lblNomeOperacao.Label = string.Empty;
                    txtOperacao.Text = string.Empty;
                    setStatusBar("");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchOperacao(txtOperacao.getStringValue());
        }

        /// <summary>
        /// Same pattern as the branch search, with the list limited by cbTipo. A result with code 0
        /// means nothing was chosen, and the box is cleared.
        /// </summary>
        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                using (var operacao = new OperacaoSearchUI(start_filtro, cbTipo.getStringValue()))
                {
                    operacao.ShowDialog();
                    selOperacao = operacao.selectedObject;
                    txtOperacao.Text = selOperacao.Codigo.ToString();
                    lblNomeOperacao.Label = selOperacao.Nome;

                    if (operacao.selectedObject.Codigo.isZero())
                        txtOperacao.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e) => callSearchOperacao(txtOperacao.Text);

        /// <summary>
        /// Adds an operation link, or revives a deleted one with the same code as
        /// CadastroImportado. A new link takes selOperacao as its operation and the group's Ide.
        /// </summary>
        void addPermissao_Operacao()
        {
            try
            {
                int operacao = txtOperacao.getIntValue();
                if (operacao.isZero())
                    throw new ExceptionFP("Não foi possível identificar a operação selecionada.");
                var operacaoExistente = (selPermissoesOperacoes.Where(l => l.Operacao__Codigo.Equals(operacao)).FirstOrDefault() ?? new Permissao_Grupo_Operacao());

                if (operacaoExistente.Ide.isEmpty())
                {
                    var permissao_operacao = new Permissao_Grupo_Operacao()
                    {
                        Ide = Guid.NewGuid(),
                        Grupo__Ide = selObj.Ide,
                        Operacao = selOperacao
                    };

                    selPermissoesOperacoes.Add(permissao_operacao);
                }
                else
                {
                    if (operacaoExistente.Status.isApagado())
                        operacaoExistente.Status = Registro.Status.CadastroImportado.toInt();
                }
                fillListOperacao();
                clearCamposPermissaoOperacao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        void validAddPermissao_Operacao()
        {
            if (selOperacao.Codigo.isZero())
                throw new ExceptionFP("Selecione uma operação");

            if (selObj.Operacoes.Any(i => i.Operacao__Codigo.Equals(selOperacao.Codigo)))
                throw new ExceptionFP("O funcionário já possui o acesso à operação selecionada");
        }

        private void btnAdicionarAbaOperacao_Click(object sender, RoutedEventArgs e) => addPermissao_Operacao();
        #endregion

        #region Permissões Operadores

        private void gridPermissaoOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
                deletaPermissaoOperacao();
        }

        /// <summary>
        /// Finds the link by the operation code of the selected row. It sets Status to -1 instead
        /// of removing the row, then rebinds the grid so the row disappears from it.
        /// </summary>
        void deletaPermissaoOperacao()
        {
            try
            {
                gridPermissaoOperacao.validSelectedRow();
                int codigo = gridPermissaoOperacao.getValueFromRow<int>(tblOperacao, "Operacao.Codigo");
                var operador = selPermissoesOperacoes.Where(l => l.Operacao__Codigo.Equals(codigo)).FirstOrDefault();
                operador.Status = -1;
                fillListOperacao();
                clearCamposPermissaoOperacao();
                setStatusBar("Operação removida. Clique em salvar para gravar as alterações");
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Also clears chkSomenteRelatorio, the same checkbox the branch entry uses, so clearing
        /// the operation fields resets the branch flag too.
        /// </summary>
        void clearCamposPermissaoOperacao()
        {
            try
            {
                txtOperacao.Text = string.Empty;
                lblNomeOperacao.Label = string.Empty;
                chkSomenteRelatorio.IsChecked = false;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }


        #endregion

        /// <summary>
        /// fillObjSave runs first so the file holds the current form and lists. The whole selObj is
        /// written as JSON whichever extension is chosen. A cancelled dialog returns false and
        /// writes nothing.
        /// </summary>
        private void biExportarArquivo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                fillObjSave();
                var file = new SaveFileDialog();
                file.DefaultExt = ".csv";
                file.Filter = "csv files(*.csv)|*.csv|txt files(*.txt)|*.txt";
                if (file.ShowDialog().Value)
                {
                    File.WriteAllText(file.FileName, JsonConvert.SerializeObject(selObj));
                    bStatus.Content = "Gerado com sucesso!";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// The BLL supplies the group read from a file. It is applied only if the group has at
        /// least one permission. Code and name stay as they are. The flags and the three lists are
        /// replaced, and the permissions are merged into selObj. Nothing is stored until the group
        /// is saved.
        /// </summary>
        private void biImportarArquivo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                var permissaoGrupo = PermissaoGrupoBLL.importarArquivoPermissaoGrupo();

                if (permissaoGrupo.Permissoes.Count.isNotZero())
                {
                    chkSuperusuario.IsChecked = permissaoGrupo.Superusuario;
                    chkAcessarTodasFiliais.IsChecked = permissaoGrupo.Acessa_Todas_Filiais;
                    clearObj();
                    selPermissoesFiliais = permissaoGrupo.Filiais;
                    selPermissoesOperacoes = permissaoGrupo.Operacoes;
                    selPermissoesTabelasPreco = permissaoGrupo.TabelaPrecoPermitida;
                    PermissaoBLL.atualizaListPermissao(selObj, permissaoGrupo.Permissoes);
                    fillObj();
                    bStatus.Content = "Importação concluída.";
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Commits each tree cell edit as soon as it changes, so the edited value reaches the row
        /// object at once.
        /// </summary>
        private void view_CellValueChanged(object sender, TreeListCellValueChangedEventArgs e) => view.CommitEditing();

        /// <summary>
        /// Runs on every key release in the search box. It rebuilds the tree from the screens
        /// matching the text and expands every node so the matches are visible.
        /// </summary>
        void buscarPermissoes()
        {
            view.Nodes.Clear();
            PermissaoBLL.montarTreeViewPermissao(selObj, PermissaoGrupoBLL.filterTelaForPermissao(txtBuscarPermissao.getStringValue())).ForEach(i => view.Nodes.Add(i));
            view.ExpandAllNodes();
        }

        /// <summary>
        /// Keeps selObj.Permissoes in step with the tree. An entry with the same Permissao_Id is
        /// replaced by the edited row; otherwise the row is added. This is what lets rebuilds,
        /// searches and saves keep the edits.
        /// </summary>
        private void view_CellValueChanged_2(object sender, TreeListCellValueChangedEventArgs eTree)
        {
            var permissaoTree = eTree.Cell.Row as Permissao;
            if (selObj.Permissoes.Any(i => i.Permissao_Id.Equals(permissaoTree.Permissao_Id)))
                selObj.Permissoes[selObj.Permissoes.IndexOf(selObj.Permissoes.FirstOrDefault(i => i.Permissao_Id == permissaoTree.Permissao_Id))] = permissaoTree;
            else
                selObj.Permissoes.Add(permissaoTree);
        }

        private void txtBuscarPermissao_KeyUp(object sender, KeyEventArgs e) => buscarPermissoes();

        private void biExpandir_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => view.ExpandAllNodes();
        private void biRecolher_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => view.CollapseAllNodes();

        private void btnAdicionarTabelaPreco_Click(object sender, RoutedEventArgs e) => addPermissaoTabelaPreco();

        /// <summary>
        /// Adds a price table link chosen in the combo, matched by the table's Ide. An existing
        /// link is revived if it was deleted, and is left unchanged otherwise.
        /// </summary>
        void addPermissaoTabelaPreco()
        {
            try
            {
                bStatus.resetContent();
                var tabelaPreco = cbTabelaPreco.toObj<TabelaPreco>();
                if (tabelaPreco.Ide.isEmpty())
                    throw new ExceptionFP("Selecione uma tabela de preço para adicionar");
                var objExistente = selPermissoesTabelasPreco.Where(i => i.TabelaPreco__Ide.Equals(tabelaPreco.Ide)).FirstOrDefault() ?? new PermissaoGrupoTabelaPreco();
                if (objExistente.Ide.isEmpty())
                {
                    var objTabelaPreco = new PermissaoGrupoTabelaPreco()
                    {
                        Ide = Guid.NewGuid(),
                        Grupo__Ide = selObj.Ide,
                        TabelaPreco = tabelaPreco
                    };

                    selPermissoesTabelasPreco.Add(objTabelaPreco);
                }
                else if (objExistente.Status.isApagado())
                    objExistente.Status = Registro.Status.CadastroImportado.toInt();

                fillListTabelaPreco();
                cbTabelaPreco.SelectedIndex = 0;
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        private void gridPermissaoTabelaPreco_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete)) deletePermissaoTabelaPreco();
        }

        /// <summary>
        /// Marks the selected row object itself as Deletado, with no lookup by key, and then
        /// refreshes the grid so the row is hidden.
        /// </summary>
        void deletePermissaoTabelaPreco()
        {
            try
            {
                gridPermissaoTabelaPreco.validSelectedRow();
                var obj = gridPermissaoTabelaPreco.getSelectedItem<PermissaoGrupoTabelaPreco>();
                obj.Status = Registro.Status.Deletado.toInt();
                fillListTabelaPreco();
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); }
        }

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://ajuda.example/publico/post/grupo-de-permissoes/38a85897-450c-4343-bde3-11855f850548");
        }
    }
}
