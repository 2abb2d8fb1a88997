/*
 * Fills and writes the records of block C of the EFD ICMS/IPI file. The loaders build a C880 with
 * empty fields, derive C890 totals and C895 observations for one C860 from the block's C800
 * coupons and their C810 and C855 rows, and copy the block's QuantRegistros into C990. The writers
 * turn each record into one line by appending fields to a StringBuilder with writeSPEDField and
 * passing the builder to the StreamWriter, writing a parent line before its children. Every method
 * wraps its work in a try and passes the failing object and the exception to
 * SpedBLL.customException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Entity;
using Entity.Sped.EFD_ICMS_IPI;
using System.Linq;
using Util.Extensions;
using System.Text;
using Entity.Enumerators;
using DevExpress.Mvvm.Native;

namespace BLL.Sped.EFD_ICMS_IPI
{
    internal partial class BlocoCBLL
    {
        /// <summary>
        /// Takes the C870 that will own the record and reads none of its other data, so a C880 made
        /// here carries only its register code. Any C880 already on rC is replaced.
        /// </summary>
        private static void loadRegistroC880(RegistroC870 rC)
        {
            try
            {
                // Every field starts empty. The record is attached to rC as part of the same
                // statement that builds it.
                RegistroC880 c880 = rC.C880 = new RegistroC880
                {
                    REG_001 = "C880",
                    COD_MOT_REST_COMPL_002 = string.Empty,
                    QUANT_CONV_003 = string.Empty,
                    UNID_004 = string.Empty,
                    VL_UNIT_CONV_005 = string.Empty,
                    VL_UNIT_ICMS_NA_OPERACAO_CONV_006 = string.Empty,
                    VL_UNIT_ICMS_OP_CONV_007 = string.Empty,
                    VL_UNIT_ICMS_OP_ESTOQUE_CONV_008 = string.Empty,
                    VL_UNIT_ICMS_ST_ESTOQUE_CONV_009 = string.Empty,
                    VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_010 = string.Empty,
                    VL_UNIT_ICMS_ST_CONV_REST_011 = string.Empty,
                    VL_UNIT_FCP_ST_CONV_REST_012 = string.Empty,
                    VL_UNIT_ICMS_ST_CONV_COMPL_013 = string.Empty,
                    VL_UNIT_FCP_ST_CONV_COMPL_014 = string.Empty
                };

            }
            catch (Exception ex)
            {
                SpedBLL.customException(rC.C880, ex);
                return;
            }
        }

        /// <summary>
        /// Needs bC.C800 to be loaded with its coupons and their C810 items first, since it only
        /// reads them. The resulting list replaces rC.C890 as a whole, so calling it twice for the
        /// same C860 does not add lines twice.
        /// </summary>
        private static void loadRegistroC890(BlocoC bC, RegistroC860 rC)
        {
            try
            {
                // Coupons with these situation codes add nothing to the totals. loadRegistroC895
                // keeps its own copy of this list, so the two must stay the same for totals and
                // observations to cover the same coupons.
                List<int> canceladas = new List<int>() { CodigoSituacaoDfe.Cancelada.toInt(), 
                                                         CodigoSituacaoDfe.Inutilizada.toInt(), 
                                                         CodigoSituacaoDfe.Denegada.toInt(), 
                                                         CodigoSituacaoDfe.CanceladaFora24horas.toInt()
                };

                // Only coupons whose situation is not in the excluded list, and whose equipment
                // number, model and date match this C860, are used. The first grouping therefore
                // yields at most one group. Its C810 items are then regrouped by CST, CFOP and
                // rate. For example, two items with CST 000, CFOP 5102 and rate 18, at 10.00 and
                // 5.50, give one C890 with VL_OPR_005 = 15.50. With no matching coupon, the list
                // is empty.
                var item_notas = from i in bC.C800
                                 where !canceladas.Contains(i.COD_SIT_003) &&
                                       i.NR_SAT_010.Equals(rC.NR_SAT_003) &&
                                       i.COD_MOD_002.Equals(rC.COD_MOD_002) &&
                                       i.DT_DOC_005.Value.Date.Equals(rC.DT_DOC_004)
                                 group new { equipamentos = i } by new { i.NR_SAT_010, i.COD_MOD_002, Data = i.DT_DOC_005.Value.Date } into gp
                                 from produtos in gp.SelectMany(i => i.equipamentos.C810)
                                 group new { produtos } by new { produtos.CST_ICMS_007, produtos.CFOP_008, produtos.ALIQ_ICMS } into gp2
                                 let VL_OPR = gp2.Sum(i => i.produtos.VL_ITEM_006)
                                 let VL_BC_ICMS = gp2.Sum(i => i.produtos.VL_BC_ICMS)
                                 let VL_ICMS = gp2.Sum(i => i.produtos.VL_ICMS)
                                 select new RegistroC890
                                 {
                                     // COD_OBS_008 is left empty on every line, so nothing here
                                     // ties a C890 total to the C895 observations built for the
                                     // same C860.
                                     REG_001 ="C890",
                                     CST_ICMS_002 = gp2.Key.CST_ICMS_007,
                                     CFOP_003 = gp2.Key.CFOP_008,
                                     ALIQ_ICMS_004 = gp2.Key.ALIQ_ICMS,
                                     VL_OPR_005 = VL_OPR,
                                     VL_BC_ICMS_006 = VL_BC_ICMS,
                                     VL_ICMS_007 = VL_ICMS,
                                     COD_OBS_008 = string.Empty
                                 };
                // The query is deferred, so it runs and can throw here, inside the try, and not
                // later when the list is read.
                rC.C890 = item_notas.ToList();
            }
            catch (Exception ex)
            {
                // Reached, for example, when a coupon that passes the situation check has no
                // DT_DOC_005, because .Value then throws. A cancelled coupon with no date does not
                // throw, since && stops at the situation check. rC.C890 then keeps what it held
                // before, and that is what the handler receives.
                SpedBLL.customException(rC.C890, ex);
                return;
            }
        }

        /// <summary>
        /// Copies into C895 lines the observations of the same coupons that loadRegistroC890 totals
        /// for this C860. They come in coupon order and then in each coupon's C855 order, and the
        /// resulting list replaces rC.C895.
        /// </summary>
        private static void loadRegistroC895(BlocoC bC, RegistroC860 rC)
        {
            try
            {
                // COD_SIT_003 is checked against a list of ints, so each enum member is converted
                // with toInt before Contains compares them.
                List<int> canceladas = new List<int>() { CodigoSituacaoDfe.Cancelada.toInt(), 
                                                         CodigoSituacaoDfe.Inutilizada.toInt(), 
                                                         CodigoSituacaoDfe.Denegada.toInt(), 
                                                         CodigoSituacaoDfe.CanceladaFora24horas.toInt()
                };

                // The filter here matches loadRegistroC890, so observations come from the same
                // coupons as the totals. Each C855 becomes one C895 with no merging, so duplicate
                // observations across coupons are kept as separate lines.
                var item_notas = from i in bC.C800
                                 where !canceladas.Contains(i.COD_SIT_003) &&
                                       i.NR_SAT_010.Equals(rC.NR_SAT_003) &&
                                       i.COD_MOD_002.Equals(rC.COD_MOD_002) &&
                                       i.DT_DOC_005.Value.Date.Equals(rC.DT_DOC_004)
                                 group new { equipamentos = i } by new { i.NR_SAT_010, i.COD_MOD_002, Data = i.DT_DOC_005.Value.Date } into gp
                                 from observacoes in gp.SelectMany(i => i.equipamentos.C855)
                                 select observacoes into gp2
                                 select new RegistroC895
                                 {
                                     REG_001 = "C895",
                                     COD_OBS_002= gp2.COD_OBS_002 ,
                                     TXT_COMPL_003 = gp2.TXT_COMPL_003
                                 };
                // With no matching coupon, or with matching coupons that have no C855 rows,
                // rC.C895 becomes an empty list rather than null. A matching coupon whose C855 is
                // null throws inside SelectMany and lands in the catch.
                rC.C895 = item_notas.ToList();
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rC.C895, ex);
                return;
            }
        }

        private static void loadRegistroC897(RegistroC895 rC)
        {
            try
            {
                List<RegistroC897> l897 = new List<RegistroC897>();
                foreach (RegistroC897 C897 in l897)
                {
                    RegistroC897 r = new RegistroC897();
                    r.REG_001 = "C897";
                    r.COD_AJ_002 = string.Empty;
                    r.DESCR_COMPL_AJ_003 = string.Empty;
                    r.COD_ITEM_004 = string.Empty;
                    r.VL_BC_ICMS_005 = 0;
                    r.ALIQ_ICMS_006 =0;
                    r.VL_ICMS_007 = 0;
                    r.VL_OUTROS_008 = 0;
                    rC.C897.Add(r);

                }


            }
            catch (Exception ex)
            {
                SpedBLL.customException(rC.C897, ex);
                return;
            }
        }

        /// <summary>
        /// Replaces bC.C990 with a new closing record on each call, so only the count read by the
        /// last call is kept.
        /// </summary>
        private static void loadRegistroC990(BlocoC bC)
        {
            try
            {
                // The record is created before the count is read, so bC.C990 exists even if
                // reading QuantRegistros fails.
                bC.C990 = new RegistroC990()
                {
                    REG_001 = "C990"
                };
                // The line count is whatever bC.QuantRegistros holds when this runs. Every other
                // record of the block must already be loaded, or the closing count will be short.
                bC.C990.QTD_LIN_C_002 = bC.QuantRegistros;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bC.C990, ex);
                return;
            }
        }

        /// <summary>
        /// Records are written in this fixed order, and C990 comes last because it closes the
        /// block. Each writer catches its own exceptions, so one failing record does not stop the
        /// rest. This catch handles failures reading blocoC itself, such as a null block.
        /// </summary>
        public static void writeBlocoC(StreamWriter file, BlocoC blocoC)
        {
            try
            {
                writeRegistroC001(file, blocoC.C001);
                writeRegistroC100(file, blocoC.C100);
                writeRegistroC300(file, blocoC.C300);
                writeRegistroC350(file, blocoC.C350);
                writeRegistroC400(file, blocoC.C400);
                writeRegistroC495(file, blocoC.C495);
                writeRegistroC500(file, blocoC.C500);
                writeRegistroC600(file, blocoC.C600);
                writeRegistroC700(file, blocoC.C700);
                writeRegistroC800(file, blocoC.C800);
                writeRegistroC860(file, blocoC.C860);
                writeRegistroC990(file, blocoC.C990);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(blocoC, ex);
                return;
            }
        }

        /// <summary>
        /// Writes at most one line, holding the register code and IND_MOV_002.
        /// </summary>
        public static void writeRegistroC001(StreamWriter file, RegistroC001 reg)
        {
            try
            {
                // A record is written only when REG_001 is not empty. Any other case, including a
                // null record, is handled by the catch, and nothing is written.
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder text = new StringBuilder();
                    text.writeSPEDField(reg.REG_001, true, 4);
                    text.writeSPEDField(reg.IND_MOV_002, 1);
                    // WriteLine adds the writer's line terminator after the builder's text, so
                    // each record ends on its own line.
                    file.WriteLine(text);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
                return;
            }
        }

        /// <summary>
        /// Walks the C100 list in order. A null list throws at the foreach, and nothing of C100 is
        /// written.
        /// </summary>
        public static void writeRegistroC100(StreamWriter file, List<RegistroC100> lr)
        {
            try
            {
                // Each C100 line is followed at once by its child records in this fixed order.
                // That way every child sits under its own parent in the file.
                foreach (var reg in lr)
                {
                    // When REG_001 is empty, the whole C100 is skipped along with every child
                    // record, because the child calls sit inside this check.
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder text = new StringBuilder();
                        text.writeSPEDField(reg.REG_001, true, 4);
                        text.writeSPEDField(reg.IND_OPER_002, 1);
                        text.writeSPEDField(reg.IND_EMIT_003, 1);
                        text.writeSPEDField(reg.COD_PART_004, false, 60);
                        text.writeSPEDField(reg.COD_MOD_005, 2);
                        text.writeSPEDField(reg.COD_SIT_006, 2);
                        // SER_007 and NUM_DOC_008 pass 0, while the other single-number fields of
                        // this line pass 1 or 2.
                        text.writeSPEDField(reg.SER_007, 0);
                        text.writeSPEDField(reg.NUM_DOC_008, 0);
                        text.writeSPEDField(reg.CHV_NFE_009, false, 44);
                        // Both dates use the form with no extra argument, so their format comes
                        // from the field writer alone.
                        text.writeSPEDField(reg.DT_DOC_010);
                        text.writeSPEDField(reg.DT_E_S_011);
                        // Every VL_ field of the C100 line passes 2.
                        text.writeSPEDField(reg.VL_DOC_012, 2);
                        text.writeSPEDField(reg.IND_PGTO_013, false, 1);
                        text.writeSPEDField(reg.VL_DESC_014, 2);
                        text.writeSPEDField(reg.VL_ABAT_NT_015, 2);
                        text.writeSPEDField(reg.VL_MERC_016, 2);
                        text.writeSPEDField(reg.IND_FRT_017, 1);
                        text.writeSPEDField(reg.VL_FRT_018, 2);
                        text.writeSPEDField(reg.VL_SEG_019, 2);
                        text.writeSPEDField(reg.VL_OUT_DA_020, 2);
                        text.writeSPEDField(reg.VL_BC_ICMS_021, 2);
                        text.writeSPEDField(reg.VL_ICMS_022, 2);
                        text.writeSPEDField(reg.VL_BC_ICMS_ST_023, 2);
                        text.writeSPEDField(reg.VL_ICMS_ST_024, 2);
                        text.writeSPEDField(reg.VL_IPI_025, 2);
                        text.writeSPEDField(reg.VL_PIS_026, 2);
                        text.writeSPEDField(reg.VL_COFINS_027, 2);
                        text.writeSPEDField(reg.VL_PIS_ST_028, 2);
                        text.writeSPEDField(reg.VL_COFINS_ST_029, 2);
                        file.WriteLine(text);
                        // C101, C105, C130, C140 and C160 are single records and give at most one
                        // line each, while C110, C120, C165 and C170 are lists. Each child writer
                        // has its own catch, so a null or failing child is handled inside that
                        // child's writer.
                        writeRegistroC101(file, reg.C101);
                        writeRegistroC105(file, reg.C105);
                        writeRegistroC110(file, reg.C110);
                        writeRegistroC120(file, reg.C120);
                        writeRegistroC130(file, reg.C130);
                        writeRegistroC140(file, reg.C140);
                        writeRegistroC160(file, reg.C160);
                        writeRegistroC165(file, reg.C165);
                        writeRegistroC170(file, reg.C170);
                        writeRegistroC185(file, reg.C185);
                        writeRegistroC186(file, reg.C186);
                        writeRegistroC190(file, reg.C190);
                        writeRegistroC195(file, reg.C195);
                    }
                }

            }
            catch (Exception ex)
            {
                // The handler receives the whole list, not the failing C100. Lines already written
                // for earlier C100 records and their children remain in the file.
                SpedBLL.customException(lr, ex);
                return;
            }
        }

        /// <summary>
        /// Writes at most one line with three VL_ fields, each passed 2. A null record throws on
        /// REG_001 and is handled by the catch.
        /// </summary>
        public static void writeRegistroC101(StreamWriter file, RegistroC101 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder text = new StringBuilder();
                    text.writeSPEDField(reg.REG_001, true, 4);
                    text.writeSPEDField(reg.VL_FCP_UF_DEST_002, 2);
                    text.writeSPEDField(reg.VL_ICMS_UF_DEST_003, 2);
                    text.writeSPEDField(reg.VL_ICMS_UF_REM_004, 2);
                    file.WriteLine(text);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
                return;
            }
        }

        /// <summary>
        /// Writes at most one line, and OPER_002 and UF_003 both use the (value, false, 255) form.
        /// </summary>
        public static void writeRegistroC105(StreamWriter file, RegistroC105 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder text = new StringBuilder();
                    text.writeSPEDField(reg.REG_001, true, 4);
                    text.writeSPEDField(reg.OPER_002, false, 255);
                    text.writeSPEDField(reg.UF_003, false, 255);
                    file.WriteLine(text);
                }
        }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
                return;
            }
        }

        /// <summary>
        /// Writes each C110 line and then the six child groups of that C110 before it moves on to
        /// the next one.
        /// </summary>
        public static void writeRegistroC110(StreamWriter file, List<RegistroC110> lr)
        {
            try
            {
                // A null list throws at the foreach, the catch takes it, and none of the C110
                // records are written.
                foreach (var reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder text = new StringBuilder();
                        text.writeSPEDField(reg.REG_001, true, 4);
                        text.writeSPEDField(reg.COD_INF_002, 0);
                        text.writeSPEDField(reg.TXT_COMPL_003, false, 255);
                        file.WriteLine(text);
                    }
                    // The child groups follow in the fixed order C111, C112, C113, C114, C115,
                    // C116, and each group writer catches its own errors.
                    writeRegistroC111(file, reg.C111);
                    writeRegistroC112(file, reg.C112);
                    writeRegistroC113(file, reg.C113);
                    writeRegistroC114(file, reg.C114);
                    writeRegistroC115(file, reg.C115);
                    writeRegistroC116(file, reg.C116);
                }

            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
                return;
            }

        }

        /// <summary>
        /// Writes one line per process reference with a non-empty REG_001. A null list throws at
        /// the foreach, and the handler receives it.
        /// </summary>
        public static void writeRegistroC111(StreamWriter file, List<RegistroC111> lr)
        {
            try
        {
                foreach (var reg in lr)
                                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder text = new StringBuilder();
                        text.writeSPEDField(reg.REG_001, true, 4);
                        text.writeSPEDField(reg.NUM_PROC_002, false, 255);
                        text.writeSPEDField(reg.IND_PROC_003, false, 255);
                        file.WriteLine(text);
                    }
                }
}
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
                return;
            }
        }

        /// <summary>
        /// Writes one line per row with a non-empty REG_001. All seven fields after the register
        /// code use the (value, false, 255) form, including VL_DA_006 and the two dates. This
        /// differs from the C100 writer, where money fields pass 2.
        /// </summary>
        public static void writeRegistroC112(StreamWriter file, List<RegistroC112> lr)
        {
            try
        {
                foreach (var reg in lr)
                                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder text = new StringBuilder();
                        text.writeSPEDField(reg.REG_001, true, 4);
                        text.writeSPEDField(reg.COD_DA_002, false, 255);
                        text.writeSPEDField(reg.UF_003, false, 255);
                        text.writeSPEDField(reg.NUM_DA_004, false, 255);
                        text.writeSPEDField(reg.COD_AUT_005, false, 255);
                        text.writeSPEDField(reg.VL_DA_006, false, 255);
                        text.writeSPEDField(reg.DT_VCTO_007, false, 255);
                        text.writeSPEDField(reg.DT_PGTO_008, false, 255);
                        file.WriteLine(text);
                    }
                }
}
            catch (Exception ex)
            {
                // The handler receives the whole list, so the failing row is not identified. Lines
                // written for rows before it remain in the file.
                SpedBLL.customException(lr, ex);
                return;
            }
        }
        }
}
