/*
 * Models a block of records as an object tree and counts the filled-in records in it. BlocoB holds
 * the opening and closing records, lists of B020, B030, B350, B420, B440 and B460, and single B470
 * and B500 objects; B020, B030 and B500 in turn hold lists of child records. Every class has a
 * QuantRegistros that adds 1 for its own non-empty REG_001 and then the counts of its children, so
 * a call on BlocoB walks the whole tree. Almost every field is a string stored as given; only
 * IND_MOV_002 and QTD_LIN_B_002 are integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class BlocoB
    {
        public RegistroB001 b001 { get; set; }
        public RegistroB990 b990 { get; set; }
        public List<RegistroB020> b020 { get; set; }
        public List<RegistroB030> b030 { get; set; }
        public List<RegistroB350> b350 { get; set; }
        public List<RegistroB420> b420 { get; set; }
        public List<RegistroB440> b440 { get; set; }
        public List<RegistroB460> b460 { get; set; }
        public RegistroB470 b470 { get; set; }
        public RegistroB500 b500 { get; set; }

        /// <summary>
        /// Builds every list and single child so the sums never meet null. B470 and B500 are single
        /// objects rather than lists, so they exist from the start and count only once their
        /// REG_001 is set.
        /// </summary>
        public BlocoB()
        {
            b001 = new RegistroB001();
            b990 = new RegistroB990();
            b020 = new List<RegistroB020>();
            b030 = new List<RegistroB030>();
            b350 = new List<RegistroB350>();
            b420 = new List<RegistroB420>();
            b440 = new List<RegistroB440>();
            b460 = new List<RegistroB460>();
            b470 = new RegistroB470();
            b500 = new RegistroB500();
        }

        /// <summary>
        /// Walks the tree on every read with no caching. Example: b001 and b990 set (2), two b020
        /// items each with one b025 child (2 + 2), and b500 set with three b510 entries (1 + 3)
        /// give 2 + 4 + 4 = 10.
        /// </summary>
        public int QuantRegistros => b001.QuantRegistros + b990.QuantRegistros + b020.Sum(i => i.QuantRegistros) + b030.Sum(i => i.QuantRegistros) + b350.Sum(i => i.QuantRegistros) + b420.Sum(i => i.QuantRegistros) + b440.Sum(i => i.QuantRegistros) + b460.Sum(i => i.QuantRegistros) + b470.QuantRegistros + b500.QuantRegistros;
    }

    public class RegistroB001
    {
        /// <summary>
        /// IND_MOV values: 0 the block has data, 1 it has none.
        /// </summary>
        public enum IND_MOV
        {
            _0 = 0,
            _1 = 1
        }

        public string REG_001 { get; set; }
        /// <summary>
        /// Stored as int rather than as the nested IND_MOV enum, so assigning an enum member needs
        /// a cast such as (int)IND_MOV._1. Nothing here keeps it to 0 or 1.
        /// </summary>
        public int IND_MOV_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB020
    {
        public string REG_001 { get; set; }
        public string IND_OPER_002 { get; set; }
        public string IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public string COD_MOD_005 { get; set; }
        public string COD_SIT_006 { get; set; }
        public string SER_007 { get; set; }
        public string NUM_DOC_008 { get; set; }
        public string CHV_NFE_009 { get; set; }
        public string DT_DOC_010 { get; set; }
        public string COD_MUN_SERV_011 { get; set; }
        public string VL_CONT_012 { get; set; }
        public string VL_MAT_TERC_013 { get; set; }
        public string VL_SUB_014 { get; set; }
        public string VL_ISNT_ISS_015 { get; set; }
        public string VL_DED_BC_016 { get; set; }
        public string VL_BC_ISS_017 { get; set; }
        public string VL_BC_ISS_RT_018 { get; set; }
        public string VL_ISS_RT_019 { get; set; }
        public string VL_ISS_020 { get; set; }
        public string COD_INF_OBS_021 { get; set; }
        public List<RegistroB025> b025 { get; set; }

        /// <summary>
        /// Starts b025 empty. Each B025 added later is counted by this record's QuantRegistros.
        /// </summary>
        public RegistroB020()
        {
            b025 = new List<RegistroB025>();
        }

        /// <summary>
        /// Adds the b025 counts even when this record's own REG_001 is empty, so children set under
        /// an unset parent still raise the total. Example: REG_001 set and two b025 entries with
        /// REG_001 set give 1 + 2 = 3.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + b025.Sum(i => i.QuantRegistros);
        /// <summary>
        /// Counts only this record and ignores b025; QuantRegistros covers the subtree.
        /// </summary>
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB025
    {
        public string REG_001 { get; set; }
        public string VL_CONT_P_002 { get; set; }
        public string VL_BC_ISS_P_003 { get; set; }
        public string ALIQ_ISS_004 { get; set; }
        public string VL_ISS_P_005 { get; set; }
        public string VL_ISNT_ISS_P_006 { get; set; }
        public string COD_SERV_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB030
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string SER_003 { get; set; }
        public string NUM_DOC_INI_004 { get; set; }
        public string NUM_DOC_FIN_005 { get; set; }
        public string DT_DOC_006 { get; set; }
        public string QTD_CANC_007 { get; set; }
        public string VL_CONT_008 { get; set; }
        public string VL_ISNT_ISS_009 { get; set; }
        public string VL_BC_ISS_010 { get; set; }
        public string VL_ISS_011 { get; set; }
        public string COD_INF_OBS_012 { get; set; }
        public List<RegistroB035> b035 { get; set; }

        public RegistroB030()
        {
            b035 = new List<RegistroB035>();
        }

        /// <summary>
        /// Follows the same scheme as RegistroB020, with b035 as the only child list. One set
        /// record with one set b035 gives 2.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + b035.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB035
    {
        public string REG_001 { get; set; }
        public string VL_CONT_P_002 { get; set; }
        public string VL_BC_ISS_P_003 { get; set; }
        public string ALIQ_ISS_004 { get; set; }
        public string VL_ISS_P_005 { get; set; }
        public string VL_ISNT_ISS_P_006 { get; set; }
        public string COD_SERV_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB350
    {
        public string REG_001 { get; set; }
        public string COD_CTD_002 { get; set; }
        public string CTA_ISS_003 { get; set; }
        public string CTA_COSIF_004 { get; set; }
        public string QTD_OCOR_005 { get; set; }
        public string COD_SERV_006 { get; set; }
        public string VL_CONT_007 { get; set; }
        public string VL_BC_ISS_008 { get; set; }
        public string ALIQ_ISS_009 { get; set; }
        public string VL_ISS_010 { get; set; }
        public string COD_INF_OBS_011 { get; set; }

        /// <summary>
        /// A leaf record: its count depends only on REG_001, and QTD_OCOR_005 and the other string
        /// fields are stored without parsing or checks.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB420
    {
        public string REG_001 { get; set; }
        public string VL_CONT_002 { get; set; }
        public string VL_BC_ISS_003 { get; set; }
        public string ALIQ_ISS_004 { get; set; }
        public string VL_ISNT_ISS_005 { get; set; }
        public string VL_ISS_006 { get; set; }
        public string COD_SERV_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB440
    {
        public string REG_001 { get; set; }
        public string IND_OPER_002 { get; set; }
        public string COD_PART_003 { get; set; }
        public string VL_CONT_RT_004 { get; set; }
        public string VL_BC_ISS_RT_005 { get; set; }
        public string VL_ISS_RT_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB460
    {
        public string REG_001 { get; set; }
        public string IND_DED_002 { get; set; }
        public string VL_DED_003 { get; set; }
        public string NUM_PROC_004 { get; set; }
        public string IND_PROC_005 { get; set; }
        public string PROC_006 { get; set; }
        public string COD_INF_OBS_007 { get; set; }
        public string IND_OBR_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB470
    {
        public string REG_001 { get; set; }
        public string VL_CONT_002 { get; set; }
        public string VL_MAT_TERC_003 { get; set; }
        public string VL_MAT_PROP_004 { get; set; }
        public string VL_SUB_005 { get; set; }
        public string VL_ISNT_006 { get; set; }
        public string VL_DED_BC_007 { get; set; }
        public string VL_BC_ISS_008 { get; set; }
        public string VL_BC_ISS_RT_009 { get; set; }
        public string VL_ISS_010 { get; set; }
        public string VL_ISS_RT_011 { get; set; }
        public string VL_DED_012 { get; set; }
        public string VL_ISS_REC_013 { get; set; }
        public string VL_ISS_ST_014 { get; set; }
        public string VL_ISS_REC_UNI_015 { get; set; }

        /// <summary>
        /// BlocoB always holds exactly one B470 object. It stays out of the total until REG_001 is
        /// set, because the count is not tied to whether the object exists.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB500
    {
        public string REG_001 { get; set; }
        public string VL_REC_002 { get; set; }
        public string QTD_PROF_003 { get; set; }
        public string VL_OR_004 { get; set; }
        public List<RegistroB510> b510 { get; set; }

        public RegistroB500()
        {
            b510 = new List<RegistroB510>();
        }

        /// <summary>
        /// The b510 entries are counted even while this record's REG_001 is empty. Because BlocoB
        /// always holds a B500, children added here raise BlocoB's total on their own. Example:
        /// empty REG_001 and two set b510 entries give 0 + 2 = 2.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + b510.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB510
    {
        public string REG_001 { get; set; }
        public string IND_PROF_002 { get; set; }
        public string IND_ESC_003 { get; set; }
        public string IND_SOC_004 { get; set; }
        public string CPF_005 { get; set; }
        public string NOME_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroB990
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// Nothing in this code sets QTD_LIN_B_002; it keeps whatever the caller assigns, separate
        /// from the computed QuantRegistros.
        /// </summary>
        public int QTD_LIN_B_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
