/*
 * Builds the M210 records, one per pair of PIS contribution code and PIS rate, from outgoing
 * product movements and attaches them to an M200 record. Each record sums gross revenue, tax base
 * and per-item rounded contribution. All adjustment and deferral fields are zero, so the adjusted
 * base equals the base and the period contribution equals the computed contribution.
 */
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {

        /// <summary>
        /// Replaces rM.M210 with the grouped records. An empty prodSaidas, or one where no item
        /// passes the filter, yields an empty list rather than null.
        /// </summary>
        private static void loadRegistroM210(RegistroM200 rM, List<MovimentoProdutoSpedViewModel> prodSaidas)
        {
            // If anything in the query throws, the assignment to rM.M210 is skipped and the
            // handler below runs.
            try
            {
                // Only items whose PIS_CST is one of these codes are counted.
                List<string> cstSaidasTrib = new List<string> { "01", "02", "03", "05" };
                // Items whose getCod_Cont_PIS is outside this set are dropped, as are items with a
                // PIS rate of zero or less.
                List<int> codContribuicaoSocial = new List<int> { 1, 2, 31, 32, 51, 52 };
                // Each Select wraps the previous anonymous object in a new property named a, so
                // the depth of a.a... chain decides which field is read. Contribution is rounded
                // per item before summing: two items with base 50.10 at 1.65% give 0.83 each, so
                // 1.66, where rounding the total 1.6533 would give 1.65. Quantity-based fields are
                // left null because the rate is a percentage.
                List<RegistroM210> registrosM210 = prodSaidas
                .Where(contribuicoes => codContribuicaoSocial.Contains(contribuicoes.getCod_Cont_PIS) && cstSaidasTrib.Contains(contribuicoes.PIS_CST) && contribuicoes.PIS_Perc.isGreaterThanZero())
                .GroupBy(contribuicoes => new
                {
                    contribuicoes.getCod_Cont_PIS,
                    contribuicoes.PIS_Perc,
                },
                (contribuicoes) => new
                {
                    contribuicoes
                })
                .Select(gp => new
                {
                    gp,
                    VL_REC_BRT = gp.Sum(i => i.contribuicoes.Valor_Final),
                })
                .Select(a => new
                {
                    a,
                    VL_BC_CONT = a.gp.Sum(i => i.contribuicoes.PIS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_PIS : 0),
                })
                .Select(a => new
                {
                    a,
                    VL_CONT_APUR = a.a.gp.Sum(i =>
                    Math.Round((i.contribuicoes.Base_PIS * i.contribuicoes.PIS_Perc) / 100, 2, MidpointRounding.AwayFromZero)),
                })
                .Select(a => new
                {
                    a,
                    VL_AJUS_ACRESC_BC_PIS = 0,
                })
                .Select(a => new
                {
                    a,
                    VL_AJUS_REDUC_BC_PIS = 0,
                })
                .Select(a => new
                {
                    a,
                    VL_BC_CONT_AJUS = a.a.a.a.VL_BC_CONT + (decimal)a.a.VL_AJUS_ACRESC_BC_PIS - (decimal)a.VL_AJUS_REDUC_BC_PIS
                })
                .Select(a => new
                {
                    a,
                    VL_AJUS_ACRES = 0
                })
                .Select(a => new
                {
                    a,
                    VL_AJUS_REDUC = 0
                })
                .Select(a => new
                {
                    a,
                    VL_CONT_DIFER = 0
                })
                .Select(a => new
                {
                    a,
                    VL_CONT_DIFER_ANT = 0
                })
                .Select(a => new
                {
                    a,
                    VL_CONT_PER = a.a.a.a.a.a.a.a.VL_CONT_APUR + (decimal)a.a.a.a.VL_AJUS_ACRES - (decimal)a.a.a.VL_AJUS_REDUC - (decimal)a.a.VL_CONT_DIFER + (decimal)a.VL_CONT_DIFER_ANT
                })
                .Select(a => new RegistroM210
                {
                    REG_001 = "M210",
                    COD_CONT_002 = a.a.a.a.a.a.a.a.a.a.a.gp.Key.getCod_Cont_PIS,
                    VL_REC_BRT_003 = a.a.a.a.a.a.a.a.a.a.a.VL_REC_BRT,
                    VL_BC_CONT_004 = a.a.a.a.a.a.a.a.a.a.VL_BC_CONT,
                    VL_AJUS_ACRESC_BC_PIS_005 = (decimal)a.a.a.a.a.a.a.a.VL_AJUS_ACRESC_BC_PIS,
                    VL_AJUS_REDUC_BC_PIS_006 = (decimal)a.a.a.a.a.a.a.VL_AJUS_REDUC_BC_PIS,
                    VL_BC_CONT_AJUS_007 = a.a.a.a.a.a.VL_BC_CONT_AJUS,
                    ALIQ_PIS_008 = a.a.a.a.a.a.a.a.a.a.a.gp.Key.PIS_Perc,
                    QUANT_BC_PIS_009 = null,
                    ALIQ_PIS_QUANT_010 = null,
                    VL_CONT_APUR_011 = a.a.a.a.a.a.a.a.a.VL_CONT_APUR,
                    VL_AJUS_ACRES_012 = (decimal)a.a.a.a.a.VL_AJUS_ACRES,
                    VL_AJUS_REDUC_013 = (decimal)a.a.a.a.VL_AJUS_REDUC,
                    VL_CONT_DIFER_014 = (decimal)a.a.a.VL_CONT_DIFER,
                    VL_CONT_DIFER_ANT_015 = (decimal)a.a.VL_CONT_DIFER_ANT,
                    VL_CONT_PER_016 = a.VL_CONT_PER
                })
                .ToList();

                // This runs only after the whole query has been built into the list with ToList.
                rM.M210 = registrosM210;
            }
            catch (Exception ex)
            {
                // The M210 passed here is the value rM held before this call, because the
                // assignment above never ran.
                SpedBLL.customException(rM.M210, ex);
            }
        }
    }
}
