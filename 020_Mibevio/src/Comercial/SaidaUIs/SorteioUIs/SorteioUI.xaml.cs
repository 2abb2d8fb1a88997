/*
 * Edits a single Sorteio: the parameterless constructor starts from a blank record, and the other
 * loads the given one. fillForm keeps a reference to the record it shows, and saveForm writes the
 * controls back into that same object, saves it through SorteioBLL and closes. If anything fails,
 * the message goes to the status bar and the window stays open.
 */
using BLL;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs.SorteioUIs {

    public partial class SorteioUI : DevExpress.Xpf.Core.ThemedWindow {
        private Sorteio sorteio = new Sorteio();

        public SorteioUI() {
            initializeWindow();
        }

        public SorteioUI(Sorteio sorteio) { 
            initializeWindow();
            fillForm(sorteio); 
        }

        #region Methods

        private void initializeWindow() {
            // These checks run before InitializeComponent, so if either throws, the constructor
            // throws and no window is built.
            CommonBLL.verifBlockedByModoBridge();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            PermissionValidatorBLL.valPermissao(Tela.Sorteio, TipoPermissionEnumerator.Acessar, null);
            InitializeComponent();
            clearForm();
            // When a record is passed, fillForm runs after this and replaces these dates with the
            // record's own.
            txtDataIn.EditValue = txtDataFn.EditValue = DateTime.Today;
        }

        private void clearForm() => fillForm(new Sorteio());
         
        private void fillForm(Sorteio sorteio) {
            // The caller's object is kept, not copied, so saveForm changes the instance that was
            // passed in.
            this.sorteio = sorteio;
            txtNome.EditValue = sorteio.Nome;
            txtDescricao.EditValue = sorteio.Descricao;
            txtDataIn.EditValue = sorteio.DataInicio.whenDefaultReturn(DateTime.Today);
            txtDataFn.EditValue = sorteio.DataFim.whenDefaultReturn(DateTime.Today);
            txtValorMinimo.EditValue = sorteio.ValorMinimo;
            txtQuantidadeMinima.EditValue = sorteio.QuantidadeMinima;
            chkInativo.IsChecked = sorteio.Inativo;
        }

        private void saveForm() {
            try {
                bStatus.resetContent();
                // A new record gets an Ide here, while an existing one keeps its Ide, so saving
                // the same object again does not create a second record.
                sorteio.Ide = sorteio.Ide.genGuidIfEmpty();
                sorteio.Nome = txtNome.getStringValue();
                sorteio.Descricao = txtDescricao.getStringValue();
                sorteio.DataInicio = txtDataIn.getDateTimeValue();
                sorteio.DataFim = txtDataFn.getDateTimeValue();
                sorteio.ValorMinimo = txtValorMinimo.getDecimalValue();
                sorteio.QuantidadeMinima = txtQuantidadeMinima.getIntValue();
                sorteio.Inativo = chkInativo.IsChecked.Value;
                SorteioBLL.saveTransaction(sorteio);
                // This is reached only after saveTransaction returns without throwing, so the
                // window closes only on a successful save.
                this.Close();
            } catch (Exception ex) {
                bStatus.setExceptionMessage(ex);
            }
        }

        #endregion

        private void biSalvar_Click(object sender, RoutedEventArgs e) => saveForm();

        private void biClose_Click(object sender, RoutedEventArgs e) => this.Close();

        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) this.Close();
        }
    }
}
