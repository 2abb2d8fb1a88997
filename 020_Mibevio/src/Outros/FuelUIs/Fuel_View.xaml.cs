using System;
using System.Windows;
using System.Windows.Controls;
using Entity;

namespace MibeVio.Outros.FuelUIs
{
    /// <summary>
    /// The page of the fuel module in the Outros menu: the branch's pump connection port and update
    /// interval, which PDV reads at start.
    /// </summary>
    public partial class Fuel_View : UserControl
    {
        private Principal principal;
        private Entity.Configs.Fuel_Config fuel;

        public Fuel_View(Principal p)
        {
            InitializeComponent();
            principal = p;
            fuel = BLL.Configs.Fuel_ConfigBLL.get();
            txtPorta.Text = fuel.Porta;
            txtIntervalo.EditValue = fuel.Intervalo_Atualizacao;
        }

        private void btnGravar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                fuel.Porta = txtPorta.Text;
                fuel.Intervalo_Atualizacao = txtIntervalo.getIntValue();
                BLL.Configs.Fuel_ConfigBLL.save(fuel);
                principal.bResult.Content = "Gravado.";
            }
            catch (Exception ex)
            {
                principal.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}
