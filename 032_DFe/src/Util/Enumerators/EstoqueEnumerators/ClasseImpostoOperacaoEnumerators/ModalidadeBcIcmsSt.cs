/*
 * Codes compared with TipoBcSt in IcmsSt; Mva is 4 and Tabelado is 0.
 */
namespace DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    enum ModalidadeBcIcmsSt
    {
        Tabelado = 0,
        ListaNegativa = 1,
        ListaPositiva = 2,
        ListaNeutra = 3,
        Mva = 4,
        Pauta = 5,
        ValorOperacao = 6,
    }
}
