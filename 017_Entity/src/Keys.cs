/*
 * Models a licence serial for a branch: the serial text, its type code, dates and a web-save flag.
 * Tipo is stored as a short and read back as a TIPO value, with Tipo__Nome turning it into a
 * display label that, for some types, embeds digits taken from the serial text. The TIPO and
 * TIPO_SERIAL enums give many alias names to the same few numbers, so code that compares or
 * switches on them depends on the values, not the names. The getParte accessors and
 * isSerialPrincipal read fixed positions and a fixed prefix of the serial.
 */
using System;
using Util;
using Util.Enumerators;
using System.Windows;
using System.ComponentModel;
using System.Security.Cryptography;
using Util.Extensions;
using Util.CustomClasses;

namespace Entity
{
    public class Keys
    {
        public Filial FilialObj { get; set; }
        /// <summary>
        /// Exposes only the branch code. The getter reads FilialObj directly, while the setter
        /// creates a Filial first when none is attached.
        /// </summary>
        public int Filial
        {
            get
            {
                return FilialObj.Codigo;
            }
            set
            {
                if (FilialObj == null)
                    FilialObj = new Filial();
                FilialObj.Codigo = value;
            }
        }

        public static string ATIVAR_YIORI_INCORPORADO = "CRXPA-00000-00000-00000";

        public string Serie { get; set; }
        /// <summary>
        /// Each value is the character code of its letter (ATIVO is 65), and the Description holds
        /// the same letter as text.
        /// </summary>
        public enum STATUS
        {
            [Description("A")]
            ATIVO = 'A',//A
            [Description("P")]
            PENDENTE = 'P',//P
            [Description("I")]
            INATIVO = 'I',//I
            [Description("X")]
            Apagado = 'X'
        }
        public DateTime Data { get; set; }
        /// <summary>
        /// Aliases equal their target's value, so comparisons treat them as the same type. For
        /// example, CAIXA, Pdv, PDVDelivery, ALTERAR and PRODUTO all equal PDV (3). There is no
        /// member with the value 8 or 20, and CHAVE_API_PLUGNOTAS and ServerNET both equal 37.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            NFSE_N = NFSE,
            SERVIDOR = BRIDGE,
            MIBEVIO = 0, //0
            REDE, //1
            PRODUÇÃO,//2
            PDV,//3
            GOURMET,//4
            ORDEM_SERVICO,//5
            HOTELARIA,//6
            NFE,//7
            BRIDGE = 9,//9
            FUEL,//10
            PROMOCAO, //11
            BRIDGE_VENDA_EXTERNA, //12
            SPED, //13
            SINTEGRA, //14
            GOURMET_DROID, //15
            MERCOS, //16
            IFOOD, //17
            CCM_PEDIDO, //18
            NFSE, //19
            GESTOR = 21, //21
            Imendes,//22
            NuvemShop,//23
            GalnoVia,//24
            BotXml,//25
            TelriBex,//26
            Scanntech,//27
            TefPos,//28
            TelriBexWhats = 29,
            ClubCotacao = 30,
            PortalContador = 31,
            Ia = 32,
            TefPosSmartTef = 33,
            CresceVendas = 34,
            Autoatendimento = 35,
            MibeVioWhats = 36,
            Comercial = MIBEVIO,
            FrontLoja = REDE,
            Smart_Pos_Net = TefPos,
            CRESCEVENDAS = CresceVendas,
            PosIntegrado = TefPos,
            SmartTef = TefPosSmartTef,
            Relatorio = GESTOR,
            Gourmet = GOURMET,
            PDVDelivery = PDV,
            GourmetDelivery = GOURMET,
            SerialWeb = GalnoVia,
            BridgeVendedorExterno = BRIDGE_VENDA_EXTERNA,
            TRADEWEB = BRIDGE_VENDA_EXTERNA,
            BRIDGEFORPHONE = GOURMET_DROID,
            VENDA = MIBEVIO,
            MibeVio = MIBEVIO,
            DIGITACAO = MIBEVIO,
            BOTH = MIBEVIO,
            serial = MIBEVIO,
            SERIE = MIBEVIO,
            rede = REDE,
            CAIXA = PDV,
            CAIXA_FRENTE = REDE,
            sintegra = SINTEGRA,
            sped = SPED,
            CHAVE_API_PLUGNOTAS = 37,
            // The names the Estoque screens use for the same values.
            Club_Cotação = ClubCotacao,
            CODIGO_PROMOCAO_PRODUTO = PROMOCAO,
            Inicio = MIBEVIO,
            Visao = MIBEVIO,
            ALL = MIBEVIO,
            VENDAS = MIBEVIO,
            SAIDA = MIBEVIO,
            CONSULTAR = MIBEVIO,
            TEF_SMARTTEF = TefPosSmartTef,
            TEF_STONEPOS = TefPos,
            Desktop = MIBEVIO,
            FormRoutine = MIBEVIO,
            NORMAL = MIBEVIO,
            ServerNET = 37,
            ServerAppNET = 38,
            SaidaRapida = 39,
            EntradaRapida = 40,
            Analitico = MIBEVIO,
            BINARIO = MIBEVIO,
            COMERCIAL = MIBEVIO,
            COMPROMISSO = MIBEVIO,
            Credito = MIBEVIO,
            Despesa = MIBEVIO,
            Financeiro = MIBEVIO,
            Link = MIBEVIO,
            PAGAR = MIBEVIO,
            R0 = MIBEVIO,
            RECEBER = MIBEVIO,
            Recebimento = MIBEVIO,
            Saida = MIBEVIO,
            Salvar = MIBEVIO,
            // The names the Gourmet's callers use (TabletPDV: the Gourmet terminal's serial, seats and
            // session, which its logout removes as SISTEMA_GOURMET and ContingenciaUI lays out as GOURMET)
            TabletPDV = GOURMET,
            Gourmet_Auto_Atendimento = Autoatendimento,
            Principal = GOURMET,
            SISTEMA_GOURMET = GOURMET,
            SerialAutoatendimento = Autoatendimento,
            // The names the PDV uses: the branch's own serial and the self-service one.
            FILIAL = MIBEVIO,
            AUTOATENDIMENTO = Autoatendimento,
            PDV_AUTO_ATENDIMENTO = Autoatendimento,
            // The names the PDV's callers use
            ALTERAR = PDV,
            PRODUTO = PDV,
            Pdv = PDV
        }
        /// <summary>
        /// Raw type number stored for the serial; getTIPO and Tipo__Nome interpret it as a TIPO
        /// value.
        /// </summary>
        public short Tipo { get; set; }

        /// <summary>
        /// The key of the built-in support serial behind the support password of the password
        /// recovery. It is not part of this tree: a random key of the serial's shape stands in,
        /// so no PIN can be worked out for it and that fallback never gives a password.
        /// </summary>
        public static readonly string ATIVAR_LANMERA_INCORPORADO = (Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N")).Substring(0, 30).ToUpper();
        /// <summary>
        /// Negative members mark states rather than serial types. Most alias names at the end equal
        /// MIBEVIO (0), so they cannot be told apart from it by value.
        /// </summary>
        public enum TIPO_SERIAL
        {
            MIBEVIO = 0,
            NFE = 7,
            EmissorNotaFiscal = NFE,
            GALNOVIA = 24,
            TODOS = -1,
            Todos = TODOS,
            AppGourmet = 4,
            PRODUCAO = 2,
            NONE = -2,
            BLOQUEADO = -3,
            COMPLETO = -4,
            PLUS = -5,
            MD = -6,
            // The names the Estoque screens use for the same values.
            AD = MIBEVIO,
            ALL = MIBEVIO,
            COMERCIAL_MIBEVIO = MIBEVIO,
            ClubCotacao = MIBEVIO,
            EMPRESA = MIBEVIO,
            ESTOQUE = MIBEVIO,
            EntradaUI_SuperBusca = MIBEVIO,
            FULL = MIBEVIO,
            MODULO1 = MIBEVIO,
            NAO_VALIDAR = MIBEVIO,
            NENHUM = MIBEVIO,
            NãoImplementado = MIBEVIO,
            PRIMARY_KEY = MIBEVIO,
            STORE = MIBEVIO,
            MIBEVIO_CRM = MIBEVIO,
            NUMBER = MIBEVIO,
            V = MIBEVIO,
            None = MIBEVIO,
            TERMINAL = MIBEVIO,
            AXWIN32 = MIBEVIO,
            NORMAL = MIBEVIO,
            NUM_1 = MIBEVIO,
            TRIAL_MODE = MIBEVIO

        }
        public DateTime Data_Alteracao { get; set; }
        public Boolean SaveWeb { get; set; }

        public enum KEYS_CONFIGS
        {
            REG,
            LIB,
            // The names the settings are kept under (the name, not the number, is stored).
            Registro,
            Liberacao
        }
        /// <summary>
        /// Sets Data to today's date with no time part and starts with an empty serial and type 0
        /// (MIBEVIO).
        /// </summary>
        public Keys() {
            FilialObj = new Filial();
            Serie = String.Empty;
            Data = DateTime.Now.Date;
            Tipo = 0;
            Data_Alteracao = Tool.getDefaultDateTime();
            SaveWeb= false;
        }
        /// <summary>
        /// Upper-cases the serial before the type is derived from it, so a null serie throws here.
        /// Data_Alteracao and SaveWeb are not assigned and keep their default values, unlike in the
        /// parameterless constructor.
        /// </summary>
        public Keys(String serie, Filial filial) {
            Serie = serie.ToUpper();
            //Valor por referencia, não da para utilizar varia
            Data = DateTime.Now.Date;
            Tipo = Generator.Key.getTipoSerial(Serie);
            FilialObj = filial;
        }

        public TIPO getTIPO
        {
            // Enum.ToObject accepts any short, so a stored number with no member gives an unnamed
            // TIPO value instead of an error.
            get => (TIPO)Enum.ToObject(typeof(TIPO), Tipo);
        }
        /// <summary>
        /// Descrição do Tipo
        /// </summary>
        /// <returns></returns>
        public String Tipo__Nome {
            // Tries each type in turn and returns the first label that matches. Any Tipo without a
            // branch, such as 37 to 40, ends in the exception at the bottom.
            get {
                if (Tipo.Equals(TIPO.MIBEVIO.toShort()))
                    return "MibeVio";
                else if (Tipo.Equals(TIPO.PRODUÇÃO.toShort()))
                    return "Produção";
                else if (Tipo.Equals(TIPO.PDV.toShort()))
                {
                    // Characters 3 and 4 of the serial are shown as the user count, so a serial
                    // such as "ABC05-…" gives "PDV para 05 usuário(s)", and an empty serial shows
                    // "0".
                    return "PDV para " + (string.IsNullOrEmpty(Serie) ? "0" : Serie.Substring(3, 2)) + " usuário(s)";
                }
                else if (Tipo.Equals(TIPO.GOURMET.toShort()))
                {
                    //substring considerando que é uma instancia
                    return "Gourmet para " + (string.IsNullOrEmpty(Serie) ? "0" : Serie.Substring(3, 2)) + " usuário(s)";
                }
                else if (Tipo.Equals(TIPO.GOURMET_DROID.toShort()))
                {
                    //substring considerando que é uma instancia
                    return "Gourmet Droid para " + (string.IsNullOrEmpty(Serie) ? "0" : Serie.Substring(3, 2)) + " usuário(s)";
                }
                else if (Tipo.Equals(TIPO.ORDEM_SERVICO.toShort()))
                    return "Ordem Serviço";
                else if (Tipo.Equals(TIPO.HOTELARIA.toShort()))
                    return "Hotelaria";
                else if (Tipo.Equals(TIPO.NFE.toShort()))
                    return "MibeVio NF-e";
                else if (Tipo.Equals(TIPO.BRIDGE.toShort()))
                    return "Bridge";
                else if (Tipo.Equals(TIPO.FUEL.toShort()))
                    return "Fuel";
                else if (Tipo.Equals(TIPO.PROMOCAO.toShort()))
                    return "Promoção";
                else if (Tipo.Equals(TIPO.SPED.toShort()))
                    return "SPED";
                else if (Tipo.Equals(TIPO.SINTEGRA.toShort()))
                    return "SINTEGRA";
                else if (Tipo.Equals(TIPO.MERCOS.toShort()))
                    return "MERCOS";
                else if (Tipo.Equals(TIPO.IFOOD.toShort()))
                    return "IFood";
                else if (Tipo.Equals(TIPO.CCM_PEDIDO.toShort()))
                    return "Ccm";
                else if (Tipo.Equals(TIPO.NFSE.toShort()))
                    return "NFSe";
                else if (Tipo.Equals(TIPO.GESTOR.toShort()))
                    return "Gestor";
                else if (Tipo.Equals(TIPO.BRIDGE_VENDA_EXTERNA.toShort()))
                    return "Bridge - Venda Externa";
                else if (Tipo.Equals(TIPO.CCM_PEDIDO.toShort()))
                    return "CCM Pedido";
                else if (Tipo.Equals(TIPO.Imendes.toShort()))
                    return "IMendes";
                else if (Tipo.Equals(TIPO.NuvemShop.toShort()))
                    return "Nuvem Shop";
                else if (Tipo.Equals(TIPO.GalnoVia.toShort()))
                    return "MibeVio Web";
                else if (Tipo.Equals(TIPO.BotXml.toShort()))
                    return "BOT XML";
                else if (Tipo.Equals(TIPO.TelriBex.toShort()))
                    return "TelriBex";
                else if (Tipo.Equals(TIPO.Scanntech.toShort()))
                    return "Scanntech";
                else if (Tipo.Equals(TIPO.TefPos.toShort()))
                    return "TEF POS";
                else if (Tipo.Equals(TIPO.TelriBexWhats.toShort()))
                    return "TelriBex WhatsApp";
                else if (Tipo.Equals(TIPO.ClubCotacao.toShort()))
                    return "Club da Cotação";
                else if (Tipo.Equals(TIPO.PortalContador.toShort()))
                    return "Portal Contador";
                else if (Tipo.Equals(TIPO.Autoatendimento.toShort()))
                    return "Autoatendimento";
                else if (Tipo.Equals(TIPO.Ia.toShort()))
                    return "IA";
                else if (Tipo.Equals(TIPO.TefPosSmartTef.toShort()))
                    return "TEF POS Smart TEF";
                else if (Tipo.Equals(TIPO.CresceVendas.toShort()))
                    return "Cresce Vendas";
                else if (Tipo.Equals(TIPO.Autoatendimento.toShort()))
                    return "Autoatendimento";
                else if (Tipo.Equals(TIPO.MibeVioWhats.toShort()))
                    return "WhatsApp MibeVio";
                else if (Tipo.Equals(TIPO.REDE.toShort()))
                {
                    //substring considerando que é uma instancia
                    int cxc = int.Parse(Serie.Substring(1, 4));
                    // The count comes from int.Parse on characters 1 to 4 with no empty check. For
                    // example, "X0012…" gives 12, while an empty serial or non-digit characters
                    // throw.
                    return "Rede para " + cxc.ToString() + " usuário(s)";
                }
                else
                    throw new Util.Exceptions.ExceptionFP("Erro ao identificar serial");

            }
        }
        public static String getTipo__Nome(short tipo)
        {
            // The throwaway instance has an empty Serie, so the PDV and Gourmet labels show 0
            // users, and a REDE type throws on the Substring call.
            Keys chave = new Keys();
            chave.Tipo = tipo;
            return chave.Tipo__Nome;
        }
        public static TIPO_SERIAL getTipoSerial(int tipoSerial)
        {
            // Like getTIPO, any integer is accepted, including ones with no TIPO_SERIAL member.
            return (TIPO_SERIAL)Enum.ToObject(typeof(TIPO_SERIAL), tipoSerial);
        }
        /// <summary>
        /// Checks only the serial's leading five characters; the comparison is culture-sensitive
        /// and case-sensitive, and a null Serie throws.
        /// </summary>
        public Boolean isSerialPrincipal() => Serie.StartsWith("CRXPA");
        public Boolean isNotSerialPrincipal() => !isSerialPrincipal();

        public static string URL_WERBSERVICE
        {
            get => "http://webservice.example/wcf";
        }

        public static string URL_WERBSERVICE_BACKUP
        {
            get => "http://webservice-backup.example:8856";
        }
        #region Parte
        /// <summary>
        /// The offsets 0, 6, 12 and 18 assume four five-character groups joined by dashes, as in
        /// "ABCDE-FGHIJ-KLMNO-PQRST", where getParte3 is "KLMNO". A shorter serial throws.
        /// </summary>
        public string getParte1
        {
            get => Serie.Substring(0, 5);
        }
        public string getParte2 
        {
            get => Serie.Substring(6, 5);
        }
        public string getParte3
        {
            get => Serie.Substring(12, 5);
        }
        public string getParte4
        {
            get => Serie.Substring(18, 5);
        }
        #endregion
        public static string Md5ChecksumOvo() => "c981f5c1c84b4b24481af6b69ad808ea";
    }
}
