/*
 * Codes for the modality of the ordinary ICMS base, numbered 0 to 3.
 */
namespace DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    enum ModalidadeBcIcms
    {
        Mva = 0,
        Pauta = 1,
        PrecoTabelado = 2,
        ValorOperacao = 3
    }
}
