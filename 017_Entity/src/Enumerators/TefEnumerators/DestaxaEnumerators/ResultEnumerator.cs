/*
 * Result codes of an external TEF API. The Description holds the two-character reply code, while
 * the enum value is only a sequence number from 0 to 15. A reply code therefore maps to a member
 * by matching the Description: "A1" gives TransacaoNaoConfirmada (15), not a numeric conversion of
 * the code.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators.DestaxaEnumerators
{
    public enum ResultEnumerator
    {
        // The names callers also use for these values.
        [Description("00")]
        Success = ApiExecutadaComSucesso,
        /// <summary>
        /// ErrorCommunicating (11, "F1") and the nearby Success, NotFinished and PendingTransaction
        /// repeat members declared below, with the same codes.
        /// </summary>
        [Description("F1")]
        ErrorCommunicating = ErroComunicacaoClient,
        [Description("99")]
        NotFinished = ColetaDadosOuPrintMensagem,
        [Description("A1")]
        PendingTransaction = TransacaoNaoConfirmada,
        [Description("00")]
        ApiExecutadaComSucesso = 0,
        [Description("03")]
        TransacaoCanceladaPeloOperador = 1,
        [Description("04")]
        TransacaoCanceladaPeloCliente = 2,
        [Description("05")]
        DadosColetadosInsuficientesOuInvalidos = 3,
        [Description("06")]
        ProblemasEntreVpagueClientVpagueServer = 4,
        [Description("07")]
        ProblemasEntreVpagueServerRede = 5,
        [Description("08")]
        TempoLimiteEsperaExcedido = 6,
        [Description("09")]
        TransacaoCanceladaPeloClient = 7,
        [Description("99")]
        ColetaDadosOuPrintMensagem = 8,
        [Description("FF")]
        ParametrosParaApiInvalidos = 9,
        [Description("F0")]
        ChamadaApiInvalida = 10,
        [Description("F1")]
        ErroComunicacaoClient = 11,
        [Description("F2")]
        ErroInternoDll = 12,
        [Description("FE")]
        ErroNaoIdentificadoOuInesperado = 13,
        /// <summary>
        /// A0 and A1 are two separate results, 14 and 15; only A1 has the PendingTransaction alias.
        /// </summary>
        [Description("A0")]
        TransacaoNaoConfirmadaCorretamente = 14,
        [Description("A1")]
        TransacaoNaoConfirmada = 15,
    }
}
