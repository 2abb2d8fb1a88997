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
            // The names callers also use for these values: the ticket records a line under one
            // name when it lays it out and prints it by the other.
            QRCODE = QRCODE_NFCE,
            qrCode = QRCODE_NFCE,
            QRCODE_MAIS_INFOS = QRCODE_NFCE_MAIS_INFO,
            qrCodeNfceMaisInfos = QRCODE_NFCE_MAIS_INFO,
            nativo = TEXTO,
            Img_Logo = LOGO,
            logo = LOGO,
            PARTNER = LOGO_PARTNER,
            imgPartner = LOGO_PARTNER,
            COMPANY_LOGO = LOGO_FILIAL,
            imgFilial = LOGO_FILIAL,
            SELVEDOR = LOGO_VR,
            imgVr = LOGO_VR,
            Img_Cabecalho = IMG_CABECALHO,
            imgCabecalho = IMG_CABECALHO,
            IMG = IMG_RODAPE,
            imgRodape = IMG_RODAPE,
            BARCODE_NUMERO = 1000,
            codeBar = BARCODE_NUMERO,
            QRCODE_UNENCODED = 1001,
            TEXTO = 0,
            IMAGEM = 1,
            QRCODE_NFCE = 2,
            QRCODE_NFCE_MAIS_INFO = 3,
            LOGO = 4,
            LOGO_PARTNER = 5,
            LOGO_FILIAL = 6,
            LOGO_VR = 7,
            IMG_CABECALHO = 8,
            IMG_RODAPE = 9
        }

        public string Conteudo { get; set; }
        public TIPO Tipo { get; set; }
        public LayoutImpressaoField.ALINHAMENTO Alinhamento { get; set; }
        public Font Font { get; set; }

        public bool isDefault() => Tipo == TIPO.TEXTO;
        public bool isAlinhamentoToCenter() => Alinhamento == LayoutImpressaoField.ALINHAMENTO.centralizado;
        public bool isLogo() => Tipo == TIPO.LOGO;
        public bool isLogoPartner() => Tipo == TIPO.LOGO_PARTNER;
        public bool isFilialLogo() => Tipo == TIPO.LOGO_FILIAL;
        public bool isLogoMelleTia() => Tipo == TIPO.LOGO_VR;
        public bool isCodeBar() => Tipo == TIPO.BARCODE_NUMERO;
        public bool isImgHeader() => Tipo == TIPO.IMG_CABECALHO;
        public bool isImgRodape() => Tipo == TIPO.IMG_RODAPE;
        public bool isQrCode() => Tipo == TIPO.QRCODE_NFCE || Tipo == TIPO.QRCODE_UNENCODED;
        public bool isQRCodeNfceMaisInformacoes() => Tipo == TIPO.QRCODE_NFCE_MAIS_INFO;

        public Linha()
        {
            Conteudo = string.Empty;
            Tipo = TIPO.TEXTO;
            Alinhamento = LayoutImpressaoField.ALINHAMENTO.ESQUERDA;
        }
    }
}
