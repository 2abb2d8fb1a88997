/*
 * Collects the filters for an activity-log report and opens the report in a separate window. The
 * constructor checks the active user and access permission, records the access, and fills the
 * controls: a screen list led by a "Todas" entry, the date shortcuts, and the logged-in branch.
 * The branch and employee fields get their names from a lookup when focus leaves them, or from a
 * search dialog opened by a button or the Down arrow. Printing validates the form, turns the
 * control values into arguments for RelLogUI_Result and shows that window. Any error is shown in
 * the status bar.
 */
namespace MibeVio.Configuracoes {
    #region USINGS

    #region SYSTEM

    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using DevExpress.Xpf.Printing;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.UI;

    #endregion

    #region ENTITY

    using Entity;
    using Entity.Enumerators;

    #endregion

    #region BLL

    using BLL;

    #endregion

    #region OTHERS

    using Util.Exceptions;

    #endregion

    #endregion

    public partial class RelLogUI : DevExpress.Xpf.Ribbon.DXRibbonWindow {
        public RelLogUI() {

            App.valCurrentUserActive(default(Keys.TIPO_SERIAL));
            InitializeComponent();

            // The permission check comes before the log write, so if valPermissao throws, no
            // access entry is saved.
            PermissionValidatorBLL.valPermissao(Tela.RelatorioLog, type: PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(tipo: PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, log: Tela.RelatorioLog.logAcessou(), tela: Tela.RelatorioLog, ignoraMetodo: false);

            var listTelas = Tela.TelasOrderByNome;
            // The bridge and main screens are appended after the already sorted list, so the whole
            // list is sorted again by Nome on the next line.
            listTelas.AddRange(Tela.telasBridgeEPrincipal);
            listTelas = (from i in listTelas orderby i.Nome select i).ToList();
            // This placeholder has only a Nome of "Todas". It is inserted after sorting so it
            // stays at index 0, where SelectedIndex 0 selects it by default, and its Nome is
            // passed as the screen filter when nothing else is picked.
            var objTelaComboTodas = new Tela();
            objTelaComboTodas.Nome = "Todas";
            listTelas.Insert(0, objTelaComboTodas);
            cbTela.ItemsSource = listTelas;
            cbTela.DisplayMemberPath = "Nome";
            cbTela.SelectedIndex = 0;
            cbShortcutData.fillShortcutData();
            txtFilial.Text = Login.get.Filial.Codigo.ToString();
            lblFilial__Nome.Label = Login.get.Filial.Nome;

            cbTipo.Focus();
        }

        #region EVENTS

        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e) {

            // Writes the dates for the chosen shortcut into the start and end date editors.
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }

        /// <summary>
        /// Opens a modal branch search seeded with the current text. The selected branch's code and
        /// name are written back whatever ShowDialog returned.
        /// </summary>
        private void callFilialSearch(string start_filtro) {

            using (var frmBusca = new FilialUI_Search(start_filtro)) {
                var showD = frmBusca.ShowDialog();
                txtFilial.Text = frmBusca.filialSelected.Codigo.ToString();
                lblFilial__Nome.Label = frmBusca.filialSelected.Nome;
            }
        }

        /// <summary>
        /// Numeric text is looked up and its name shown. Non-numeric text, for example "12a", or
        /// empty text clears both the code and the label. A lookup exception is passed to
        /// getExceptionMessage and the text is left as typed.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e) {

            try {

                if (!string.IsNullOrEmpty(txtFilial.Text)) {
                    int temp;
                    if (int.TryParse(txtFilial.Text, out temp)) lblFilial__Nome.Label = FilialBLL.get(int.Parse(txtFilial.Text)).Nome;
                    else {
                        txtFilial.Text = string.Empty;
                        lblFilial__Nome.Label = string.Empty;
                    }
                }
                else {
                    txtFilial.Text = string.Empty;
                    lblFilial__Nome.Label = string.Empty;
                }
            }
            catch (Exception ex) {

                ex.getExceptionMessage();
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e) {

            callFilialSearch(txtFilial.Text);
        }

        /// <summary>
        /// Same flow as callFilialSearch, but the search dialog is limited to the MIBEVIO seller
        /// search type.
        /// </summary>
        private void callFuncionarioSearch(string start_filtro) {

            using (var frmBusca = new MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search(start_filtro, tipo_busca: MibeVio.Configuracoes.FuncionarioUIs.FuncionarioUI_Search.TIPO_BUSCA_VENDEDOR.MIBEVIO)) {
                bool? showD = frmBusca.ShowDialog();
                txtFuncionario.Text = frmBusca.selectedObject.Codigo.ToString();
                lblFuncionario__Nome.Label = frmBusca.selectedObject.Nome;
            }
        }

        private void searchFuncionario_Click(object sender, RoutedEventArgs e) {

            callFuncionarioSearch(txtFuncionario.Text);
        }

        /// <summary>
        /// Mirrors txtFilial_LostFocus for the employee, but reuses the parsed value instead of
        /// parsing again.
        /// </summary>
        private void txtFuncionario_LostFocus(object sender, RoutedEventArgs e) {

            try {

                if (!string.IsNullOrEmpty(txtFuncionario.Text)) {
                    int temp;
                    if (int.TryParse(txtFuncionario.Text, out temp)) lblFuncionario__Nome.Label = FuncionarioBLL.get(temp).Nome;
                    else {
                        txtFuncionario.Text = string.Empty;
                        lblFuncionario__Nome.Label = string.Empty;
                    }
                }
                else {
                    txtFuncionario.Text = string.Empty;
                    lblFuncionario__Nome.Label = string.Empty;
                }
            }
            catch (Exception ex) {

                ex.getExceptionMessage();
            }
        }

        #endregion

        /// <summary>
        /// Throws ExceptionFP when either date is empty, so btnImprimir_Click stops before building
        /// the result. It then checks that the user may open reports for the chosen branch.
        /// </summary>
        private void validForm() {

            if (string.IsNullOrEmpty(txtDataIN.Text)) throw new ExceptionFP("Preencha a data inicial.");
            if (string.IsNullOrEmpty(txtDataFN.Text)) throw new ExceptionFP("Preencha a data final.");
            Login.get.User.checkFilial(ConfiguracaoEnumerators.FuncionarioEnumerators.PermissaoAcessoFilial.RELATORIOS, FilialBLL.get(txtFilial.getIntValue(), false));
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e) {
            try {

                validForm();

                RelLogUI_Result frmResultado = new RelLogUI_Result(
                App.getDateTimeEdit(txtDataIN.DisplayText),
                App.getDateTimeEdit(txtDataFN.DisplayText),
                int.Parse(string.IsNullOrEmpty(txtFilial.Text) ? "0" : txtFilial.Text),
                FuncionarioBLL.get(txtFuncionario.getIntValue()).Ide,
                (((ComboBoxItem)cbTipo.SelectedItem ?? new ComboBoxItem()).Tag ?? string.Empty).ToString(),
                ((Tela)cbTela.SelectedItem ?? new Tela()).Nome,
                txtDescricao.Text);
                frmResultado.Show();
            }
            catch (Exception ex) {

                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e) {

            // The Down arrow opens the branch search, using the typed text as the initial filter.
            if (e.Key.Equals(Key.Down)) callFilialSearch(txtFilial.Text);
        }

        private void txtFuncionario_PreviewKeyDown(object sender, KeyEventArgs e) {

            if (e.Key.Equals(Key.Down)) callFuncionarioSearch(txtFuncionario.Text);
        }
    }
}
