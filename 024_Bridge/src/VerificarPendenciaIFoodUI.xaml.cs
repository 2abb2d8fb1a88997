using DevExpress.Xpf.Core;
using Entity;
using System.Collections.Generic;

namespace Bridge
{
    /// <summary>
    /// Lists the iFood delivery acknowledgements the last iFood sync left pending.
    /// </summary>
    public partial class VerificarPendenciaIFoodUI : ThemedWindow
    {
        public VerificarPendenciaIFoodUI(List<MovimentoDeliveryIfoodConhecimento> listMovimentoDeliveryIfoodConhecimentos)
        {
            InitializeComponent();
            gridPendencias.ItemsSource = listMovimentoDeliveryIfoodConhecimentos;
        }
    }
}
