// Stand-in for the Muxx PayGo TEF library (Muxx.Lib.*, Muxx.UI.Windows): a plain stand-in. It holds
// the parameters, results and operation codes that TefBLL and the PayGo BLLs use, but reaches no
// payment terminal: FluxoInit answers false, as the real flow does when the terminal library
// can't be loaded, and every later step finds nothing to confirm.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Muxx.Lib.Entities;
using Muxx.Lib.ValueObjects.Enums;

namespace Muxx.Lib.ValueObjects.Enums
{
    /// <summary>
    /// Operations the terminal flow runs.
    /// </summary>
    public enum PWOPER
    {
        Pagamento, PreAutorizacao, SALEVOID, Consulta, AdministrativoTxt, ReimpressaoParcelasIncorretas,
        ReimpressaoParcelasIncorretas2, ReemissaoUltimoComprovante, GerenciamentoReimpressaoUltimoComprovante,
        GerenciamentoReimpressaoLocal, GerenciamentoDadosDoCancelamentoTrnNaoLocalizada, ParcelamentoDiferenciado,
        ObterDadosCTF, ObterParametrosTransacao, ObterInformacoesSPE, GerenciamentoObterLogs,
        GerenciamentoProcessaTransacoesOffline, GerenciamentoTrnPendente
    }

    /// <summary>
    /// Fields exchanged with the terminal flow.
    /// </summary>
    public enum PWINFO
    {
        AUTOMACAO_COMERCIAL_NOME, AUTOMACAO_COMERCIAL_VERSAO, AUTOMACAO_COMERCIAL_EMPRESA_SH, PWOPERACAO, DSPQRPREF,
        AUTHSYST, TOTAMNT, CURRENCY, CURREXP, CARDTYPE, TRNORIGDATE, TRNORIGNSU, TRNORIGAMNT, TRNORIGAUTH, TRNORIGTIME,
        TRNORIGLOCREF, AUTEXTREF, PORTADORTRN, RCPTFULL, RCPTCHSHORT, RCPTCHOLDER, RCPTMERCH, NSU, NSUHostOriginal,
        CodigoControleCTF, TipoOperacaoRealizada, ComprovanteImpresso, ViaUnicaComprovanteImpresso,
        ViaReduzidaComprovanteImpresso, ViaClienteComprovanteImpresso, ViaEstabelecimentoComprovanteImpresso,
        CUPOM_VIA_UNICA, CUPOM_VIAREDUZIDA, CUPOM_VIA_CLIENTE, CUPOM_VIA_ESTABELECIMENTO, TRANSACAO_MSG_OPERADOR,
        TRANSACAO_MSG_CLIENTE
    }

    /// <summary>
    /// How a transaction is closed.
    /// </summary>
    public enum PWCNF { CNF_REQ_REALIZADA, CNF_REV_IMPRESSAO, CNF_MANU_AUT }

    public enum PWINFO_CARDTYPE
    {
        [Description("1")] CREDIT,
        [Description("2")] DEBIT,
        [Description("4")] VOUCHER
    }

    /// <summary>
    /// Where a QR code is shown: on the screen, on the terminal, or both in an order.
    /// </summary>
    public enum PWINFO_DSPQRPREF
    {
        [Description("1")] QRCode_e_ImagemPOS,
        [Description("2")] ImagemPOS_e_QRCode
    }

    public enum MenuCaptura { Menu_Operacoes_Roteadas_Genericas = 1 }

    public enum DebugType { None, In, Out, In_Out }
}

namespace Muxx.Lib.Entities
{
    /// <summary>
    /// A field sent to the terminal flow.
    /// </summary>
    public class Param
    {
        public PWINFO PwInfo { get; set; }
        public string Value { get; set; }
        public bool Obrigatorio { get; set; }

        public Param() { }

        public Param(PWINFO pwInfo, string value, bool obrigatorio)
        {
            PwInfo = pwInfo;
            Value = value;
            Obrigatorio = obrigatorio;
        }

        public override string ToString() => PwInfo + "=" + Value;
    }

    /// <summary>
    /// A field the terminal flow returned.
    /// </summary>
    public class Info
    {
        public PWINFO PwInfo { get; set; }
        public string Value { get; set; }
        public string ValueFormatado => Value?.Trim();

        public override string ToString() => PwInfo + "=" + Value;
    }
}

namespace Muxx.Lib.Helpers
{
    public static class Log
    {
        public static void PrintThread(string message) =>
            System.Diagnostics.Trace.WriteLine("[" + System.Threading.Thread.CurrentThread.ManagedThreadId + "] " + message);
    }
}

namespace Muxx.Lib.Services
{
    public static class PGWebLib
    {
        public static DebugType DebugType { get; set; }

        /// <summary>
        /// Shows a message on the pinpad; there is none here.
        /// </summary>
        public static int PW_iPPDisplay(string message) => -1;
    }

    /// <summary>
    /// The steps of a terminal transaction.
    /// </summary>
    public static class Fluxos
    {
        private static readonly List<Param> parametros = new List<Param>();

        public static Func<bool> CancelarOperacaoFunc { get; set; }
        public static List<Info> ResultsEnviadosComSucesso { get; } = new List<Info>();
        public static IReadOnlyList<Param> Parametros => parametros;

        public static void Clear()
        {
            parametros.Clear();
            ResultsEnviadosComSucesso.Clear();
        }

        public static void ParamsAdd(PWINFO pwInfo, string value, bool obrigatorio)
        {
            parametros.RemoveAll(i => i.PwInfo == pwInfo);
            parametros.Add(new Param(pwInfo, value, obrigatorio));
        }

        /// <summary>
        /// Loads the terminal library from path; it can't be had here, so the flow does not start.
        /// </summary>
        public static bool FluxoInit(string path, bool instalar) => false;

        public static bool FluxoPrincipal(PWOPER operacao, List<Param> parametrosOperacao) => false;
        public static bool PossuiPendencia() => false;
        public static bool FluxoConfirmacaoPendencia(PWCNF confirmacao) => false;
        public static void FluxoGetResultPwInfos() { }
        public static bool RequerConfirmacao() => false;
        public static bool FluxoConfirmacao(PWCNF confirmacao) => false;
    }
}

namespace Muxx.UI.Windows
{
    /// <summary>
    /// An option the operator picked in a terminal menu.
    /// </summary>
    public class MenuItemCaptura
    {
        public string Valor { get; set; }
        public string Descricao { get; set; }
    }

    public class MenuCapturaTela
    {
        public string Titulo { get; set; }
        public List<MenuItemCaptura> Itens { get; } = new List<MenuItemCaptura>();
    }

    /// <summary>
    /// The window the terminal flow shows its prompts in; nothing is shown here.
    /// </summary>
    public class TefWindow
    {
        public static TefWindow Instance { get; } = new TefWindow();

        public int? TimeOut { get; set; }

        public void BindMuxxLib() { }

        public void BindDisplayAguarde() { }

        public void Hide() { }

        public MenuCapturaTela MenuConfirmarCancelar(string titulo)
        {
            var menu = new MenuCapturaTela { Titulo = titulo };
            menu.Itens.Add(new MenuItemCaptura { Valor = "1", Descricao = "CONFIRMAR" });
            menu.Itens.Add(new MenuItemCaptura { Valor = "2", Descricao = "CANCELAR" });
            return menu;
        }

        /// <summary>
        /// Asks the operator to pick; with no window the last option (cancel) is taken.
        /// </summary>
        public MenuItemCaptura BindCapturaMenu(MenuCapturaTela menu) => menu.Itens[menu.Itens.Count - 1];
    }
}
