/*
 * Codes for which transaction types are enabled; values are fixed, non-consecutive numbers that
 * must stay exact.
 */
namespace EntityDroid.Enumerators.SitefPosEnumerators
{
    public enum TransacaoHabilitadaSitefPosEnumerator
    {
        VendaCarteiraDigitalPix = 7,
        CancelamentoCarteiraDigitalPix = 8,
        DebitoAvista = 16,
        DebitoPreDatado = 17,
        CreditoAvista = 26,
        CreditoParceladoPeloEstabelecimento = 27,
        ReimpressaoLojista = 70,
        ReimpressaoCliente = 71
    }
}
