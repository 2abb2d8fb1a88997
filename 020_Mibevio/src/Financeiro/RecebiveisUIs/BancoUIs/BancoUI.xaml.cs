/*
 * Edits one Banco record in a window. The constructor checks the active user, Gravar permission
 * and the bridge-mode block, logs the access and starts from a blank record. Leaving the code
 * field looks that code up and fills the form. Saving copies the fields into the banco field,
 * checks permission again, logs and stores it. F2 and the save button save and close, F3 saves and
 * stays, and F5 and Novo clear the form.
 */
using System;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.RecebiveisUIs.BancoUIs {
  public partial class BancoUI : IDisposable {
    /// <summary>
    /// Holds the record being edited; clearForm replaces it with a new empty Banco, and saveForm
    /// writes the field values into it before storing it.
    /// </summary>
    public Entity.Banco banco;
    public void Dispose() {
    }
    public BancoUI() {
      initializeWindow();
    }
    public BancoUI(Entity.Banco banco) {
      initializeWindow();
      this.banco = banco;
      // initializeWindow has already cleared the form, so fillForm writes over blank fields, and a
      // record whose code is zero leaves them blank.
      fillForm(this.banco);
    }

    private void initializeWindow() {
      App.valCurrentUserActive(Entity.Login.@get.TipoSerial);
      this.InitializeComponent();
      BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Banco, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
      BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Banco.logAcessou(), Entity.Tela.Banco);
      BLL.CommonBLL.verifBlockedByModoBridge();
      this.clearForm();
    }
    private void clearForm() {
      this.banco                      = new Entity.Banco();
      this.txtCodigo.EditValue        = string.Empty;
      this.txtCodigo.IsEnabled        = true;
      this.txtNome.EditValue          = string.Empty;
      this.bStatus.Content            = string.Empty;
      this.txtCodigo.Focus();
    }
    private void saveForm() {
      try {
        this.banco.Codigo          = this.txtCodigo.getIntValue();
        this.banco.Nome            = this.txtNome.getStringValue();
        // Permission is checked again at save time, not only when the window opens.
        BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Banco, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
        // The log entry is written before BancoBLL.save runs.
        BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.Banco.logGravou(this.banco.Codigo.ToString()), Entity.Tela.Banco);
        BLL.BancoBLL.save(this.banco);
        // Locking the code after a save keeps later F3 saves on the same Codigo.
        this.txtCodigo.IsEnabled   = false;
        this.bStatus.Content       = "Gravado com sucesso!";
      } catch (Exception ex) {
        this.bStatus.Content = ex.getExceptionMessage();
      }
    }
    private void saveFormAndClose() {
      // saveForm shows errors in the status bar instead of throwing, so Close runs only after a successful save.
      this.saveForm();
      // This literal must match the success text set in saveForm exactly, or the window stays open
      // after a good save.
      if (Equals(this.bStatus.Content, "Gravado com sucesso!")) this.Close();
    }


    private void btnSalvar_Click(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) { 
      this.saveFormAndClose();
    }

    private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
      this.saveForm();
    }

    private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
      this.clearForm();
    }

    private void fillForm(Entity.Banco banco) {
      if (banco.Codigo.isZero()) return;
      this.txtCodigo.EditValue        = banco.Codigo.emptyIfZero();
      this.txtNome.EditValue          = banco.Nome;

      // Past the zero guard the code is non-zero, so this locks the code field for an existing
      // record.
      this.txtCodigo.IsEnabled        = banco.Codigo.isZero();
    }

    private void getBanco() {
      // An empty code field skips the lookup, so tabbing past a blank field changes nothing.
      if (((DevExpress.Xpf.Editors.TextEdit)this.txtCodigo).getStringValue().isNotEmpty()) {
        var b  = BLL.BancoBLL.get(this.txtCodigo.getIntValue());
        this.fillForm(b);
      }
    }

    private void txtCodigo_LostFocus(object sender, System.Windows.RoutedEventArgs e) {
      this.getBanco();
    }

    private void MetroWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
      if (e.Key.Equals(System.Windows.Input.Key.F2)) this.saveFormAndClose();
      else if (e.Key.Equals(System.Windows.Input.Key.F3)) this.saveForm();
      else if (e.Key.Equals(System.Windows.Input.Key.F5)) this.clearForm();
    }

    private void newCodigo_Click(object sender, System.Windows.RoutedEventArgs e) {
      // Only while the code field is still unlocked does it get a generated code from
      // BancoBLL.nextCodigo.
      if (this.txtCodigo.IsEnabled) {
        this.txtCodigo.EditValue = BLL.BancoBLL.nextCodigo().ToString();
        this.txtNome.Focus();
      }
    }
  }
}
