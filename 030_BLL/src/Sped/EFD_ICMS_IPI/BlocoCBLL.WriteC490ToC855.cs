/*
 * Serializes lists of C490 to C855 record objects into text lines on a shared StreamWriter, one
 * line per record whose REG_001 is not empty. Each write method builds its line in a fresh
 * StringBuilder by appending the fields through writeSPEDField in the order of their numeric
 * suffixes. It writes that line, then calls the writers for that record's child lists, so each
 * parent line is followed directly by all of its descendants before the next parent. The
 * hierarchies are C500 to C510 and C590; C600 to C601, C610 and C690; C700 to C790 to C791; and
 * C800 to C810 (to C815), C850 and C855 (to C857). C490 and C495 write no children here. Each
 * method wraps its work in a try/catch that hands the list or record and the exception to
 * SpedBLL.customException.
 */
using Entity;
using Entity.Sped.EFD_ICMS_IPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Text;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    partial class BlocoCBLL
    {
        #region registroC490
        /// <summary>
        /// Writes one line per C490 row and calls no child writers. The caller owns the
        /// StreamWriter, and nothing here flushes or closes it, so the lines land wherever the
        /// writer's position is when this is called.
        /// </summary>
        public static void writeRegistroC490(StreamWriter file, List<RegistroC490> lr)
        {
            // The try covers the whole loop, so an exception on any row leaves the loop: later
            // rows in lr are not written by this call, and lines already written stay in the file.
            // A null lr also ends up in the catch, because foreach over a null list throws
            // NullReferenceException.
            try
            {
                // Rows are written in list order with no sorting or deduplication, so duplicate
                // rows produce duplicate lines.
                foreach (RegistroC490 row in lr)
                {
                    // A row whose REG_001 fails isNotEmpty produces no line at all, not a blank
                    // one. Every writer in this file uses the same gate, and in parent records it
                    // also skips the children.
                    if (row.REG_001.isNotEmpty())
                    {
                        // A new buffer per row keeps the fields of one record out of the next
                        // line.
                        StringBuilder buffer = new StringBuilder();

                        // REG_001 always opens the line and is the only field written with the
                        // extra true and 4 arguments, in every writer here, so the record code
                        // leads each line.
                        buffer.writeSPEDField(row.REG_001, true, 4);
                        // The remaining fields follow in the order of their numeric suffixes, and
                        // that is the column order of the line; moving a call moves that column.
                        buffer.writeSPEDField(row.CST_ICMS_002);
                        buffer.writeSPEDField(row.CFOP_003);
                        buffer.writeSPEDField(row.ALIQ_ICMS_004);
                        buffer.writeSPEDField(row.VL_OPR_005);
                        buffer.writeSPEDField(row.VL_BC_ICMS_006);
                        // VL_ICMS_007 is the only C490 field besides REG_001 passed an extra
                        // argument, 2. The same 2 appears on VL_ICMS_007 in C590, C690 and C790.
                        buffer.writeSPEDField(row.VL_ICMS_007, 2);
                        buffer.writeSPEDField(row.COD_OBS_008);

                        // Writes the buffer's text followed by the writer's line terminator, so
                        // each record sits on its own line.
                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // customException receives the whole list lr and the exception; the row being
                // written at the time is not passed separately.
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC490

        #region registroC495
        /// <summary>
        /// Writes one line per C495 row with fifteen fields. Like C490, it calls no child writers.
        /// </summary>
        public static void writeRegistroC495(StreamWriter file, List<RegistroC495> lr)
        {
            try
            {
                foreach (RegistroC495 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        // None of these fields takes an extra argument, unlike VL_ICMS_007 in
                        // C490.
                        buffer.writeSPEDField(row.ALIQ_ICMS_002);
                        buffer.writeSPEDField(row.COD_ITEM_003);
                        buffer.writeSPEDField(row.QTD_004);
                        buffer.writeSPEDField(row.QTD_CANC_005);
                        buffer.writeSPEDField(row.UNID_006);
                        buffer.writeSPEDField(row.VL_ITEM_007);
                        buffer.writeSPEDField(row.VL_DESC_008);
                        buffer.writeSPEDField(row.VL_CANC_009);
                        buffer.writeSPEDField(row.VL_ACMO_010);
                        buffer.writeSPEDField(row.VL_BC_ICMS_011);
                        buffer.writeSPEDField(row.VL_ICMS_012);
                        buffer.writeSPEDField(row.VL_ISEN_013);
                        buffer.writeSPEDField(row.VL_NT_014);
                        buffer.writeSPEDField(row.VL_ICMS_ST_015);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC495

        #region registroC500
        /// <summary>
        /// Writes each C500 line and, right after it, that row's C510 and then C590 children, so
        /// those lines nest under their own C500 line.
        /// </summary>
        public static void writeRegistroC500(StreamWriter file, List<RegistroC500> lr)
        {
            try
            {
                foreach (RegistroC500 row in lr)
                {
                    // A C500 row with an empty REG_001 also drops its C510 and C590 lists, because
                    // the child calls sit inside this if.
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.IND_OPER_002);
                        buffer.writeSPEDField(row.IND_EMIT_003);
                        buffer.writeSPEDField(row.COD_PART_004);
                        buffer.writeSPEDField(row.COD_MOD_005);
                        // COD_SIT_006 is written with the extra argument 0, the only C500 field
                        // besides REG_001 that carries one.
                        buffer.writeSPEDField(row.COD_SIT_006, 0);
                        buffer.writeSPEDField(row.SER_007);
                        buffer.writeSPEDField(row.SUB_008);
                        buffer.writeSPEDField(row.COD_CONS_009);
                        buffer.writeSPEDField(row.NUM_DOC_010);
                        buffer.writeSPEDField(row.DT_DOC_011);
                        buffer.writeSPEDField(row.DT_E_S_012);
                        buffer.writeSPEDField(row.VL_DOC_013);
                        buffer.writeSPEDField(row.VL_DESC_014);
                        buffer.writeSPEDField(row.VL_FORN_015);
                        buffer.writeSPEDField(row.VL_SERV_NT_016);
                        buffer.writeSPEDField(row.VL_TERC_017);
                        buffer.writeSPEDField(row.VL_DA_018);
                        buffer.writeSPEDField(row.VL_BC_ICMS_019);
                        buffer.writeSPEDField(row.VL_ICMS_020);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_021);
                        buffer.writeSPEDField(row.VL_ICMS_ST_022);
                        buffer.writeSPEDField(row.COD_INF_023);
                        buffer.writeSPEDField(row.VL_PIS_024);
                        buffer.writeSPEDField(row.VL_COFINS_025);
                        buffer.writeSPEDField(row.TP_LIGACAO_026);
                        buffer.writeSPEDField(row.COD_GRUPO_TENSAO_027);
                        buffer.writeSPEDField(row.CHV_DOCe_028);
                        buffer.writeSPEDField(row.FIN_DOCe_029);
                        buffer.writeSPEDField(row.CHV_DOCe_REF_030);
                        buffer.writeSPEDField(row.IND_DEST_031);
                        buffer.writeSPEDField(row.COD_MUN_DEST_032);
                        buffer.writeSPEDField(row.COD_CTA_033);
                        buffer.writeSPEDField(row.COD_MOD_DOC_REF_034);
                        buffer.writeSPEDField(row.HASH_DOC_REF_035);
                        buffer.writeSPEDField(row.SER_DOC_REF_036);
                        buffer.writeSPEDField(row.NUM_DOC_REF_037);
                        buffer.writeSPEDField(row.MES_DOC_REF_038);
                        buffer.writeSPEDField(row.ENERG_INJET_039);
                        // OUTRAS_DED_040 is the last column; counting REG_001, the line carries 40
                        // fields.
                        buffer.writeSPEDField(row.OUTRAS_DED_040);

                        // The parent line must be written before the child calls below, otherwise
                        // the children would come ahead of their C500 line.
                        file.WriteLine(buffer);

                        // For each C500, C510 lines come before C590 lines, and swapping these
                        // calls swaps them in the file. An exception inside writeRegistroC510,
                        // including one from a null row.C510, is handled by that method's own
                        // catch. After that, this loop goes on to row.C590 unless customException
                        // throws.
                        BlocoCBLL.writeRegistroC510(file, row.C510);
                        BlocoCBLL.writeRegistroC590(file, row.C590);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Only exceptions that escape the nested writers reach this catch, since failures
                // inside writeRegistroC510 or writeRegistroC590 first meet their own catch blocks.
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC500

        #region registroC510
        /// <summary>
        /// Writes the C510 lines of one C500 row. It is called from writeRegistroC500 with
        /// row.C510, once per written C500 line.
        /// </summary>
        public static void writeRegistroC510(StreamWriter file, List<RegistroC510> lr)
        {
            try
            {
                foreach (RegistroC510 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.NUM_ITEM_002);
                        buffer.writeSPEDField(row.COD_ITEM_003);
                        buffer.writeSPEDField(row.COD_CLASS_004);
                        buffer.writeSPEDField(row.QTD_005);
                        buffer.writeSPEDField(row.UNID_006);
                        buffer.writeSPEDField(row.VL_ITEM_007);
                        buffer.writeSPEDField(row.VL_DESC_008);
                        buffer.writeSPEDField(row.CST_ICMS_009);
                        buffer.writeSPEDField(row.CFOP_010);
                        buffer.writeSPEDField(row.VL_BC_ICMS_011);
                        buffer.writeSPEDField(row.ALIQ_ICMS_012);
                        buffer.writeSPEDField(row.VL_ICMS_013);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_014);
                        buffer.writeSPEDField(row.ALIQ_ST_015);
                        buffer.writeSPEDField(row.VL_ICMS_ST_016);
                        buffer.writeSPEDField(row.IND_REC_017);
                        buffer.writeSPEDField(row.COD_PART_018);
                        buffer.writeSPEDField(row.VL_PIS_019);
                        buffer.writeSPEDField(row.VL_COFINS_020);
                        // Twenty-one fields in all, and none but REG_001 takes an extra argument.
                        buffer.writeSPEDField(row.COD_CTA_021);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC510

        #region registroC590
        /// <summary>
        /// Writes the C590 lines of one C500 row, after its C510 lines. The first seven fields
        /// match C490's layout, then VL_BC_ICMS_ST_008, VL_ICMS_ST_009, VL_RED_BC_010 and
        /// COD_OBS_011 follow.
        /// </summary>
        public static void writeRegistroC590(StreamWriter file, List<RegistroC590> lr)
        {
            try
            {
                foreach (RegistroC590 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.CST_ICMS_002);
                        buffer.writeSPEDField(row.CFOP_003);
                        buffer.writeSPEDField(row.ALIQ_ICMS_004);
                        buffer.writeSPEDField(row.VL_OPR_005);
                        buffer.writeSPEDField(row.VL_BC_ICMS_006);
                        // Passed 2, as VL_ICMS_007 is in C490.
                        buffer.writeSPEDField(row.VL_ICMS_007, 2);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_008);
                        buffer.writeSPEDField(row.VL_ICMS_ST_009);
                        buffer.writeSPEDField(row.VL_RED_BC_010);
                        buffer.writeSPEDField(row.COD_OBS_011);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC590

        #region registroC600
        /// <summary>
        /// Writes each C600 line followed by its C601, C610 and C690 children, in that order.
        /// </summary>
        public static void writeRegistroC600(StreamWriter file, List<RegistroC600> lr)
        {
            try
            {
                foreach (RegistroC600 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.COD_MOD_002);
                        buffer.writeSPEDField(row.COD_MUN_003);
                        buffer.writeSPEDField(row.SER_004);
                        buffer.writeSPEDField(row.SUB_005);
                        buffer.writeSPEDField(row.COD_CONS_006);
                        buffer.writeSPEDField(row.QTD_CONS_007);
                        buffer.writeSPEDField(row.QTD_CANC_008);
                        buffer.writeSPEDField(row.DT_DOC_009);
                        buffer.writeSPEDField(row.VL_DOC_010);
                        buffer.writeSPEDField(row.VL_DESC_011);
                        buffer.writeSPEDField(row.CONS_012);
                        buffer.writeSPEDField(row.VL_FORN_013);
                        buffer.writeSPEDField(row.VL_SERV_NT_014);
                        buffer.writeSPEDField(row.VL_TERC_015);
                        buffer.writeSPEDField(row.VL_DA_016);
                        buffer.writeSPEDField(row.VL_BC_ICMS_017);
                        buffer.writeSPEDField(row.VL_ICMS_018);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_019);
                        buffer.writeSPEDField(row.VL_ICMS_ST_020);
                        buffer.writeSPEDField(row.VL_PIS_021);
                        buffer.writeSPEDField(row.VL_COFINS_022);

                        file.WriteLine(buffer);

                        // Children are written C601, then C610, then C690. Each call has its own
                        // try/catch, so a failure in one list is handled there, and the next list
                        // is still attempted unless customException throws.
                        BlocoCBLL.writeRegistroC601(file, row.C601);
                        BlocoCBLL.writeRegistroC610(file, row.C610);
                        BlocoCBLL.writeRegistroC690(file, row.C690);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Lines already written for earlier C600 rows and their children stay in the file
                // when this catch is reached.
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC600

        #region registroC601
        /// <summary>
        /// Writes the C601 lines of a C600 row; each line carries only the record code and
        /// NUM_DOC_CANC_002.
        /// </summary>
        public static void writeRegistroC601(StreamWriter file, List<RegistroC601> lr)
        {
            try
            {
                foreach (RegistroC601 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.NUM_DOC_CANC_002);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC601

        #region registroC610
        /// <summary>
        /// Writes the C610 lines of a C600 row, seventeen fields each, and none but REG_001 takes
        /// an extra argument.
        /// </summary>
        public static void writeRegistroC610(StreamWriter file, List<RegistroC610> lr)
        {
            try
            {
                foreach (RegistroC610 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.COD_CLASS_002);
                        buffer.writeSPEDField(row.COD_ITEM_003);
                        buffer.writeSPEDField(row.QTD_004);
                        buffer.writeSPEDField(row.UNID_005);
                        buffer.writeSPEDField(row.VL_ITEM_006);
                        buffer.writeSPEDField(row.VL_DESC_007);
                        buffer.writeSPEDField(row.CST_ICMS_008);
                        buffer.writeSPEDField(row.CFOP_009);
                        buffer.writeSPEDField(row.ALIQ_ICMS_010);
                        buffer.writeSPEDField(row.VL_BC_ICMS_011);
                        buffer.writeSPEDField(row.VL_ICMS_012);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_013);
                        buffer.writeSPEDField(row.VL_ICMS_ST_014);
                        buffer.writeSPEDField(row.VL_PIS_015);
                        buffer.writeSPEDField(row.VL_COFINS_016);
                        buffer.writeSPEDField(row.COD_CTA_017);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC610

        #region registroC690
        /// <summary>
        /// Writes the C690 lines after a C600's C601 and C610 lines. Here VL_RED_BC_008 comes
        /// before the two ST fields, while C590 and C790 put VL_RED_BC_010 after them, because
        /// column order follows each record's suffix numbers.
        /// </summary>
        public static void writeRegistroC690(StreamWriter file, List<RegistroC690> lr)
        {
            try
            {
                foreach (RegistroC690 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.CST_ICMS_002);
                        buffer.writeSPEDField(row.CFOP_003);
                        buffer.writeSPEDField(row.ALIQ_ICMS_004);
                        buffer.writeSPEDField(row.VL_OPR_005);
                        buffer.writeSPEDField(row.VL_BC_ICMS_006);
                        buffer.writeSPEDField(row.VL_ICMS_007, 2);
                        buffer.writeSPEDField(row.VL_RED_BC_008);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_009);
                        buffer.writeSPEDField(row.VL_ICMS_ST_010);
                        buffer.writeSPEDField(row.COD_OBS_011);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC690

        #region registroC700
        /// <summary>
        /// Writes each C700 line and then its C790 list, which writes its own C791 lines. This
        /// gives three levels: a C700, then each C790 followed by its C791 lines.
        /// </summary>
        public static void writeRegistroC700(StreamWriter file, List<RegistroC700> lr)
        {
            try
            {
                foreach (RegistroC700 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.COD_MOD_002);
                        buffer.writeSPEDField(row.SER_003);
                        buffer.writeSPEDField(row.NRO_ORD_INI_004);
                        buffer.writeSPEDField(row.NRO_ORD_FIN_005);
                        buffer.writeSPEDField(row.DT_DOC_INI_006);
                        buffer.writeSPEDField(row.DT_DOC_FIN_007);
                        buffer.writeSPEDField(row.NOM_MEST_008);
                        buffer.writeSPEDField(row.CHV_COD_DIG_009);

                        file.WriteLine(buffer);

                        // Runs after the C700 line, so its C790 and C791 lines follow that line
                        // and come before the next C700.
                        BlocoCBLL.writeRegistroC790(file, row.C790);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC700

        #region registroC790
        /// <summary>
        /// Uses the same eleven-field layout as C590, field for field, including the 2 on
        /// VL_ICMS_007, and afterwards writes the row's C791 list.
        /// </summary>
        public static void writeRegistroC790(StreamWriter file, List<RegistroC790> lr)
        {
            try
            {
                foreach (RegistroC790 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.CST_ICMS_002);
                        buffer.writeSPEDField(row.CFOP_003);
                        buffer.writeSPEDField(row.ALIQ_ICMS_004);
                        buffer.writeSPEDField(row.VL_OPR_005);
                        buffer.writeSPEDField(row.VL_BC_ICMS_006);
                        buffer.writeSPEDField(row.VL_ICMS_007, 2);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_008);
                        buffer.writeSPEDField(row.VL_ICMS_ST_009);
                        buffer.writeSPEDField(row.VL_RED_BC_010);
                        buffer.writeSPEDField(row.COD_OBS_011);

                        file.WriteLine(buffer);

                        // Each C790 line is followed directly by its own C791 lines. An exception
                        // inside writeRegistroC791 is handled there, so this loop moves on to the
                        // next C790 unless customException throws.
                        BlocoCBLL.writeRegistroC791(file, row.C791);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC790

        #region registroC791
        /// <summary>
        /// Writes the C791 lines of one C790 row: UF_002 and the two ST values.
        /// </summary>
        public static void writeRegistroC791(StreamWriter file, List<RegistroC791> lr)
        {
            try
            {
                foreach (RegistroC791 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.UF_002);
                        buffer.writeSPEDField(row.VL_BC_ICMS_ST_003);
                        buffer.writeSPEDField(row.VL_ICMS_ST_004);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC791

        #region registroC800
        /// <summary>
        /// Unlike the writers above, C800 passes an extra argument to almost every field.
        /// COD_MOD_002, COD_SIT_003 and every VL_ field get 2, NUM_CFE_004 and NR_SAT_010 get 0,
        /// and DT_DOC_005, CNPJ_CPF_009 and CHV_CFE_011 get none.
        /// </summary>
        public static void writeRegistroC800(StreamWriter file, List<RegistroC800> lr)
        {
            try
            {
                foreach (RegistroC800 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.COD_MOD_002, 2);
                        buffer.writeSPEDField(row.COD_SIT_003, 2);
                        buffer.writeSPEDField(row.NUM_CFE_004, 0);
                        buffer.writeSPEDField(row.DT_DOC_005);
                        buffer.writeSPEDField(row.VL_CFE_006, 2);
                        buffer.writeSPEDField(row.VL_PIS_007, 2);
                        buffer.writeSPEDField(row.VL_COFINS_008, 2);
                        buffer.writeSPEDField(row.CNPJ_CPF_009);
                        buffer.writeSPEDField(row.NR_SAT_010, 0);
                        buffer.writeSPEDField(row.CHV_CFE_011);
                        buffer.writeSPEDField(row.VL_DESC_012, 2);
                        buffer.writeSPEDField(row.VL_MERC_013, 2);
                        buffer.writeSPEDField(row.VL_OUT_DA_014, 2);
                        buffer.writeSPEDField(row.VL_ICMS_015, 2);
                        buffer.writeSPEDField(row.VL_PIS_ST_016, 2);
                        buffer.writeSPEDField(row.VL_COFINS_ST_017, 2);

                        file.WriteLine(buffer);

                        // Children follow in this order: C810 (each with its C815), then C850,
                        // then C855 (each with its C857). All lines of one C800 are written before
                        // the next C800 row.
                        BlocoCBLL.writeRegistroC810(file, row.C810);
                        BlocoCBLL.writeRegistroC850(file, row.C850);
                        BlocoCBLL.writeRegistroC855(file, row.C855);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC800

        #region registroC810
        /// <summary>
        /// Writes the C810 lines of a C800 row with mixed extra arguments: 0 for NUM_ITEM_002 and
        /// CFOP_008, 3 for QTD_004 and 2 for VL_ITEM_006. The other fields take none.
        /// </summary>
        public static void writeRegistroC810(StreamWriter file, List<RegistroC810> lr)
        {
            try
            {
                foreach (RegistroC810 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.NUM_ITEM_002, 0);
                        buffer.writeSPEDField(row.COD_ITEM_003);
                        // QTD_004 is the only field in this file passed 3.
                        buffer.writeSPEDField(row.QTD_004, 3);
                        buffer.writeSPEDField(row.UNID_005);
                        buffer.writeSPEDField(row.VL_ITEM_006, 2);
                        buffer.writeSPEDField(row.CST_ICMS_007);
                        buffer.writeSPEDField(row.CFOP_008, 0);

                        file.WriteLine(buffer);

                        // row.C815 is a single record, not a list, so at most one C815 line
                        // follows each C810 line.
                        BlocoCBLL.writeRegistroC815(file, row.C815);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC810

        #region registroC815
        /// <summary>
        /// Takes one RegistroC815 rather than a list, so there is no loop and it writes either one
        /// line or none. If reg is null, reading reg.REG_001 throws NullReferenceException, and the
        /// catch passes that to customException together with the null reg.
        /// </summary>
        public static void writeRegistroC815(StreamWriter file, RegistroC815 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder buffer = new StringBuilder();

                    buffer.writeSPEDField(reg.REG_001, true, 4);
                    buffer.writeSPEDField(reg.COD_MOT_REST_COMPL_002);
                    buffer.writeSPEDField(reg.QUANT_CONV_003);
                    buffer.writeSPEDField(reg.UNID_004);
                    buffer.writeSPEDField(reg.VL_UNIT_CONV_005);
                    buffer.writeSPEDField(reg.VL_UNIT_ICMS_NA_OPERACAO_CONV_006);
                    // Only VL_UNIT_ICMS_OP_CONV_007 gets the extra 2; the other unit values are
                    // written without one.
                    buffer.writeSPEDField(reg.VL_UNIT_ICMS_OP_CONV_007, 2);
                    buffer.writeSPEDField(reg.VL_UNIT_ICMS_OP_ESTOQUE_CONV_008);
                    buffer.writeSPEDField(reg.VL_UNIT_ICMS_ST_ESTOQUE_CONV_009);
                    buffer.writeSPEDField(reg.VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_010);
                    buffer.writeSPEDField(reg.VL_UNIT_ICMS_ST_CONV_REST_011);
                    buffer.writeSPEDField(reg.VL_UNIT_FCP_ST_CONV_REST_012);
                    buffer.writeSPEDField(reg.VL_UNIT_ICMS_ST_CONV_COMPL_013);
                    buffer.writeSPEDField(reg.VL_UNIT_FCP_ST_CONV_COMPL_014);

                    file.WriteLine(buffer);
                }
            }
            catch (System.Exception ex)
            {
                // Here customException receives the single record instead of a list.
                SpedBLL.customException(reg, ex);
            }
        }
        #endregion registroC815

        #region registroC850
        /// <summary>
        /// Writes the C850 lines of a C800 row in C490's field layout, but passes 0 for CFOP_003
        /// and 2 for ALIQ_ICMS_004 through VL_ICMS_007.
        /// </summary>
        public static void writeRegistroC850(StreamWriter file, List<RegistroC850> lr)
        {
            try
            {
                foreach (RegistroC850 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.CST_ICMS_002);
                        buffer.writeSPEDField(row.CFOP_003, 0);
                        buffer.writeSPEDField(row.ALIQ_ICMS_004, 2);
                        buffer.writeSPEDField(row.VL_OPR_005, 2);
                        buffer.writeSPEDField(row.VL_BC_ICMS_006, 2);
                        buffer.writeSPEDField(row.VL_ICMS_007, 2);
                        buffer.writeSPEDField(row.COD_OBS_008);

                        file.WriteLine(buffer);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC850

        #region registroC855
        /// <summary>
        /// Writes each C855 line (COD_OBS_002 with the extra 0, then TXT_COMPL_003) and then that
        /// row's C857 list.
        /// </summary>
        public static void writeRegistroC855(StreamWriter file, List<RegistroC855> lr)
        {
            try
            {
                foreach (RegistroC855 row in lr)
                {
                    if (row.REG_001.isNotEmpty())
                    {
                        StringBuilder buffer = new StringBuilder();

                        buffer.writeSPEDField(row.REG_001, true, 4);
                        buffer.writeSPEDField(row.COD_OBS_002, 0);
                        buffer.writeSPEDField(row.TXT_COMPL_003);

                        file.WriteLine(buffer);

                        // The call is unqualified, so it names a method of this same class. The
                        // row's C857 lines follow their C855 line and come before the next C855.
                        writeRegistroC857(file, row.C857);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        #endregion registroC855
    }
}
