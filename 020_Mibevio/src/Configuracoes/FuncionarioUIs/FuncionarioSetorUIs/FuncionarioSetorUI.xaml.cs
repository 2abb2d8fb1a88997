/*
 * Edits one setor (code and name) in a modal window. Every constructor goes through
 * initializeWindow, which applies the theme, checks view permission, numbers a new record and
 * fills the form. Salvar checks write permission, copies the fields back, saves with a log,
 * exposes the result in funcionarioSetor and refreshes the opening list when there is one.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs.FuncionarioSetorUIs
{
    /// <summary>
    /// The register window of one setor: a new one takes the next code; saving hands the
    /// record back in funcionarioSetor and refreshes the list that opened it.
    /// </summary>
    public partial class FuncionarioSetorUI : DXWindow, IDisposable
    {
        /// <summary>
        /// Remains an empty setor unless a save succeeds.
        /// </summary>
        public FuncionarioSetor funcionarioSetor { get; private set; } = new FuncionarioSetor();
        FuncionarioSetor selObj;
        FuncionarioSetorView formPai;

        public FuncionarioSetorUI() => initializeWindow(null);

        public FuncionarioSetorUI(FuncionarioSetorView pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public FuncionarioSetorUI(FuncionarioSetor obj, FuncionarioSetorView pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(FuncionarioSetor obj)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            // A refusal throws out of the constructor, so the window is never shown.
            BLL.PermissionValidatorBLL.valPermissao(Tela.FuncionarioSetor);
            selObj = obj ?? new FuncionarioSetor();
            // Only a new record gets a code from nextCodigo; save reads the code back from
            // txtCodigo, so whatever the box holds then is what is stored.
            if (obj == null) selObj.Codigo = BLL.FuncionarioSetorBLL.nextCodigo();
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
                BLL.PermissionValidatorBLL.valPermissao(Tela.FuncionarioSetor, TipoPermissionEnumerator.Gravar);
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Nome = txtNome.Text;
                BLL.FuncionarioSetorBLL.saveComLogTransaction(selObj);
                funcionarioSetor = selObj;
                // Null when opened with the parameterless constructor, so nothing is refreshed
                // then.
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
