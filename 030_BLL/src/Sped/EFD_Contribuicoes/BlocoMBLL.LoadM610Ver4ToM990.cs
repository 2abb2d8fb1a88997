/*
 * Builds the COFINS records of Block M in an EFD-Contribuições file and attaches them to the M600,
 * M610, M620, M800 and BlocoM objects passed in. The M610 and M800/M810 builders read the same
 * list of sale movements. They filter it by COFINS situation code and rate, group the matches, and
 * sum the values into one record per group. The M611, M615, M620, M625, M630 and M700 builders
 * each make one record whose fields are all empty strings. M620 gets its M625 child before it is
 * stored, and M800 records get their M810 children only after the M800 list is assigned. M990
 * reads the block's QuantRegistros value.
 */
using Entity.Sped.EFD_Contribuicoes;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        #region RegistroM610VERSAO4
        /// <summary>
        /// Produces one M610 line per pair of contribution code and COFINS rate, and stores the
        /// list on rM.OldM610Ver4. Sales with the same code at two rates give two lines. An empty
        /// or fully filtered-out input gives an empty list.
        /// </summary>
        private static void loadOldRegistroM610Ver4(RegistroM600 rM, List<Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {
                // Only sales with these situation codes and a rate above zero reach the grouping,
                // so untaxed sales never appear in M610.
                List<string> cstSaidasTrib = new List<string>() { "01", "02", "03", "05", "49" };
                // Revenue sums Valor_Final while the base sums Base_COFINS. The contribution is
                // rounded per item before summing, so for base 100.00 and 33.33 at 7.6 percent it
                // is 7.60 + 2.53 = 10.13. Math.Round with no mode rounds midpoints to the even
                // digit. The adjustment and deferral terms are all zero, so VL_CONT_PER always
                // equals VL_CONT_APUR here.
                List<OldRegistroM610Ver4> baseXcofinsPerc = (from contribuicoes in prodSaidas
                                                             where cstSaidasTrib.Contains(contribuicoes.COFINS_CST) && contribuicoes.COFINS_Perc > 0
                                                             group new { contribuicoes } by new { contribuicoes.getCod_Cont_COFINS, contribuicoes.COFINS_Perc } into gp
                                                             let VL_REC_BRT = gp.Sum(i => i.contribuicoes.Valor_Final)
                                                             let VL_BC_CONT = gp.Sum(i => i.contribuicoes.COFINS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_COFINS : 0)
                                                             let VL_CONT_APUR = gp.Sum(i => Math.Round(i.contribuicoes.Base_COFINS * i.contribuicoes.COFINS_Perc / 100, 2))
                                                             let VL_AJUS_ACRES = 0//ajustes de acrescimos
                                                             let VL_AJUS_REDUC = 0//ajustes de reduçoes
                                                             let VL_CONT_DIFER = 0
                                                             let VL_CONT_DIFER_ANT = 0
                                                             let VL_CONT_PER = VL_CONT_APUR + VL_AJUS_ACRES - VL_AJUS_REDUC - VL_CONT_DIFER + VL_CONT_DIFER_ANT
                                                             select new Entity.Sped.EFD_Contribuicoes.OldRegistroM610Ver4()
                                                             {
                                                                 // The quantity-based fields stay null because every
                                                                 // grouped line is taxed by a percentage rate.
                                                                 REG_001 = "M610",
                                                                 COD_CONT_002 = gp.Key.getCod_Cont_COFINS,
                                                                 VL_REC_BRT_003 = VL_REC_BRT,
                                                                 VL_BC_CONT_004 = VL_BC_CONT,
                                                                 ALIQ_COFINS_005 = gp.Key.COFINS_Perc,
                                                                 QUANT_BC_COFINS_006 = null,
                                                                 ALIQ_COFINS_QUANT_007 = null,
                                                                 VL_CONT_APUR_008 = VL_CONT_APUR,
                                                                 VL_AJUS_ACRES_009 = VL_AJUS_ACRES,
                                                                 VL_AJUS_REDUC_010 = VL_AJUS_REDUC,
                                                                 VL_CONT_DIFER_011 = VL_CONT_DIFER,
                                                                 VL_CONT_DIFER_ANT_012 = VL_CONT_DIFER_ANT,
                                                                 VL_CONT_PER_013 = VL_CONT_PER
                                                             })
                    .ToList();



                // Assigning the list replaces any M610 lines already held on rM.
                rM.OldM610Ver4 = baseXcofinsPerc;
            }
            catch (Exception ex)
            {
                // The exception is handed to SpedBLL.customException together with rM.M610.
                SpedBLL.customException(rM.M610, ex);
            }
        }
        #endregion

        #region RegistroM611
        /// <summary>
        /// Builds a single M611 with every field an empty string.
        /// </summary>
        private static void loadRegistroM611(RegistroM610 rM)
        {
            try
            {
                RegistroM611 r = new RegistroM611()
                {
                    REG_001 = "M611",
                    IND_TIP_COOP_002 = string.Empty,
                    VL_BC_CONT_ANT_EXC_COO_003 = string.Empty,
                    VL_EXC_COOP_GER_004 = string.Empty,
                    VL_EXC_ESP_COOP_005 = string.Empty,
                    VL_BC_CONT_006 = string.Empty,
                };

                // Assignment replaces any earlier M611 on this M610.
                rM.M611 = r;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rM.M611, ex);
            }
        }
        #endregion

        #region RegistroM615
        /// <summary>
        /// Builds one M615 with all fields empty.
        /// </summary>
        private static void loadRegistroM615(RegistroM610 rM)
        {
            try
            {
                RegistroM615 r = new RegistroM615()
                {
                    REG_001 = "M615",
                    IND_AJ_BC_002 = string.Empty,
                    VL_AJ_BC_003 = string.Empty,
                    COD_AJ_BC_004 = string.Empty,
                    NUM_DOC_005 = string.Empty,
                    DESCR_AJ_BC_006 = string.Empty,
                    DT_REF_007 = string.Empty,
                    COD_CTA_008 = string.Empty,
                    CNPJ_009 = string.Empty,
                    INFO_COMPL_010 = string.Empty,
                };


                // Add appends, so each call adds one more blank M615. rM.M615 must already be a
                // list.
                rM.M615.Add(r);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rM.M615, ex);
            }
        }
        #endregion

        #region RegistroM620
        /// <summary>
        /// Builds one blank M620 and gives it one blank M625 child before storing it.
        /// </summary>
        private static void loadRegistroM620(RegistroM610 rM)
        {
            try
            {
                RegistroM620 r = new RegistroM620()
                {
                    REG_001 = "M620",
                    IND_AJ_002 = string.Empty,
                    VL_AJ_003 = string.Empty,
                    COD_AJ_004 = string.Empty,
                    NUM_DOC_005 = string.Empty,
                    DESCR_AJ_006 = string.Empty,
                    DT_REF_007 = string.Empty,
                };

                // The child is attached before the parent is added to rM.M620.
                loadRegistroM625(r);


                rM.M620.Add(r);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rM.M620, ex);
            }
        }
        #endregion
        #region RegistroM625
        /// <summary>
        /// Builds a blank M625 and appends it to the given M620, so M620.M625 must already be a
        /// list.
        /// </summary>
        private static void loadRegistroM625(RegistroM620 rM)
        {
            try
            {
                RegistroM625 r = new RegistroM625()
                {
                    REG_001 = "M625",
                    DET_VALOR_AJ_002 = string.Empty,
                    CST_COFINS_003 = string.Empty,
                    DET_BC_CRED_004 = string.Empty,
                    DET_ALIQ_005 = string.Empty,
                    DT_OPER_AJ_006 = string.Empty,
                    DESC_AJ_007 = string.Empty,
                    COD_CTA_008 = string.Empty,
                    INFO_COMPL_009 = string.Empty,
                };


                rM.M625.Add(r);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rM.M625, ex);
            }
        }
        #endregion

        #region RegistroM630
        /// <summary>
        /// Appends one M630 whose fields are all empty strings to rM.M630.
        /// </summary>
        private static void loadRegistroM630(RegistroM610 rM)
        {
            try
            {
                RegistroM630 r = new RegistroM630()
                {
                    REG_001 = "M630",
                    CNPJ_002 = string.Empty,
                    VL_VEND_003 = string.Empty,
                    VL_NAO_RECEB_004 = string.Empty,
                    VL_CONT_DIF_005 = string.Empty,
                    VL_CRED_DIF_006 = string.Empty,
                    COD_CRED_007 = string.Empty,
                };


                rM.M630.Add(r);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rM.M630, ex);
            }
        }
        #endregion

        #region RegistroM700
        /// <summary>
        /// Appends one blank M700 to the block's M700 list, adding one more line on each call.
        /// </summary>
        private static void loadRegistroM700(BlocoM bM)
        {
            try
            {
                RegistroM700 r = new RegistroM700()
                {
                    REG_001 = "M700",
                    COD_CONT_002 = string.Empty,
                    VL_CONT_APUR_DIFER_003 = string.Empty,
                    NAT_CRED_DESC_004 = string.Empty,
                    VL_CRED_DESC_DIFER_005 = string.Empty,
                    VL_CONT_DIFER_ANT_006 = string.Empty,
                    PER_APUR_007 = string.Empty,
                    DT_RECEB_008 = string.Empty,
                };


                bM.M700.Add(r);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bM.M700, ex);
            }
        }
        #endregion

        #region RegistroM800
        /// <summary>
        /// Builds one M800 line per COFINS situation code among the non-taxed sales, then fills
        /// each line's M810 details.
        /// </summary>
        private static void loadRegistroM800(BlocoM bM, List<Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {

                // These codes qualify at any rate, unlike the taxed list in the M610 builder.
                List<string> cstSaidasNaoTrib = new List<string>() { "04", "06", "07", "08", "09" };
                // Because && binds tighter than ||, a sale also qualifies when its COFINS code is 05
                // with a zero COFINS rate. Such sales are still grouped
                // under their own COFINS code.
                List<RegistroM800> m800 = prodSaidas
                    .Where(contribuicoes => cstSaidasNaoTrib.Contains(contribuicoes.COFINS_CST) || contribuicoes.COFINS_CST.Equals("05") && contribuicoes.COFINS_Perc == 0)
                    .GroupBy(contribuicoes => new { COFINS_CST = contribuicoes.COFINS_CST }, contribuicoes => new { contribuicoes })
                    .Select(gp => new { gp, VL_TOT_REC = gp.Sum(i => i.contribuicoes.Valor_Final) })
                    .Select(gp => new RegistroM800()
                    {

                        REG_001 = "M800",
                        CST_COFINS_002 = gp.gp.Key.COFINS_CST,
                        VL_TOT_REC_003 = gp.VL_TOT_REC,
                        COD_CTA_004 = "3.1.1",
                        DESC_COMPL_005 = string.Empty
                    }).ToList();


                // The list is stored first because the loop below walks bM.M800 to attach the
                // children.
                bM.M800 = m800;

                // Each M800 scans the whole prodSaidas list again, so the work grows with the
                // number of M800 lines times the number of sales.
                foreach (var registro in bM.M800)
                    loadRegistroM810(registro, prodSaidas);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(bM.M800, ex);
            }
        }
        /// <summary>
        /// Splits one M800's revenue by nature-of-revenue code and replaces rM.M810 with the
        /// result.
        /// </summary>
        private static void loadRegistroM810(RegistroM800 rM, List<Entity.Sped.ViewModel.MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {
                // A sale matches when its situation code occurs as a substring of the parent's
                // code and its rate is zero. A code 06 sale with a nonzero rate is therefore
                // counted in the M800 total but left out of every M810. Sales of 30 and 20 with
                // the same nature code give one M810 line of 50.
                List<RegistroM810> m810 = prodSaidas
                    .Where(contribuicoes => rM.CST_COFINS_002.Contains(contribuicoes.COFINS_CST) && contribuicoes.COFINS_Perc == 0)
                    .GroupBy(contribuicoes => new { contribuicoes.getNatRecCofins }, contribuicoes => new { contribuicoes })
                    .Select(gp => new { gp, VL_REC = gp.Sum(i => i.contribuicoes.Valor_Final) })
                    .Select(gp => new RegistroM810()
                    {

                        REG_001 = "M810",
                        NAT_REC_002 = gp.gp.Key.getNatRecCofins,
                        VL_REC_003 = gp.VL_REC,
                        COD_CTA_004 = "3.1.1",
                        DESC_COMPL_005 = string.Empty
                    }).ToList();

                // Assignment replaces any M810 list already on this M800.
                rM.M810 = m810;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rM.M810, ex);
            }
        }
        #endregion

        #region RegistroM990
        /// <summary>
        /// Closes Block M by storing a new M990 on the block.
        /// </summary>
        private static void loadRegistroM990(BlocoM bM)
        {
            try
            {
                RegistroM990 r = new RegistroM990()
                {
                    REG_001 = "M990",
                };

                bM.M990 = r;
                // The line count is a copy of bM.QuantRegistros at the time of this call, so any
                // record added to the block afterwards is not reflected in the count.
                bM.M990.QTD_LIN_M_002 = bM.QuantRegistros;

            }
            catch (Exception ex)
            {
                // Failures pass bM.M990 and the exception to SpedBLL.customException. bM.M990 may
                // already be the new record if the count assignment threw.
                SpedBLL.customException(bM.M990, ex);
            }
        }
        #endregion
    }
}
