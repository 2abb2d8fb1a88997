/*
 * Edits one Classificacao_Mercadologica record in a WPF window: a branch, a sector and a
 * four-level chain of Classe, Subclasse, Grupo and Familia, each entered by code. Leaving a code
 * box looks that record up through the BLL layer and resets the levels beneath it when the parent
 * is cleared. LimpaCampos then blanks every level whose id is 0, and LiberaCampos enables and
 * focuses the next box once its parent has a code. Codes can also come from search dialogs (Down
 * arrow or button) or from create dialogs. All state lives in obj, which clearForm replaces and
 * fillForm copies onto the controls; saving copies branch and sector into obj before handing it to
 * the BLL, and closing asks the opening view to refresh its grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Estoque.Classificacao_MercadologicaUIs
{
    /// <summary>
    /// Interaction logic for Classificacao_MercadologicaUI.xaml
    /// </summary>
    public partial class Classificacao_MercadologicaUI : IDisposable
    {
        /// <summary>
        /// Set by each code LostFocus handler whose text parsed as a number; btnGravar_GotFocus
        /// reads it once to send focus back to an empty level, then resets it.
        /// </summary>
        private bool bFoco = false;
        /// <summary>
        /// The list view that opened this window, refreshed in win_Closed; it stays null with the
        /// parameterless constructor, so no refresh happens then.
        /// </summary>
        private Classificacao_Mercadologica_View formPai;
        /// <summary>
        /// The record being edited. clearForm replaces it, and saveForm passes it by ref, so the
        /// instance held here may differ after a save.
        /// </summary>
        public Entity.Classificacao_Mercadologica obj = new Entity.Classificacao_Mercadologica();

        /// <summary>
        /// Wraps SelectAll so it can be queued through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void SimpleDelegate();
        private static bool selectAllRegistrado;

        public Classificacao_MercadologicaUI(Classificacao_Mercadologica_View pai)
        {
            formPai = pai;
            initializeWindow();
        }

        public Classificacao_MercadologicaUI()
        {
            obj = new Entity.Classificacao_Mercadologica();
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow must run first: it calls clearForm, which replaces obj with a new
        /// record, so the passed record is assigned only afterwards and then shown by a second
        /// fillForm.
        /// </summary>
        public Classificacao_MercadologicaUI(Entity.Classificacao_Mercadologica obj, Classificacao_Mercadologica_View pai)
        {
            initializeWindow();
            this.obj = obj;
            fillForm();
            formPai = pai;
        }

        /// <summary>
        /// Runs the mode and write-permission checks and logs the access before the form is
        /// cleared, so each constructor passes through them.
        /// </summary>
        private void initializeWindow()
        {
            InitializeComponent();
            BLL.CommonBLL.verifBlockedByModoBridge();
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Classificacao_Mercadologica, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Classificacao_Mercadologica.logAcessou(), Entity.Tela.Setor);
            clearForm();

            // The handler is registered for the TextEdit class, not this window, so every TextEdit
            // in the process selects all on focus. Only the first window opened registers it,
            // as class handlers are never removed.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), TextBox.GotFocusEvent,
                    new RoutedEventHandler((s, e) =>
                    {
                        var tx = (DevExpress.Xpf.Editors.TextEdit)s;
                        // Queued rather than called, so the selection happens after the focus
                        // change has finished instead of inside the GotFocus event.
                        tx.Dispatcher.BeginInvoke(new SimpleDelegate(tx.SelectAll));
                    }));
            }

            LiberaCampos();
        }

        /// <summary>
        /// Blanks the code box and name label of every level whose id in obj is 0. It checks each
        /// level on its own, not the parent chain, so it only tidies what the LostFocus handlers
        /// already reset.
        /// </summary>
        void LimpaCampos()
        {
            if (obj.ClasseId == 0)
            {
                lblClasse_Nome.Label = txtCodigo_Classe.Text = String.Empty;
            }

            if (obj.SubclasseId == 0)
            {
                lblSubclasse_Nome.Label = txtCodigo_Subclasse.Text = String.Empty;
            }

            if (obj.GrupoId == 0)
            {
                lblGrupo_Nome.Label = txtCodigo_Grupo.Text = String.Empty;
            }

            if (obj.FamiliaId == 0)
            {
                lblFamilia_Nome.Label = txtCodigo_Familia.Text = String.Empty;
            }
        }

        /// <summary>
        /// For each parent level, a code above zero enables the child box and label, and a code of
        /// zero or less disables them. Focus moves only when the child was disabled before, so
        /// editing an already open level does not jump. The focus call is queued at Background
        /// priority so it runs after the current focus change settles; if several levels open in
        /// one call, the last queued focus (Familia) wins.
        /// </summary>
        void LiberaCampos()
        {
            if (obj.Classe.Codigo.isGreaterThanZero() && txtCodigo_Subclasse.IsEnabled == false)
            {
                lblSubclasse_Nome.IsEnabled = txtCodigo_Subclasse.IsEnabled = true;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new Action(() => {  txtCodigo_Subclasse.Focus();   }));
            }
            else if (obj.Classe.Codigo.isLessThanEqualToZero())
            {
                lblSubclasse_Nome.IsEnabled = txtCodigo_Subclasse.IsEnabled = false;
            }

            if (obj.Subclasse.Codigo.isGreaterThanZero() && txtCodigo_Grupo.IsEnabled == false) 
            {
                lblGrupo_Nome.IsEnabled = txtCodigo_Grupo.IsEnabled = true;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new Action(() => { txtCodigo_Grupo.Focus(); }));
            }
            else if (obj.Subclasse.Codigo.isLessThanEqualToZero())
            {
                lblGrupo_Nome.IsEnabled = txtCodigo_Grupo.IsEnabled = false;
            }

            if (obj.Grupo.Codigo.isGreaterThanZero() && txtCodigo_Familia.IsEnabled == false)
            {
                lblFamilia_Nome.IsEnabled = txtCodigo_Familia.IsEnabled = true;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new Action(() => { txtCodigo_Familia.Focus(); }));
            }
            else if (obj.Grupo.Codigo.isLessThanEqualToZero())
            {
                lblFamilia_Nome.IsEnabled = txtCodigo_Familia.IsEnabled = false;
            }
        }

        /// <summary>
        /// Resets every control and obj to a new empty record. fillForm then sets the enabled state
        /// of the child boxes from the empty codes, and focus returns to the branch field.
        /// </summary>
        void clearForm()
        {
            bStatus.resetContent();
            ocFilial.clearContent();

            ocSetor.txtCodigoSetor.Clear();
            txtCodigo_Familia.EditValue = //
            txtCodigo_Grupo.EditValue = //
                txtCodigo_Subclasse.EditValue = //
                    txtCodigo_Classe.EditValue = null;

            ocSetor.lblNomeSetor.Label = lblClasse_Nome.Label = lblSubclasse_Nome.Label = lblGrupo_Nome.Label = lblFamilia_Nome.Label = String.Empty;

            obj = new Entity.Classificacao_Mercadologica();
            fillForm();
            ocFilial.txtFilial.Focus();
        }

        /// <summary>
        /// Permission is checked again at save time. Branch and sector are read from their controls
        /// here, not kept in obj while editing; a missing sector is saved as a new empty Setor. Any
        /// exception, from the permission check on, is shown in the status bar and the window stays
        /// open.
        /// </summary>
        void saveForm(bool close)
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Classificacao_Mercadologica, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                obj.Filial = this.ocFilial.Filial.Codigo;
                obj.Setor = this.ocSetor.Setor != null ? this.ocSetor.Setor : new Entity.Setor();

                // Passed by ref, so the BLL can hand back a different instance, and the following
                // log line reads the ids from that result.
                BLL.Classificacao_MercadologicaBLL.save(ref obj);
                BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Setor.logGravou("ClasseID: " + obj.ClasseId + ", SubclasseID: " + obj.SubclasseId + ", GrupoID: " + obj.GrupoId + ", Familia: " + obj.FamiliaId), Entity.Tela.Classificacao_Mercadologica);
                bStatus.Content = "Gravado";

                // Close only after a successful save; F3 and Salvar e continuar keep the window
                // open with the saved data.
                if (close) this.Close();
            }
            catch (Exception e)
            {
                bStatus.setExceptionMessage(e);
            }
        }

        /// <summary>
        /// emptyIfZero shows a zero code as a blank box. Each child box is enabled only when its
        /// parent code is non-zero, while the labels' enabled state is left as it was.
        /// </summary>
        void fillForm()
        {
            ocFilial.getAndFillContent(obj.Filial);
            ocSetor.Setor = obj.Setor;
            this.txtCodigo_Classe.EditValue = obj.Classe.Codigo.emptyIfZero();
            this.lblClasse_Nome.Label = obj.Classe.Nome;
            this.txtCodigo_Subclasse.EditValue = obj.Subclasse.Codigo.emptyIfZero();
            this.lblSubclasse_Nome.Label = obj.Subclasse.Nome;
            this.txtCodigo_Grupo.EditValue = obj.Grupo.Codigo.emptyIfZero();
            this.lblGrupo_Nome.Label = obj.Grupo.Nome;
            this.txtCodigo_Familia.EditValue = obj.Familia.Codigo.emptyIfZero();
            this.lblFamilia_Nome.Label = obj.Familia.Nome;

            this.txtCodigo_Subclasse.IsEnabled = obj.Classe.Codigo.isNotZero();
            this.txtCodigo_Grupo.IsEnabled = obj.Subclasse.Codigo.isNotZero();
            this.txtCodigo_Familia.IsEnabled = obj.Grupo.Codigo.isNotZero();

        }

        /// <summary>
        /// F2 saves and closes, F3 saves and stays, F5 starts a new record; the same actions as the
        /// toolbar items at the end of the class.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.F2)
                this.saveForm(true);

            else if (e.Key == Key.F3)
                this.saveForm(false);

            else if (e.Key == Key.F5)
                this.clearForm();

        }

        /// <summary>
        /// Down opens the search with the typed text as its filter. Tab drops keyboard focus when
        /// the Subclasse box is still disabled, so focus does not move on to a later control.
        /// </summary>
        private void txtCodigo_Classe_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                callSearchClasse(this.txtCodigo_Classe.Text);

            else if (e.Key.Equals(Key.Tab) && txtCodigo_Subclasse.IsEnabled == false)
                Keyboard.ClearFocus();
        }

        private void btnTeste_Click(object sender, RoutedEventArgs e)
        {
            this.txtCodigo_Subclasse.Focus();
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchClasse(this.txtCodigo_Classe.Text);
        }

        private void txtCodigo_Subclasse_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchSubclasse(this.txtCodigo_Subclasse.Text);
            }
        }

        private void searchSubclasse_Click(object sender, RoutedEventArgs e)
        {
            callSearchSubclasse(this.txtCodigo_Subclasse.Text);
        }

        private void txtCodigo_Grupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchGrupo(this.txtCodigo_Grupo.Text);
            }
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(this.txtCodigo_Grupo.Text);
        }

        private void txtCodigo_Familia_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                callSearchFamilia(this.txtCodigo_Familia.Text);
            }
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callSearchFamilia(this.txtCodigo_Familia.Text);
        }

        /// <summary>
        /// The dialog's selection is written to obj.Classe after it closes, and the box and label
        /// are refilled from it. The levels below are neither reset nor re-enabled here.
        /// </summary>
        private void callSearchClasse(string start_filtro)
        {
            using (MibeVio.Estoque.ClasseUIs.ClasseSearchUI frm = new MibeVio.Estoque.ClasseUIs.ClasseSearchUI(start_filtro, false))
            {
                frm.ShowDialog();
                obj.Classe = frm.selectedObject;
                this.txtCodigo_Classe.EditValue = obj.Classe.Codigo.emptyIfZero();
                this.lblClasse_Nome.Label = obj.Classe.Nome;
            }
        }

        private void callSearchSubclasse(string start_filtro)
        {
            using (MibeVio.Estoque.SubclasseUIs.SubclasseSearchUI frm = new MibeVio.Estoque.SubclasseUIs.SubclasseSearchUI(start_filtro))
            {
                frm.ShowDialog();
                obj.Subclasse = frm.selectedObject;
                this.txtCodigo_Subclasse.EditValue = obj.Subclasse.Codigo.emptyIfZero();
                this.lblSubclasse_Nome.Label = obj.Subclasse.Nome; ;
            }
        }

        private void callSearchGrupo(string start_filtro)
        {
            using (MibeVio.Estoque.GrupoUIs.GrupoSearchUI frm = new MibeVio.Estoque.GrupoUIs.GrupoSearchUI(start_filtro))
            {
                frm.ShowDialog();
                obj.Grupo = frm.selectedObject;
                this.txtCodigo_Grupo.EditValue = obj.Grupo.Codigo.emptyIfZero();
                this.lblGrupo_Nome.Label = obj.Grupo.Nome; ;
            }
        }

        private void callSearchFamilia(string start_filtro)
        {

            using (MibeVio.Estoque.FamiliaUIs.FamiliaSearchUI frm = new MibeVio.Estoque.FamiliaUIs.FamiliaSearchUI(start_filtro))
            {
                frm.ShowDialog();
                obj.Familia = frm.selectedObject;
                this.txtCodigo_Familia.EditValue = obj.Familia.Codigo.emptyIfZero();
                this.lblFamilia_Nome.Label = obj.Familia.Nome; ;
            }

        }

        /// <summary>
        /// On a saved new Classe the code is shown as is, since the guard already ensures it is
        /// non-zero. Exceptions from the dialog go to the status bar.
        /// </summary>
        private void newClasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.Estoque.ClasseUIs.ClasseUI frm = new MibeVio.Estoque.ClasseUIs.ClasseUI())
                {
                    // HasValue is true for both OK and Cancel results; the dialog's obj has a code
                    // only once it saved a record, so a cancelled dialog keeps the current one.
                    if (frm.ShowDialog().HasValue && frm.obj.Codigo.isNotZero())
                    {
                        this.obj.Classe = frm.obj;
                        this.txtCodigo_Classe.EditValue = obj.Classe.Codigo;
                        this.lblClasse_Nome.Label = obj.Classe.Nome;
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void newSubclasse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.Estoque.SubclasseUIs.SubclasseUI frm = new MibeVio.Estoque.SubclasseUIs.SubclasseUI())
                {
                    if (frm.ShowDialog().HasValue && frm.obj.Codigo.isNotZero())
                    {
                        this.obj.Subclasse = frm.obj;
                        this.txtCodigo_Subclasse.EditValue = obj.Subclasse.Codigo;
                        this.lblSubclasse_Nome.Label = obj.Subclasse.Nome;
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void newFamilia_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.Estoque.FamiliaUIs.FamiliaUI frm = new MibeVio.Estoque.FamiliaUIs.FamiliaUI())
                {
                    if (frm.ShowDialog().HasValue && frm.obj.Codigo.isNotZero())
                    {
                        this.obj.Familia = frm.obj;
                        this.txtCodigo_Familia.EditValue = obj.Familia.Codigo;
                        this.lblFamilia_Nome.Label = obj.Familia.Nome;
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }

        private void newGrupo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.Estoque.GrupoUIs.GrupoUI frm = new MibeVio.Estoque.GrupoUIs.GrupoUI())
                {
                    if (frm.ShowDialog().HasValue && frm.obj.Codigo.isNotZero())
                    {
                        this.obj.Grupo = frm.obj;
                        this.txtCodigo_Grupo.EditValue = obj.Grupo.Codigo;
                        this.lblGrupo_Nome.Label = obj.Grupo.Nome;
                    }
                }
            }
            catch (Exception exc)
            {
                bStatus.Content = exc.getExceptionMessage();
            }
        }
        public void Dispose()
        {

        }

        /// <summary>
        /// A numeric Grupo code loads that Grupo and its name; an empty or non-numeric box resets
        /// it. The Familia is reset only if its box parses and either its code is 0 or obj.GrupoId
        /// is 0. An empty Familia box fails the parse and leaves obj.Familia as it was. LimpaCampos
        /// and LiberaCampos then tidy the boxes and open or close the Familia level.
        /// </summary>
        private void txtCodigo_Grupo_LostFocus(object sender, RoutedEventArgs e)
        {
            var result = 0;
            if (Int32.TryParse(txtCodigo_Grupo.Text, out result))
            {
                obj.Grupo = BLL.GrupoBLL.get(result);
                this.lblGrupo_Nome.Label = obj.Grupo.Nome;
                bFoco = true;
            }
            else
                this.obj.Grupo = new Grupo();

            if (Int32.TryParse(txtCodigo_Familia.Text, out result))
            {
                if (result == 0 || this.obj.GrupoId == 0)
                {
                    this.obj.Familia = new Familia();
                }
            }

            LimpaCampos();
            LiberaCampos();
        }

        /// <summary>
        /// Same lookup as the other levels; Familia is the last level, so nothing below it is
        /// reset.
        /// </summary>
        private void txtCodigo_Familia_LostFocus(object sender, RoutedEventArgs e)
        {
            var result = 0;
            if (Int32.TryParse(txtCodigo_Familia.Text, out result))
            {
                obj.Familia = BLL.FamiliaBLL.get(result);
                this.lblFamilia_Nome.Label = obj.Familia.Nome;
                bFoco = true;
            }
            else
                this.obj.Familia = new Familia();

            LimpaCampos();
            LiberaCampos();
        }

        private void win_Closed(object sender, EventArgs e)
        {
            if (formPai != null) formPai.updateGrid();
        }

        /// <summary>
        /// Like the Grupo handler, but a Subclasse of code 0, or a zero SubclasseId, resets both
        /// Grupo and Familia. This happens only when the Grupo box holds a number.
        /// </summary>
        private void txtCodigo_Subclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            var result = 0;
            if (Int32.TryParse(txtCodigo_Subclasse.Text, out result))
            {
                obj.Subclasse = BLL.SubclasseBLL.get(result);
                this.lblSubclasse_Nome.Label = obj.Subclasse.Nome;
                bFoco = true;
            }
            else
                this.obj.Subclasse = new Subclasse();


            if (Int32.TryParse(txtCodigo_Grupo.Text, out result))
            {
                if (result == 0 || this.obj.SubclasseId == 0)
                {
                    this.obj.Grupo = new Grupo();
                    this.obj.Familia = new Familia();
                }
            }

            LimpaCampos();
            LiberaCampos();
        }

        /// <summary>
        /// The top of the chain. With a numeric Subclasse box, a code of 0 or a zero ClasseId
        /// resets all three lower levels at once. Example: the Classe box is cleared and the
        /// Subclasse box holds 3. The Classe is reset, and if ClasseId is then 0, Subclasse, Grupo
        /// and Familia become new records and LimpaCampos blanks their boxes.
        /// </summary>
        private void txtCodigo_Classe_LostFocus(object sender, RoutedEventArgs e)
        {
            var result = 0;
            if (Int32.TryParse(txtCodigo_Classe.Text, out result))
            {
                obj.Classe = BLL.ClasseBLL.get(result);
                this.lblClasse_Nome.Label = obj.Classe.Nome;
                bFoco = true;
            }
            else
                this.obj.Classe = new Classe();

            if (Int32.TryParse(txtCodigo_Subclasse.Text, out result))
            {
                if (result == 0 || this.obj.ClasseId == 0)
                {
                    this.obj.Subclasse = new Subclasse();
                    this.obj.Grupo = new Grupo();
                    this.obj.Familia = new Familia();
                }
            }

            LimpaCampos();
            LiberaCampos();
        }


        /// <summary>
        /// Right after a code lookup, tabbing onto the save button is sent back to the first level
        /// with a zero id. The Familia check stands apart from the first two, so when FamiliaId is
        /// also 0 its focus call runs after theirs. The flag is cleared each time, so the next
        /// visit to the button is not redirected.
        /// </summary>
        private void btnGravar_GotFocus(object sender, RoutedEventArgs e)
        {
            if (bFoco && this.obj.SubclasseId == 0)
                this.txtCodigo_Subclasse.Focus();
            else if (bFoco && this.obj.GrupoId == 0)
                this.txtCodigo_Grupo.Focus();
            if (bFoco && this.obj.FamiliaId == 0)
                this.txtCodigo_Familia.Focus();

            bFoco = false;
        }

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm(true);

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.saveForm(false);

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.clearForm();

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/classificacao-mercadologica");

        /// <summary>
        /// Lets other code write to the status bar; with no argument it clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
