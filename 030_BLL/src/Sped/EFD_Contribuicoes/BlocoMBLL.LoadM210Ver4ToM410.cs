/*
 * Builds the PIS register objects of block M from a list of outgoing product movements. The M210
 * loader keeps taxable CSTs with a positive rate, groups them by contribution code and rate, and
 * sums revenue, base and computed contribution. The M400 loader groups the non-taxed CSTs by CST,
 * then calls the M410 loader for each resulting record to split the same movements by
 * getNatRecPis. The other loaders each create one record with empty fields and attach it to the
 * parent object they receive; the M220 loader first attaches an M225 child to its new record.
 * Every loader catches any exception and passes the target member and the error to
 * SpedBLL.customException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;
using static Entity.Sped.EFD_Contribuicoes.BlocoM;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        /// <summary>
        /// Produces one M210 record per distinct (getCod_Cont_PIS, PIS_Perc) pair among the taxable
        /// outgoing items and stores the whole list on the M200 record.
        /// </summary>
        private static void loadOldRegistroM210Ver4(RegistroM200 rM, List<MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {
                // CST "05" also appears in the M400 filter, but only with a zero rate, so each
                // "05" item lands in exactly one of the two registers.
                List<string> cstSaidasTrib = new List<string> { "01", "02", "03", "05", "49" };
                // Each Select wraps the previous anonymous object in a property named a, so the
                // depth of a.a... reaches back to the step that computed a value. The contribution
                // is rounded per item before summing: two items with base 0.30 at rate 1.65 give
                // 0.00495 each, which rounds to 0.00, so the total is 0.00 rather than the 0.01
                // you get by rounding 0.0099 once. The adjustment and deferral values are int
                // zeros and are cast to decimal, so VL_CONT_PER always equals VL_CONT_APUR.
                List<OldRegistroM210Ver4> loadM210 = prodSaidas.Where(contribuicoes => cstSaidasTrib.Contains(contribuicoes.PIS_CST) && contribuicoes.PIS_Perc > 0)
                    .GroupBy(contribuicoes => new { contribuicoes.getCod_Cont_PIS, contribuicoes.PIS_Perc }, contribuicoes => new { contribuicoes })
                    .Select(gp => new { gp, VL_REC_BRT = gp.Sum(i => i.contribuicoes.Valor_Final) })
                    .Select(a => new { a, VL_BC_CONT = a.gp.Sum(i => i.contribuicoes.PIS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_PIS : 0) })
                    .Select(a => new { a, VL_CONT_APUR = a.a.gp.Sum(i => Math.Round(i.contribuicoes.Base_PIS * i.contribuicoes.PIS_Perc / 100, 2, MidpointRounding.AwayFromZero)) })
                    .Select(a => new { a, VL_AJUS_ACRES = 0 })
                    .Select(a => new { a, VL_AJUS_REDUC = 0 })
                    .Select(a => new { a, VL_CONT_DIFER = 0 })
                    .Select(a => new { a, VL_CONT_DIFER_ANT = 0 })
                    .Select(a => new { a, VL_CONT_PER = a.a.a.a.a.VL_CONT_APUR + (decimal)a.a.a.a.VL_AJUS_ACRES - (decimal)a.a.a.VL_AJUS_REDUC - (decimal)a.a.VL_CONT_DIFER + (decimal)a.VL_CONT_DIFER_ANT })
                    .Select(
                        a => new OldRegistroM210Ver4
                        {
                            REG_001 = "M210",
                            COD_CONT_002 = a.a.a.a.a.a.a.a.gp.Key.getCod_Cont_PIS,
                            VL_REC_BRT_003 = a.a.a.a.a.a.a.a.VL_REC_BRT,
                            VL_BC_CONT_004 = a.a.a.a.a.a.a.VL_BC_CONT,
                            ALIQ_PIS_005 = a.a.a.a.a.a.a.a.gp.Key.PIS_Perc,
                            QUANT_BC_PIS_006 = null,
                            ALIQ_PIS_QUANT_007 = null,
                            VL_CONT_APUR_008 = a.a.a.a.a.a.VL_CONT_APUR,
                            VL_AJUS_ACRES_009 = a.a.a.a.a.VL_AJUS_ACRES,
                            VL_AJUS_REDUC_010 = a.a.a.a.VL_AJUS_REDUC,
                            VL_CONT_DIFER_011 = a.a.a.VL_CONT_DIFER,
                            VL_CONT_DIFER_ANT_012 = a.a.VL_CONT_DIFER_ANT,
                            VL_CONT_PER_013 = a.VL_CONT_PER
                        }
                    ).ToList();
                // The list is built in full before it is assigned, so a failure inside the query
                // leaves the previous OldM210Ver4 value in place.
                rM.OldM210Ver4 = loadM210;
            }
            catch (Exception err)
            {
                // The member passed here is whatever OldM210Ver4 held before the call, because the
                // assignment above was never reached.
                SpedBLL.customException(rM.OldM210Ver4, err);
            }
        }

        /// <summary>
        /// Replaces any existing M211 on the given record with one whose fields are all empty
        /// strings.
        /// </summary>
        private static void loadRegistroM211(OldRegistroM210Ver4 rM)
        {
            try
            {
                RegistroM211 loadM211 = new RegistroM211
                {
                    REG_001 = "M211",
                    IND_TIP_COOP_002 = string.Empty,
                    VL_BC_CONT_ANT_EXC_COOP_003 = string.Empty,
                    VL_EXC_COOP_GER_004 = string.Empty,
                    VL_EXC_ESP_COOP_005 = string.Empty,
                    VL_BC_CONT_006 = string.Empty,
                };
                rM.M211 = loadM211;
            }
            catch (Exception err)
            {
                SpedBLL.customException(rM.M211, err);
            }
        }

        /// <summary>
        /// Takes the newer RegistroM210 type, unlike its sibling loaders, and appends the record,
        /// so calling it twice adds two M215 entries.
        /// </summary>
        private static void loadRegistroM215(RegistroM210 rM)
        {
            try
            {
                RegistroM215 loadM215 = new RegistroM215
                {
                    REG_001 = "M215",
                    IND_AJ_BC_002 = string.Empty,
                    VL_AJ_BC_003 = string.Empty,
                    COD_AJ_BC_004 = string.Empty,
                    NUM_DOC_005 = string.Empty,
                    DESCR_AJ_BC_006 = string.Empty,
                    DT_REF_007 = string.Empty,
                    COD_CTA_008 = string.Empty,
                    CNPJ_009 = string.Empty,
                    INFO_COMPL_010 = string.Empty
                };
                rM.M215.Add(loadM215);
            }
            catch (Exception err)
            {
                SpedBLL.customException(rM.M215, err);
            }
        }

        private static void loadRegistroM220(OldRegistroM210Ver4 rM)
        {
            try
            {
                RegistroM220 loadM220 = new RegistroM220
                {
                    REG_001 = "M220",
                    IND_AJ_002 = string.Empty,
                    VL_AJ_003 = string.Empty,
                    COD_AJ_004 = string.Empty,
                    NUM_DOC_005 = string.Empty,
                    DESCR_AJ_006 = string.Empty,
                    DT_REF_007 = string.Empty
                };
                // The child is attached before the parent is added to M220. Its own try/catch
                // means a failure there still lets the M220 record be added.
                loadRegistroM225(loadM220);
                rM.M220.Add(loadM220);
            }
            catch (Exception err)
            {
                SpedBLL.customException(rM.M220, err);
            }
        }

        /// <summary>
        /// Appends one empty M225 to the given M220. Repeated calls add duplicates.
        /// </summary>
        private static void loadRegistroM225(RegistroM220 rM)
        {
            try
            {
                RegistroM225 loadM225 = new RegistroM225
                {
                    REG_001 = "M225",
                    DET_VALOR_AJ_002 = string.Empty,
                    CST_PIS_003 = string.Empty,
                    DET_BC_CRED_004 = string.Empty,
                    DET_ALIQ_005 = string.Empty,
                    DT_OPER_AJ_006 = string.Empty,
                    DESC_AJ_007 = string.Empty,
                    COD_CTA_008 = string.Empty,
                    INFO_COMPL_009 = string.Empty,
                };
                rM.M225.Add(loadM225);
            }
            catch (Exception err)
            {
                SpedBLL.customException(rM.M225, err);
            }
        }

        /// <summary>
        /// Appends an empty M230 to the given record's M230 list.
        /// </summary>
        private static void loadRegistroM230(OldRegistroM210Ver4 rM)
        {
            try
            {
                RegistroM230 loadM230 = new RegistroM230
                {
                    REG_001 = "M230",
                    CNPJ_002 = string.Empty,
                    VL_VEND_003 = string.Empty,
                    VL_NAO_RECEB_004 = string.Empty,
                    VL_CONT_DIF_005 = string.Empty,
                    VL_CRED_DIF_006 = string.Empty,
                    COD_CRED_007 = string.Empty,
                };
                rM.M230.Add(loadM230);
            }
            catch (Exception err)
            {
                SpedBLL.customException(rM.M230, err);
            }
        }

        /// <summary>
        /// M300 is a list, so each call adds one more empty record.
        /// </summary>
        private static void loadRegistroM300(BlocoM bM)
        {
            try
            {
                RegistroM300 loadM300 = new RegistroM300
                {
                    REG_001 = "M300",
                    COD_CONT_002 = string.Empty,
                    VL_CONT_APUR_DIFER_003 = string.Empty,
                    NAT_CRED_DESC_004 = string.Empty,
                    VL_CRED_DESC_DIFER_005 = string.Empty,
                    VL_CONT_DIFER_ANT_006 = string.Empty,
                    PER_APUR_007 = string.Empty,
                    DT_RECEB_008 = string.Empty
                };
                bM.M300.Add(loadM300);
            }
            catch (Exception err)
            {
                SpedBLL.customException(bM.M300, err);
            }
        }

        /// <summary>
        /// M350 holds a single record, so each call replaces the previous one.
        /// </summary>
        private static void loadRegistroM350(BlocoM bM)
        {
            try
            {
                RegistroM350 loadM350 = new RegistroM350
                {
                    REG_001 = "M350",
                    VL_TOT_FOL_002 = string.Empty,
                    VL_EXC_BC_003 = string.Empty,
                    VL_TOT_BC_004 = string.Empty,
                    ALIQ_PIS_FOL_005 = string.Empty,
                    VL_TOT_CONT_FOL_006 = string.Empty
                };
                bM.M350 = loadM350;
            }
            catch (Exception err)
            {
                SpedBLL.customException(bM.M350, err);
            }
        }

        /// <summary>
        /// Builds one M400 per non-taxed CST found among the outgoing items, then fills each
        /// record's M410 children from the same full item list.
        /// </summary>
        private static void loadRegistroM400(BlocoM bM, List<MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {
                // These CSTs are the complement of the taxable set used for M210. CST "05" is
                // handled separately in the condition below.
                List<string> cstSaidasNaoTrib = new List<string> { "04", "06", "07", "08", "09" };
                // && binds tighter than ||, so an item qualifies when its CST is in the list, or
                // when it is "05" with a zero rate. Items with a CST in the list qualify whatever
                // their rate. Valor_Final is summed per CST. For example, two "06" items of 50 and
                // 70 give one M400 with 120. The account code is fixed at "3.1.1" for every
                // record.
                List<RegistroM400> loadM400 = prodSaidas.Where(contribuicoes => cstSaidasNaoTrib.Contains(contribuicoes.PIS_CST) || contribuicoes.PIS_CST.Equals("05") && contribuicoes.PIS_Perc == 0)
                    .GroupBy(contribuicoes => new { contribuicoes.PIS_CST }, contribuicoes => new { contribuicoes })
                    .Select(gp => new { gp, VL_TOT_REC = gp.Sum(i => i.contribuicoes.Valor_Final) })
                    .Select(a => new RegistroM400
                    {
                        REG_001 = "M400",
                        CST_PIS_002 = a.gp.Key.PIS_CST,
                        VL_TOT_REC_003 = a.VL_TOT_REC,
                        COD_CTA_004 = "3.1.1",
                        DESC_COMPL_005 = string.Empty
                    }
                    ).ToList();
                bM.M400 = loadM400;
                // Runs after the assignment so that each M410 list hangs off a record that is
                // already stored in bM.M400.
                foreach (RegistroM400 rM in bM.M400)
                    loadRegistroM410(rM, prodSaidas);
            }
            catch (Exception err)
            {
                SpedBLL.customException(bM.M400, err);
            }
        }

        private static void loadRegistroM410(RegistroM400 rM, List<MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {
                // The filter uses string containment on the parent CST, so a two-character CST
                // matches only itself. Unlike M400, it also requires a zero rate, so the M410
                // totals add up to the parent VL_TOT_REC only when every item under that CST has
                // rate zero. Items are grouped by getNatRecPis and Valor_Final is summed per
                // group.
                List<RegistroM410> loadM410 = prodSaidas.Where(contribuicoes => rM.CST_PIS_002.Contains(contribuicoes.PIS_CST) && contribuicoes.PIS_Perc == 0)
                    .GroupBy(contribuicoes => new { contribuicoes.getNatRecPis }, contribuicoes => new { contribuicoes })
                    .Select(gp => new { gp, VL_REC = gp.Sum(i => i.contribuicoes.Valor_Final) })
                    .Select(a => new RegistroM410
                    {
                        REG_001 = "M410",
                        NAT_REC_002 = a.gp.Key.getNatRecPis,
                        VL_REC_003 = a.VL_REC,
                        COD_CTA_004 = "3.1.1",
                        DESC_COMPL_005 = string.Empty,
                    }).ToList();
                // Replaces any earlier M410 list on this M400 record.
                rM.M410 = loadM410;
            }
            catch (Exception err)
            {
                // Receives the M410 list as it was before the query failed.
                SpedBLL.customException(rM.M410, err);
            }
        }
    }
}
