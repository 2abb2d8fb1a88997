using System;
using System.Drawing;

namespace Entity
{
    /// <summary>
    /// One line of a printed ticket: its text (or the image, QR code or barcode it stands for),
    /// alignment and font, as the ticket layouts build it and the printers and POS terminals
    /// print it.
    /// </summary>
    [Serializable]
    public class Linha
    {
        public enum TIPO
        {
            TEXTO = 0,
            IMAGEM = 1,
            QRCODE_NFCE = 2,
            QRCODE_NFCE_MAIS_INFO = 3
        }

        public string Conteudo { get; set; }
        public TIPO Tipo { get; set; }
        public LayoutImpressaoField.ALINHAMENTO Alinhamento { get; set; }
        public Font Font { get; set; }

        public Linha()
        {
            Conteudo = string.Empty;
            Tipo = TIPO.TEXTO;
            Alinhamento = LayoutImpressaoField.ALINHAMENTO.ESQUERDA;
        }
    }
}
