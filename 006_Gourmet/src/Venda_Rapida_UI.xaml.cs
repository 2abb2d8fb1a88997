using Component;
using Components.GerenciamentoInterfaces;
using ConnectionDialog;
using ConnectionDialog.IModel;
using ControledeConta;
using DALCon;
using DAOs.DAO;
using DBio;
using DevExpress.Mvvm.POCO;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Entity;
using EntityCore;
using Fiscal.BLO;
using Gourmet.GerenciamentoInterfaces;
using Gourmet.Historico_Pedido;
using Model;
using Model.DAO;
using Model.DTO;
using Model.DTO.Base;
using Model.DTO.Custom.ClientesAutoatendimento;
using Model.DTO.Gourmet;
using Model.DTO.InterfacesDependencia;
using Model.InterfacesDependencia;
using Model.Retaguarda;
using Model.Retaguarda.DAO;
using Model.Sense.DAO;
using Model.Types;
using Service.Fiscal;
using Service.Gourmet;
using Service.Gourmet.Cupom_Fiscal.ICupomFiscalPDV;
using Service.Gourmet.Estoque;
using Service.Gourmet.InterfacesDependencia;
using Service.Gourmet.StrategyService;
using Service.Gourmet.Venda;
using FenvonoWisePDV.HandlerErrors;
using FenvonoWisePDV.Notification;
using FenvonoWisePDV.Service.CNAB.Remessa.Estructure;
using Sys;
using System.Windows;
using System.Windows.Controls;
using static Model.Types.VendaTypes;
using static ControledeConta.ControleContaCartesVenda;
using FenvonoWisePDV.Gourmet.MasterPartner;

namespace Gourmet
{
    public partial class Venda_RapidaUI : UserControl
    {
        #region Enums 

        /// <summary>
        /// Selects which list the sales screen header is showing. Only the four members below
        /// exist, so a header that must show another kind of list needs a new member here first.
        /// </summary>
        private enum TIPO_HEADER
        {
            /// <summary>
            /// Header state for the item list of the current sale.
            /// </summary>
            ITENS,
            /// <summary>
            /// Header state for the list of open tabs.
            /// </summary>
            COMANDAS,
            /// <summary>
            /// Header state for the list of orders.
            /// </summary>
            PEDIDOS,
            /// <summary>
            /// Header state for the list of deliveries.
            /// </summary>
            DELIVERYS,
        }

        #endregion
    }
}
