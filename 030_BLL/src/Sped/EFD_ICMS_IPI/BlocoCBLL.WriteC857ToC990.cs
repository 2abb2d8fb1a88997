/*
 * Serializes Block C records C857 through C990 of an EFD ICMS/IPI file, writing one line per
 * record to the given StreamWriter. Each writer skips records whose REG_001 is empty, builds the
 * line field by field in a StringBuilder through the writeSPEDField extension overloads, and
 * writes it. Parent writers call their child writers right after their own line, so C860 yields
 * C860, then its C870 lines (each followed by its C880), then C890, then C895 (each followed by
 * its C897 lines). Exceptions are passed to SpedBLL.customException together with the list or
 * record being written.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Entity;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Configs;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    partial class BlocoCBLL
    {
        static SPED_Config config = new SPED_Config();
        /// <summary>
        /// Writes each C857 in list order. A null list makes the foreach throw, and that exception
        /// lands in this method's catch like any other failure.
        /// </summary>
        public static void writeRegistroC857(StreamWriter file, List<RegistroC857> lr)
        {
            try
            {
                foreach (RegistroC857 x in lr)
                {
                    // A record with an empty register code produces no line at all, and for parent
                    // records none of its children are written either.
                    if (x.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        // The register code is the only field written with the flag set and a
                        // width of 4. Text fields use false with 255, and numeric fields use the
                        // single-argument overload with 0 or 2.
                        sb.writeSPEDField(x.REG_001, true, 4);
                        sb.writeSPEDField(x.COD_AJ_002, false, 255);
                        sb.writeSPEDField(x.DESCR_COMPL_AJ_003, false, 255);
                        sb.writeSPEDField(x.COD_ITEM_004, false, 255);
                        sb.writeSPEDField(x.VL_BC_ICMS_005, 0);
                        sb.writeSPEDField(x.ALIQ_ICMS_006, 0);
                        sb.writeSPEDField(x.VL_ICMS_007, 0);
                        sb.writeSPEDField(x.VL_OUTROS_008, 0);
                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception ex)
            {
                // The whole list is handed over, not the failing item, and the loop stops at the
                // first exception. Records already written stay in the stream.
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C860 line immediately followed by its child records. Changing the call order
        /// below changes the order of lines in the file.
        /// </summary>
        public static void writeRegistroC860(StreamWriter file, List<RegistroC860> lr)
        {
            try
            {
                foreach (RegistroC860 x in lr)
                {
                    if (x.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(x.REG_001, true, 4);
                        sb.writeSPEDField(x.COD_MOD_002, 0);
                        sb.writeSPEDField(x.NR_SAT_003, 0);
                        sb.writeSPEDField(x.DT_DOC_004);
                        sb.writeSPEDField(x.DOC_INI_005, 0);
                        sb.writeSPEDField(x.DOC_FIM_006, 0);
                        file.WriteLine(sb);
                        // Children follow the fixed sequence C870, C890, C895. Each child writer
                        // has its own catch, so its failures only reach this catch if
                        // customException lets them out.
                        writeRegistroC870(file, x.C870);
                        writeRegistroC890(file, x.C890);
                        writeRegistroC895(file, x.C895);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        public static void writeRegistroC870(StreamWriter file, List<RegistroC870> lr)
        {
            try
            {
                foreach (RegistroC870 x in lr)
                {
                    if (x.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(x.REG_001, true, 4);
                        sb.writeSPEDField(x.COD_ITEM_002, false, 255);
                        sb.writeSPEDField(x.QTD_003, 2);
                        sb.writeSPEDField(x.UNID_004, false, 255);
                        sb.writeSPEDField(x.CST_ICMS_005, false, 255);
                        sb.writeSPEDField(x.CFOP_006, 0);
                        file.WriteLine(sb);
                        // C880 is a single record per C870, not a list, so at most one C880 line
                        // follows each C870 line.
                        writeRegistroC880(file, x.C880);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Takes one record instead of a list. A null reg throws on the REG_001 access and is
        /// reported through the catch with the null value.
        /// </summary>
        public static void writeRegistroC880(StreamWriter file, RegistroC880 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.COD_MOT_REST_COMPL_002, false, 255);
                    // From here on, every field, including quantities and unit values, goes
                    // through the text overload (false, 255). The sibling writers use the numeric
                    // overload for their values.
                    sb.writeSPEDField(reg.QUANT_CONV_003, false, 255);
                    sb.writeSPEDField(reg.UNID_004, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_CONV_005, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_NA_OPERACAO_CONV_006, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_OP_CONV_007, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_OP_ESTOQUE_CONV_008, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_ST_ESTOQUE_CONV_009, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_010, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_ST_CONV_REST_011, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_FCP_ST_CONV_REST_012, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_ST_CONV_COMPL_013, false, 255);
                    sb.writeSPEDField(reg.VL_UNIT_FCP_ST_CONV_COMPL_014, false, 255);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }

        public static void writeRegistroC890(StreamWriter file, List<RegistroC890> lr)
        {
            try
            {
                foreach (RegistroC890 x in lr)
                {
                    if (x.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(x.REG_001, true, 4);
                        sb.writeSPEDField(x.CST_ICMS_002, false, 255);
                        sb.writeSPEDField(x.CFOP_003, 0);
                        // In C890, rate and value fields use 2 as the numeric argument, while CFOP
                        // uses 0. For example, the same ALIQ_ICMS value is written with 0 in
                        // C857/C897 but with 2 here.
                        sb.writeSPEDField(x.ALIQ_ICMS_004, 2);
                        sb.writeSPEDField(x.VL_OPR_005, 2);
                        sb.writeSPEDField(x.VL_BC_ICMS_006, 2);
                        sb.writeSPEDField(x.VL_ICMS_007, 2);
                        sb.writeSPEDField(x.COD_OBS_008, false, 255);
                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        public static void writeRegistroC895(StreamWriter file, List<RegistroC895> lr)
        {
            try
            {
                foreach (RegistroC895 x in lr)
                {
                    if (x.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(x.REG_001, true, 4);
                        // COD_OBS goes through the numeric overload here, while C890 writes its
                        // COD_OBS_008 as text.
                        sb.writeSPEDField(x.COD_OBS_002, 0);
                        sb.writeSPEDField(x.TXT_COMPL_003, false, 255);
                        file.WriteLine(sb);
                        // The C897 adjustments are written only under a C895 whose own line was
                        // written.
                        writeRegistroC897(file, x.C897);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Uses the same field layout and overload choices as writeRegistroC857, but reads from
        /// RegistroC897 and is reached only through writeRegistroC895.
        /// </summary>
        public static void writeRegistroC897(StreamWriter file, List<RegistroC897> lr)
        {
            try
            {
                foreach (RegistroC897 x in lr)
                {
                    if (x.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(x.REG_001, true, 4);
                        sb.writeSPEDField(x.COD_AJ_002, false, 255);
                        sb.writeSPEDField(x.DESCR_COMPL_AJ_003, false, 255);
                        sb.writeSPEDField(x.COD_ITEM_004, false, 255);
                        sb.writeSPEDField(x.VL_BC_ICMS_005, 0);
                        sb.writeSPEDField(x.ALIQ_ICMS_006, 0);
                        sb.writeSPEDField(x.VL_ICMS_007, 0);
                        sb.writeSPEDField(x.VL_OUTROS_008, 0);
                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes the Block C closing line. The line count is taken as stored in QTD_LIN_C_002, not
        /// counted here, so it must be set on the record before this call.
        /// </summary>
        public static void writeRegistroC990(StreamWriter file, RegistroC990 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.QTD_LIN_C_002, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
    }
}
