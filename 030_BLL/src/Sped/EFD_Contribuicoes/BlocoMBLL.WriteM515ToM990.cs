/*
 * Writes the M515 through M990 records of block M as text lines to a StreamWriter, one line per
 * record, with each parent followed directly by its children. Each writer skips a record whose
 * REG_001 fails isNotEmpty, and with it that record's children, so a parent with an empty code
 * hides its whole subtree. The calls nest: M600 writes M605, M610 and the older M610 layout; each
 * M610 writes M611, M615, M620 and M630; M620 writes M625; M800 writes M810. Every writer wraps
 * its work in try/catch and hands the failing input and the exception to SpedBLL.customException.
 * Lines come out in the order the lists hold them.
 */
using System;
using System.IO;
using Entity;
using Entity.Sped.EFD_Contribuicoes;
using Util.Extensions;
using System.Collections.Generic;
using System.Text;

namespace BLL.Sped.EFD_Contribuicoes
{
    public partial class BlocoMBLL
    {
        /// <summary>
        /// Writes one line per M515 in list order. An empty list writes nothing, and a null list
        /// makes the foreach throw inside the try, so it reaches customException. Because the try
        /// encloses the whole loop, an exception on one record leaves the rest of the list
        /// unwritten.
        /// </summary>
        public static void writeRegistroM515(StreamWriter file, List<RegistroM515> lr) //M515
        {
            try
            {
                foreach (RegistroM515 registro in lr)
                {
                    
                    if (registro.REG_001.isNotEmpty())
                    {
                        // A new builder for each record keeps one line's fields out of the next
                        // line. REG_001 alone is passed true and 4; the other eight fields use the
                        // false overload.
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(registro.REG_001, true, 4);
                        mySBuilder.writeSPEDField(registro.DET_VALOR_AJ_002, false);
                        mySBuilder.writeSPEDField(registro.CST_COFINS_003, false);
                        mySBuilder.writeSPEDField(registro.DET_BC_CRED_004, false);
                        mySBuilder.writeSPEDField(registro.DET_ALIQ_005, false);
                        mySBuilder.writeSPEDField(registro.DT_OPER_AJ_006, false);
                        mySBuilder.writeSPEDField(registro.DESC_AJ_007, false);
                        mySBuilder.writeSPEDField(registro.COD_CTA_008, false);
                        mySBuilder.writeSPEDField(registro.INFO_COMPL_009, false);
                        // WriteLine on the builder writes its text followed by the writer's line
                        // terminator, so each record lands on a line of its own.
                        file.WriteLine(mySBuilder);
                    }

                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes the single M600 and then its child lists. The children run only inside the
        /// isNotEmpty branch, so an M600 with an empty REG_001 writes neither itself nor any M605
        /// or M610 line. A null reg throws on the REG_001 access inside the try and goes to
        /// customException.
        /// </summary>
        public static void writeRegistroM600(StreamWriter file, RegistroM600 reg) //M600
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {

                    StringBuilder mySBuilder = new StringBuilder();
                    mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                    // The twelve value fields, 002 through 013, all use the overload taking 2.
                    // Their call order is their column order on the line, so moving a call moves
                    // that field.
                    mySBuilder.writeSPEDField(reg.VL_TOT_CONT_NC_PER_002, 2);
                    mySBuilder.writeSPEDField(reg.VL_TOT_CRED_DESC_003, 2);
                    mySBuilder.writeSPEDField(reg.VL_TOT_CRED_DESC_ANT_004, 2);
                    mySBuilder.writeSPEDField(reg.VL_TOT_CONT_NC_DEV_005, 2);
                    mySBuilder.writeSPEDField(reg.VL_RET_NC_006, 2);
                    mySBuilder.writeSPEDField(reg.VL_OUT_DED_NC_007, 2);
                    mySBuilder.writeSPEDField(reg.VL_CONT_NC_REC_008, 2);
                    mySBuilder.writeSPEDField(reg.VL_TOT_CONT_CUM_PER_009, 2);
                    mySBuilder.writeSPEDField(reg.VL_RET_CUM_010, 2);
                    mySBuilder.writeSPEDField(reg.VL_OUT_DED_CUM_011, 2);
                    mySBuilder.writeSPEDField(reg.VL_CONT_CUM_REC_012, 2);
                    mySBuilder.writeSPEDField(reg.VL_TOT_CONT_REC_013, 2);
                    file.WriteLine(mySBuilder);

                    // Children follow the M600 line: all M605 first, then all M610, then all
                    // older-layout M610. Each child writer has its own try/catch, so a failure
                    // there goes to customException with the child list, and this method carries
                    // on unless that call throws.
                    writeRegistroM605(file, reg.M605);
                    writeRegistroM610(file, reg.M610);
                    // Both M610 layouts are written whenever both lists hold records. Nothing here
                    // picks one over the other.
                    writeOldRegistroM610Ver4(file, reg.OldM610Ver4);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        /// <summary>
        /// Each M605 line holds four fields: NUM_CAMPO_002 and VL_DEBITO_004 use the 2 overload and
        /// COD_REC_003 uses the false one. M605 records have no children.
        /// </summary>
        public static void writeRegistroM605(StreamWriter file, List<RegistroM605> lr) //M605
        {
            try
            {
                foreach (RegistroM605 registro in lr)
                {
                    if (registro.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(registro.REG_001, true, 4);
                        mySBuilder.writeSPEDField(registro.NUM_CAMPO_002, 2);
                        mySBuilder.writeSPEDField(registro.COD_REC_003, false);
                        mySBuilder.writeSPEDField(registro.VL_DEBITO_004, 2);
                        file.WriteLine(mySBuilder);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Each M610 line is followed at once by its own M611, M615, M620 and M630 lines before the
        /// next M610 starts, which keeps children grouped under their parent.
        /// </summary>
        public static void writeRegistroM610(StreamWriter file, List<RegistroM610> lr) //M610
        {
            try
            {
                foreach (RegistroM610 registro in lr)
                {
                    if (registro.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(registro.REG_001, true, 4);
                        // COD_CONT_002 is passed 2 here, while the older-layout writer passes 0
                        // for the field of the same name. Fields 003 through 016 also use 2, in
                        // numeric order.
                        mySBuilder.writeSPEDField(registro.COD_CONT_002, 2);
                        mySBuilder.writeSPEDField(registro.VL_REC_BRT_003, 2);
                        mySBuilder.writeSPEDField(registro.VL_BC_CONT_004, 2);
                        mySBuilder.writeSPEDField(registro.VL_AJUS_ACRES_BC_COFINS_005, 2);
                        mySBuilder.writeSPEDField(registro.VL_AJUS_ACRES_BC_COFINS_006, 2);
                        mySBuilder.writeSPEDField(registro.VL_BC_CONT_AJUS_007, 2);
                        mySBuilder.writeSPEDField(registro.ALIQ_COFINS_008, 2);
                        mySBuilder.writeSPEDField(registro.QUANT_BC_COFINS_009, 2);
                        mySBuilder.writeSPEDField(registro.ALIQ_COFINS_QUANT_010, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_APUR_011, 2);
                        mySBuilder.writeSPEDField(registro.VL_AJUS_ACRES_012, 2);
                        mySBuilder.writeSPEDField(registro.VL_AJUS_REDUC_013, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_DIFER_014, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_DIFER_ANT_015, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_PER_016, 2);
                        file.WriteLine(mySBuilder);

                        // M611 takes a single record rather than a list, so at most one M611 line
                        // follows each M610. It comes before the M615, M620 and M630 lists.
                        writeRegistroM611(file, registro.M611);
                        writeRegistroM615(file, registro.M615);
                        writeRegistroM620(file, registro.M620);
                        writeRegistroM630(file, registro.M630);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Handles the older M610 layout, with thirteen fields instead of sixteen. There is no M615
        /// child, so only M611, M620 and M630 lines follow each record.
        /// </summary>
        public static void writeOldRegistroM610Ver4(StreamWriter file, List<OldRegistroM610Ver4> lr) //M610
        {
            try
            {
                foreach (OldRegistroM610Ver4 registro in lr)
                {
                    if (registro.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(registro.REG_001, true, 4);
                        // Here COD_CONT_002 is passed 0, where the newer layout passes 2. Fields
                        // 003 through 013 use 2.
                        mySBuilder.writeSPEDField(registro.COD_CONT_002, 0);
                        mySBuilder.writeSPEDField(registro.VL_REC_BRT_003, 2);
                        mySBuilder.writeSPEDField(registro.VL_BC_CONT_004, 2);
                        mySBuilder.writeSPEDField(registro.ALIQ_COFINS_005, 2);
                        mySBuilder.writeSPEDField(registro.QUANT_BC_COFINS_006, 2);
                        mySBuilder.writeSPEDField(registro.ALIQ_COFINS_QUANT_007, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_APUR_008, 2);
                        mySBuilder.writeSPEDField(registro.VL_AJUS_ACRES_009, 2);
                        mySBuilder.writeSPEDField(registro.VL_AJUS_REDUC_010, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_DIFER_011, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_DIFER_ANT_012, 2);
                        mySBuilder.writeSPEDField(registro.VL_CONT_PER_013, 2);
                        file.WriteLine(mySBuilder);

                        // These are the same M611, M620 and M630 writers the newer M610 uses, so
                        // both layouts produce identical child lines.
                        writeRegistroM611(file, registro.M611);
                        writeRegistroM620(file, registro.M620);
                        writeRegistroM630(file, registro.M630);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// This single-record writer produces at most one line. A null reg throws on the REG_001
        /// access inside the try and reaches customException. All five fields after REG_001 use the
        /// false overload.
        /// </summary>
        public static void writeRegistroM611(StreamWriter file, RegistroM611 reg) //M611
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {

                    StringBuilder mySBuilder = new StringBuilder();
                    mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                    mySBuilder.writeSPEDField(reg.IND_TIP_COOP_002, false);
                    mySBuilder.writeSPEDField(reg.VL_BC_CONT_ANT_EXC_COO_003, false);
                    mySBuilder.writeSPEDField(reg.VL_EXC_COOP_GER_004, false);
                    mySBuilder.writeSPEDField(reg.VL_EXC_ESP_COOP_005, false);
                    mySBuilder.writeSPEDField(reg.VL_BC_CONT_006, false);
                    file.WriteLine(mySBuilder);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        /// <summary>
        /// Each M615 line carries ten fields, all after REG_001 passed with false. M615 records
        /// have no children of their own.
        /// </summary>
        public static void writeRegistroM615(StreamWriter file, List<RegistroM615> lr) //M615
        {
            try
            {
                foreach (RegistroM615 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.IND_AJ_BC_002, false);
                        mySBuilder.writeSPEDField(reg.VL_AJ_BC_003, false);
                        mySBuilder.writeSPEDField(reg.COD_AJ_BC_004, false);
                        mySBuilder.writeSPEDField(reg.NUM_DOC_005, false);
                        mySBuilder.writeSPEDField(reg.DESCR_AJ_BC_006, false);
                        mySBuilder.writeSPEDField(reg.DT_REF_007, false);
                        mySBuilder.writeSPEDField(reg.COD_CTA_008, false);
                        mySBuilder.writeSPEDField(reg.CNPJ_009, false);
                        mySBuilder.writeSPEDField(reg.INFO_COMPL_010, false);
                        file.WriteLine(mySBuilder);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Each M620 line is followed by its M625 lines, so every M620 and its details stay
        /// together in the output.
        /// </summary>
        public static void writeRegistroM620(StreamWriter file, List<RegistroM620> lr) //M620
        {
            try
            {
                foreach (RegistroM620 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.IND_AJ_002, false);
                        mySBuilder.writeSPEDField(reg.VL_AJ_003, false);
                        mySBuilder.writeSPEDField(reg.COD_AJ_004, false);
                        mySBuilder.writeSPEDField(reg.NUM_DOC_005, false);
                        mySBuilder.writeSPEDField(reg.DESCR_AJ_006, false);
                        mySBuilder.writeSPEDField(reg.DT_REF_007, false);
                        file.WriteLine(mySBuilder);

                        // writeRegistroM625 runs once for each M620 that passed the check, so an
                        // M620 with an empty REG_001 drops its M625 lines as well.
                        writeRegistroM625(file, reg.M625);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// The field layout matches M515, DET_VALOR_AJ_002 through INFO_COMPL_009, all after
        /// REG_001 with the false overload. M625 is the deepest level written here.
        /// </summary>
        public static void writeRegistroM625(StreamWriter file, List<RegistroM625> lr) //M625
        {
            try
            {
                foreach (RegistroM625 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.DET_VALOR_AJ_002, false);
                        mySBuilder.writeSPEDField(reg.CST_COFINS_003, false);
                        mySBuilder.writeSPEDField(reg.DET_BC_CRED_004, false);
                        mySBuilder.writeSPEDField(reg.DET_ALIQ_005, false);
                        mySBuilder.writeSPEDField(reg.DT_OPER_AJ_006, false);
                        mySBuilder.writeSPEDField(reg.DESC_AJ_007, false);
                        mySBuilder.writeSPEDField(reg.COD_CTA_008, false);
                        mySBuilder.writeSPEDField(reg.INFO_COMPL_009, false);
                        file.WriteLine(mySBuilder);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Seven fields, all after REG_001 passed with false. M630 writes no children.
        /// </summary>
        public static void writeRegistroM630(StreamWriter file, List<RegistroM630> lr) //M630
        {
            try
            {
                foreach (RegistroM630 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.CNPJ_002, false);
                        mySBuilder.writeSPEDField(reg.VL_VEND_003, false);
                        mySBuilder.writeSPEDField(reg.VL_NAO_RECEB_004, false);
                        mySBuilder.writeSPEDField(reg.VL_CONT_DIF_005, false);
                        mySBuilder.writeSPEDField(reg.VL_CRED_DIF_006, false);
                        mySBuilder.writeSPEDField(reg.COD_CRED_007, false);
                        file.WriteLine(mySBuilder);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// This top-level list has no children. Its eight fields after REG_001 all use false, and
        /// where its lines fall among the other block M lines depends on when the caller invokes
        /// it.
        /// </summary>
        public static void writeRegistroM700(StreamWriter file, List<RegistroM700> lr) //M700
        {
            try
            {
                foreach (RegistroM700 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.COD_CONT_002, false);
                        mySBuilder.writeSPEDField(reg.VL_CONT_APUR_DIFER_003, false);
                        mySBuilder.writeSPEDField(reg.NAT_CRED_DESC_004, false);
                        mySBuilder.writeSPEDField(reg.VL_CRED_DESC_DIFER_005, false);
                        mySBuilder.writeSPEDField(reg.VL_CONT_DIFER_ANT_006, false);
                        mySBuilder.writeSPEDField(reg.PER_APUR_007, false);
                        mySBuilder.writeSPEDField(reg.DT_RECEB_008, false);
                        file.WriteLine(mySBuilder);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Each M800 line is followed by its M810 lines. VL_TOT_REC_003 is the only field given the
        /// 2 overload.
        /// </summary>
        public static void writeRegistroM800(StreamWriter file, List<RegistroM800> lr) //M800
        {
            try
            {
                foreach (RegistroM800 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.CST_COFINS_002, false);
                        mySBuilder.writeSPEDField(reg.VL_TOT_REC_003, 2);
                        mySBuilder.writeSPEDField(reg.COD_CTA_004, false);
                        mySBuilder.writeSPEDField(reg.DESC_COMPL_005, false);
                        file.WriteLine(mySBuilder);

                        // As with M620, an M800 skipped for an empty REG_001 also skips its M810
                        // list.
                        writeRegistroM810(file, reg.M810);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Five fields: VL_REC_003 uses the 2 overload and the rest use false.
        /// </summary>
        public static void writeRegistroM810(StreamWriter file, List<RegistroM810> lr) //M810
        {
            try
            {
                foreach (RegistroM810 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        StringBuilder mySBuilder = new StringBuilder();
                        mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                        mySBuilder.writeSPEDField(reg.NAT_REC_002, false);
                        mySBuilder.writeSPEDField(reg.VL_REC_003, 2);
                        mySBuilder.writeSPEDField(reg.COD_CTA_004, false);
                        mySBuilder.writeSPEDField(reg.DESC_COMPL_005, false);
                        file.WriteLine(mySBuilder);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes the single M990 line with QTD_LIN_M_002 as it already stands on the record. This
        /// writer counts nothing itself, so the value it prints is whatever was set before the
        /// call.
        /// </summary>
        public static void writeRegistroM990(StreamWriter file, RegistroM990 reg) //M990
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {

                    StringBuilder mySBuilder = new StringBuilder();
                    mySBuilder.writeSPEDField(reg.REG_001, true, 4);
                    mySBuilder.writeSPEDField(reg.QTD_LIN_M_002, 0);
                    file.WriteLine(mySBuilder);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Fourteen codes held as strings, 50 to 56 and 60 to 66. Because they are text, a lookup
        /// for "50" matches but "050" does not. The field is static, so all parts of BlocoMBLL
        /// share one list, created once for the type.
        /// </summary>
        static List<string> cstEntradas = new List<string> { "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66" };

    }
}
