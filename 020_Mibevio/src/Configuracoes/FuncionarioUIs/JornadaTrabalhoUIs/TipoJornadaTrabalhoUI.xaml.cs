/*
 * Edits one tipo de jornada de trabalho in a window. The constructors differ only in whether a
 * record and a list view are given, and all of them run through initializeWindow, which checks
 * access, prepares the record and fills the fields. A new record takes its code from
 * TipoJornadaTrabalhoBLL.getLastCodigo. Saving checks the Gravar permission, copies the fields
 * back into the record and saves it with its log. It then exposes the record in
 * tipoJornadaTrabalho, refreshes the parent list if there is one, and closes.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.FuncionarioUIs.JornadaTrabalhoUIs
{
    /// <summary>
    /// The register window of one tipo de jornada: a new one takes the next code; saving hands the
    /// record back in tipoJornadaTrabalho and refreshes the list that opened it.
    /// </summary>
    public partial class TipoJornadaTrabalhoUI : DXWindow, IDisposable
    {
        /// <summary>
        /// Stays a new, empty instance unless a save succeeds, after which it is the saved record.
        /// </summary>
        public TipoJornadaTrabalho tipoJornadaTrabalho { get; private set; } = new TipoJornadaTrabalho();
        /// <summary>
        /// The record being edited: the one passed in, or a new one.
        /// </summary>
        TipoJornadaTrabalho selObj;
        /// <summary>
        /// The list to refresh after saving; null when the parameterless constructor is used.
        /// </summary>
        TipoJornadaTrabalhoView formPai;

        public TipoJornadaTrabalhoUI() => initializeWindow(null);

        public TipoJornadaTrabalhoUI(TipoJornadaTrabalhoView pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public TipoJornadaTrabalhoUI(TipoJornadaTrabalho obj, TipoJornadaTrabalhoView pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(TipoJornadaTrabalho obj)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            // If access is refused this throws from the constructor, so the window is never shown
            // and the caller's catch reports it.
            BLL.PermissionValidatorBLL.valPermissao(Tela.TipoJornadaTrabalho);
            selObj = obj ?? new TipoJornadaTrabalho();
            // Only a new record gets the code from getLastCodigo; an edited record keeps its own.
            if (obj == null) selObj.Codigo = BLL.TipoJornadaTrabalhoBLL.getLastCodigo();
            fillForm();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        void fillForm()
        {
            txtCodigo.EditValue = selObj.Codigo;
            txtDescricao.Text = selObj.Descricao;
            txtTipo.EditValue = selObj.Tipo;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked before the fields are copied, so a refused save leaves selObj as it was.
                BLL.PermissionValidatorBLL.valPermissao(Tela.TipoJornadaTrabalho, TipoPermissionEnumerator.Gravar);
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Descricao = txtDescricao.Text;
                selObj.Tipo = txtTipo.getIntValue();
                // The record is exposed, the list refreshed and the window closed only after the
                // save returns; any failure keeps the window open with the message in bStatus.
                BLL.TipoJornadaTrabalhoBLL.saveComLogTransaction(selObj);
                tipoJornadaTrabalho = selObj;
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
