/*
 * Edits one função (code, name, CBO code and union CNPJ) in a modal window. Every constructor goes
 * through initializeWindow, which applies the theme, checks view permission, gives a missing
 * record the next code and fills the form. Salvar checks write permission, copies the fields back,
 * saves with a log, exposes the saved record in funcao and refreshes the opening list when there
 * is one.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs.FuncionarioFuncaoUIs
{
    /// <summary>
    /// The register window of one função: a new one takes the next code; saving hands the
    /// record back in funcao and refreshes the list that opened it.
    /// </summary>
    public partial class FuncionarioFuncaoUI : DXWindow, IDisposable
    {
        /// <summary>
        /// Stays an empty record unless a save succeeds, so a caller reading it after Fechar or
        /// Escape gets a blank função.
        /// </summary>
        public FuncionarioFuncao funcao { get; private set; } = new FuncionarioFuncao();
        FuncionarioFuncao selObj;
        FuncionarioFuncaoView formPai;

        public FuncionarioFuncaoUI() => initializeWindow(null);

        public FuncionarioFuncaoUI(FuncionarioFuncaoView pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public FuncionarioFuncaoUI(FuncionarioFuncao obj, FuncionarioFuncaoView pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(FuncionarioFuncao obj)
        {
            // The theme is set before InitializeComponent and falls back to the Padrao description
            // when there is no logged-in user.
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            // Throws out of the constructor when the user may not open this screen; the list's try
            // blocks catch it and show it in the main window.
            BLL.PermissionValidatorBLL.valPermissao(Tela.FuncionarioFuncao);
            selObj = obj ?? new FuncionarioFuncao();
            if (obj == null) selObj.Codigo = BLL.FuncionarioFuncaoBLL.nextCodigo();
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
            txtCodigoCbo.Text = selObj.CodigoCbo;
            txtCnpjSindicato.Text = selObj.CnpjSindicato;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Write permission is checked before any field is copied, so a refusal leaves
                // selObj as it was.
                BLL.PermissionValidatorBLL.valPermissao(Tela.FuncionarioFuncao, TipoPermissionEnumerator.Gravar);
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Nome = txtNome.Text;
                selObj.CodigoCbo = txtCodigoCbo.Text;
                selObj.CnpjSindicato = txtCnpjSindicato.Text;
                BLL.FuncionarioFuncaoBLL.saveComLogTransaction(selObj);
                funcao = selObj;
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
