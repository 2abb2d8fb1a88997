/*
 * Adds to the partial Venda_RapidaUI user control a private four-member enum, TIPO_HEADER.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using System.Windows;
using System.Windows.Controls;

namespace Gourmet
{
    public partial class Venda_RapidaUI : UserControl
    {
        #region Enums 

        /// <summary>
        /// With no explicit values, ITENS through DELIVERYS are 0 through 3 in declared order.
        /// </summary>
        private enum TIPO_HEADER
        {
            ITENS,
            COMANDAS,
            PEDIDOS,
            DELIVERYS,
        }

        #endregion
    }
}
