/*
 * Collects the filters for printing mailing labels and opens an Etiqueta_Mala_DiretaUI_Print
 * window with them. The constructor checks the active user and the screen permission, logs the
 * access, and then fills the group and month combos. The city is held in selCidade, which is set
 * either by typing an id (resolved when the text box loses focus) or by the CidadesSearch dialog,
 * opened with the Down key or the search button. The print click reads selCidade together with the
 * combo values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Ribbon;
using System.Windows.Input;
using BLL;
using Entity;
using MibeVio.CRM.CidadesUIs;
using static Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter.ClienteRelatorioParameter;

namespace MibeVio.CRM
{
    /// <summary>
    /// Interaction logic for ETiqueta_Mala_DiretaUI.xaml
    /// </summary>
    public partial class Etiqueta_Mala_DiretaUI : DXRibbonWindow
    {
        /// <summary>
        /// Data source of cbGrupo; the constructor puts a blank entry with Codigo 0 at index 0.
        /// </summary>
        List<Grupo_Mala_Direta> selGrupos = new List<Grupo_Mala_Direta>();
        /// <summary>
        /// Current city, read by the print click; starts as an empty Cidades until a lookup
        /// replaces it.
        /// </summary>
        Cidades selCidade = new Cidades();

        public Etiqueta_Mala_DiretaUI()
        {
            App.valCurrentUserActive(Keys.TIPO_SERIAL.MIBEVIO_CRM);
            InitializeComponent();

            PermissionValidatorBLL.valPermissao
                (Tela.Print_Etiquetas_MalaDireta);

            LogBLL.save
                (Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar,
                 Tela.Print_Etiquetas_MalaDireta.logAcessou(),
                 Tela.Print_Etiquetas_MalaDireta,
                 false);

            selGrupos = Grupo_Mala_DiretaBLL.listAll();
            // The blank first entry lets the combo show no group.
            selGrupos.Insert(0, new Grupo_Mala_Direta() { Codigo = 0, Nome = string.Empty });

            cbGrupo.ItemsSource = selGrupos;
            cbGrupo.RefreshData();
            cbMes.fillByEnum<Util.Enumerators.MesEnumerator>();

        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;

                // 1900-01-01 is passed when no month is chosen.
                var selMes = new DateTime(1900, 1, 1);

                // With month 3 chosen, selMes becomes March 1 of the current year.
                if (cbMes.getIntValue(false) > 0)
                    selMes = new DateTime(DateTime.Now.Year, cbMes.getIntValue(false), 1);

                var frm = new Etiqueta_Mala_DiretaUI_Print
                    ((Cli_For.TIPO)cbTipo.getCharValue(),
                      selMes,
                      (Grupo_Mala_Direta)cbGrupo.SelectedItem,
                      selCidade,
                      (ORDEM)cbOrdem.getIntValue(false),
                      new DateTime(1900, 1, 1),
                      new DateTime(1900, 1, 1));

                frm.Show();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void txtCidade_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Down)
            {
                callSearchCidade(txtCidade.Text);
            }
        }
        private void callSearchCidade(string start_filtro)
        {
            using (var f = new CidadesSearch(start_filtro))
            {
                var dr = f.ShowDialog();
                // selObj replaces the current city whatever dr holds.
                selCidade = f.selObj;

                fillCidade();
            }
        }

        private void fillCidade()
        {

            // This writes the Id back into txtCidade, and txtCidade_LostFocus parses that Id again
            // on leaving.
            txtCidade.Text = selCidade.Id.ToString();
            lblCidade__Nome.Label = selCidade.Cidade;
            lblUF__Nome.Label = selCidade.UF;

        }

        private void txtCidade_LostFocus(object sender, RoutedEventArgs e)
        {

            int idCidade = 0;

            // Empty or non-numeric text resets the city to an empty Cidades.
            if (int.TryParse(txtCidade.Text, out idCidade))
            {
                selCidade = CidadesBLL.get(int.Parse(txtCidade.Text));
                fillCidade();
            }
            else
            {
                selCidade = new Cidades();
                fillCidade();
            }
        }

        private void searchCidade_Click(object sender, RoutedEventArgs e)
        {
            callSearchCidade(txtCidade.Text);
        }
    }
}
