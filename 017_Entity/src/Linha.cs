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
            // The names callers also use for these values.
            QRCODE = QRCODE_NFCE,
            qrCode = QRCODE_NFCE,
            QRCODE_MAIS_INFOS = QRCODE_NFCE_MAIS_INFO,
            qrCodeNfceMaisInfos = QRCODE_NFCE_MAIS_INFO,
            IMG = IMAGEM,
            Img_Cabecalho = IMAGEM,
            Img_Logo = IMAGEM,
            imgCabecalho = IMAGEM,
            imgFilial = IMAGEM,
            imgPartner = IMAGEM,
            imgRodape = IMAGEM,
            imgVr = IMAGEM,
            logo = IMAGEM,
            COMPANY_LOGO = IMAGEM,
            PARTNER = IMAGEM,
            nativo = TEXTO,
            SELVEDOR = TEXTO,
            BARCODE_NUMERO = 1000,
            codeBar = BARCODE_NUMERO,
            QRCODE_UNENCODED = 1001,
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
