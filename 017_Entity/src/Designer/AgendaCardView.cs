/*
 * Describes one summary card on a dashboard: an integer kind code and a preformatted total string.
 * The kind is read back through the nested TIPO_CARD enum, both to fetch the caption from each
 * member's Description attribute and to pick an icon from the DevExpress image library. The enum
 * lists thirteen kinds plus NONE and then a second name for each kind with the same value and the
 * same description, so setting the code from either name gives the same caption and icon.
 */
using System.ComponentModel;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using Util.Extensions;

namespace Entity.Designer
{
    public class AgendaCardView
    {
        /// <summary>
        /// Kept as an int rather than TIPO_CARD, so every comparison converts the enum member with
        /// toInt; the value is read only against this class's own TIPO_CARD, whose numbering
        /// differs from the one in InicioCardView (4 is the ticket card here).
        /// </summary>
        public int TipoCardView { get; set; }
        /// <summary>
        /// Shown text of the amount; this class does no formatting of it.
        /// </summary>
        public string Total { get; set; }

        public AgendaCardView()
        {
            // A new card is NONE (0), which has an empty description and takes the fallback icon.
            TipoCardView = TIPO_CARD.NONE.toInt();
            Total = string.Empty;
        }

        /// <summary>
        /// Casts the stored int back to TIPO_CARD and hands it to toStringDescription; for a number
        /// with no member, such as 99, the cast still succeeds because C# enums accept any int.
        /// </summary>
        public string getText => ((TIPO_CARD) TipoCardView).toStringDescription();

        public ImageSource getImage
        {
            get
            {
                // Chain of equality tests on the code, one branch for each kind from 1 to 13; NONE
                // and any unlisted number fall to the final else and get the select-all icon. The
                // image is looked up again on each read, since nothing is stored here. Example: a
                // code set from DINHEIRO is 5, equal to TOTAL_EM_DINHEIRO, so it takes that
                // branch's icon.
                if (TipoCardView.Equals(TIPO_CARD.TOTAL_VENDAS.toInt()))
                    return DXImageHelper.GetImageSource("Images/Business Objects/BOOrderItem_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.LUCRO_BRUTO_TOTAL.toInt()))
                    return DXImageHelper.GetImageSource("Images/Business Objects/BOSale_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_VENDAS_QTDE.toInt()))
                    return DXImageHelper.GetImageSource("Images/Chart/KPI_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TICKET_MEDIO_VENDA.toInt()))
                    return DXImageHelper.GetImageSource("Images/Conditional Formatting/AboveAverage_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_EM_DINHEIRO.toInt()))
                    return DXImageHelper.GetImageSource("Images/XAF/BO_Opportunity.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_EM_CARTAO.toInt()))
                    return DXImageHelper.GetImageSource("Images/RichEdit/InsertFigureCaption_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_EM_CHEQUE.toInt()))
                    return DXImageHelper.GetImageSource("Images/Number Formats/LongDate_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_EM_PARCELADO.toInt()))
                    return DXImageHelper.GetImageSource("Images/Filter Elements/TreeView_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_EM_OUTROS.toInt()))
                    return DXImageHelper.GetImageSource("Images/Appearance/GlobalColorScheme_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_PAGO_CONTAS_PAGAS.toInt()))
                    return DXImageHelper.GetImageSource("Images/Mail/Outbox_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.SALDO_EM_CONTAS.toInt()))
                    return DXImageHelper.GetImageSource("Images/Mail/Inbox_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.SALDO_EM_CAIXAS.toInt()))
                    return DXImageHelper.GetImageSource("Images/Business Objects/BOPosition2_16x16.png");
                else if (TipoCardView.Equals(TIPO_CARD.TOTAL_EM_PIX.toInt()))
                    return DXImageHelper.GetImageSource("Images/RichEdit/Thai_Distributed_16x16.png");
                else
                    return DXImageHelper.GetImageSource("Images/Actions/SelectAll2_16x16.png");
            }
        }

        public enum TIPO_CARD
        {
            [Description("")]
            NONE = 0,
            [Description("Total de vendas $")]
            TOTAL_VENDAS = 1,
            [Description("Lucro bruto total")]
            LUCRO_BRUTO_TOTAL = 2,
            [Description("Total de vendas Qtde")]
            TOTAL_VENDAS_QTDE = 3,
            [Description("Ticket médio por venda")]
            TICKET_MEDIO_VENDA = 4,
            [Description("Total em dinheiro")]
            TOTAL_EM_DINHEIRO = 5,
            [Description("Total em cartão")]
            TOTAL_EM_CARTAO = 6,
            [Description("Total em cheque")]
            TOTAL_EM_CHEQUE = 7,
            [Description("Total em parcelado")]
            TOTAL_EM_PARCELADO = 8,
            [Description("Total em outros")]
            TOTAL_EM_OUTROS = 9,
            [Description("Total pago (contas pagas)")]
            TOTAL_PAGO_CONTAS_PAGAS = 10,
            [Description("Saldo em contas (atual)")]
            SALDO_EM_CONTAS = 11,
            [Description("Saldo em caixas (atual)")]
            SALDO_EM_CAIXAS = 12,
            [Description("Total em pix")]
            TOTAL_EM_PIX = 13,
            /// <summary>
            /// Second names that reuse the values above and repeat their descriptions word for
            /// word, so whichever name a value resolves to, getText shows the same caption.
            /// </summary>
            [System.ComponentModel.Description("Total de vendas $")] VENDAS = TOTAL_VENDAS,
            [System.ComponentModel.Description("Lucro bruto total")] LUCRO = LUCRO_BRUTO_TOTAL,
            [System.ComponentModel.Description("Total de vendas Qtde")] QTDVENDAS = TOTAL_VENDAS_QTDE,
            [System.ComponentModel.Description("Ticket médio por venda")] TICKET = TICKET_MEDIO_VENDA,
            [System.ComponentModel.Description("Total em dinheiro")] DINHEIRO = TOTAL_EM_DINHEIRO,
            [System.ComponentModel.Description("Total em cartão")] CARTAO = TOTAL_EM_CARTAO,
            [System.ComponentModel.Description("Total em pix")] PIXNOTA = TOTAL_EM_PIX,
            [System.ComponentModel.Description("Total em outros")] VALE = TOTAL_EM_OUTROS,
            [System.ComponentModel.Description("Total em parcelado")] DUP = TOTAL_EM_PARCELADO,
            [System.ComponentModel.Description("Total em cheque")] CHEQUE = TOTAL_EM_CHEQUE,
            [System.ComponentModel.Description("Total pago (contas pagas)")] PAGO = TOTAL_PAGO_CONTAS_PAGAS,
            [System.ComponentModel.Description("Saldo em contas (atual)")] SICOOB = SALDO_EM_CONTAS,
            [System.ComponentModel.Description("Saldo em caixas (atual)")] CAIXAS = SALDO_EM_CAIXAS
        }
    }
}
