/*
 * Builds an in-memory tree of D-block records for the EFD ICMS/IPI file and counts the records it
 * holds. BlocoD owns an opening D001, a closing D990 and one list for each top-level record type.
 * RegistroD100, D110, D160, D750 and D760 own their own single children or lists in turn. Every
 * constructor pre-creates its single children and empty lists, so walking a freshly built tree
 * meets no null member. QuantRegistros works bottom-up: each record adds 1 when isEmpty reports
 * its REG_001 as not empty, plus the sums from its children, and BlocoD adds up every member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Root of the block. Every setter is public, so a caller can replace any list, and a list set
    /// to null makes QuantRegistros throw at its Sum call.
    /// </summary>
    public class BlocoD
    {
        public RegistroD001 D001 { get; set; }
        public RegistroD990 D990 { get; set; }
        public List<RegistroD100> D100 { get; set; }
        public List<RegistroD300> D300 { get; set; }
        public List<RegistroD350> D350 { get; set; }
        public List<RegistroD400> D400 { get; set; }
        public List<RegistroD500> D500 { get; set; }
        public List<RegistroD600> D600 { get; set; }
        public List<RegistroD695> D695 { get; set; }
        public List<RegistroD700> D700 { get; set; }
        public List<RegistroD750> D750 { get; set; }

        public BlocoD()
        {
            // D001 and D990 start with REG_001 at its default null, so whether they count before
            // being filled depends on how isEmpty treats null.
            D001 = new RegistroD001();
            D990 = new RegistroD990();
            D100 = new List<RegistroD100>();
            D300 = new List<RegistroD300>();
            D350 = new List<RegistroD350>();
            D400 = new List<RegistroD400>();
            D500 = new List<RegistroD500>();
            D600 = new List<RegistroD600>();
            D695 = new List<RegistroD695>();
            D700 = new List<RegistroD700>();
            D750 = new List<RegistroD750>();
        }

        /// <summary>
        /// D001 and D990 contribute their own flag, and each list item contributes its whole
        /// subtree. Example: D001 and D990 filled, one D100 with its own REG_001 set and two filled
        /// D190 items, and every other child counting 0, gives 1 + 1 + (1 + 2) = 4.
        /// </summary>
        public int QuantRegistros => D001.QuantRegistros + D990.QuantRegistros + D100.Sum(i => i.QuantRegistros) + D300.Sum(i => i.QuantRegistros) + D350.Sum(i => i.QuantRegistros) + D400.Sum(i => i.QuantRegistros) + D500.Sum(i => i.QuantRegistros) + D600.Sum(i => i.QuantRegistros) + D695.Sum(i => i.QuantRegistros) + D700.Sum(i => i.QuantRegistros) + D750.Sum(i => i.QuantRegistros);
    }

    public class RegistroD001
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// IND_MOV_002 is a plain int, so an unset value reads as 0 and cannot be told apart from
        /// an explicit 0.
        /// </summary>
        public int IND_MOV_002 { get; set; }

        /// <summary>
        /// With no children, QuantRegistros and QuantRegistroUnico are the same expression. On
        /// parent records only QuantRegistroUnico leaves out the subtree.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Each field's numeric suffix gives its position in the record layout. D101, D140, D150 and
    /// D170 are single children, and the rest are lists.
    /// </summary>
    public class RegistroD100
    {
        public string REG_001 { get; set; }
        public int IND_OPER_002 { get; set; } //C(001) - N * 0 aquisição, 1 prestação
        public int IND_EMIT_003 { get; set; } //C(001) - N * 0 própria, 1 terceiros
        public string COD_PART_004 { get; set; } //C(060) - N *
        public string COD_MOD_005 { get; set; } //C(002) - N *
        public int COD_SIT_006 { get; set; } //N(002) - N *
        public string SER_007 { get; set; } //C(004) - N
        public string SUB_008 { get; set; } //C(003) - N
        public int NUM_DOC_009 { get; set; } //N(009) - N *
        public string CHV_CTE_010 { get; set; } //N(044) - N
        /// <summary>
        /// DT_DOC_011 and DT_A_P_012 are non-nullable DateTime, so an unset date holds
        /// DateTime.MinValue rather than an absent value.
        /// </summary>
        public DateTime DT_DOC_011 { get; set; } //N(008) - N *
        public DateTime DT_A_P_012 { get; set; } //N(008) - N
        public string TP_CTe_013 { get; set; } //N(001) - N
        public string CHV_CTE_REF_014 { get; set; } //N(044) - N
        public decimal VL_DOC_015 { get; set; } //N 2 N *
        public decimal VL_DESC_016 { get; set; } //N 2 N
        public int IND_FRT_017 { get; set; } //C(001) - N *
        public decimal VL_SERV_018 { get; set; } //N 2 N *
        public decimal VL_BC_ICMS_019 { get; set; } //N 2 N
        public decimal VL_ICMS_020 { get; set; } //N 2 N
        public decimal VL_NT_021 { get; set; } //N 2 N
        public string COD_INF_022 { get; set; } //C(006) - N
        public string COD_CTA_023 { get; set; } //C - N
        public string COD_MUN_ORIG_024 { get; set; } //N(007) - N
        public string COD_MUN_DEST_025 { get; set; } //N(007) - N
        public RegistroD101 D101 { get; set; }
        public List<RegistroD110> D110 { get; set; }
        public List<RegistroD130> D130 { get; set; }
        public RegistroD140 D140 { get; set; }
        public RegistroD150 D150 { get; set; }
        public List<RegistroD160> D160 { get; set; }
        public RegistroD170 D170 { get; set; }
        public List<RegistroD180> D180 { get; set; }
        public List<RegistroD190> D190 { get; set; }
        public List<RegistroD195> D195 { get; set; }

        public RegistroD100()
        {
            // Single children always exist after construction, so only their own REG_001 check
            // decides whether they reach the total.
            D101 = new RegistroD101();
            D110 = new List<RegistroD110>();
            D130 = new List<RegistroD130>();
            D140 = new RegistroD140();
            D150 = new RegistroD150();
            D160 = new List<RegistroD160>();
            D170 = new RegistroD170();
            D180 = new List<RegistroD180>();
            D190 = new List<RegistroD190>();
            D195 = new List<RegistroD195>();
        }

        /// <summary>
        /// Example: REG_001 set, D101 filled, three filled D190 items and nothing else counting
        /// gives 1 + 1 + 3 = 5. QuantRegistroUnico below would give 1 for the same record.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D101.QuantRegistros + D110.Sum(i => i.QuantRegistros) + D130.Sum(i => i.QuantRegistros) + D140.QuantRegistros + D150.QuantRegistros + D160.Sum(i => i.QuantRegistros) + D170.QuantRegistros + D180.Sum(i => i.QuantRegistros) + D190.Sum(i => i.QuantRegistros) + D195.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD101
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Owns a list of D120 items, and each one is counted through D120's own flag.
    /// </summary>
    public class RegistroD110
    {
        public string REG_001 { get; set; }
        public List<RegistroD120> D120 { get; set; }

        public RegistroD110()
        {
            D120 = new List<RegistroD120>();
        }

        /// <summary>
        /// Example: a filled D110 with two filled D120 items counts 1 + 2 = 3.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D120.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD120
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD130
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD140
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD150
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Holds one pre-created D161 and a list of D162 items.
    /// </summary>
    public class RegistroD160
    {
        public string REG_001 { get; set; }
        public RegistroD161 D161 { get; set; }
        public List<RegistroD162> D162 { get; set; }

        public RegistroD160()
        {
            D161 = new RegistroD161();
            D162 = new List<RegistroD162>();
        }

        /// <summary>
        /// Example: a filled D160 with a filled D161 and two filled D162 items counts 1 + 1 + 2 =
        /// 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D161.QuantRegistros + D162.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD161
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD162
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD170
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD180
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD190
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// CST_ICMS_002 is kept as a string while CFOP_003 is an int, so any leading zeros of the
        /// CST survive but the CFOP is held as a number.
        /// </summary>
        public string CST_ICMS_002 { get; set; } //N(003) - N *
        public int CFOP_003 { get; set; } //N(004) - N *
        public decimal ALIQ_ICMS_004 { get; set; } //N(006) 2 N
        public decimal VL_OPR_005 { get; set; } //N 2 N *
        public decimal VL_BC_ICMS_006 { get; set; } //N 2 N *
        public decimal VL_ICMS_007 { get; set; } //N 2 N *
        public decimal VL_RED_BC_008 { get; set; } //N 2 N *
        public string COD_OBS_009 { get; set; } //C(006) - N

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD737
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Top of a three-level chain D750 → D760 list → single D761.
    /// </summary>
    public class RegistroD750
    {
        public string REG_001 { get; set; }
        public List<RegistroD760> D760 { get; set; }

        public RegistroD750()
        {
            D760 = new List<RegistroD760>();
        }

        /// <summary>
        /// Example: a filled D750 with two D760 items, each filled along with its D761, counts 1 +
        /// 2 × (1 + 1) = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D760.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD760
    {
        public string REG_001 { get; set; }
        public RegistroD761 D761 { get; set; }

        public RegistroD760()
        {
            D761 = new RegistroD761();
        }

        /// <summary>
        /// A pre-created D761 adds to its parent's total only through its own REG_001 check.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D761.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroD761
    {
        public string REG_001 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record. BlocoD.QuantRegistros includes this record's own count, so a total read from
    /// the block covers D990 as well.
    /// </summary>
    public class RegistroD990
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// Nothing in these types sets QTD_LIN_D_002; it keeps whatever value a caller assigns.
        /// </summary>
        public int QTD_LIN_D_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
