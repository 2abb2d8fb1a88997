/*
 * Describes one dashboard card: an integer kind code, a decimal total and a display string. The
 * caption comes from the Description attribute of the matching member of the nested TIPO_CARD
 * enum, and the icon is an SVG path chosen from the same code and rendered into a WPF ImageSource.
 * The enum has sixteen kinds plus NONE, followed by a second name for each kind with the same
 * value and the same description.
 */
using System.ComponentModel;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using Util.Extensions;

namespace Entity.Designer
{
    public class InicioCardView
    {
        /// <summary>
        /// Holds a TIPO_CARD value as an int; it is matched only against this class's enum, in
        /// which 4 means ROMANEIO_EM_ABERTO, not the ticket card that 4 means in AgendaCardView.
        /// </summary>
        public int TipoCardView { get; set; }
        /// <summary>
        /// Numeric total of the card, kept apart from the Value string; neither is derived from the
        /// other in this class.
        /// </summary>
        public decimal Total { get; set; }
        public string Value { get; set; }

        public InicioCardView()
        {
            // Starts as NONE, which has an empty caption and keeps the default attention icon.
            TipoCardView = TIPO_CARD.NONE.toInt();
            Total = 0;
            Value = string.Empty;
        }

        /// <summary>
        /// Casts the stored int to TIPO_CARD and passes it to toStringDescription; any int casts
        /// without error, even one with no member.
        /// </summary>
        public string getText => ((TIPO_CARD) TipoCardView).toStringDescription();

        public ImageSource getImage
        {
            get
            {
                // Fallback path, kept when no branch below matches, which happens only for NONE
                // (0) and numbers outside 1 to 16.
                string svg = "SvgImages/Business Objects/BO_Attention.svg";

                // Branches cover all sixteen kinds, several sharing an icon: PRODUTO_CADASTRADO
                // and ULTIMA_COMPRA use the product image, while VENDAS_EM_ABERTO, ULTIMA_VENDA,
                // TOTAL_VENDA_VALOR and RANKING_VENDA use the pivot chart. Example: a code set
                // from Ticket_Medio is 15, equal to TOTAL_VENDA_VALOR, so it gets the pivot chart.
                if (TipoCardView.Equals(TIPO_CARD.CLIENTE_CADASTRADO.toInt()))
                    svg = "SvgImages/Business Objects/BO_Person.svg";
                else if (TipoCardView.Equals(TIPO_CARD.PRODUTO_CADASTRADO.toInt()) ||
                         TipoCardView.Equals(TIPO_CARD.ULTIMA_COMPRA.toInt()))
                    svg = "SvgImages/Business Objects/BO_Product.svg";
                else if (TipoCardView.Equals(TIPO_CARD.VENDAS_EM_ABERTO.toInt()) ||
                         TipoCardView.Equals(TIPO_CARD.ULTIMA_VENDA.toInt()) ||
                         TipoCardView.Equals(TIPO_CARD.TOTAL_VENDA_VALOR.toInt()) ||
                         TipoCardView.Equals(TIPO_CARD.RANKING_VENDA.toInt()))
                    svg = "SvgImages/Business Objects/BO_PivotChart.svg";
                else if (TipoCardView.Equals(TIPO_CARD.ROMANEIO_EM_ABERTO.toInt()))
                    svg = "SvgImages/Outlook Inspired/ProductOrderDetail-21.svg";
                else if (TipoCardView.Equals(TIPO_CARD.TRANSFERENCIA_EM_ABERTO.toInt()))
                    svg = "SvgImages/Business Objects/BO_Order_Item.svg";
                else if (TipoCardView.Equals(TIPO_CARD.OS_EM_ABERTO.toInt()))
                    svg = "SvgImages/Icon Builder/Actions_Options.svg";
                else if (TipoCardView.Equals(TIPO_CARD.ORDEM_PRODUCAO_EM_ABERTO.toInt()))
                    svg = "SvgImages/Business Objects/BO_Organization.svg";
                else if (TipoCardView.Equals(TIPO_CARD.MESAS_EM_ABERTO.toInt()))
                    svg = "SvgImages/DiagramIcons/FitToDrawing.svg";
                else if (TipoCardView.Equals(TIPO_CARD.RECEBIVEIS_EM_ABERTO.toInt()))
                    svg = "SvgImages/Outlook Inspired/CustomerQuickSales.svg";
                else if (TipoCardView.Equals(TIPO_CARD.CONTA_PAGAR_EM_ABERTO.toInt()))
                    svg = "SvgImages/Business Objects/BO_Position.svg";
                else if (TipoCardView.Equals(TIPO_CARD.CAIXAS_EM_ABERTO.toInt()))
                    svg = "SvgImages/Business Objects/BO_Invoice.svg";
                else if (TipoCardView.Equals(TIPO_CARD.CONTAGEM_EM_ABERTO.toInt()))
                    svg = "SvgImages/Business Objects/BO_Price_Item.svg";
                
                // Resolves the chosen path to a DevExpress image URI and renders the SVG into an
                // ImageSource; this runs again on every read of the property.
                return WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri(svg));
            }
        }

        public enum TIPO_CARD
        {
            [Description("")]
            NONE = 0,
            [Description("Clientes cadastrados")]
            CLIENTE_CADASTRADO = 1,
            [Description("Produtos cadastrados")]
            PRODUTO_CADASTRADO = 2,
            [Description("Vendas em aberto")]
            VENDAS_EM_ABERTO = 3,
            [Description("Romaneios em aberto")]
            ROMANEIO_EM_ABERTO = 4,
            [Description("Transferências em aberto")]
            TRANSFERENCIA_EM_ABERTO = 5,
            [Description("Ordens de Serviço em aberto")]
            OS_EM_ABERTO = 6,
            [Description("Produções em aberto")]
            ORDEM_PRODUCAO_EM_ABERTO = 7,
            [Description("Mesas em aberto")]
            MESAS_EM_ABERTO = 8,
            [Description("Recebíveis em aberto")]
            RECEBIVEIS_EM_ABERTO = 9,
            [Description("Contas a pagar em aberto")]
            CONTA_PAGAR_EM_ABERTO = 10,
            [Description("Caixas em aberto")]
            CAIXAS_EM_ABERTO = 11,
            [Description("Contagens em aberto")]
            CONTAGEM_EM_ABERTO = 12,
            [Description("Última venda")]
            ULTIMA_VENDA = 13,
            [Description("Última compra")]
            ULTIMA_COMPRA = 14,
            [Description("Venda total (R$)")]
            TOTAL_VENDA_VALOR = 15,
            [Description("Ranking")]
            RANKING_VENDA = 16,
            /// <summary>
            /// Aliases with the same values and identical descriptions as the members above, so a
            /// value shows the same caption whichever name it resolves to.
            /// </summary>
            [System.ComponentModel.Description("Clientes cadastrados")] CLIENTES = CLIENTE_CADASTRADO,
            [System.ComponentModel.Description("Produtos cadastrados")] PRODUTOS = PRODUTO_CADASTRADO,
            [System.ComponentModel.Description("Vendas em aberto")] VENDAS = VENDAS_EM_ABERTO,
            [System.ComponentModel.Description("Recebíveis em aberto")] RECEBIVEIS = RECEBIVEIS_EM_ABERTO,
            [System.ComponentModel.Description("Contas a pagar em aberto")] CONTAPAGAR = CONTA_PAGAR_EM_ABERTO,
            [System.ComponentModel.Description("Caixas em aberto")] CAIXAS = CAIXAS_EM_ABERTO,
            [System.ComponentModel.Description("Contagens em aberto")] CONTAGEM = CONTAGEM_EM_ABERTO,
            [System.ComponentModel.Description("Transferências em aberto")] TRANSFERENCIA = TRANSFERENCIA_EM_ABERTO,
            [System.ComponentModel.Description("Romaneios em aberto")] PEDIDOS = ROMANEIO_EM_ABERTO,
            [System.ComponentModel.Description("Produções em aberto")] ORDEMPRODUCAO = ORDEM_PRODUCAO_EM_ABERTO,
            [System.ComponentModel.Description("Ordens de Serviço em aberto")] ORDEMSERVICO = OS_EM_ABERTO,
            [System.ComponentModel.Description("Mesas em aberto")] MESASRESTAURANTE = MESAS_EM_ABERTO,
            [System.ComponentModel.Description("Última compra")] Ultima_Compra = ULTIMA_COMPRA,
            [System.ComponentModel.Description("Última venda")] Ultima_Venda = ULTIMA_VENDA,
            [System.ComponentModel.Description("Venda total (R$)")] Ticket_Medio = TOTAL_VENDA_VALOR,
            [System.ComponentModel.Description("Ranking")] Posicao = RANKING_VENDA
        }
    }
}
