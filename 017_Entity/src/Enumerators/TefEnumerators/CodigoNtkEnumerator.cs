/*
 * Numeric field codes of a TEF exchange, where each member's value is its code, from Comando (0)
 * to FinalArquivo (999). The four names placed first repeat codes under another name:
 * ComprovanteVia1 is 713, ComprovanteVia3 is 715, BandeiraReceita is 748 and
 * CodigoAutorizadorRedeReceita is 739.
 */
namespace Entity.Enumerators.TefEnumerators
{
    public enum CodigoNtkEnumerator
    {
        // The names callers also use for these values.
        ComprovanteVia1 = ViaCliente,
        ComprovanteVia3 = ViaEstabelecimento,
        BandeiraReceita = NomeCartaoPadronizado,
        CodigoAutorizadorRedeReceita = IndiceRedeAdquirente,
        Comando = 0,
        Identificacao = 1,
        DocumentoFiscal = 2,
        ValorTransacao = 3,
        Moeda = 4,
        Status = 9,
        Adquirente = 10,
        TipoTransacao = 11,
        Nsu = 12,
        CodigoAutorizacao = 13,
        TipoParcelamento = 17,
        QuantidadeParcela = 18,
        DataComprovante = 22,
        HoraComprovante = 23,
        DataPreDatado = 24,
        NsuOriginal = 25,
        DataHoraRedeOriginal = 26,
        CodigoControle = 27,
        /// <summary>
        /// Codes from 702 upward are not contiguous, so casting an unlisted code such as 703 gives
        /// a value with no name.
        /// </summary>
        IndiceEstabelecimento = 702,
        TamanhoViaCliente = 712,
        ViaCliente = 713,
        TamanhoViaEstabelecimento = 714,
        ViaEstabelecimento = 715,
        NumeroLogicoTerminal = 718,
        CodigoEstabelecimento = 719,
        StatusConfirmacao = 729,
        TipoCartao = 731,
        TipoFinanciamento = 732,
        IndiceRedeAdquirente = 739,
        NumeroCartao = 740,
        DataVencimentoCartao = 747,
        NomeCartaoPadronizado = 748,
        TipoPagamentoCarteiraDigital = 749,
        TipoVoucher = 750,
        FinalArquivo = 999,
    }
}
