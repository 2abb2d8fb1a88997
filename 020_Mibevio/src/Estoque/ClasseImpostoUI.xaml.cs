/*
 * A WPF window for editing a record of the type ClasseImposto, with an integer code, a name and a
 * grid of its operations. Both constructors run initializeWindow, which does the session, mode and
 * permission checks, logs the access and resets the form; the second constructor then shows the
 * record it was given. The record lives in the public classeImposto field, which the code lookup,
 * save, clear and operation dialogs all read or replace. Add, delete and clone take a deep clone
 * first so ClasseImpostoBLL.saveLogClasseImposto can log the before and after state, then refilter
 * the grid. Errors are caught and shown in bStatus instead of being thrown on.
 */
using System;
using System.Linq;
using System.Windows;
using BLL;
using Entity;
using System.Windows.Input;
using DevExpress.Xpf.Printing;
using DevExpress.XtraReports.UI;
using Entity.Enumerators;
using DALCore;
using System.Windows.Threading;
using System.Data;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using MibeVio.Configuracoes.LogUIs;

namespace MibeVio.Estoque
{
    public partial class ClasseImpostoUI : DevExpress.Xpf.Core.ThemedWindow, IDisposable
    {
        /// <summary>
        /// State shared by every handler: the record on screen, replaced by clearForm, saveForm and
        /// txtCodigo_LostFocus, and handed by reference to ClasseImpostoOperacoesUI dialogs.
        /// </summary>
        public ClasseImposto classeImposto = new ClasseImposto();
        /// <summary>
        /// Set when an Up key press in the grid lands on row 0, so that a second Up on row 0 moves
        /// focus back to the search box (see grid_KeyUp).
        /// </summary>
        private Boolean firstRow = false;

        public ClasseImpostoUI()
        {
            initializeWindow();
        }
        /// <summary>
        /// The assignment must come after initializeWindow, because its clearForm call replaces
        /// classeImposto with a new instance and would overwrite the record passed in.
        /// </summary>
        public ClasseImpostoUI(ClasseImposto classeImposto)
        {
            initializeWindow();
            this.classeImposto = classeImposto;
            fillForm();

            // Queued at the same ContextIdle priority after the txtCodigo focus request made in
            // initializeWindow, so it runs later and the name box ends up focused for an existing
            // record.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { txtNome.focusAndSelectAll(); }));
        }
        private void initializeWindow()
        {
            InitializeComponent();
            App.valCurrentUserActive(Login.get.TipoSerial);
            CommonBLL.verifBlockedByModoBridge();
            PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            // The access log entry is written only after the three checks above have returned.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.ClasseImposto.logAcessou(), Tela.ClasseImposto);

            clearForm();

            // clearForm already focuses txtCodigo, but the window is not shown yet during
            // construction, so focus is requested again once the dispatcher is idle.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { txtCodigo.focusAndSelectAll(); }));
        }
        private void clearForm()
        {
            // A new instance drops any link to the record loaded before; the grid below is rebound
            // to this instance's operations.
            classeImposto = new ClasseImposto();

            this.txtCodigo.Text = string.Empty;
            // The code box is editable only while no record is loaded; fillForm and saveForm
            // disable it.
            this.txtCodigo.IsEnabled = true;
            this.txtNome.Text = string.Empty;
            this.bStatus.Content = string.Empty;

            txtCodigo.focusAndSelectAll();

            this.txtPesquisaOperacao.EditValue = null;
            this.grid.ItemsSource = classeImposto.OperacoesOnlyAtivos();
            this.grid.RefreshData();
        }
        private void saveForm()
        {
            this.bStatus.Content = string.Empty;

            // The record is fetched again by the typed code, and Codigo is assigned afterwards, so
            // the saved object carries the typed code whatever the lookup returned.
            classeImposto = ClasseImpostoBLL.getByCodigo(this.txtCodigo.getIntValue());
            classeImposto.Codigo = this.txtCodigo.getIntValue();
            classeImposto.Nome = this.txtNome.getStringValue();

            ClasseImpostoBLL.saveTransaction(classeImposto);

            // Reached only when saveTransaction did not throw, so a failed save leaves the code
            // box editable.
            this.txtCodigo.IsEnabled = false;

            this.bStatus.Content = "Gravado.";
        }
        private void saveFormWhithoutClose()
        {
            try
            {
                saveForm();
            }catch(Exception ex)
            {
                // The error is shown through getExceptionMessage, while saveFormAndClose uses
                // getCompleteExceptionMessage.
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }
        private void saveFormAndClose()
        {
            try
            {
                saveForm();
                // Close runs only if saveForm returned, so a failed save keeps the window open
                // with the message in bStatus.
                this.Close();
            }catch(Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void fillForm()
        {
            // A zero code means nothing to show, and the typed fields are left untouched.
            if (classeImposto.Codigo.isZero())
                return;

            this.txtCodigo.Text = classeImposto.Codigo.emptyIfZero();
            // Past the early return Codigo is never zero, so this always disables the code box.
            this.txtCodigo.IsEnabled = classeImposto.Codigo.isZero();
            this.txtNome.Text = classeImposto.Nome;

            this.grid.ItemsSource = classeImposto.OperacoesOnlyAtivos();
            this.grid.RefreshData();
        }
        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                // This runs on every focus loss, so leaving the code box loads that code's record
                // into the shared field and drops unsaved edits.
                classeImposto = ClasseImpostoBLL.getByCodigo(this.txtCodigo.getIntValue());

                fillForm();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.Message;
            }
        }
        private void ThemedWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and stays, F5 starts a new record, and Alt+N adds an
            // operation. With Alt held, WPF reports Key.System and puts the real key in SystemKey,
            // which is why N is read from SystemKey.
            if (e.Key.Equals(Key.F2))
                saveFormAndClose();
            else if (e.Key.Equals(Key.F3))
                saveFormWhithoutClose();
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else if (e.SystemKey.Equals(Key.N) && Keyboard.Modifiers.Equals(ModifierKeys.Alt))
                adicionarOperacao();
        }
        private void newCodigo_Click(object sender, RoutedEventArgs e)
        {
            // A new code is offered only while the code box is editable, that is, before a record
            // is loaded or saved.
            if (txtCodigo.IsEnabled)
            {
                txtCodigo.Text = ClasseImpostoBLL.nextCodigo().ToString();
                txtNome.Focus();
            }
        }
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveFormAndClose();
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveFormWhithoutClose();
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();
        public void Dispose()
        { }
        private void grid_MouseDoubleClick(object sender, MouseButtonEventArgs e) => editOperacao();
        private void editOperacao()
        {
            try
            {
                bStatus.Content = string.Empty;

                // The dialog gets a deep clone of the selected operation, so edits do not touch
                // the object bound to the grid until the dialog has worked with classeImposto; the
                // grid is refiltered afterwards.
                ClasseImpostoOperacoesUI classeImpostoOperacoesUI = new ClasseImpostoOperacoesUI(classeImposto, classeImposto.OperacoesOnlyAtivos().FirstOrDefault(i => i.Ide.Equals(grid.getIdeFromSelectedItemAndValidateRow())).deepCloneByExpressionTree());
                classeImpostoOperacoesUI.ShowDialog();

                fillGridOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void txtPesquisaOperacao_KeyUp(object sender, KeyEventArgs e)
        {
            // The grid is refiltered on each key release. Return or Down then selects the first
            // row, deferred until the rebinding has been processed.
            fillGridOperacao();

            if (e.Key.Equals(Key.Return) || e.Key.Equals(Key.Down))
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate () { grid.selectFirstItem(); }));
            }
        }
        private void fillGridOperacao()
        {
            // Filtering always starts again from OperacoesOnlyAtivos, so this replaces any quick
            // filter (entries, exits and so on) instead of combining with it.
            grid.ItemsSource = classeImposto.OperacoesOnlyAtivos()
                .Where(i =>
                    i.filterForEditForm(txtPesquisaOperacao.getStringValue()));
            grid.RefreshData();
        }
        private void adicionarOperacao()
        {
            try
            {
                // The snapshot is taken before the dialog opens so saveLogClasseImposto can
                // compare the before and after state.
                ClasseImposto classeImpostoAntesAlteracao = classeImposto.deepCloneByExpressionTree();

                bStatus.Content = string.Empty;

                // An empty Ide means the record has not been saved yet, and operations can only be
                // added to a saved record.
                if (classeImposto.Ide.isEmpty())
                    throw new ExceptionFP("Grave um registro antes.");

                ClasseImpostoOperacoesUI classeImpostoOperacoesUI = new ClasseImpostoOperacoesUI(classeImposto);
                classeImpostoOperacoesUI.ShowDialog();

                ClasseImpostoBLL.saveLogClasseImposto(classeImposto, classeImpostoAntesAlteracao);

                classeImposto.Operacoes = classeImposto.OperacoesOnlyAtivos();
                // After logging, the record and the snapshot both get their operations from
                // OperacoesOnlyAtivos on the current record.
                classeImpostoAntesAlteracao.Operacoes = classeImposto.OperacoesOnlyAtivos();

                fillGridOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void biAdicionarOperacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => adicionarOperacao();
        private void biRemoverOperacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => apagarOperacao();
        private void apagarOperacao()
        {
            try
            {
                ClasseImposto classeImpostoAntesAlteracao = classeImposto.deepCloneByExpressionTree();

                bStatus.Content = string.Empty;

                // The selected operation is deleted through ClasseImpostoOperacaoBLL, then the
                // change is logged against the snapshot.
                ClasseImpostoOperacaoBLL.del(classeImposto, grid.getIdeFromSelectedItemAndValidateRow());
                ClasseImpostoBLL.saveLogClasseImposto(classeImposto, classeImpostoAntesAlteracao);

                classeImposto.Operacoes = classeImposto.OperacoesOnlyAtivos();
                // Here the snapshot gets the same list instance as the record, instead of a second
                // OperacoesOnlyAtivos call.
                classeImpostoAntesAlteracao.Operacoes = classeImposto.Operacoes;

                fillGridOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void biEditarOperacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => editOperacao();
        private void grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
                apagarOperacao();
            else if (e.Key.Equals(Key.Return))
                editOperacao();
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero() && firstRow)
            {
                firstRow = false;
                txtPesquisaOperacao.focusAndSelectAll();
            }
            else if (e.Key.Equals(Key.Up) && tableView.FocusedRowHandle.isZero())
                firstRow = true;
            else
                firstRow = false;
        }
        private void biFiltrarEntradas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // The quick filters ignore the search box text.
            grid.ItemsSource = classeImposto.OperacoesOnlyAtivos()
             .Where(i =>
                 i.Operacao.isEntrada());
            grid.RefreshData();
        }
        private void biFiltrarSaidas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            grid.ItemsSource = classeImposto.OperacoesOnlyAtivos()
             .Where(i =>
                 i.Operacao.isSaida());
            grid.RefreshData();
        }
        private void biFiltrarVendas_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            grid.ItemsSource = classeImposto.OperacoesOnlyAtivos()
             .Where(i =>
                 i.Operacao.isVenda());
            grid.RefreshData();
        }
        private void biFiltrarCompras_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            grid.ItemsSource = classeImposto.OperacoesOnlyAtivos()
             .Where(i =>
                 i.Operacao.isCompra());
            grid.RefreshData();
        }
        private void biFiltrarDevolucaoFornecedor_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            // This filter keeps both client returns and supplier returns.
            grid.ItemsSource = classeImposto.OperacoesOnlyAtivos()
             .Where(i =>
                 i.Operacao.isDevolucaoCliente() || i.Operacao.isDevolucaoFornecedor());
            grid.RefreshData();
        }
        /// <summary>
        /// "All" reuses fillGridOperacao, so the search box text still applies.
        /// </summary>
        private void biFiltrarTodos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => fillGridOperacao();
        private void biCopiarOperacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                Guid ideOperacaoParaCopiar = grid.getIdeFromSelectedItemAndValidateRow();

                using (ClasseImpostoSearchUI telaPesquisa = new ClasseImpostoSearchUI(string.Empty, true))
                {
                    if (telaPesquisa.ShowDialog().Value)
                    {
                        // The selected operation is copied into each record chosen in the search
                        // window, and the text that comes back is shown in a message box; the grid
                        // is not refiltered afterwards.
                        String retorno = ClasseImpostoOperacaoBLL.copiarClasseImpostoOperacaoTransaction(classeImposto.OperacoesOnlyAtivos().FirstOrDefault(i => i.Ide.Equals(grid.getIdeFromSelectedItemAndValidateRow())), telaPesquisa.classeImpostoSelecionadas);
                        MessageBox.Show(retorno);
                    }
                }
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        private void biClonarOperacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                ClasseImposto classeOperacaoAntesAlteracao = classeImposto.deepCloneByExpressionTree();

                bStatus.Content = string.Empty;

                Guid ideClasseImpostoOperacaoParaClonar = grid.getIdeFromSelectedItemAndValidateRow();

                // The dialog opens with the copy built by cloneClasseImpostoOperacao from the
                // selected operation; logging and refiltering then follow the same steps as
                // adicionarOperacao.
                ClasseImpostoOperacoesUI classeImpostoOperacoesUI = new ClasseImpostoOperacoesUI(classeImposto, ClasseImpostoOperacaoBLL.cloneClasseImpostoOperacao(classeImposto.OperacoesOnlyAtivos().FirstOrDefault(i => i.Ide.Equals(ideClasseImpostoOperacaoParaClonar))));
                classeImpostoOperacoesUI.ShowDialog();

                ClasseImpostoBLL.saveLogClasseImposto(classeImposto, classeOperacaoAntesAlteracao);

                classeImposto.Operacoes = classeImposto.OperacoesOnlyAtivos();
                classeOperacaoAntesAlteracao.Operacoes = classeImposto.OperacoesOnlyAtivos();

                fillGridOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
        /// <summary>
        /// Opens the help page through the shell's default handler.
        /// </summary>
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => System.Diagnostics.Process.Start("https://help.example/publico/post.aspx?Id=eabd5bfb-9e61-461a-a06a-2e2cdc123c12");
        private void biLogAvancado_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The operation is fetched by its Ide to get the operation name for the log
                // window. The window is opened with Show, not ShowDialog, so this window stays
                // usable.
                ClasseImpostoOperacao ClasseImpostoOperacao = ClasseImpostoOperacaoBLL.get(grid.getIdeFromSelectedItemAndValidateRow());
                LogAvancadoUI logAvancadoUI = new LogAvancadoUI(grid.getIdeFromSelectedItemAndValidateRow(), ClasseImpostoOperacao.Operacao.Nome);
                logAvancadoUI.Show();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }
    }
}
