using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.CRM.PaisesUIs
{
    /// <summary>
    /// The register window of one country: a new one takes the next code; saving hands the
    /// record back in selectedObject and refreshes the list that opened it.
    /// </summary>
    public partial class PaisUI : DXWindow, IDisposable
    {
        public Pais selectedObject { get; private set; } = new Pais();
        Pais selObj;
        Pais_View formPai;

        /// <summary>
        /// A new country from another screen (the customer register), read back from selectedObject.
        /// </summary>
        public PaisUI(bool novo) => initializeWindow(null);

        public PaisUI(Pais_View pai)
        {
            formPai = pai;
            initializeWindow(null);
        }

        public PaisUI(Pais obj, Pais_View pai)
        {
            formPai = pai;
            initializeWindow(obj);
        }

        void initializeWindow(Pais obj)
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            BLL.PermissionValidatorBLL.valPermissao(Tela.Pais);
            selObj = obj ?? new Pais();
            if (obj == null) selObj.Codigo = BLL.PaisBLL.nextCodigo();
            fillForm();
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        void fillForm()
        {
            txtCodigo.EditValue = selObj.Codigo;
            txtCodigoPais.Text = selObj.Codigo__Pais;
            txtNome.Text = selObj.Nome;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                BLL.PermissionValidatorBLL.valPermissao(Tela.Pais, TipoPermissionEnumerator.Gravar);
                selObj.Codigo = txtCodigo.getIntValue();
                selObj.Codigo__Pais = txtCodigoPais.Text;
                selObj.Nome = txtNome.Text;
                BLL.PaisBLL.saveTransaction(selObj);
                selectedObject = selObj;
                formPai?.updateLinq();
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
