/*
 * Edits one e-mail server record in a dialog. Setup checks view permission and fills the editors
 * from the record. Salvar checks write permission, copies the editors back into that same record
 * and saves it through Servidor_EmailBLL. If the save throws, the message goes to the status bar
 * and the window stays open.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// The register window of one servidor de e-mail: a new one takes the next code; saving hands the
    /// record back in servidorEmail and refreshes the list that opened it.
    /// </summary>
    public partial class Servidor_EmailUI : DXWindow, IDisposable
    {
        /// <summary>
        /// Until a save succeeds this holds a fresh empty Servidor_Email, so a caller reading it
        /// after a cancel gets a blank record rather than null.
        /// </summary>
        public Servidor_Email servidorEmail { get; private set; } = new Servidor_Email();
        /// <summary>
        /// The record bound to the form. Save writes the editors into this same object, so after a
        /// failed save it keeps the edited values for a retry.
        /// </summary>
        Servidor_Email selObj;
        /// <summary>
        /// May be null; the refresh after saving uses ?. for that case.
        /// </summary>
        Servidor_Email_View formPai;

        public Servidor_EmailUI(Servidor_Email_View pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public Servidor_EmailUI(Servidor_Email obj, Servidor_Email_View pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(Servidor_Email obj)
        {
            // Falls back to the Padrao theme when no user is logged in.
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Servidor_Email);
            selObj = obj ?? new Servidor_Email();
            // Only a new record asks nextCodigo for a code. txtCodigo is read back on save, so
            // whatever the editor holds then becomes the code.
            if (obj == null) selObj.Codigo = BLL.Servidor_EmailBLL.nextCodigo();
            fillForm();
            // Escape closes without saving.
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        void fillForm()
        {
            txtCodigo.EditValue = selObj.Codigo;
            txtConfiguracao.Text = selObj.Configuracao;
            txtNome.Text = selObj.Nome;
            txtServidor.Text = selObj.Servidor;
            txtPorta.EditValue = selObj.Porta;
            txtEmail.Text = selObj.Email;
            txtUsuario.Text = selObj.Usuario;
            txtSenha.Text = selObj.Senha;
            txtCc.Text = selObj.Cc;
            txtBcc.Text = selObj.Bcc;
            chkAutenticacao.IsChecked = selObj.Autenticacao;
            chkSSL.IsChecked = selObj.SSL;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Write permission is checked before anything is read from the form, so a denial
                // leaves selObj untouched.
                BLL.PermissionValidatorBLL.valPermissao(Tela.Servidor_Email, TipoPermissionEnumerator.Gravar);
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Configuracao = txtConfiguracao.Text;
                selObj.Nome = txtNome.Text;
                selObj.Servidor = txtServidor.Text;
                selObj.Porta = txtPorta.getIntValue();
                selObj.Email = txtEmail.Text;
                selObj.Usuario = txtUsuario.Text;
                selObj.Senha = txtSenha.Text;
                selObj.Cc = txtCc.Text;
                selObj.Bcc = txtBcc.Text;
                // IsChecked is a nullable bool; comparing with true turns an indeterminate (null)
                // box into false.
                selObj.Autenticacao = chkAutenticacao.IsChecked == true;
                selObj.SSL = chkSSL.IsChecked == true;
                BLL.Servidor_EmailBLL.saveTransaction(selObj);
                servidorEmail = selObj;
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
