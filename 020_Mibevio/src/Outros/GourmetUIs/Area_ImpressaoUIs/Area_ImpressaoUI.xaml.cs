/*
 * Every constructor runs initializeWindow, which applies the user's theme, checks the screen
 * permission, and then edits the record passed in or starts one numbered by
 * Area_ImpressaoBLL.nextCodigo. Saving checks the write permission, copies the two text boxes into
 * the record and stores it. It then exposes the record through selObject and, when a list view
 * opened the window, asks that view to reload before closing. Escape and Fechar close without
 * saving.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs
{
    /// <summary>
    /// The register window of one área de impressão: a new one takes the next code; saving hands the
    /// record back in selObject and refreshes the list that opened it.
    /// </summary>
    public partial class Area_ImpressaoUI : DXWindow, IDisposable
    {
        /// <summary>
        /// Keeps the record created here until a save succeeds, so a caller reading it after a
        /// cancel does not get the edited record.
        /// </summary>
        public Area_Impressao selObject { get; private set; } = new Area_Impressao();
        Area_Impressao selObj;
        /// <summary>
        /// Null when the window is opened without a list (the bool constructor), which is why the
        /// save reaches it through ?.
        /// </summary>
        Area_Impressao_View formPai;

        /// <summary>
        /// A new print area from another screen (the product register), read back from selObject.
        /// </summary>
        public Area_ImpressaoUI(bool novo) => initializeWindow(null);

        public Area_ImpressaoUI(Area_Impressao_View pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public Area_ImpressaoUI(Area_Impressao obj, Area_Impressao_View pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(Area_Impressao obj)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Area_Impressao);
            selObj = obj ?? new Area_Impressao();
            // Only a new record gets a code here. An edited one keeps its own, and either code can
            // still be changed in txtCodigo before saving.
            if (obj == null) selObj.Codigo = BLL.Area_ImpressaoBLL.nextCodigo();
            fillForm();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        void fillForm()
        {
            txtCodigo.EditValue = selObj.Codigo;
            txtNome.Text = selObj.Nome;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked again on every save, apart from the check on opening. If it throws, the
                // message goes to bStatus and the window stays open.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Area_Impressao, TipoPermissionEnumerator.Gravar);
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Nome = txtNome.Text;
                BLL.Area_ImpressaoBLL.saveTransaction(selObj);
                // Set only after saveTransaction returns, so a failed save leaves selObject
                // unchanged.
                selObject = selObj;
                formPai?.updateGrid();
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}
