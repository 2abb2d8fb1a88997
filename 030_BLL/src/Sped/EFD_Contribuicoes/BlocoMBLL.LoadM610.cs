/*
 * Builds M610 records from outgoing product movements. Lines with a listed COFINS situation code,
 * a listed contribution code and a positive rate are grouped by contribution code and rate, and
 * each group becomes one record. Each record holds the summed revenue, base and computed
 * contribution, and the records are appended to the M600 record's M610 list. Adjustment and
 * deferral fields are fixed at zero, so the adjusted base equals the base and the period
 * contribution equals the computed contribution.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped;
using Util.Extensions;
using Entity.Sped.ViewModel;
using System.Data;
using DALCore;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {

        private static void loadRegistroM610(RegistroM600 rM,
                                                 List<MovimentoProdutoSpedViewModel> prodSaidas)
        {
            try
            {
                // Only lines whose COFINS situation code is in this list and whose contribution
                // code is in the next one reach the grouping; any other line appears in no M610
                // record.
                var cstSaidasTrib = new List<string> { "01", "02", "03", "05" };
                List<int> codContribuicaoSocial = new List<int> { 1, 2, 31, 32, 51, 52 };

                // Each group is one distinct pair of contribution code and rate, so lines at 7.6
                // and 3.0 under code 1 yield two records. The contribution is rounded per line
                // before summing: two lines with base 10.05 at 7.6 give 0.76 each, 1.52 in total,
                // not the 1.53 from rounding the sum.
                var c = (from contribuicoes in prodSaidas.Where(contribuicoes => cstSaidasTrib.Contains(contribuicoes.COFINS_CST) && contribuicoes.COFINS_Perc > 0)
                                                                     .Where(contribuicoes => codContribuicaoSocial.Contains(contribuicoes.getCod_Cont_COFINS) && 
                                                                     ((cstSaidasTrib.Contains(contribuicoes.COFINS_CST) && contribuicoes.COFINS_Perc.isGreaterThanZero()) || contribuicoes.PIS_CST.Equals("49")))
                         group new { contribuicoes } by new { contribuicoes.getCod_Cont_COFINS, contribuicoes.COFINS_Perc } into gp
                         let VL_REC_BRT = gp.Sum(i => i.contribuicoes.Valor_Final)
                         let VL_BC_CONT = gp.Sum(i => (i.contribuicoes.COFINS_Perc.isGreaterThanZero() ? i.contribuicoes.Base_COFINS : 0))
                         let VL_CONT_APUR = gp.Sum(i => Math.Round(i.contribuicoes.Base_COFINS * i.contribuicoes.COFINS_Perc / 100, 2))
                         let VL_AJUS_ACRESC_BC_COFINS = 0
                         let VL_AJUS_REDUC_BC_COFINS = 0
                         let VL_BC_CONT_AJUS = VL_BC_CONT + VL_AJUS_ACRESC_BC_COFINS - VL_AJUS_REDUC_BC_COFINS
                         let VL_AJUS_ACRES = 0
                         let VL_AJUS_REDUC = 0
                         let VL_CONT_DIFER = 0
                         let VL_CONT_DIFER_ANT = 0
                         let VL_CONT_PER = VL_CONT_APUR + VL_AJUS_ACRES - VL_AJUS_REDUC - VL_CONT_DIFER + VL_CONT_DIFER_ANT
                         select new RegistroM610
                         {
                             // Fields 009 and 010 stay null since only the value base and
                             // percentage rate are used.
                             REG_001 = "M610"
                            ,COD_CONT_002 = gp.Key.getCod_Cont_COFINS
                            ,VL_REC_BRT_003 = VL_REC_BRT
                            ,VL_BC_CONT_004 = VL_BC_CONT
                            ,VL_AJUS_ACRES_BC_COFINS_005 = VL_AJUS_ACRESC_BC_COFINS
                            ,VL_AJUS_ACRES_BC_COFINS_006 = VL_AJUS_REDUC_BC_COFINS
                            ,VL_BC_CONT_AJUS_007 = VL_BC_CONT_AJUS
                            ,ALIQ_COFINS_008 = gp.Key.COFINS_Perc
                            ,QUANT_BC_COFINS_009 = null
                            ,ALIQ_COFINS_QUANT_010 = null
                            ,VL_CONT_APUR_011 = VL_CONT_APUR
                            ,VL_AJUS_ACRES_012 = VL_AJUS_ACRES
                            ,VL_AJUS_REDUC_013 = VL_AJUS_REDUC
                            ,VL_CONT_DIFER_014 = VL_CONT_DIFER
                            ,VL_CONT_DIFER_ANT_015 = VL_CONT_DIFER_ANT
                            ,VL_CONT_PER_016 = VL_CONT_PER
                         }).ToList();

                // The query is fully materialized before this call, so a failure while building
                // adds none of this method's records. Existing entries are kept, and new ones go
                // after them.
                rM.M610.AddRange(c);
            }
            catch (Exception ex)
            {
                // The exception is caught here and handed, with the M610 list, to the shared
                // handler.
                SpedBLL.customException(rM.M610, ex);
            }
        }
    }
}
