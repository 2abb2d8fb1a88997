/*
 * Splits the used non-cumulative and cumulative PIS credit amounts across M205 debit entries, one
 * per revenue nature code. Each regime block filters the outgoing items by PIS CST, contribution
 * code and a positive rate, then groups them by DctfNatRecPIS and computes each group's
 * contribution. The used limit is shared out in proportion to those contributions, and the last
 * group takes the remainder so the parts add up to the limit. Entries with field number 8 come
 * from the non-cumulative block and those with 12 from the cumulative one. Zero-debit entries are
 * dropped at the end.
 */
using Entity;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        #region Métodos registro M205

        /// <summary>
        /// Appends to rM.M205 rather than replacing it. The first block runs when the branch regime
        /// is not CUMULATIVO and the second when it is not NAO_CUMULATIVO, so a branch in neither
        /// of those two regimes fills both.
        /// </summary>
        private static void loadRegistroM205(RegistroM200 rM, List<MovimentoProdutoSpedViewModel> prodSaidas, decimal limiteCreditoNaoCumulativoUtilizado, decimal limiteCreditoCumulativoUtilizado)
        {
            try
            {
                // CSTs that count as taxed outgoing items in both blocks.
                List<String> cstSaidasTrib = new List<string>() { "01", "02", "03", "05" };

                // PIS Não Cumulativo só existe fora do regime CUMULATIVO
                if (Login.get.Filial.CodIncidenciaTrib.isNotEquals(Convert.ToInt32(Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO))) // só preenche o registro se a empresa não estiver no regime "CUMULATIVO"
                {
                    List<int> cod_cont08 = new List<int> { 1, 2, 3, 4, 71 }; //todos diferente de cestas básicas          
                    // Each group's contribution is the sum of base times rate (as a percent) over
                    // its items, rounded to 2 decimals once per group.
                    var prodPIS_NC = prodSaidas.Where(contribuicoes => (cstSaidasTrib.Contains(contribuicoes.PIS_CST) || (contribuicoes.getCod_Cont_PIS.Equals(32) && Login.get.Filial.CodIncidenciaTrib.isNotEquals(Convert.ToInt32(Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO)))) && contribuicoes.PIS_Perc > 0 && (cod_cont08.Contains(contribuicoes.getCod_Cont_PIS))) // Não cumulativo usa todos códigos de contribuição, menos cestas básicas
                                                     .GroupBy(contribuicoes => new { contribuicoes.DctfNatRecPIS }, contribuicoes => new { contribuicoes })
                                                     .Select(gp => new
                                                     {
                                                         gp.Key.DctfNatRecPIS
                                                          ,
                                                         VL_CONT_APUR = gp.Sum(i => i.contribuicoes.Base_PIS * i.contribuicoes.PIS_Perc.toPercent()).getRound(2)
                                                     }).ToList();

                    // Denominator for the proportional split. If it is zero, either because no
                    // items match or because all contributions are zero, every entry keeps 0 and
                    // is removed at the end.
                    decimal somaBase = prodPIS_NC.Sum(g => g.VL_CONT_APUR);

                    for (int i = 0; i < prodPIS_NC.Count; i++)
                    {
                        decimal val = 0;
                        if (somaBase > 0)
                        {
                            // Example: a limit of 10.00 over three groups with equal contributions
                            // gives 3.33 and 3.33, then the last group gets 10.00 - 6.66 = 3.34.
                            // Rounding leftovers therefore land on the last group.
                            if (i.Equals(prodPIS_NC.Count - 1))
                            {
                                // Sums every field-8 entry already in the list, including those
                                // added in earlier iterations. Any field-8 entries present before
                                // this call would also count.
                                decimal total = rM.M205.Where(x => x.NUM_CAMPO_002.Equals(8)).Sum(x => x.VL_DEBITO_004);

                                val = (limiteCreditoNaoCumulativoUtilizado - total);
                            }
                            else
                            {
                                val = (limiteCreditoNaoCumulativoUtilizado * (prodPIS_NC[i].VL_CONT_APUR / somaBase)).getRound(2);
                            }

                        }

                        // Field 8 marks the non-cumulative debit line.
                        rM.M205.Add(new RegistroM205
                        {
                            REG_001 = "M205",
                            NUM_CAMPO_002 = 8,
                            COD_REC_003 = prodPIS_NC[i].DctfNatRecPIS,
                            VL_DEBITO_004 = val,
                        });
                    }
                }

                // PIS Cumulativo só existe fora do regime NÃO CUMULATIVO
                if (Login.get.Filial.CodIncidenciaTrib.isNotEquals(Convert.ToInt32(Filial.REGIME_INCIDENCIA_TRIBUTARIA.NAO_CUMULATIVO))) // só preenche o registro se a empresa não estiver no regime "NÃO CUMULATIVO"
                {
                    List<int> cod_cont12 = new List<int> { 31, 51, 52, 53, 54, 72 }; //códigos de contribuição de bens com alíquotas diferenciadas
                    // Here each item's product is rounded to 2 decimals before summing, whereas
                    // the non-cumulative block rounds the group total.
                    var prodPIS_C = prodSaidas.Where(contribuicoes => (cstSaidasTrib.Contains(contribuicoes.PIS_CST) || (contribuicoes.getCod_Cont_PIS.Equals(32) && Login.get.Filial.CodIncidenciaTrib.Equals(Convert.ToInt32(Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO)))) && contribuicoes.PIS_Perc > 0 && (cod_cont12.Contains(contribuicoes.getCod_Cont_PIS))) //Cumulativo usa somente 31 51 52 53 54 72                        
                                                  .GroupBy(contribuicoes => new { contribuicoes.DctfNatRecPIS }, contribuicoes => new { contribuicoes })
                                                  .Select(gp => new
                                                  {
                                                      gp.Key.DctfNatRecPIS
                                                       ,
                                                      VL_CONT_APUR = gp.Sum(i => (i.contribuicoes.Base_PIS * i.contribuicoes.PIS_Perc.toPercent()).getRound(2))
                                                  }).ToList();

                    decimal somaBase = prodPIS_C.Sum(g => g.VL_CONT_APUR);

                    for (int i = 0; i < prodPIS_C.Count; i++)
                    {
                        decimal val = 0;
                        if (somaBase > 0)
                        {
                            if (i.Equals(prodPIS_C.Count - 1))
                            {
                                // Same remainder rule as for field 8, but against field-12 entries
                                // and the cumulative limit.
                                decimal total = rM.M205.Where(x => x.NUM_CAMPO_002.Equals(12)).Sum(x => x.VL_DEBITO_004);

                                val = (limiteCreditoCumulativoUtilizado - total);
                            }
                            else
                            {
                                val = (limiteCreditoCumulativoUtilizado * (prodPIS_C[i].VL_CONT_APUR / somaBase)).getRound(2);
                            }

                        }

                        rM.M205.Add(new RegistroM205
                        {
                            REG_001 = "M205",
                            NUM_CAMPO_002 = 12,
                            COD_REC_003 = prodPIS_C[i].DctfNatRecPIS,
                            VL_DEBITO_004 = val
                        });
                    }
                }

                // Drops every zero-debit entry in the list, including groups that got 0 because
                // the base total was zero.
                rM.M205.RemoveAll(i => i.VL_DEBITO_004.isZero());
            }
            catch (Exception ex)
            {
                // Any exception in either block is passed to SpedBLL.customException with the M205
                // list. Entries added before the failure stay in the list.
                SpedBLL.customException(rM.M205, ex);
            }
        }

        #endregion Métodos registro M205
    }
}
