/*
 * Command codes reported back during the interactive exchange, numbered 0 to 52.
 * FinalizadoNaAutomacao (1007) is the only member outside that range. The names placed first are
 * all second names for those codes.
 */
namespace Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators
{
    /// <summary>
    /// enum com os comandos do Sitef
    /// https://app.sitef.com.br/doc/#operations/ContinuaFuncaoSiTefInterativo
    /// </summary>
    public enum SiTefProximoComandoEnumerator
    {
        // The names callers also use for these values.
        ExibirMenu = CabecalhoApresentacaoMenu,
        /// <summary>
        /// RemoveMenu and ObterConfirmacao2 both equal LimparCabecalhoApresentacaoMenu (14), while
        /// ObterConfirmacao equals MensagemClienteOperador (3).
        /// </summary>
        RemoveMenu = LimparCabecalhoApresentacaoMenu,
        ObtemDado = CapturarDados,
        ObterConfirmacao = MensagemClienteOperador,
        ObterConfirmacao2 = LimparCabecalhoApresentacaoMenu,
        /// <summary>
        /// ObtemCodigoBarras, ObtemCodigoEAN and InsereCodigoEAN all resolve to LerCodigoBarras
        /// (35), so a switch may use only one of them as a case label.
        /// </summary>
        ObtemCodigoBarras = LerCodigoBarras,
        ObtemCodigoEAN = LerCodigoBarras,
        InsereCodigoEAN = LerCodigoBarras,
        EnviaCampoObtidoConformeParametrizado = DevolverDados,
        DigitacaoAbortada = InputInterrupcaoRotina,
        /// <summary>
        /// The DoSiTefInteractiveEX names spread over seven codes: 30, 20, 50, 51, 22, 21 and 34.
        /// </summary>
        DoSiTefInteractiveEX = LerDados,
        DoSiTefInteractiveEXComSaida = ObterRespostaSimNao,
        DoSiTefInteractiveEXComSaidaAdicional = MostrarQrCode,
        DoSiTefInteractiveEXComSaidaAdicionalFinaliza = RemoverQrCode,
        DoSiTefInteractiveEXComSaidaMensagem = AguardarTeclaOperador,
        DoSiTefInteractiveEXComSaidaMenu = InformarMenu,
        DoSiTefInteractiveEXComSaidaTAM = LerCampoMonetario,
        FinalizadoNaAutomacao = 1007,
        CapturarDados = 0,
        MensagemOperador = 1,
        MensagemCliente = 2,
        MensagemClienteOperador = 3,
        CabecalhoApresentacaoMenu = 4,
        /// <summary>
        /// The removal codes 11 to 13 are their display counterparts 1 to 3 plus ten.
        /// </summary>
        RemoverMensagemOperador = 11,
        RemoverMensagemCliente = 12,
        RemoverMensagemClienteOperador = 13,
        LimparCabecalhoApresentacaoMenu = 14,
        CabecalhoApresentacaoAplicacao = 15,
        RemoverCabecalhoApresentacaoAplicacao = 16,
        ObterRespostaSimNao = 20,
        InformarMenu = 21,
        AguardarTeclaOperador = 22,
        InputInterrupcaoRotina = 23,
        DevolverDados = 29,
        LerDados = 30,
        LerNumeroCheque = 31,
        LerCampoMonetario = 34,
        LerCodigoBarras = 35,
        LerDadoMascarado = 41,
        MostrarMenuUsuarioEscolhe = 42,
        MostrarQrCode = 50,
        RemoverQrCode = 51,
        MensagemRodape = 52
    }
}
