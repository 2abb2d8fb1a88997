/*
 * Turns one ticket Linha into the string-based fields of a POS print line. The content is copied
 * as is, alignment becomes LEFT, RIGHT or CENTER, the font size becomes an int, and the type
 * becomes image or text.
 */
using Newtonsoft.Json.Linq;
using Util.Extensions;
using static Entity.Linha;
using static Entity.LayoutImpressaoField;

namespace Entity.PosDroid.Sitef
{
    public class CamposForImpressaoTicketSitefPos
    {
        public string Conteudo { get; set; }
        public string Alinhamento { get; set; }
        public int Tamanho { get; set; }
        public string Tipo { get; set; }

        public CamposForImpressaoTicketSitefPos(Linha linhaTicket)
        {
            Conteudo = linhaTicket.Conteudo;
            Alinhamento = getStrAlinhamento(linhaTicket.Alinhamento);
            Tamanho = linhaTicket.Font.Size.toInt();
            Tipo = getStrTipo(linhaTicket.Tipo);
        }

        /// <summary>
        /// Only ESQUERDA maps to LEFT and only DIREITA to RIGHT; every other alignment value falls
        /// through to CENTER.
        /// </summary>
        public string getStrAlinhamento(ALINHAMENTO alinhado) => (alinhado.Equals(ALINHAMENTO.ESQUERDA)
        ? "LEFT"
        : (alinhado.Equals(ALINHAMENTO.DIREITA)
            ? "RIGHT"
            : "CENTER"));

        /// <summary>
        /// Only IMAGEM yields "image"; every other line type is printed as "text".
        /// </summary>
        public string getStrTipo(TIPO tipo) => (tipo.Equals(TIPO.IMAGEM)
        ? "image"
        : "text");
    }

}
