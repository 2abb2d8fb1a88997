/*
 * Builds the EFD ICMS/IPI C850, C855, C860 and C870 records from C800 documents and their C810
 * items. loadRegistroC850 summarises one C800's items. loadRegistroC855 adds complement records
 * for the movement's products. loadRegistroC860 groups the block's non-cancelled C800 documents
 * into ranges of CF-e numbers per SAT unit, model and day. For each range it then calls the C870,
 * C890 and C895 loaders. loadRegistroC870 adds item totals to each C860, so rebuilding bC.C860
 * also rebuilds its children.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Entity.Sped;
using Entity.Sped.ViewModel;
using Entity.Sped.EFD_ICMS_IPI;
using Util.Extensions;
using System.Linq;
using Entity.Enumerators;

namespace BLL.Sped.EFD_ICMS_IPI
{
    partial class BlocoCBLL
    {
        #region registro-C850

        /// <summary>
        /// Groups the C810 items of one C800 by CST, CFOP and ICMS rate, and emits one C850 per
        /// group with the item value, ICMS base and ICMS summed. For example, two items with the
        /// same CST, CFOP and rate and values 10 and 15 give one C850 with VL_OPR_005 = 25.
        /// </summary>
        static void loadRegistroC850(RegistroC800 rC)
        {
            try
            {
                // Each chained Select wraps the previous anonymous object in another field named
                // a, which is why the group key is reached through GrupoC850.a.a.gp.
                var lRegC850 = from GrupoC850 in
                                    (from aliquotas in rC.C810
                                     group new { aliquotas } by new { aliquotas.CST_ICMS_007, aliquotas.CFOP_008, aliquotas.ALIQ_ICMS } into gp
                                     select new { gp, VL_OPR = gp.Sum(i => i.aliquotas.VL_ITEM_006) })
                                    .Select(a => new { a, VL_BC_ICMS = a.gp.Sum(i => i.aliquotas.VL_BC_ICMS) })
                                    .Select(a => new { a, VL_ICMS = a.a.gp.Sum(i => i.aliquotas.VL_ICMS) })
                               select new RegistroC850
                               {
                                   REG_001 = "C850",
                                   CST_ICMS_002 = GrupoC850.a.a.gp.Key.CST_ICMS_007,
                                   CFOP_003 = GrupoC850.a.a.gp.Key.CFOP_008,
                                   ALIQ_ICMS_004 = GrupoC850.a.a.gp.Key.ALIQ_ICMS,
                                   VL_OPR_005 = GrupoC850.a.a.VL_OPR,
                                   VL_BC_ICMS_006 = GrupoC850.a.VL_BC_ICMS,
                                   VL_ICMS_007 = GrupoC850.VL_ICMS,
                                   COD_OBS_008 = "",
                               };

                // The query only runs here in ToList, so errors raised while grouping or summing
                // are thrown inside the try block. The result replaces the whole C850 list rather
                // than adding to it.
                rC.C850 = lRegC850.ToList();
            }
            catch (Exception ex)
            {
                // Hands the exception to SpedBLL.customException together with the C850 list as it
                // was before this call, since the assignment above never completed.
                SpedBLL.customException(rC.C850, ex);
            }
        }

        #endregion

        #region registro-C855

        /// <summary>
        /// Adds one C855 for each product in ProdutosOnlyEntradaSaida whose IndiceComplemento is
        /// greater than zero. Records are appended to rC.C855, so each call adds to what is already
        /// in the list.
        /// </summary>
        static void loadRegistroC855(RegistroC800 rC, MovimentoSpedViewModel movimento, int versao)
        {
            try
            {
                foreach (var complementai in movimento.ProdutosOnlyEntradaSaida.Where(i => (i.IndiceComplemento.isGreaterThanZero())))
                {
                    RegistroC855 rC855 = new RegistroC855
                    {
                        REG_001 = "C855",
                        COD_OBS_002 = complementai.IndiceComplemento,
                        TXT_COMPL_003 = complementai.Complemento.removeCaracteresEspeciaisSPED(),
                    };

                    rC.C855.Add(rC855);
                }

            }
            catch (Exception ex)
            {
                SpedBLL.customException(rC.C855, ex);
            }
        }

        #endregion

        #region registro-C857

        static void loadRegistroC857(RegistroC855 rC)
        {
            try
            {
                var lregC857 = new List<RegistroC857>();
                foreach (var registro in lregC857)
                {
                    var itemC857 = new RegistroC857();

                    itemC857.REG_001 = "C857";
                    itemC857.COD_AJ_002 = "";
                    itemC857.DESCR_COMPL_AJ_003 = "";
                    itemC857.COD_ITEM_004 = "";
                    itemC857.VL_BC_ICMS_005 = 0;
                    itemC857.ALIQ_ICMS_006 = 0;
                    itemC857.VL_ICMS_007 = 0;
                    itemC857.VL_OUTROS_008 = 0;


                    rC.C857.Add(itemC857);
                }

            }
            catch (Exception ex)
            {
                SpedBLL.customException(rC.C857, ex);
            }
        }

        #endregion

        #region registro-C860

        /// <summary>
        /// Drops C800 documents whose COD_SIT_003 is one of the four listed situations. The rest
        /// are grouped by SAT number, model and calendar day of DT_DOC_005, taking the lowest and
        /// highest NUM_CFE_004. For example, CF-e numbers 101, 105 and 103 from one SAT on one day
        /// give DOC_INI 101 and DOC_FIM 105.
        /// </summary>
        static void loadRegistroC860(BlocoC bC, int versao)
        {
            try
            {
                var canceladas = new List<int>() { CodigoSituacaoDfe.Cancelada.toInt(), CodigoSituacaoDfe.Inutilizada.toInt(), CodigoSituacaoDfe.Emitida_DPEC.toInt(),CodigoSituacaoDfe.Denegada.toInt() };
                
                // DT_DOC_005.Value throws when a date is null, and the catch below then handles
                // it.
                var dadosNota = from GrupoC860 in
                                    (from equipamentos in bC.C800.Where(i => !canceladas.Contains(i.COD_SIT_003))
                                     group new { equipamentos } by new { equipamentos.NR_SAT_010, equipamentos.COD_MOD_002, Date = equipamentos.DT_DOC_005.Value.Date } into gp //o corte deverá ser por data
                                     select new { gp, DOC_INI = gp.Min(i => i.equipamentos.NUM_CFE_004) })
                                    .Select(a => new { a, DOC_FIM = a.gp.Max(i => i.equipamentos.NUM_CFE_004) })
                                select new RegistroC860
                                {
                                    REG_001 = "C860",
                                    COD_MOD_002 = GrupoC860.a.gp.Key.COD_MOD_002,
                                    NR_SAT_003 = GrupoC860.a.gp.Key.NR_SAT_010,
                                    DT_DOC_004 = GrupoC860.a.gp.Key.Date,
                                    DOC_INI_005 = GrupoC860.a.DOC_INI,
                                    DOC_FIM_006 = GrupoC860.DOC_FIM,
                                };

                // The list must be stored before the loop, because the loop builds each record's
                // child records from it.
                bC.C860 = dadosNota.ToList();

                foreach (var item in bC.C860)
                {
                    // C870 records are built only when the layout version is at least Versao014.
                    // C890 and C895 are loaded for every version.
                    if (versao >= Registro0000.CodigoVersao.Versao014.toInt())
                        loadRegistroC870(bC, item);

                    loadRegistroC890(bC, item);
                    loadRegistroC895(bC, item);
                }

            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C860, ex);
            }
        }

        #endregion

        #region registro-C870

        /// <summary>
        /// Selects the same non-cancelled C800 documents that make up the given C860, matched by
        /// SAT number, model and day. It flattens their C810 items and emits one C870 per
        /// COD_ITEM_003 with QTD_004 summed. For example, item X sold in quantities 2 and 3 gives
        /// QTD_003 = 5.
        /// </summary>
        static void loadRegistroC870(BlocoC bC, RegistroC860 rC)
        {
            try
            {
                // This list must match the one in loadRegistroC860, so that the totals come from
                // exactly the documents counted in the range.
                var canceladas = new List<int>() { CodigoSituacaoDfe.Cancelada.toInt(), CodigoSituacaoDfe.Inutilizada.toInt(), CodigoSituacaoDfe.Emitida_DPEC.toInt(), CodigoSituacaoDfe.Denegada.toInt() };

                var ouro =  from GrupoC870 in
                                      (from GrupoC870Produto in
                                           (from equipamentos in bC.C800.Where(
                                              i => 
                                              !canceladas.Contains(i.COD_SIT_003) &&
                                              i.NR_SAT_010.Equals(rC.NR_SAT_003) &&
                                              i.COD_MOD_002.Equals(rC.COD_MOD_002) &&
                                              i.DT_DOC_005.Value.Date.Equals(rC.DT_DOC_004)
                                              )
                                            group new { equipamentos } by new { equipamentos.NR_SAT_010, equipamentos.COD_MOD_002, Date = equipamentos.DT_DOC_005.Value.Date } into gp //o corte deverá ser por data
                                            from produtos in gp.SelectMany(i => i.equipamentos.C810)
                                            select new { gp, produtos })
                                       group new { GrupoC870Produto.produtos } by new { GrupoC870Produto.produtos.COD_ITEM_003 } into gp2
                                       select new { gp2, QTD = gp2.Sum(i => i.produtos.QTD_004) })
                                      .Select(a => new { a, UNID = a.gp2.Select(i => i.produtos.UNID_005).FirstOrDefault() ?? "" })
                                      .Select(a => new { a, CST_ICMS = a.a.gp2.Select(i => i.produtos.CST_ICMS_007).FirstOrDefault() ?? "" })
                                      .Select(a => new { a, CFOP = a.a.a.gp2.Select(i => i.produtos.CFOP_008).FirstOrDefault() })
                                  select new RegistroC870
                                  {
                                      REG_001 = "C870",
                                      COD_ITEM_002 = GrupoC870.a.a.a.gp2.Key.COD_ITEM_003,
                                      QTD_003 = GrupoC870.a.a.a.QTD,
                                      UNID_004 = GrupoC870.a.a.UNID,
                                      CST_ICMS_005 = GrupoC870.a.CST_ICMS,
                                      CFOP_006 = GrupoC870.CFOP,
                                  };

                // The totals are attached to the C860 passed in, not to the block.
                rC.C870 = ouro.ToList();

            }
            catch (Exception ex)
            {
                SpedBLL.customException(rC.C870, ex);
            }
        }

        #endregion
    }
}
