/*
 * Computes the relieved ICMS ST amount and its reason code for an item. The value and reason are
 * cleared, and the InformarIcmsStDesonerado flag is copied. They are filled only when the
 * operation computes ICMS, the relief percentage is non-zero and that flag is set. Which gross-up
 * formula applies depends on whether both the ST rate and the ST base reduction are non-zero.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
    class IcmsStDesonerado : IcmsImposto
    {
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.InformarIcmsStDesonerado = classeImpostoOperacaoItem.InformarIcmsStDesonerado;
            movimentoProduto.ValorIcmsStDesonerado = 0;
            movimentoProduto.MotDesIcmsSt = 0;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS)
            {
                // NT 2014.05
                if (classeImpostoOperacaoItem.IcmsStPercDesonerado.isNotZero() && classeImpostoOperacaoItem.InformarIcmsStDesonerado)
                {
                    // Both rates non-zero: base × (1 − relief × (1 − reduction)) ÷ (1 − relief) −
                    // base. For example, base 100, relief 10 and reduction 20 give 100 × 0.92 ÷
                    // 0.9 − 100 ≈ 2.22.
                    if (classeImpostoOperacaoItem.IcmsPercSt.isNotZero() && classeImpostoOperacaoItem.IcmsPercRedBcSt.isNotZero())
                    {
                        movimentoProduto.ValorIcmsStDesonerado = (movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                                                                  * (1 - classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent()
                                                                         * (1 - classeImpostoOperacaoItem.IcmsPercRedBcSt.toPercent())
                                                                      )
                                                                  / (1 - classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent())
                                                                  - (movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)))
                            .getRound();
                    }
                    else
                    {
                        // Otherwise the base is grossed up by the relief and the relief share
                        // taken. For example, base 100 at 10 gives 100 ÷ 0.9 × 0.1 ≈ 11.11 before
                        // rounding.
                        movimentoProduto.ValorIcmsStDesonerado = ((movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias)
                                                                  / (1 - classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent()))
                                                                 * classeImpostoOperacaoItem.IcmsStPercDesonerado.toPercent())
                            .getRound();
                    }

                    // The reason is only set when a value was computed; otherwise it stays 0.
                    movimentoProduto.MotDesIcmsSt = classeImpostoOperacaoItem.MotivoIcmsStDesonerado;
                }
            }
        }
    }
}
