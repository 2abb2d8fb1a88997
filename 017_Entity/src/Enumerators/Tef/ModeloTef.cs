/*
 * TEF integration models with canonical codes 0 to 16 and 50 to 53, and with upper-case or short
 * second names placed first. PAYGO resolves through PayGo to Paygo, so all three equal 3, which
 * differs from PayGoApi (5).
 */
using System.ComponentModel;

namespace Entity.Enumerators.Tef
{
    public enum ModeloTef
    {
        // The names callers also use for these values.
        [Description("Cappta")]
        CAPPTA = Cappta,
        [Description("Destaxa")]
        DESTAXA = Destaxa,
        [Description("Multiplus")]
        MULTIPLUS = Multiplus,
        [Description("PayGo")]
        PAYGO = PayGo,
        [Description("Gertec Sitef Pos Android")]
        Gertec_Sitef = GertecSitefPosAndroid,
        [Description("PagBank Pos Android")]
        PagBank = PagbankPosAndroid,
        [Description("PayGo")]
        PayGo = Paygo,
        [Description("Stone Pos Android")]
        StonePos = StonePosAndroid,
        // SkyTef is the SiTef DLL (CliSiTef), as Filial.isTefSkyTefDll reads it; its stand-in
        // number 1000 matched no branch's model, so the Pix withdrawal was never offered.
        [System.ComponentModel.Description("SiTef DLL")]
        SkyTef = SiTefDll,
        [Description("")]
        None = 0,
        [Description("GetCard")]
        GetCard = 1,
        [Description("Cappta")]
        Cappta = 2,
        [Description("PayGo")]
        Paygo = 3,
        [Description("Multiplus")]
        Multiplus = 4,
        [Description("PayGo Api")]
        PayGoApi = 5,
        [Description("Pos Integrado")]
        PosIntegrado = 6,
        [Description("SiTef DLL")]
        SiTefDll = 7,
        [Description("Destaxa")]
        Destaxa = 8,
        [Description("Smart TEF")]
        SmartTef = 9,
        /// <summary>
        /// PixShipay and the members from 12 to 16 carry no Description attribute, so a reflection
        /// lookup for their label finds none.
        /// </summary>
        PixShipay = 10,
        [Description("Destaxa DLL")]
        DestaxaDll = 11,
        /// <summary>
        /// The Android POS models sit apart at 50 to 53; StonePos, Gertec_Sitef and PagBank name
        /// the first three of them.
        /// </summary>
        [Description("Stone Pos Android")]
        StonePosAndroid = 50,
        [Description("Gertec Sitef Pos Android")]
        GertecSitefPosAndroid = 51,
        [Description("PagBank Pos Android")]
        PagbankPosAndroid = 52,
        [Description("Cielo Pos Android")]
        Cielo = 53,
        /// <summary>
        /// HISHOP to TECNOSPEED_SAT (12 to 16) are declared after 53, but numerically they sit
        /// between DestaxaDll (11) and StonePosAndroid (50).
        /// </summary>
        HISHOP = 12,
        HIPAY = 13,
        TECNOFI = 14,
        ANYCUSTOM = 15,
        TECNOSPEED_SAT = 16
    }
}
