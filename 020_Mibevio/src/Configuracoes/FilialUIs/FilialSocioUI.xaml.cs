using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Configuracoes.FilialUIs
{
    /// <summary>
    /// A partner of the branch: the person, the kind of partner, the administrator and CNPJ
    /// responsibility flags, the share of the capital, the pro-labore and the entry date. Saving
    /// validates it and puts it in the branch's partner list, which is saved with the branch.
    /// </summary>
    public partial class FilialSocioUI : DXWindow, IDisposable
    {
        Filial filial;
        FilialSocio selObj;

        public FilialSocioUI(Filial filial, FilialSocio obj = null)
        {
            InitializeComponent();
            this.filial = filial;
            selObj = obj ?? new FilialSocio();
            pessoaComponent.Pessoa = selObj.Pessoa;
            txtTipoSocio.EditValue = selObj.TipoSocio;
            chkAdministrador.IsChecked = selObj.Administrador;
            chkResponsavelCnpj.IsChecked = selObj.ResponsavelCnpj;
            txtPercentualCapital.EditValue = selObj.PercentualCapital;
            txtValorCapital.EditValue = selObj.ValorCapital;
            txtValorProLabore.EditValue = selObj.ValorProLabore;
            dtEntrada.DateTime = selObj.Entrada;
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        public void Dispose()
        {
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selObj.Filial__Codigo = filial.Codigo;
                selObj.Pessoa = pessoaComponent.Pessoa;
                selObj.TipoSocio = txtTipoSocio.getIntValue();
                selObj.Administrador = chkAdministrador.IsChecked == true;
                selObj.ResponsavelCnpj = chkResponsavelCnpj.IsChecked == true;
                selObj.PercentualCapital = txtPercentualCapital.getDecimalValue();
                selObj.ValorCapital = txtValorCapital.getDecimalValue();
                selObj.ValorProLabore = txtValorProLabore.getDecimalValue();
                selObj.Entrada = dtEntrada.DateTime;
                FilialSocioBLL.validaAndAddSocioFilial(filial, selObj);
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();

        public void setStatus(string status = "") => bStatus.Content = status;
    }
}
