/*
 * Builds the COFINS part of block M: the period totals record M600, the credit records M500 with
 * their M505 details, and empty M510/M515 records. loadRegistroM600 drives the flow. It loads M610
 * contribution details from outgoing items, or the older layout before version 5, and sums them
 * into non-cumulative and cumulative totals. It then passes the non-cumulative total to
 * loadRegistroM500 as the cap on deductible credit, where credits come from incoming items grouped
 * by CST and rate. Each loader catches its own exceptions and passes them, with the collection it
 * was filling, to SpedBLL.customException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Entity;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using static Entity.Sped.EFD_Contribuicoes.Registro0000;
using static Entity.Filial;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        /// <summary>
        /// Creates one M500 per CST and rate among the incoming items, then spends limiteCredito
        /// across every record in bM.M500 in list order, so earlier records are deducted first.
        /// </summary>
        private static void loadRegistroM500(BlocoM bM, List<MovimentoProdutoSpedViewModel> prodEntradas, decimal limiteCredito)
        {
            try
            {
                List<string> codCst = new List<string>() { "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66" };

                // Base only counts for items with a positive rate, so a zero-rate group has base 0
                // and credit 0. Example: base 1000.00 at rate 7.6 gives round(76.0, 2) = 76.00 as
                // credit, available credit and deducted credit before the cap is applied.
                var registrosM500 = prodEntradas.Where(contribuicoes => codCst.Contains(contribuicoes.COFINS_CST)).Select(contribuicoes => new { contribuicoes.COFINS_CST, contribuicoes.COFINS_Perc, contribuicoes })
                    .GroupBy(gp => new { gp.COFINS_CST, gp.COFINS_Perc })
                    .Select(gp => new { gp, VL_BC_COFINS = gp.Sum(i => i.contribuicoes.COFINS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_COFINS : 0) })
                    .Select(a => new { a, SLD_CRED = Math.Round((a.VL_BC_COFINS * a.gp.Key.COFINS_Perc) / 100, 2) })
                    .Select(a => new RegistroM500()
                    {
                        REG_001 = "M500",
                        Cst = a.a.gp.Key.COFINS_CST,
                        COD_CRED_002 = a.a.gp.Key.COFINS_Perc.isGreaterThanZero() ? "101" : "102",
                        IND_CRED_ORI_003 = 0,
                        VL_BC_COFINS_004 = a.a.VL_BC_COFINS,
                        ALIQ_COFINS_005 = a.a.gp.Key.COFINS_Perc,
                        QUANT_BC_COFINS_006 = 0,
                        ALIQ_COFINS_QUANT_007 = null,
                        VL_CRED_008 = a.SLD_CRED,
                        VL_AJUS_ACRES_009 = 0,
                        VL_AJUS_REDUC_010 = 0,
                        VL_CRED_DIFER_011 = 0,
                        VL_CRED_DISP_012 = a.SLD_CRED,
                        IND_DESC_CRED_013 = 0,
                        VL_CRED_DESC_014 = a.SLD_CRED,
                        SLD_CRED_015 = 0,
                    }).ToList();

                bM.M500.AddRange(registrosM500);

                foreach (var regM500 in bM.M500)
                {
                    // Example with limit 100 and credits 60 then 70. The first record deducts
                    // min(100, 60) = 60 and the limit drops to 40. The second deducts 40, the
                    // limit drops to -30, and it is flagged with a balance of 70 - 40 = 30.
                    if (limiteCredito.isGreaterThanZero())
                    {
                        regM500.VL_CRED_DESC_014 = limiteCredito > regM500.VL_CRED_DESC_014 ? regM500.VL_CRED_DESC_014 : limiteCredito;
                        // The full available credit is subtracted, not the deducted part, so the
                        // limit only goes negative on the record that exhausts it.
                        limiteCredito -= regM500.VL_CRED_DISP_012;
                        if (limiteCredito.isLessThanZero())
                        {
                            regM500.IND_DESC_CRED_013 = 1;
                            regM500.SLD_CRED_015 = regM500.VL_CRED_DISP_012 - regM500.VL_CRED_DESC_014;
                        }
                    }
                    else
                    {
                        regM500.IND_DESC_CRED_013 = 1;
                        regM500.VL_CRED_DESC_014 = 0;
                        regM500.SLD_CRED_015 = regM500.VL_CRED_DISP_012 - regM500.VL_CRED_DESC_014;
                    }

                    // M505 details are built for each M500 after its deduction is settled. They
                    // only read prodEntradas, not the deduction fields.
                    loadRegistroM505(regM500, prodEntradas);
                }

            }
            catch (Exception ex) { SpedBLL.customException(bM.M500, ex); }
        }

        private static void loadRegistroM505(RegistroM500 rM, List<MovimentoProdutoSpedViewModel> prodEntradas)
        {
            try
            {
                // Matches items with the parent's CST and rate, then splits them by base-nature
                // code. The M505 bases of one M500 therefore add up to that M500's
                // VL_BC_COFINS_004.
                var registrosM505 = prodEntradas.Where(contribuicoes => rM.Cst.Equals(contribuicoes.COFINS_CST) && rM.ALIQ_COFINS_005.Equals(contribuicoes.COFINS_Perc))
                    .Select(contribuicoes => new { contribuicoes.COFINS_CST, contribuicoes.COFINS_Perc, contribuicoes, contribuicoes.getNaturezaBaseCalculoCreditoPisCofins })
                    .GroupBy(gp => new { gp.COFINS_CST, gp.COFINS_Perc, gp.getNaturezaBaseCalculoCreditoPisCofins })
                    .Select(gp => new { gp, VL_BC_COFINS_TOT = gp.Sum(i => i.contribuicoes.COFINS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_COFINS : 0) })
                    .Select(a => new RegistroM505()
                    {
                        REG_001 = "M505",
                        NAT_BC_CRED_002 = a.gp.Key.getNaturezaBaseCalculoCreditoPisCofins,
                        CST_COFINS_003 = a.gp.Key.COFINS_CST,
                        VL_BC_COFINS_TOT_004 = a.VL_BC_COFINS_TOT,
                        VL_BC_COFINS_CUM_005 = null,
                        VL_BC_COFINS_NC_006 = a.VL_BC_COFINS_TOT,
                        VL_BC_COFINS_007 = a.VL_BC_COFINS_TOT,
                        QUANT_BC_COFINS_TOT_008 = null,
                        QUANT_BC_COFINS_009 = 0,
                        DESC_CRED_010 = string.Empty
                    }).ToList();

                rM.M505.AddRange(registrosM505);
            }
            catch (Exception ex) { SpedBLL.customException(rM.M505, ex); }
        }

        /// <summary>
        /// Adds one placeholder M510 with empty fields, after first attaching its single empty M515
        /// child.
        /// </summary>
        private static void loadRegistroM510(RegistroM500 rM)
        {
            try
            {
                RegistroM510 reg = new RegistroM510
                {
                    REG_001 = "M510",
                    IND_AJ_002 = string.Empty,
                    VL_AJ_003 = string.Empty,
                    COD_AJ_004 = string.Empty,
                    NUM_DOC_005 = string.Empty,
                    DESCR_AJ_006 = string.Empty,
                    DT_REF_007 = string.Empty,
                };
                loadRegistroM515(reg);
                rM.M510.Add(reg);
            }
            catch (Exception ex) { SpedBLL.customException(rM.M510, ex); }
        }

        private static void loadRegistroM515(RegistroM510 rM)
        {
            try
            {
                RegistroM515 reg = new RegistroM515
                {
                    REG_001 = "M515",
                    DET_VALOR_AJ_002 = string.Empty,
                    CST_COFINS_003 = string.Empty,
                    DET_BC_CRED_004 = string.Empty,
                    DET_ALIQ_005 = string.Empty,
                    DT_OPER_AJ_006 = string.Empty,
                    DESC_AJ_007 = string.Empty,
                    COD_CTA_008 = string.Empty,
                    INFO_COMPL_009 = string.Empty,
                };
                rM.M515.Add(reg);
            }
            catch (Exception ex) { SpedBLL.customException(rM.M515, ex); }
        }

        private static void loadRegistroM600(BlocoM bM, List<MovimentoProdutoSpedViewModel> prodEntradas, List<MovimentoProdutoSpedViewModel> prodSaidas, int versao)
        {
            try
            {
                // The regime comes from the branch of the logged-in user, not from the items
                // passed in. It can match neither flag, and then neither total is forced to zero.
                var isRegimeIncidenciaCumulativo = Entity.Login.get.Filial.CodIncidenciaTrib.Equals(REGIME_INCIDENCIA_TRIBUTARIA.Cumulativa.toInt());
                var isRegimeIncidenciaNaoCumulativo = Entity.Login.get.Filial.CodIncidenciaTrib.Equals(REGIME_INCIDENCIA_TRIBUTARIA.NaoCumulativa.toInt());

                RegistroM600 reg = new RegistroM600();

                #region Cofins Não Cumulativo 
                // Contribution codes summed into the non-cumulative and cumulative totals. Code 32
                // is handled separately below.
                List<int> codContaNaoCumulativa = new List<int> { 1, 2, 3, 4, 71 };
                #endregion
                #region Cofins Cumulativo
                List<int> codContaCumulativa = new List<int> { 31, 51, 52, 53, 54, 72 };
                #endregion

                if (versao >= Registro0000.CODIGO_VERSAO.Versao_005.toInt())
                {
                    loadRegistroM610(reg, prodSaidas);
                    // Code 32 goes into the non-cumulative total unless the regime is cumulative,
                    // in which case that total is 0 and code 32 is added to the cumulative total
                    // instead.
                    reg.VL_TOT_CONT_NC_PER_002 = isRegimeIncidenciaCumulativo ? 0 : reg.M610.Where(i => codContaNaoCumulativa.Contains(i.COD_CONT_002) || i.COD_CONT_002.Equals(32)).Sum(i => i.VL_CONT_PER_016);
                    reg.VL_TOT_CONT_CUM_PER_009 = isRegimeIncidenciaNaoCumulativo ? 0 : reg.M610.Where(i => codContaCumulativa.Contains(i.COD_CONT_002) || (i.COD_CONT_002.Equals(32) & isRegimeIncidenciaCumulativo)).Sum(i => i.VL_CONT_PER_016);
                }
                else
                {
                    // The older layout takes its amount from VL_CONT_PER_013, ignores code 32 and
                    // does not zero either total by regime.
                    loadOldRegistroM610Ver4(reg, prodSaidas);
                    reg.VL_TOT_CONT_NC_PER_002 = reg.OldM610Ver4.Where(i => codContaNaoCumulativa.Contains(i.COD_CONT_002)).Sum(i => i.VL_CONT_PER_013);
                    reg.VL_TOT_CONT_CUM_PER_009 = reg.OldM610Ver4.Where(i => codContaCumulativa.Contains(i.COD_CONT_002)).Sum(i => i.VL_CONT_PER_013);
                }

                // Must run after the M610 totals exist, because the non-cumulative total is the
                // credit cap. With a total of 0, every M500 is left undeducted.
                loadRegistroM500(bM, prodEntradas, reg.VL_TOT_CONT_NC_PER_002);

                reg.REG_001 = "M600";
                // Sums over every record in bM.M500, so it equals the amounts deducted in
                // loadRegistroM500. Example: period 1000 and credit 600 give 400 due; adding a
                // cumulative 200 makes the total payable 600.
                reg.VL_TOT_CRED_DESC_003 = bM.M500.Sum(i => i.VL_CRED_DESC_014);
                reg.VL_TOT_CRED_DESC_ANT_004 = 0;
                reg.VL_TOT_CONT_NC_DEV_005 = reg.VL_TOT_CONT_NC_PER_002 - reg.VL_TOT_CRED_DESC_003 - reg.VL_TOT_CRED_DESC_ANT_004;
                reg.VL_RET_NC_006 = 0;
                reg.VL_OUT_DED_NC_007 = 0;
                reg.VL_CONT_NC_REC_008 = reg.VL_TOT_CONT_NC_DEV_005 - reg.VL_RET_NC_006 - reg.VL_OUT_DED_NC_007;
                reg.VL_RET_CUM_010 = 0;
                reg.VL_OUT_DED_CUM_011 = 0;
                reg.VL_CONT_CUM_REC_012 = reg.VL_TOT_CONT_CUM_PER_009 - reg.VL_RET_CUM_010 - reg.VL_OUT_DED_CUM_011;
                reg.VL_TOT_CONT_REC_013 = reg.VL_CONT_NC_REC_008 + reg.VL_CONT_CUM_REC_012;
                // Assigned before M605 is loaded, so a failure there still leaves the totals in
                // the block.
                bM.M600 = reg;

                // Receives the non-cumulative and cumulative amounts payable, which are already
                // final at this point.
                loadRegistroM605(reg, prodSaidas, reg.VL_CONT_NC_REC_008, reg.VL_CONT_CUM_REC_012);

            }
            catch (Exception ex) { SpedBLL.customException(bM.M600, ex); }
        }
    }
}
