/*
 * Spreads the credit limits already used against COFINS over the DCTF revenue codes of the
 * period's sales, adding one M605 debit line per code to the given M600. A sales item is kept when
 * its CST is taxed, its rate is positive and its contribution code is in that part's list. Kept
 * items are grouped by DctfNatRecCofins, and each group's computed contribution sets its share of
 * the limit. The non-cumulative part (field 8) runs unless the branch is LUCRO_PRESUMIDO, and the
 * cumulative part (field 12) runs unless it is LUCRO_REAL, so any other regime gets both. Lines
 * that end at zero are removed before returning.
 */
using Entity;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        #region RegistroM605
        //Geração de Débito
        private static void loadRegistroM605(RegistroM600 rM, List<MovimentoProdutoSpedViewModel> prodSaidas, decimal limiteCreditoNaoCumulativoUtilizado, decimal limiteCreditoCumulativoUtilizado)
        {
            // Both parts and the final cleanup share one try, so a failure in the non-cumulative
            // part also skips the cumulative part and the removal of zero lines.
            try
            {
                // Taxed CSTs that admit a sale into either part.
                var cstSaidasTrib = new List<string>() { "01", "02", "03", "05" };

                //Geração de Débito Não Cumulativo
                if (!Login.get.Filial.CodIncidenciaTrib.isEquals(Filial.REGIME_INCIDENCIA_TRIBUTARIA.LUCRO_PRESUMIDO.toInt()))
                {
                    // Contribution codes that belong to field 8; a sale with any other code is
                    // left out of this part.
                    List<int> cod_cont08 = new List<int>() { 1, 2, 3, 4, 71 };
                    // Each group's VL_CONT_APUR is the sum of Base_COFINS times the rate passed
                    // through toPercent. It is rounded to 2 places only once, after the whole
                    // group is summed.
                    var codRec08 = (prodSaidas.Where
                            (contribuicoes =>
                            (cstSaidasTrib.Contains(contribuicoes.COFINS_CST) ||
                            (contribuicoes.getCod_Cont_COFINS.Equals(32) && Login.get.Filial.CodIncidenciaTrib.isNotEquals(Filial.REGIME_INCIDENCIA_TRIBUTARIA.LUCRO_PRESUMIDO.toInt()))) &&
                            contribuicoes.COFINS_Perc > 0M && cod_cont08.Contains(contribuicoes.getCod_Cont_COFINS))
                            ).GroupBy(contribuicoes => new { contribuicoes = contribuicoes.DctfNatRecCofins }, contribuicoes => new { contribuicoes })
                            .Select(gp => new
                            {
                                DctfNatRecCofins = gp.Key.contribuicoes,
                                VL_CONT_APUR = gp.Sum(i => (i.contribuicoes.Base_COFINS * i.contribuicoes.COFINS_Perc.toPercent())).getRound(2, TipoArredondamento.Normal)
                            })
                            .ToList();

                    // Total over all codes, used as the denominator of each code's share.
                    var SomaVL_CONT_APUR08 = codRec08.Sum(g => g.VL_CONT_APUR);
                    // The loop index also marks the last code, which takes the remainder, so the
                    // order of codRec08 decides which code absorbs the rounding difference.
                    for (int i = 0; i < codRec08.Count; i++)
                    {
                        decimal valorA = 0;
                        // With a zero total no division is made and every code keeps 0, to be
                        // removed at the end.
                        if (SomaVL_CONT_APUR08 > 0)
                        {
                            if (i.Equals(codRec08.Count - 1))
                            {
                                // The last code takes the remainder so the codes of field 8 add up
                                // exactly to limiteCreditoNaoCumulativoUtilizado; this sum covers
                                // only lines already added for field 8, so the non-cumulative
                                // block must finish before the cumulative one adds its own lines.
                                decimal decLimiteUtilizado = rM.M605.Where(x => x.NUM_CAMPO_002.Equals(8)).Sum(x => x.VL_DEBITO_004);
                                valorA = limiteCreditoNaoCumulativoUtilizado - decLimiteUtilizado;
                            }
                            else
                            {
                                // Proportional share rounded to 2 places, e.g. limit 100.00 over
                                // codes worth 30 and 70 gives 30.00, and the last code takes
                                // 100.00 - 30.00 = 70.00.
                                valorA = (limiteCreditoNaoCumulativoUtilizado * (codRec08[i].VL_CONT_APUR / SomaVL_CONT_APUR08)).getRound(2, TipoArredondamento.Normal);
                            }
                        }
                        // A line is added even when its value is 0; the RemoveAll at the end drops
                        // it.
                        rM.M605.Add(new RegistroM605()
                        {
                            REG_001 = "M605",
                            NUM_CAMPO_002 = 8,
                            COD_REC_003 = codRec08[i].DctfNatRecCofins,
                            VL_DEBITO_004 = valorA
                        });
                    }
                }

                //Geração de Débito Cumulativo
                if (!Login.get.Filial.CodIncidenciaTrib.isEquals(Filial.REGIME_INCIDENCIA_TRIBUTARIA.LUCRO_REAL.toInt()))
                {
                    // Contribution codes that belong to field 12.
                    List<int> cod_cont12 = new List<int>() { 31, 51, 52, 53, 54, 72 };
                    // Here each item's product is rounded before summing, unlike field 8. For
                    // example, two items worth 0.004 each give 0.00 + 0.00 = 0.00, where rounding
                    // their sum would give 0.01.
                    var codRec12 = (prodSaidas.Where
                            (contribuicoes =>
                            (cstSaidasTrib.Contains(contribuicoes.COFINS_CST) ||
                            (contribuicoes.getCod_Cont_COFINS.Equals(32) && Login.get.Filial.CodIncidenciaTrib.Equals(Filial.REGIME_INCIDENCIA_TRIBUTARIA.LUCRO_PRESUMIDO.toInt()))) &&
                            contribuicoes.COFINS_Perc > 0M && cod_cont12.Contains(contribuicoes.getCod_Cont_COFINS))
                            ).GroupBy(contribuicoes => new { contribuicoes = contribuicoes.DctfNatRecCofins }, contribuicoes => new { contribuicoes })
                            .Select(gp => new
                            {
                                DctfNatRecCofins = gp.Key.contribuicoes,
                                VL_CONT_APUR = gp.Sum(i => (i.contribuicoes.Base_COFINS * i.contribuicoes.COFINS_Perc.toPercent()).getRound(2, TipoArredondamento.Normal))
                            })
                            .ToList();

                    // Denominator for the field 12 shares; a zero total leaves every line at 0.
                    var SomaVL_CONT_APUR12 = codRec12.Sum(g => g.VL_CONT_APUR);
                    for (int i = 0; i < codRec12.Count; i++)
                    {
                        decimal valorA = 0;
                        if (SomaVL_CONT_APUR12.isGreaterThanZero())
                        {
                            // The last code in codRec12 takes what remains of
                            // limiteCreditoCumulativoUtilizado.
                            if (i.Equals(codRec12.Count - 1))
                            {
                                // Same remainder rule as field 8, restricted to field 12 lines.
                                decimal decLimiteUtilizado = rM.M605.Where(x => x.NUM_CAMPO_002.Equals(12)).Sum(x => x.VL_DEBITO_004);
                                valorA = limiteCreditoCumulativoUtilizado - decLimiteUtilizado;
                            }
                            else
                            {
                                // Proportional share. For example, a limit of 50.00 over codes
                                // worth 1 and 2 gives 16.67 here and leaves 33.33 for the last
                                // code.
                                valorA = (limiteCreditoCumulativoUtilizado * (codRec12[i].VL_CONT_APUR / SomaVL_CONT_APUR12)).getRound(2, TipoArredondamento.Normal);
                            }
                        }
                        // Zero values are handled the same way as in field 8.
                        rM.M605.Add(new RegistroM605()
                        {
                            REG_001 = "M605",
                            NUM_CAMPO_002 = 12,
                            COD_REC_003 = codRec12[i].DctfNatRecCofins,
                            VL_DEBITO_004 = valorA
                        });
                    }
                }
                // Runs after both blocks, so codes left at zero (zero share or zero total) are
                // dropped from both fields at once.
                rM.M605.RemoveAll(i => i.VL_DEBITO_004.isZero());
            }
            catch (Exception ex)
            {
                // Any failure goes to SpedBLL.customException together with the M605 list as built
                // so far.
                SpedBLL.customException(rM.M605, ex);
            }
        }
        #endregion

    }
}
