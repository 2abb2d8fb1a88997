/*
 * Writes block M of an EFD-Contribuições SPED file. writeBlocoM walks a BlocoM object and hands
 * each of its records or record lists, in a fixed sequence, to a writer method that writes to one
 * shared StreamWriter. Each record writer skips a record whose REG_001 fails the isNotEmpty test.
 * Otherwise it builds one line in a StringBuilder with writeSPEDField calls in field order, writes
 * that line, and then calls the writers for the record's child lists, so child lines appear
 * directly under their parent. Each writer has its own try/catch that passes the failing record or
 * list, with the exception, to SpedBLL.customException.
 */
namespace BLL.Sped.EFD_Contribuicoes
{
    using System;
    using System.Collections.Generic;
    using Entity;
    using Entity.Sped.EFD_Contribuicoes;
    using Util.Extensions;

    public partial class BlocoMBLL
    {
        /// <summary>
        /// Emits the block's registers in the order M001, M100, M200, M300, M350, M400, M500, M600,
        /// M700, M800, M990, and reordering these calls changes the line order in the output file.
        /// No record is filtered here: the REG_001 test inside each writer decides what is written.
        /// A null bM throws on the first property read, and that NullReferenceException goes to the
        /// catch below.
        /// </summary>
        public static void writeBlocoM(System.IO.StreamWriter file, BlocoM bM)
        {
            try
            {
                writeRegistroM001(file, bM.M001);
                writeRegistroM100(file, bM.M100);
                writeRegistroM200(file, bM.M200);
                writeRegistroM300(file, bM.M300);
                writeRegistroM350(file, bM.M350);
                writeRegistroM400(file, bM.M400);
                writeRegistroM500(file, bM.M500);
                writeRegistroM600(file, bM.M600);
                writeRegistroM700(file, bM.M700);
                writeRegistroM800(file, bM.M800);
                writeRegistroM990(file, bM.M990);
            }
            catch (Exception ex)
            {
                // Receives a null bM's exception and anything a writer's own catch lets out
                // through SpedBLL.customException. The whole bM is passed on, not the record that
                // failed.
                SpedBLL.customException(bM, ex);
            }
        }
        /// <summary>
        /// Writes the single M001 line of two fields. It takes one record rather than a list, so a
        /// null reg throws on reg.REG_001 and is handed to this method's catch.
        /// </summary>
        public static void writeRegistroM001(System.IO.StreamWriter file, RegistroM001 reg)
        {
            try
            {
                // With an empty REG_001, M001 produces no line at all, yet writeBlocoM still goes
                // on to write M100 and the later registers.
                if (reg.REG_001.isNotEmpty())
                {
                    System.Text.StringBuilder v = new System.Text.StringBuilder();
                    v.writeSPEDField(reg.REG_001, true, 4);
                    v.writeSPEDField(reg.IND_MOV_002, 0);
                    // WriteLine adds a line terminator after the builder's text, so each record
                    // ends up on its own line.
                    file.WriteLine(v);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        /// <summary>
        /// Writes each M100 record in list order, each one followed at once by its M105 lines and
        /// then its M110 lines with their M115 details. For two records A and B the output is A,
        /// A's M105s, A's M110/M115s, then B and B's children. A null lr throws as soon as foreach
        /// starts, and nothing from this list is written.
        /// </summary>
        public static void writeRegistroM100(System.IO.StreamWriter file, List<RegistroM100> lr)
        {
            try
            {
                foreach (RegistroM100 reg in lr)
                {
                    // A record that fails this test is skipped together with all its children,
                    // because the child writers are called only inside this branch.
                    if (reg.REG_001.isNotEmpty())
                    {
                        // A new builder for each record keeps one line's fields from leaking into
                        // the next.
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        // As in every writer here, the register code uses the (true, 4) arguments.
                        // The fields after it use either the (false, 255) text form or a single
                        // number, 0 or 2, position by position.
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.COD_CRED_002, false, 255);
                        v.writeSPEDField(reg.IND_CRED_ORI_003, 0);
                        v.writeSPEDField(reg.VL_BC_PIS_004, 2);
                        v.writeSPEDField(reg.ALIQ_PIS_005, 2);
                        v.writeSPEDField(reg.QUANT_BC_PIS_006, 2);
                        v.writeSPEDField(reg.ALIQ_PIS_QUANT_007, 2);
                        v.writeSPEDField(reg.VL_CRED_008, 2);
                        v.writeSPEDField(reg.VL_AJUS_ACRES_009, 2);
                        v.writeSPEDField(reg.VL_AJUS_REDUC_010, 2);
                        v.writeSPEDField(reg.VL_CRED_DIF_011, 2);
                        v.writeSPEDField(reg.VL_CRED_DISP_012, 2);
                        v.writeSPEDField(reg.IND_DESC_CRED_013, 0);
                        v.writeSPEDField(reg.VL_CRED_DESC_014, 2);
                        v.writeSPEDField(reg.SLD_CRED_015, 2);
                        // The parent line is written before the child writers run, so if a child
                        // throws, the parent line is already in the file.
                        file.WriteLine(v);
                        // An exception inside writeRegistroM105 is caught there, so this loop goes
                        // on with M110 and the later records unless SpedBLL.customException throws
                        // it again.
                        writeRegistroM105(file, reg.M105);
                        writeRegistroM110(file, reg.M110);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the loop. Records after the failing one are not written,
                // while lines already written stay in the file, and the whole list rather than the
                // single record is passed on.
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes the M105 children of one M100 record as leaf lines with no further nesting. The
        /// four VL_BC_PIS_* values and both quantities pass the number 2, while the nature code,
        /// CST and description use the text form.
        /// </summary>
        public static void writeRegistroM105(System.IO.StreamWriter file, List<RegistroM105> lr)
        {
            try
            {
                foreach (RegistroM105 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.NAT_BC_CRED_002, false, 255);
                        v.writeSPEDField(reg.CST_PIS_003, false, 255);
                        v.writeSPEDField(reg.VL_BC_PIS_TOT_004, 2);
                        v.writeSPEDField(reg.VL_BC_PIS_CUM_005, 2);
                        v.writeSPEDField(reg.VL_BC_PIS_NC_006, 2);
                        v.writeSPEDField(reg.VL_BC_PIS_007, 2);
                        v.writeSPEDField(reg.QUANT_BC_PIS_TOT_008, 2);
                        v.writeSPEDField(reg.QUANT_BC_PIS_009, 2);
                        v.writeSPEDField(reg.DESC_CRED_010, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                // Because this catch is local, a failure in one M100's M105 list does not by
                // itself stop writeRegistroM100 from going on to that record's M110 lines.
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes each M110 adjustment line with all six fields in the (false, 255) form, then that
        /// record's M115 detail lines right after it.
        /// </summary>
        public static void writeRegistroM110(System.IO.StreamWriter file, List<RegistroM110> lr)
        {
            try
            {
                foreach (RegistroM110 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.IND_AJ_002, false, 255);
                        v.writeSPEDField(reg.VL_AJ_003, false, 255);
                        v.writeSPEDField(reg.COD_AJ_004, false, 255);
                        v.writeSPEDField(reg.NUM_DOC_005, false, 255);
                        v.writeSPEDField(reg.DESCR_AJ_006, false, 255);
                        v.writeSPEDField(reg.DT_REF_007, false, 255);
                        file.WriteLine(v);
                        writeRegistroM115(file, reg.M115);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Leaf writer for the M115 details under one M110. Its nine fields match, field for field
        /// and in the same order, those that writeRegistroM225 writes under M220.
        /// </summary>
        public static void writeRegistroM115(System.IO.StreamWriter file, List<RegistroM115> lr)
        {
            try
            {
                foreach (RegistroM115 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.DET_VALOR_AJ_002, false, 255);
                        v.writeSPEDField(reg.CST_PIS_003, false, 255);
                        v.writeSPEDField(reg.DET_BC_CRED_004, false, 255);
                        v.writeSPEDField(reg.DET_ALIQ_005, false, 255);
                        v.writeSPEDField(reg.DT_OPER_AJ_006, false, 255);
                        v.writeSPEDField(reg.DESC_AJ_007, false, 255);
                        v.writeSPEDField(reg.COD_CTA_008, false, 255);
                        v.writeSPEDField(reg.INFO_COMPL_009, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes the single M200 totals line, then its children in three passes: all M205 lines,
        /// then all M210 records each with its own subtree, then all OldM210Ver4 records. Both M210
        /// lists are walked, so if both hold records, both layouts appear, in that order. A null
        /// reg throws on reg.REG_001 and goes to the catch.
        /// </summary>
        public static void writeRegistroM200(System.IO.StreamWriter file, RegistroM200 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    System.Text.StringBuilder v = new System.Text.StringBuilder();
                    v.writeSPEDField(reg.REG_001, true, 4);
                    v.writeSPEDField(reg.VL_TOT_CONT_NC_PER_002, 2);
                    v.writeSPEDField(reg.VL_TOT_CRED_DESC_003, 2);
                    v.writeSPEDField(reg.VL_TOT_CRED_DESC_ANT_004, 2);
                    v.writeSPEDField(reg.VL_TOT_CONT_NC_DEV_005, 2);
                    v.writeSPEDField(reg.VL_RET_NC_006, 2);
                    v.writeSPEDField(reg.VL_OUT_DED_NC_007, 2);
                    v.writeSPEDField(reg.VL_CONT_NC_REC_008, 2);
                    v.writeSPEDField(reg.VL_TOT_CONT_CUM_PER_009, 2);
                    v.writeSPEDField(reg.VL_RET_CUM_010, 2);
                    v.writeSPEDField(reg.VL_OUT_DED_CUM_011, 2);
                    v.writeSPEDField(reg.VL_CONT_CUM_REC_012, 2);
                    v.writeSPEDField(reg.VL_TOT_CONT_REC_013, 2);
                    file.WriteLine(v);
                    writeRegistroM205(file, reg.M205);
                    writeRegistroM210(file, reg.M210);
                    // This runs only after the whole M210 list is done, so lines of this older
                    // layout follow every current-layout M210 subtree.
                    writeOldRegistroM210Ver4(file, reg.OldM210Ver4);
                }
            }
            catch (Exception ex)
            {
                // The M200 record is passed here. Exceptions raised inside the child writers are
                // handled first by those writers' own catch blocks.
                SpedBLL.customException(reg, ex);
            }
        }
        /// <summary>
        /// Writes M205 leaf lines. NUM_CAMPO_002 and VL_DEBITO_004 use the numeric form with 2, and
        /// COD_REC_003 uses the text form.
        /// </summary>
        public static void writeRegistroM205(System.IO.StreamWriter file, List<RegistroM205> lr)
        {
            try
            {
                foreach (RegistroM205 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.NUM_CAMPO_002, 2);
                        v.writeSPEDField(reg.COD_REC_003, false, 255);
                        v.writeSPEDField(reg.VL_DEBITO_004, 2);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes each M210 record's sixteen fields and then its subtree in the order M211, M215,
        /// M220 with its M225 details, then M230. A record skipped by the REG_001 test takes that
        /// whole subtree with it.
        /// </summary>
        public static void writeRegistroM210(System.IO.StreamWriter file, List<RegistroM210> lr)
        {
            try
            {
                foreach (RegistroM210 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.COD_CONT_002, 2);
                        v.writeSPEDField(reg.VL_REC_BRT_003, 2);
                        v.writeSPEDField(reg.VL_BC_CONT_004, 2);
                        v.writeSPEDField(reg.VL_AJUS_ACRESC_BC_PIS_005, 2);
                        v.writeSPEDField(reg.VL_AJUS_REDUC_BC_PIS_006, 2);
                        v.writeSPEDField(reg.VL_BC_CONT_AJUS_007, 2);
                        v.writeSPEDField(reg.ALIQ_PIS_008, 2);
                        v.writeSPEDField(reg.QUANT_BC_PIS_009, 2);
                        v.writeSPEDField(reg.ALIQ_PIS_QUANT_010, 2);
                        v.writeSPEDField(reg.VL_CONT_APUR_011, 2);
                        v.writeSPEDField(reg.VL_AJUS_ACRES_012, 2);
                        v.writeSPEDField(reg.VL_AJUS_REDUC_013, 2);
                        v.writeSPEDField(reg.VL_CONT_DIFER_014, 2);
                        v.writeSPEDField(reg.VL_CONT_DIFER_ANT_015, 2);
                        v.writeSPEDField(reg.VL_CONT_PER_016, 2);
                        file.WriteLine(v);
                        // reg.M211 is a single record, not a list, so writeRegistroM211 is called
                        // once per M210 and adds at most one line.
                        writeRegistroM211(file, reg.M211);
                        writeRegistroM215(file, reg.M215);
                        writeRegistroM220(file, reg.M220);
                        writeRegistroM230(file, reg.M230);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes M210 records in the thirteen-field OldRegistroM210Ver4 layout, which has no
        /// VL_AJUS_*_BC_PIS or VL_BC_CONT_AJUS fields. Under each record it then writes M211, M220
        /// and M230; no M215 writer is called for this layout.
        /// </summary>
        public static void writeOldRegistroM210Ver4(System.IO.StreamWriter file, List<OldRegistroM210Ver4> lr)
        {
            try
            {
                foreach (OldRegistroM210Ver4 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.COD_CONT_002, 0);
                        v.writeSPEDField(reg.VL_REC_BRT_003, 2);
                        v.writeSPEDField(reg.VL_BC_CONT_004, 2);
                        v.writeSPEDField(reg.ALIQ_PIS_005, 2);
                        v.writeSPEDField(reg.QUANT_BC_PIS_006, 2);
                        v.writeSPEDField(reg.ALIQ_PIS_QUANT_007, 2);
                        v.writeSPEDField(reg.VL_CONT_APUR_008, 2);
                        v.writeSPEDField(reg.VL_AJUS_ACRES_009, 2);
                        v.writeSPEDField(reg.VL_AJUS_REDUC_010, 2);
                        v.writeSPEDField(reg.VL_CONT_DIFER_011, 2);
                        v.writeSPEDField(reg.VL_CONT_DIFER_ANT_012, 2);
                        v.writeSPEDField(reg.VL_CONT_PER_013, 2);
                        file.WriteLine(v);
                        // writeRegistroM211, writeRegistroM220 and writeRegistroM230 are shared
                        // with writeRegistroM210, so any change to their output affects both M210
                        // layouts.
                        writeRegistroM211(file, reg.M211);
                        writeRegistroM220(file, reg.M220);
                        writeRegistroM230(file, reg.M230);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes at most one M211 line for its parent. A null reg makes reg.REG_001 throw, and
        /// this method's own catch handles it, so the parent's remaining children are still written
        /// unless SpedBLL.customException rethrows.
        /// </summary>
        public static void writeRegistroM211(System.IO.StreamWriter file, RegistroM211 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    System.Text.StringBuilder v = new System.Text.StringBuilder();
                    v.writeSPEDField(reg.REG_001, true, 4);
                    v.writeSPEDField(reg.IND_TIP_COOP_002, false, 255);
                    v.writeSPEDField(reg.VL_BC_CONT_ANT_EXC_COOP_003, false, 255);
                    v.writeSPEDField(reg.VL_EXC_COOP_GER_004, false, 255);
                    v.writeSPEDField(reg.VL_EXC_ESP_COOP_005, false, 255);
                    v.writeSPEDField(reg.VL_BC_CONT_006, false, 255);
                    file.WriteLine(v);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        /// <summary>
        /// Leaf writer for M215 lines under a current-layout M210 record. All nine data fields,
        /// including VL_AJ_BC_003 and CNPJ_009, use the (false, 255) text form.
        /// </summary>
        public static void writeRegistroM215(System.IO.StreamWriter file, List<RegistroM215> lr)
        {
            try
            {
                foreach (RegistroM215 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.IND_AJ_BC_002, false, 255);
                        v.writeSPEDField(reg.VL_AJ_BC_003, false, 255);
                        v.writeSPEDField(reg.COD_AJ_BC_004, false, 255);
                        v.writeSPEDField(reg.NUM_DOC_005, false, 255);
                        v.writeSPEDField(reg.DESCR_AJ_BC_006, false, 255);
                        v.writeSPEDField(reg.DT_REF_007, false, 255);
                        v.writeSPEDField(reg.COD_CTA_008, false, 255);
                        v.writeSPEDField(reg.CNPJ_009, false, 255);
                        v.writeSPEDField(reg.INFO_COMPL_010, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes each M220 line, then that line's M225 details. This follows the M110/M115
        /// pattern, and the six fields are the same ones writeRegistroM110 writes.
        /// </summary>
        public static void writeRegistroM220(System.IO.StreamWriter file, List<RegistroM220> lr)
        {
            try
            {
                foreach (RegistroM220 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.IND_AJ_002, false, 255);
                        v.writeSPEDField(reg.VL_AJ_003, false, 255);
                        v.writeSPEDField(reg.COD_AJ_004, false, 255);
                        v.writeSPEDField(reg.NUM_DOC_005, false, 255);
                        v.writeSPEDField(reg.DESCR_AJ_006, false, 255);
                        v.writeSPEDField(reg.DT_REF_007, false, 255);
                        file.WriteLine(v);
                        writeRegistroM225(file, reg.M225);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Leaf writer for M225 details, with nine text fields in the same order as
        /// writeRegistroM115.
        /// </summary>
        public static void writeRegistroM225(System.IO.StreamWriter file, List<RegistroM225> lr)
        {
            try
            {
                foreach (RegistroM225 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.DET_VALOR_AJ_002, false, 255);
                        v.writeSPEDField(reg.CST_PIS_003, false, 255);
                        v.writeSPEDField(reg.DET_BC_CRED_004, false, 255);
                        v.writeSPEDField(reg.DET_ALIQ_005, false, 255);
                        v.writeSPEDField(reg.DT_OPER_AJ_006, false, 255);
                        v.writeSPEDField(reg.DESC_AJ_007, false, 255);
                        v.writeSPEDField(reg.COD_CTA_008, false, 255);
                        v.writeSPEDField(reg.INFO_COMPL_009, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Leaf writer for M230 lines. Both M210 writers call it, so each M210 record of either
        /// layout ends its subtree with these lines.
        /// </summary>
        public static void writeRegistroM230(System.IO.StreamWriter file, List<RegistroM230> lr)
        {
            try
            {
                foreach (RegistroM230 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.CNPJ_002, false, 255);
                        v.writeSPEDField(reg.VL_VEND_003, false, 255);
                        v.writeSPEDField(reg.VL_NAO_RECEB_004, false, 255);
                        v.writeSPEDField(reg.VL_CONT_DIF_005, false, 255);
                        v.writeSPEDField(reg.VL_CRED_DIF_006, false, 255);
                        v.writeSPEDField(reg.COD_CRED_007, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes M300 lines, which sit directly under block M with no children. All seven data
        /// fields, including the amount, period and date fields, use the (false, 255) form.
        /// </summary>
        public static void writeRegistroM300(System.IO.StreamWriter file, List<RegistroM300> lr)
        {
            try
            {
                foreach (RegistroM300 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.COD_CONT_002, false, 255);
                        v.writeSPEDField(reg.VL_CONT_APUR_DIFER_003, false, 255);
                        v.writeSPEDField(reg.NAT_CRED_DESC_004, false, 255);
                        v.writeSPEDField(reg.VL_CRED_DESC_DIFER_005, false, 255);
                        v.writeSPEDField(reg.VL_CONT_DIFER_ANT_006, false, 255);
                        v.writeSPEDField(reg.PER_APUR_007, false, 255);
                        v.writeSPEDField(reg.DT_RECEB_008, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes one M350 line from a single record, with no child registers. As with the other
        /// single-record writers, a null reg ends up in the catch rather than being skipped.
        /// </summary>
        public static void writeRegistroM350(System.IO.StreamWriter file, RegistroM350 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    System.Text.StringBuilder v = new System.Text.StringBuilder();
                    v.writeSPEDField(reg.REG_001, true, 4);
                    v.writeSPEDField(reg.VL_TOT_FOL_002, false, 255);
                    v.writeSPEDField(reg.VL_EXC_BC_003, false, 255);
                    v.writeSPEDField(reg.VL_TOT_BC_004, false, 255);
                    v.writeSPEDField(reg.ALIQ_PIS_FOL_005, false, 255);
                    v.writeSPEDField(reg.VL_TOT_CONT_FOL_006, false, 255);
                    file.WriteLine(v);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        /// <summary>
        /// Writes each M400 record and then its M410 lines. VL_TOT_REC_003 is the only field that
        /// uses the numeric form with 2; the CST, account code and description are text.
        /// </summary>
        public static void writeRegistroM400(System.IO.StreamWriter file, List<RegistroM400> lr)
        {
            try
            {
                foreach (RegistroM400 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.CST_PIS_002, false, 255);
                        v.writeSPEDField(reg.VL_TOT_REC_003, 2);
                        v.writeSPEDField(reg.COD_CTA_004, false, 255);
                        v.writeSPEDField(reg.DESC_COMPL_005, false, 255);
                        file.WriteLine(v);
                        writeRegistroM410(file, reg.M410);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Leaf writer for the M410 lines under one M400. It has the same four-field pattern as
        /// M400, and VL_REC_003 is the only numeric field.
        /// </summary>
        public static void writeRegistroM410(System.IO.StreamWriter file, List<RegistroM410> lr)
        {
            try
            {
                foreach (RegistroM410 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.NAT_REC_002, false, 255);
                        v.writeSPEDField(reg.VL_REC_003, 2);
                        v.writeSPEDField(reg.COD_CTA_004, false, 255);
                        v.writeSPEDField(reg.DESC_COMPL_005, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// COFINS counterpart of writeRegistroM100. It writes the same fifteen-field sequence with
        /// the same form at each position, then the M505 and M510 subtrees under each record.
        /// </summary>
        public static void writeRegistroM500(System.IO.StreamWriter file, List<RegistroM500> lr)
        {
            try
            {
                foreach (RegistroM500 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.COD_CRED_002, false, 255);
                        v.writeSPEDField(reg.IND_CRED_ORI_003, 0);
                        v.writeSPEDField(reg.VL_BC_COFINS_004, 2);
                        v.writeSPEDField(reg.ALIQ_COFINS_005, 2);
                        v.writeSPEDField(reg.QUANT_BC_COFINS_006, 2);
                        v.writeSPEDField(reg.ALIQ_COFINS_QUANT_007, 2);
                        v.writeSPEDField(reg.VL_CRED_008, 2);
                        v.writeSPEDField(reg.VL_AJUS_ACRES_009, 2);
                        v.writeSPEDField(reg.VL_AJUS_REDUC_010, 2);
                        v.writeSPEDField(reg.VL_CRED_DIFER_011, 2);
                        v.writeSPEDField(reg.VL_CRED_DISP_012, 2);
                        v.writeSPEDField(reg.IND_DESC_CRED_013, 0);
                        v.writeSPEDField(reg.VL_CRED_DESC_014, 2);
                        v.writeSPEDField(reg.SLD_CRED_015, 2);
                        file.WriteLine(v);
                        // All M505 lines of a record are written before any of its M510 lines,
                        // matching the M105-then-M110 order under M100.
                        writeRegistroM505(file, reg.M505);
                        writeRegistroM510(file, reg.M510);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Leaf writer that mirrors writeRegistroM105 position for position, with the COFINS base
        /// and quantity fields in place of the PIS ones.
        /// </summary>
        public static void writeRegistroM505(System.IO.StreamWriter file, List<RegistroM505> lr)
        {
            try
            {
                foreach (RegistroM505 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.NAT_BC_CRED_002, false, 255);
                        v.writeSPEDField(reg.CST_COFINS_003, false, 255);
                        v.writeSPEDField(reg.VL_BC_COFINS_TOT_004, 2);
                        v.writeSPEDField(reg.VL_BC_COFINS_CUM_005, 2);
                        v.writeSPEDField(reg.VL_BC_COFINS_NC_006, 2);
                        v.writeSPEDField(reg.VL_BC_COFINS_007, 2);
                        v.writeSPEDField(reg.QUANT_BC_COFINS_TOT_008, 2);
                        v.writeSPEDField(reg.QUANT_BC_COFINS_009, 2);
                        v.writeSPEDField(reg.DESC_CRED_010, false, 255);
                        file.WriteLine(v);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        /// <summary>
        /// Writes each M510 adjustment line with the same six-field set as M110, then that record's
        /// M515 lines.
        /// </summary>
        public static void writeRegistroM510(System.IO.StreamWriter file, List<RegistroM510> lr)
        {
            try
            {
                foreach (RegistroM510 reg in lr)
                {
                    if (reg.REG_001.isNotEmpty())
                    {
                        System.Text.StringBuilder v = new System.Text.StringBuilder();
                        v.writeSPEDField(reg.REG_001, true, 4);
                        v.writeSPEDField(reg.IND_AJ_002, false, 255);
                        v.writeSPEDField(reg.VL_AJ_003, false, 255);
                        v.writeSPEDField(reg.COD_AJ_004, false, 255);
                        v.writeSPEDField(reg.NUM_DOC_005, false, 255);
                        v.writeSPEDField(reg.DESCR_AJ_006, false, 255);
                        v.writeSPEDField(reg.DT_REF_007, false, 255);
                        file.WriteLine(v);
                        // As with the other child calls, this runs only after the M510 line itself
                        // has been written, and only for records that passed the REG_001 test.
                        writeRegistroM515(file, reg.M515);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
    }
}
