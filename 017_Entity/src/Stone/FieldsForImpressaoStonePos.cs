/*
 * Maps one print-layout Linha into flat string fields for a print payload. QR code line types
 * become an image entry whose imagePath is the line's content; every other line becomes text with
 * its content, an alignment word and a size word. Fields not set for a kind keep their empty
 * string default.
 */
namespace Entity.Stone
{
    public class FieldsForImpressaoStonePos
    {
        public string type { get; set; } = string.Empty;
        public string content { get; set; } = string.Empty;
        public string align { get; set; } = string.Empty;
        public string size { get; set; } = string.Empty;
        public string imagePath { get; set; } = string.Empty;

        public FieldsForImpressaoStonePos()
        {
        }

        public FieldsForImpressaoStonePos(Linha linha)
        {
            if (linha.Tipo.Equals(Linha.TIPO.QRCODE_NFCE) || linha.Tipo.Equals(Linha.TIPO.QRCODE_NFCE_MAIS_INFO))
            {
                type = "image";
                imagePath = linha.Conteudo;
            }
            else
            {
                align = getStrAlinhamento(linha.Alinhamento);
                size = getStrTamanho(linha.Font.Size);
                type = "text";
                content = linha.Conteudo;
            }
        }

        private string getStrAlinhamento(LayoutImpressaoField.ALINHAMENTO alinhamento)
        {
            // Only ESQUERDA and DIREITA map to left and right; any other alignment gives center.
            if (alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.ESQUERDA))
                return "left";
            else if (alinhamento.Equals(LayoutImpressaoField.ALINHAMENTO.DIREITA))
                return "right";
            else
                return "center";
        }

        private string getStrTamanho(float tamanho)
        {
            // A font size of 12 or more is big, 8 up to below 12 is medium, and below 8 is small;
            // for example, 10 gives medium.
            if (tamanho >= 12)
                return "big";
            else if (tamanho < 12 && tamanho >= 8)
                return "medium";
            else
                return "small";
        }
    }
}
