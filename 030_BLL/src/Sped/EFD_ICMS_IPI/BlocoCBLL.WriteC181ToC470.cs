/*
 * Writes the C181 to C470 records of an EFD ICMS IPI text file, one output line per record, by
 * walking lists of record objects and their nested child lists. Each writer loops over its list
 * and skips any record whose REG_001 fails isNotEmpty. For every other record it builds a line in
 * a StringBuilder through writeSPEDField calls, writes that line to the StreamWriter, and then
 * calls the writers of the record's children, so child lines follow their parent depth first. The
 * only shared state is the StreamWriter passed down every call, and the order in which writers run
 * sets the order of lines in the file. Errors are caught around each writer's whole loop and
 * handed to SpedBLL.customException together with the list or record being written.
 */
using System;
using Entity.Sped.EFD_ICMS_IPI;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Entity;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    partial class BlocoCBLL
    {
        
        #region REGISTRO C181
        /// <summary>
        /// Writes one line per C181 record with 21 fields and no child records. It only appends at
        /// the writer's current position, so the caller decides where the C181 lines land.
        /// </summary>
        public static void writeRegistroC181(StreamWriter file, List<RegistroC181> lr)
        {
            try
            {
                // A null list makes foreach throw, and that exception goes to the catch below like
                // any other.
                foreach (var r in lr)
                {                  
                    // A record whose REG_001 fails isNotEmpty produces no line at all and is left
                    // out of the output without an error.
                    if (r.REG_001.isNotEmpty())
                    {
                        // A fresh builder per record keeps fields of one record from running into
                        // the next line.
                        StringBuilder line = new StringBuilder();
                        // REG_001 opens every line, passed with obrigatorio: true and a cap of 4,
                        // while every other field in this writer is capped at 255. The order of
                        // these calls sets the order of fields in the line, so moving one changes
                        // the file layout.
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_MOT_REST_COMPL_002, maximumSize: 255);
                        line.writeSPEDField(r.QUANT_CONV_003, maximumSize: 255);
                        line.writeSPEDField(r.UNID_004, maximumSize: 255);
                        line.writeSPEDField(r.COD_MOD_SAIDA_005, maximumSize: 255);
                        line.writeSPEDField(r.SERIE_SAIDA_006, maximumSize: 255);
                        line.writeSPEDField(r.ECF_FAB_SAIDA_007, maximumSize: 255);
                        line.writeSPEDField(r.NUM_DOC_SAIDA_008, maximumSize: 255);
                        line.writeSPEDField(r.CHV_DFE_SAIDA_009, maximumSize: 255);
                        line.writeSPEDField(r.DT_DOC_SAIDA_010, maximumSize: 255);
                        line.writeSPEDField(r.NUM_ITEM_SAIDA_011, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_CONV_SAIDA_012, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_OP_ESTOQUE_CONV_SAIDA_013, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_ST_ESTOQUE_CONV_SAIDA_014, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_SAIDA_015, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_NA_OPERACAO_CONV_SAIDA_016, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_OP_CONV_SAIDA_017, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_ST_CONV_REST_018, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_FCP_ST_CONV_REST_019, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_ST_CONV_COMPL_020, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_FCP_ST_CONV_COMPL_021, maximumSize: 255);

                        // WriteLine adds the writer's newline after the builder's text, so each
                        // record ends up on its own line.
                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the try wraps the whole loop, an exception on one record stops the rest
                // of this list, while lines already written stay in the file. customException
                // receives the whole list, not the failing record.
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C185
        /// <summary>
        /// Writes C185 lines with 16 fields and no children. Item number, item code, CST and CFOP
        /// come first, ahead of the quantity, unit and unit value fields.
        /// </summary>
        public static void writeRegistroC185(StreamWriter file, List<RegistroC185> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.NUM_ITEM_002, maximumSize: 255);
                        line.writeSPEDField(r.COD_ITEM_003, maximumSize: 255);
                        line.writeSPEDField(r.CST_ICMS_004, maximumSize: 255);
                        line.writeSPEDField(r.CFOP_005, maximumSize: 255);
                        line.writeSPEDField(r.COD_MOT_REST_COMPL_006, maximumSize: 255);
                        line.writeSPEDField(r.QUANT_CONV_007, maximumSize: 255);
                        line.writeSPEDField(r.UNID_008, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_CONV_009, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_NA_OPERACAO_CONV_010, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_OP_CONV_011, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_OP_ESTOQUE_CONV_012, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_ST_ESTOQUE_CONV_013, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_014, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_ST_CONV_REST_015, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_FCP_ST_CONV_REST_016, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C186
        /// <summary>
        /// Writes C186 lines with 19 fields and no children. Fields 002 to 008 match C185 in name
        /// and order, followed by the entry document fields 009 to 019.
        /// </summary>
        public static void writeRegistroC186(StreamWriter file, List<RegistroC186> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.NUM_ITEM_002, maximumSize: 255);
                        line.writeSPEDField(r.COD_ITEM_003, maximumSize: 255);
                        line.writeSPEDField(r.CST_ICMS_004, maximumSize: 255);
                        line.writeSPEDField(r.CFOP_005, maximumSize: 255);
                        line.writeSPEDField(r.COD_MOT_REST_COMPL_006, maximumSize: 255);
                        line.writeSPEDField(r.QUANT_CONV_007, maximumSize: 255);
                        line.writeSPEDField(r.UNID_008, maximumSize: 255);
                        line.writeSPEDField(r.COD_MOD_ENTRADA_009, maximumSize: 255);
                        line.writeSPEDField(r.SERIE_ENTRADA_010, maximumSize: 255);
                        line.writeSPEDField(r.NUM_DOC_ENTRADA_011, maximumSize: 255);
                        line.writeSPEDField(r.CHV_DFE_ENTRADA_012, maximumSize: 255);
                        line.writeSPEDField(r.DT_DOC_ENTRADA_013, maximumSize: 255);
                        line.writeSPEDField(r.NUM_ITEM_ENTRADA_014, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_CONV_ENTRADA_015, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_OP_CONV_ENTRADA_016, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_BC_ICMS_ST_CONV_ENTRADA_017, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_ICMS_ST_CONV_ENTRADA_018, maximumSize: 255);
                        line.writeSPEDField(r.VL_UNIT_FCP_ST_CONV_ENTRADA_019, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C190
        /// <summary>
        /// Writes C190 lines with 12 fields and no children, using two forms of writeSPEDField.
        /// REG_001, CST_ICMS_002 and COD_OBS_012 take a named maximumSize, and the nine fields
        /// between them take a positional integer.
        /// </summary>
        public static void writeRegistroC190(StreamWriter file, List<RegistroC190> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        // CST_ICMS_002 is capped at 3, tighter than the 255 used by most fields in
                        // this file.
                        line.writeSPEDField(r.CST_ICMS_002, maximumSize: 3);
                        // Passes a positional integer instead of the named maximumSize used
                        // elsewhere. Which parameter it binds to depends on the writeSPEDField
                        // overload chosen for this field's type, so rewriting it as a named
                        // argument can change the output.
                        line.writeSPEDField(r.CFOP_003, 4);
                        // ALIQ_ICMS_004 through VL_IPI_011 all take the positional 2, so they
                        // share whatever formatting that argument gives.
                        line.writeSPEDField(r.ALIQ_ICMS_004, 2);
                        line.writeSPEDField(r.VL_OPR_005, 2);
                        line.writeSPEDField(r.VL_BC_ICMS_006, 2);
                        line.writeSPEDField(r.VL_ICMS_007, 2);
                        line.writeSPEDField(r.VL_BC_ICMS_ST_008, 2);
                        line.writeSPEDField(r.VL_ICMS_ST_009, 2);
                        line.writeSPEDField(r.VL_RED_BC_010, 2);
                        line.writeSPEDField(r.VL_IPI_011, 2);
                        // COD_OBS_012 returns to the named form with a cap of 6.
                        line.writeSPEDField(r.COD_OBS_012, maximumSize: 6);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C195
        /// <summary>
        /// Writes each C195 line and, straight after it, all of its C197 lines. For two C195
        /// records with three C197 records each, the order is C195, C197, C197, C197, C195, C197,
        /// C197, C197.
        /// </summary>
        public static void writeRegistroC195(StreamWriter file, List<RegistroC195> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        // COD_OBS_002 passes a positional 0, unlike the named caps on the fields
                        // around it.
                        line.writeSPEDField(r.COD_OBS_002, 0);
                        line.writeSPEDField(r.TXT_COMPL_003, maximumSize: 255);
                        // The parent line must be written before the child call so that the C197
                        // lines follow it in the file.
                        file.WriteLine(line);

                        // writeRegistroC197 has its own try and catch. An exception inside it,
                        // including a null C197 list failing in its foreach, is first handled
                        // there with the C197 list rather than with this one.
                        BlocoCBLL.writeRegistroC197(file, r.C197);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C197
        /// <summary>
        /// Called from writeRegistroC195 with one record's C197 list, so its lines land directly
        /// under that parent.
        /// </summary>
        public static void writeRegistroC197(StreamWriter file, List<RegistroC197> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_AJ_002, maximumSize: 255);
                        line.writeSPEDField(r.DESCR_COMPL_AJ_003, maximumSize: 255);
                        line.writeSPEDField(r.COD_ITEM_004, maximumSize: 255);
                        line.writeSPEDField(r.VL_BC_ICMS_005, maximumSize: 255);
                        line.writeSPEDField(r.ALIQ_ICMS_006, maximumSize: 255);
                        // VL_ICMS_007 alone uses the positional 2, as in C190, while the other
                        // value fields keep the named cap of 255.
                        line.writeSPEDField(r.VL_ICMS_007, 2);
                        line.writeSPEDField(r.VL_OUTROS_008, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C300
        /// <summary>
        /// Writes C300 lines with 11 fields. After each line it writes that record's C310 lines and
        /// then its C320 lines, and each C320 line is in turn followed by its own C321 lines.
        /// </summary>
        public static void writeRegistroC300(StreamWriter file, List<RegistroC300> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_MOD_002, maximumSize: 255);
                        line.writeSPEDField(r.SER_003, maximumSize: 255);
                        line.writeSPEDField(r.SUB_004, maximumSize: 255);
                        line.writeSPEDField(r.NUM_DOC_INI_005, maximumSize: 255);
                        line.writeSPEDField(r.NUM_DOC_FIN_006, maximumSize: 255);
                        line.writeSPEDField(r.DT_DOC_007, maximumSize: 255);
                        line.writeSPEDField(r.VL_DOC_008, maximumSize: 255);
                        line.writeSPEDField(r.VL_PIS_009, maximumSize: 255);
                        line.writeSPEDField(r.VL_COFINS_010, maximumSize: 255);
                        line.writeSPEDField(r.COD_CTA_011, maximumSize: 255);

                        file.WriteLine(line);

                        // Swapping these two calls would put the C320 group, with its C321 lines,
                        // ahead of the C310 group.
                        BlocoCBLL.writeRegistroC310(file, r.C310);
                        BlocoCBLL.writeRegistroC320(file, r.C320);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C310
        /// <summary>
        /// Writes the C310 lines of one C300 parent, each holding the record code and a single
        /// field.
        /// </summary>
        public static void writeRegistroC310(StreamWriter file, List<RegistroC310> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        // NUM_DOC_CANC_002 is the only field after the record code.
                        line.writeSPEDField(r.NUM_DOC_CANC_002, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C320
        /// <summary>
        /// Writes the C320 lines of one C300 parent, 9 fields each, and after each line its C321
        /// lines. VL_ICMS_007 uses the positional 2 while the rest use the named 255 cap.
        /// </summary>
        public static void writeRegistroC320(StreamWriter file, List<RegistroC320> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.CST_ICMS_002, maximumSize: 255);
                        line.writeSPEDField(r.CFOP_003, maximumSize: 255);
                        line.writeSPEDField(r.ALIQ_ICMS_004, maximumSize: 255);
                        line.writeSPEDField(r.VL_OPR_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_BC_ICMS_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_ICMS_007,2);
                        line.writeSPEDField(r.VL_RED_BC_008, maximumSize: 255);
                        line.writeSPEDField(r.COD_OBS_009, maximumSize: 255);

                        file.WriteLine(line);

                        // For a C320 with two C321 items the order is C320, C321, C321, and then
                        // the next C320.
                        BlocoCBLL.writeRegistroC321(file, r.C321);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C321
        /// <summary>
        /// Writes the C321 item lines of one C320 parent, 10 fields each, with no further children.
        /// </summary>
        public static void writeRegistroC321(StreamWriter file, List<RegistroC321> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_ITEM_002, maximumSize: 255);
                        line.writeSPEDField(r.QTD_003, maximumSize: 255);
                        line.writeSPEDField(r.UNID_004, maximumSize: 255);
                        line.writeSPEDField(r.VL_ITEM_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_DESC_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_BC_ICMS_007, maximumSize: 255);
                        line.writeSPEDField(r.VL_ICMS_008, maximumSize: 255);
                        line.writeSPEDField(r.VL_PIS_009, maximumSize: 255);
                        line.writeSPEDField(r.VL_COFINS_010, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C350
        /// <summary>
        /// Writes C350 lines with 12 fields. Each line is followed by its C370 item lines and then
        /// its C390 lines, both taken from the same record.
        /// </summary>
        public static void writeRegistroC350(StreamWriter file, List<RegistroC350> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.SER_002, maximumSize: 255);
                        line.writeSPEDField(r.SUB_SER_003, maximumSize: 255);
                        line.writeSPEDField(r.NUM_DOC_004, maximumSize: 255);
                        line.writeSPEDField(r.DT_DOC_005, maximumSize: 255);
                        line.writeSPEDField(r.CNPJ_CPF_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_MERC_007, maximumSize: 255);
                        line.writeSPEDField(r.VL_DOC_008, maximumSize: 255);
                        line.writeSPEDField(r.VL_DESC_009, maximumSize: 255);
                        line.writeSPEDField(r.VL_PIS_010, maximumSize: 255);
                        line.writeSPEDField(r.VL_COFINS_011, maximumSize: 255);
                        line.writeSPEDField(r.COD_CTA_012, maximumSize: 255);

                        file.WriteLine(line);

                        // C370 must come before C390. Each child writer runs its own try, so a
                        // null C370 or C390 list fails inside that child rather than in this loop.
                        BlocoCBLL.writeRegistroC370(file, r.C370);
                        BlocoCBLL.writeRegistroC390(file, r.C390);

                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C370
        /// <summary>
        /// Writes the C370 item lines of one C350 parent, 7 fields each.
        /// </summary>
        public static void writeRegistroC370(StreamWriter file, List<RegistroC370> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.NUM_ITEM_002, maximumSize: 255);
                        line.writeSPEDField(r.COD_ITEM_003, maximumSize: 255);
                        line.writeSPEDField(r.QTD_004, maximumSize: 255);
                        line.writeSPEDField(r.UNID_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_ITEM_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_DESC_007, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C390
        /// <summary>
        /// Writes the C390 lines of one C350 parent and no child lines. Its 9 fields match C320 in
        /// name and order, including the positional 2 on VL_ICMS_007.
        /// </summary>
        public static void writeRegistroC390(StreamWriter file, List<RegistroC390> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.CST_ICMS_002, maximumSize: 255);
                        line.writeSPEDField(r.CFOP_003, maximumSize: 255);
                        line.writeSPEDField(r.ALIQ_ICMS_004, maximumSize: 255);
                        line.writeSPEDField(r.VL_OPR_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_BC_ICMS_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_ICMS_007,2);
                        line.writeSPEDField(r.VL_RED_BC_008, maximumSize: 255);
                        line.writeSPEDField(r.COD_OBS_009, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C400
        /// <summary>
        /// Writes C400 lines with 5 fields, each followed by the full C405 subtree of that record.
        /// This is the deepest nesting in the file: C400, C405, then C410, C420 with C425, C460
        /// with C465 and C470, and finally C490.
        /// </summary>
        public static void writeRegistroC400(StreamWriter file, List<RegistroC400> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_MOD_002, maximumSize: 255);
                        line.writeSPEDField(r.ECF_MOD_003, maximumSize: 255);
                        line.writeSPEDField(r.ECF_FAB_004, maximumSize: 255);
                        line.writeSPEDField(r.ECF_CX_005, maximumSize: 255);

                        file.WriteLine(line);

                        // The C405 list of each C400, with all its nested records, is written in
                        // full before the next C400 line.
                        BlocoCBLL.writeRegistroC405(file, r.C405);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C405
        /// <summary>
        /// Writes C405 lines of 7 fields and, after each, calls four child writers in a fixed
        /// order: C410, C420, C460, C490. The list parameter is named lreg here instead of lr, and
        /// it is lreg that reaches customException.
        /// </summary>
        public static void writeRegistroC405(StreamWriter file, List<RegistroC405> lreg)
        {
            try
            {
                foreach (var r in lreg)
                {
                    // A C405 that fails the REG_001 check also suppresses its C410, C420, C460 and
                    // C490 output, because the child calls sit inside this block.
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.DT_DOC_002, maximumSize: 255);
                        line.writeSPEDField(r.CRO_003, maximumSize: 255);
                        line.writeSPEDField(r.CRZ_004, maximumSize: 255);
                        line.writeSPEDField(r.NUM_COO_FIN_005, maximumSize: 255);
                        line.writeSPEDField(r.GT_FIN_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_BRT_007, maximumSize: 255);

                        file.WriteLine(line);

                        // C410 takes a single record, not a list, so at most one C410 line follows
                        // each C405. A null C410 makes reg.REG_001 throw inside
                        // writeRegistroC410's own try.
                        BlocoCBLL.writeRegistroC410(file, r.C410);
                        // Take a C405 with one C410, two C420 records holding one and three C425
                        // records, and one C460. Its lines come out as C405, C410, C420, C425,
                        // C420, C425, C425, C425, then the C460 and its children, then whatever
                        // writeRegistroC490 writes.
                        BlocoCBLL.writeRegistroC420(file, r.C420);
                        BlocoCBLL.writeRegistroC460(file, r.C460);
                        BlocoCBLL.writeRegistroC490(file, r.C490);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the C405 line itself ends the rest of this C405 list here,
                // with earlier lines left in the file.
                SpedBLL.customException(lreg, ex);
            }
        }
        #endregion

        #region REGISTRO C410
        /// <summary>
        /// Writes at most one C410 line from a single record. With no loop, the REG_001 check alone
        /// decides whether anything is written, and customException receives the record instead of
        /// a list.
        /// </summary>
        public static void writeRegistroC410(StreamWriter file, RegistroC410 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(reg.REG_001, obrigatorio: true, maximumSize: 4);
                    line.writeSPEDField(reg.VL_PIS_002, maximumSize: 255);
                    line.writeSPEDField(reg.VL_COFINS_003, maximumSize: 255);

                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                // The record itself is passed on, and it is null when the exception came from a
                // null reg.
                SpedBLL.customException(reg, ex);
            }
        }
        #endregion

        #region REGISTRO C420
        /// <summary>
        /// Writes the C420 lines of one C405 parent, 5 fields each, with that record's C425 item
        /// lines under each one.
        /// </summary>
        public static void writeRegistroC420(StreamWriter file, List<RegistroC420> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_TOT_PAR_002, maximumSize: 255);
                        line.writeSPEDField(r.VLR_ACUM_TOT_003, maximumSize: 255);
                        line.writeSPEDField(r.NR_TOT_004, maximumSize: 255);
                        line.writeSPEDField(r.DESCR_NR_TOT_005, maximumSize: 255);

                        file.WriteLine(line);
                        
                        BlocoCBLL.writeRegistroC425(file, r.C425);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C425
        /// <summary>
        /// Writes the C425 item lines of one C420 parent, 7 fields each.
        /// </summary>
        public static void writeRegistroC425(StreamWriter file, List<RegistroC425> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_ITEM_002, maximumSize: 255);
                        line.writeSPEDField(r.QTD_003, maximumSize: 255);
                        line.writeSPEDField(r.UNID_004, maximumSize: 255);
                        line.writeSPEDField(r.VL_ITEM_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_PIS_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_COFINS_007, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C460
        /// <summary>
        /// Writes the C460 lines of one C405 parent, 10 fields each. Each line is followed by one
        /// optional C465 line from a single record and then its C470 item lines.
        /// </summary>
        public static void writeRegistroC460(StreamWriter file, List<RegistroC460> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_MOD_002, maximumSize: 255);
                        line.writeSPEDField(r.COD_SIT_003, maximumSize: 255);
                        line.writeSPEDField(r.NUM_DOC_004, maximumSize: 255);
                        line.writeSPEDField(r.DT_DOC_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_DOC_006, maximumSize: 255);
                        line.writeSPEDField(r.VL_PIS_007, maximumSize: 255);
                        line.writeSPEDField(r.VL_COFINS_008, maximumSize: 255);
                        line.writeSPEDField(r.CPF_CNPJ_009, maximumSize: 255);
                        line.writeSPEDField(r.NOM_ADQ_010, maximumSize: 255);

                        file.WriteLine(line);

                        // C465 comes from a single record and C470 from a list, so each C460 gets
                        // at most one C465 line, placed ahead of any number of C470 lines.
                        BlocoCBLL.writeRegistroC465(file, r.C465);
                        BlocoCBLL.writeRegistroC470(file, r.C470);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion

        #region REGISTRO C465
        /// <summary>
        /// Writes at most one C465 line of 3 fields from a single record, following the same
        /// no-loop pattern as writeRegistroC410.
        /// </summary>
        public static void writeRegistroC465(StreamWriter file, RegistroC465 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(reg.REG_001, obrigatorio: true, maximumSize: 4);
                    line.writeSPEDField(reg.CHV_CFE_002, maximumSize: 255);
                    line.writeSPEDField(reg.NUM_CCF_003, maximumSize: 255);

                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        #endregion

        #region REGISTRO C470
        /// <summary>
        /// Writes the C470 item lines of one C460 parent, 11 fields each. It is the last writer in
        /// the C400 chain and calls no children.
        /// </summary>
        public static void writeRegistroC470(StreamWriter file, List<RegistroC470> lr)
        {
            try
            {
                foreach (var r in lr)
                {
                    if (r.REG_001.isNotEmpty())
                    {
                        StringBuilder line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, obrigatorio: true, maximumSize: 4);
                        line.writeSPEDField(r.COD_ITEM_002, maximumSize: 255);
                        line.writeSPEDField(r.QTD_003, maximumSize: 255);
                        line.writeSPEDField(r.QTD_CANC_004, maximumSize: 255);
                        line.writeSPEDField(r.UNID_005, maximumSize: 255);
                        line.writeSPEDField(r.VL_ITEM_006, maximumSize: 255);
                        line.writeSPEDField(r.CST_ICMS_007, maximumSize: 255);
                        line.writeSPEDField(r.CFOP_008, maximumSize: 255);
                        line.writeSPEDField(r.ALIQ_ICMS_009, maximumSize: 255);
                        line.writeSPEDField(r.VL_PIS_010, maximumSize: 255);
                        line.writeSPEDField(r.VL_COFINS_011, maximumSize: 255);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion
    }
}
