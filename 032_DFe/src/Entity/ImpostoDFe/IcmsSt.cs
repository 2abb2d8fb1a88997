/*
 * Computes the ICMS substitution (ST) fields of a product movement item from its operation tax
 * class. Every ST output is cleared first. They are filled only when the operation computes ICMS,
 * the ST rate is positive and the item's ICMS CST is in the list from cstIcmsStCalculaImposto. The
 * base comes from TotalBaseIcmsSt using the class's freight, IPI and accessory-expense flags.
 * TipoBcSt then shapes it and an optional percentage reduces it. The stored ST value is the ST tax
 * on that base minus the item's own ICMS, floored at zero.
 */
using DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;
using DFe.Util.Extensions;
using System.Collections.Generic;

namespace DFe.Entity.ImpostoDFe
{
    class IcmsSt : IcmsImposto
    {
        /// <summary>
        /// Outputs are zeroed before any check, so an item recalculated after it stops qualifying
        /// ends with zeros rather than the figures of an earlier run.
        /// </summary>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // Copied whether or not ST is calculated below.
            movimentoProduto.IcmsStSomaTotal = classeImpostoOperacaoItem.IcmsStSomaTotal;
            movimentoProduto.Base_ICMS_ST = 0;
            movimentoProduto.ICMS_BCST_MVA = 0;
            movimentoProduto.Valor_ICMS_ST = 0;
            movimentoProduto.modBCST = 0;
            movimentoProduto.ICMS_Perc_ST = 0;
            movimentoProduto.pRedBCST = 0;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS)
            {
                if (classeImpostoOperacaoItem.IcmsPercSt.isGreaterThanZero())
                {
                    if (ClasseImpostoOperacaoDFe.cstIcmsStCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
                    {
                        // Modalities that take the quantity-times-value rule further down.
                        // Tabelado is listed but caught by its own branch first, so only Pauta and
                        // the three Lista codes reach that rule.
                        var tiposBcIcmsSt = new List<int>
                    {
                        (int)ModalidadeBcIcmsSt.Pauta, (int)ModalidadeBcIcmsSt.Tabelado,
                        (int)ModalidadeBcIcmsSt.ListaNegativa, (int)ModalidadeBcIcmsSt.ListaPositiva,
                        (int)ModalidadeBcIcmsSt.ListaNeutra
                    };

                        // Computed once and shared by every modality branch and by nothing else.
                        var totalBase = movimentoProduto.TotalBaseIcmsSt(
                            classeImpostoOperacaoItem.BcIcmsStSomaFrete,
                            classeImpostoOperacaoItem.BcIcmsStSomaIpi,
                            classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias
                        );

                        // For MVA, the base is raised by the margin in IcmsBcstMva through
                        // calcSomaPercFinal, and the margin itself is recorded on the item.
                        if (classeImpostoOperacaoItem.TipoBcSt.Equals((int)ModalidadeBcIcmsSt.Mva))
                        {
                            movimentoProduto.Base_ICMS_ST =
                                totalBase.calcSomaPercFinal(classeImpostoOperacaoItem.IcmsBcstMva);

                            movimentoProduto.ICMS_BCST_MVA = classeImpostoOperacaoItem.IcmsBcstMva;
                        }
                        else if (classeImpostoOperacaoItem.TipoBcSt
                                     .Equals((int)ModalidadeBcIcmsSt.ValorOperacao)
                        )
                        {
                            // Operation value uses the base unchanged but still records
                            // IcmsBcstMva as the margin.
                            movimentoProduto.Base_ICMS_ST = totalBase;
                            movimentoProduto.ICMS_BCST_MVA = classeImpostoOperacaoItem.IcmsBcstMva;
                        }
                        else if (classeImpostoOperacaoItem.TipoBcSt
                                     .Equals((int)ModalidadeBcIcmsSt.Tabelado)
                        )
                        {
                            // Tabelado takes the lower of the base and quantity times the table
                            // value, e.g. 10 units at 8 cap a base of 100 at 80.
                            movimentoProduto.Base_ICMS_ST =
                                totalBase >
                                movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcstMva
                                    ? movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcstMva
                                    : totalBase;
                        }
                        else if (tiposBcIcmsSt.Contains(classeImpostoOperacaoItem.TipoBcSt))
                        {
                            // IcmsBcstMva is read as a per-unit value here, e.g. 10 units at 8
                            // give a base of 80. When it is not positive, the plain base is used.
                            // ICMS_BCST_MVA stays zero in this branch and in the Tabelado branch.
                            movimentoProduto.Base_ICMS_ST =
                                classeImpostoOperacaoItem.IcmsBcstMva.isGreaterThanZero()
                                    ? movimentoProduto.Qtde * classeImpostoOperacaoItem.IcmsBcstMva
                                    : totalBase;
                        }
                        else
                        {
                            // Any TipoBcSt code outside the enum cases gives a zero base for the
                            // ST tax below.
                            movimentoProduto.Base_ICMS_ST = 0;
                            movimentoProduto.ICMS_BCST_MVA = 0;
                        }

                        // The reduction is applied after the modality step, so it also shrinks an
                        // MVA-raised or table-capped base.
                        if (classeImpostoOperacaoItem.IcmsPercRedBcSt.isGreaterThanZero())
                        {
                            movimentoProduto.Base_ICMS_ST =
                                movimentoProduto.Base_ICMS_ST.applyDescontoPerc(
                                    classeImpostoOperacaoItem.IcmsPercRedBcSt
                                );
                        }

                        // Snapshot of the base after reduction; the ST tax is computed from this
                        // value.
                        var baseIcmsSt = movimentoProduto.Base_ICMS_ST;

                        // modBCST holds the raw TipoBcSt code even when it matched no branch.
                        movimentoProduto.modBCST = classeImpostoOperacaoItem.TipoBcSt;
                        movimentoProduto.ICMS_Perc_ST = classeImpostoOperacaoItem.IcmsPercSt;
                        movimentoProduto.pRedBCST = classeImpostoOperacaoItem.IcmsPercRedBcSt;
                        // pRedBC is not among the fields cleared at the top, so when no ST applies
                        // it keeps whatever value the item already held.
                        movimentoProduto.pRedBC = classeImpostoOperacaoItem.IcmsPercRedBc;

                        // The substitution amount is the ST tax minus the item's own ICMS; a
                        // negative result becomes zero.
                        var valorIcmsSt = baseIcmsSt.calcSomaPercValor(movimentoProduto.ICMS_Perc_ST);

                        // The item's own ICMS is recomputed here from calcBaseIcms and IcmsPerc
                        // instead of being read from a field of the item.
                        var valorIcmsProduto = movimentoProduto.calcBaseIcms(classeImpostoOperacaoItem)
                                                   .calcSomaPercValor(classeImpostoOperacaoItem.IcmsPerc);

                        var diferencaIcmsSt = valorIcmsSt - valorIcmsProduto;
                        // For example, an ST tax of 25.20 with own ICMS of 12.00 stores 13.20,
                        // while own ICMS of 30.00 stores 0.
                        movimentoProduto.Valor_ICMS_ST = diferencaIcmsSt > 0 ? diferencaIcmsSt : 0;
                    }
                }
            }
        }
    }
}
