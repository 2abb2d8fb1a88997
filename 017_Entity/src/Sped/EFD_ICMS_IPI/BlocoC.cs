/*
 * Models a block of records as a tree of plain objects and counts the records filled in. BlocoC
 * holds an opening record, a closing record and lists of top-level records. Each of those holds
 * its own children as single objects or lists, nested up to three levels below it, as in C400,
 * C405, C420, C425. Constructors create every child object and list, so callers only set fields,
 * add list items and set REG_001 on each record that should count. QuantRegistros adds 1 for a
 * record's own REG_001, when isEmpty does not flag it, plus the QuantRegistros of every child, so
 * a call on BlocoC walks the entire tree on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class BlocoC
    {
        /// <summary>
        /// IND_OPER of the documents: 0 entry, 1 exit.
        /// </summary>
        public enum IND_OPER
        {
            ENTRADA = 0,
            SAIDA = 1,
            /// <summary>
            /// Entrada and Saida are aliases with the same values as ENTRADA and SAIDA, so parsing
            /// either spelling yields the same value and the two compare equal. ToString on such a
            /// value may return either name, so the output text should not be relied on.
            /// </summary>
            Entrada = ENTRADA,
            Saida = SAIDA
        }

        public RegistroC001 C001 { get; set; }
        public RegistroC990 C990 { get; set; }
        public List<RegistroC100> C100 { get; set; }
        public List<RegistroC300> C300 { get; set; }
        public List<RegistroC350> C350 { get; set; }
        public List<RegistroC400> C400 { get; set; }
        public List<RegistroC495> C495 { get; set; }
        public List<RegistroC500> C500 { get; set; }
        public List<RegistroC600> C600 { get; set; }
        public List<RegistroC700> C700 { get; set; }
        public List<RegistroC800> C800 { get; set; }
        public List<RegistroC860> C860 { get; set; }

        /// <summary>
        /// Creates the opening and closing records and an empty list for each top-level record
        /// type. The sums in QuantRegistros rely on none of these being replaced with null.
        /// </summary>
        public BlocoC()
        {
            C001 = new RegistroC001();
            C990 = new RegistroC990();
            C100 = new List<RegistroC100>();
            C300 = new List<RegistroC300>();
            C350 = new List<RegistroC350>();
            C400 = new List<RegistroC400>();
            C495 = new List<RegistroC495>();
            C500 = new List<RegistroC500>();
            C600 = new List<RegistroC600>();
            C700 = new List<RegistroC700>();
            C800 = new List<RegistroC800>();
            C860 = new List<RegistroC860>();
        }

        /// <summary>
        /// Sums the opening and closing records plus each list's subtree counts. Example: C001 and
        /// C990 set (2), two C100 items whose subtrees count 5 and 3, and one C800 with two C810
        /// (C815 unset) and one C850 (1 + 2 + 1 = 4) give 2 + 5 + 3 + 4 = 14.
        /// </summary>
        public int QuantRegistros => C001.QuantRegistros + C990.QuantRegistros + C100.Sum(i => i.QuantRegistros) + C300.Sum(i => i.QuantRegistros) + C350.Sum(i => i.QuantRegistros) + C400.Sum(i => i.QuantRegistros) + C495.Sum(i => i.QuantRegistros) + C500.Sum(i => i.QuantRegistros) + C600.Sum(i => i.QuantRegistros) + C700.Sum(i => i.QuantRegistros) + C800.Sum(i => i.QuantRegistros) + C860.Sum(i => i.QuantRegistros);
    }

    public class RegistroC001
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
        /// Stored as int, not as the nested IND_MOV enum, so an enum member needs a cast such as
        /// (int)IND_MOV._0. No range check keeps it to 0 or 1.
        /// </summary>
        public int IND_MOV_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC100
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// IND_OPER_002 is a plain int. A value from BlocoC.IND_OPER needs a cast; for example,
        /// (int)BlocoC.IND_OPER.SAIDA gives 1.
        /// </summary>
        public int IND_OPER_002 { get; set; }
        public int IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public int COD_MOD_005 { get; set; }
        public int COD_SIT_006 { get; set; }
        /// <summary>
        /// SER_007 and NUM_DOC_008 are ints, so a value put into them keeps no leading zeros and
        /// must fit in int range.
        /// </summary>
        public int SER_007 { get; set; }
        public int NUM_DOC_008 { get; set; }
        public string CHV_NFE_009 { get; set; }
        /// <summary>
        /// The dates and amounts from here on are nullable, so an unset value (null) stays distinct
        /// from zero or a default date. Code that reads them must handle null.
        /// </summary>
        public DateTime? DT_DOC_010 { get; set; }
        public DateTime? DT_E_S_011 { get; set; }
        public decimal? VL_DOC_012 { get; set; }
        public string IND_PGTO_013 { get; set; }
        public decimal? VL_DESC_014 { get; set; }
        public decimal? VL_ABAT_NT_015 { get; set; }
        public decimal? VL_MERC_016 { get; set; }
        /// <summary>
        /// IND_FRT_017 is a nullable int, so "no value" is kept apart from 0.
        /// </summary>
        public int? IND_FRT_017 { get; set; }
        public decimal? VL_FRT_018 { get; set; }
        public decimal? VL_SEG_019 { get; set; }
        public decimal? VL_OUT_DA_020 { get; set; }
        public decimal? VL_BC_ICMS_021 { get; set; }
        public decimal? VL_ICMS_022 { get; set; }
        public decimal? VL_BC_ICMS_ST_023 { get; set; }
        public decimal? VL_ICMS_ST_024 { get; set; }
        public decimal? VL_IPI_025 { get; set; }
        public decimal? VL_PIS_026 { get; set; }
        public decimal? VL_COFINS_027 { get; set; }
        public decimal? VL_PIS_ST_028 { get; set; }
        public decimal? VL_COFINS_ST_029 { get; set; }
        /// <summary>
        /// C101, C105, C130, C140 and C160 are single objects created by the constructor. They are
        /// never null on a new record and join the count only once their REG_001 is set, so whether
        /// they are present is shown by REG_001 and not by null.
        /// </summary>
        public RegistroC101 C101 { get; set; }
        public RegistroC105 C105 { get; set; }
        public List<RegistroC110> C110 { get; set; }
        public List<RegistroC120> C120 { get; set; }
        public RegistroC130 C130 { get; set; }
        public RegistroC140 C140 { get; set; }
        public RegistroC160 C160 { get; set; }
        public List<RegistroC165> C165 { get; set; }
        public List<RegistroC170> C170 { get; set; }
        public List<RegistroC185> C185 { get; set; }
        public List<RegistroC186> C186 { get; set; }
        public List<RegistroC190> C190 { get; set; }
        public List<RegistroC195> C195 { get; set; }
        /// <summary>
        /// Unlike the other fields, UF_PART has no numeric suffix. It takes no part in
        /// QuantRegistros and is held only as a value on the record.
        /// </summary>
        public string UF_PART { get; set; }

        /// <summary>
        /// Creates every single child and child list, so QuantRegistros can read all of them. A
        /// caller that swaps in null for any of them makes the count throw.
        /// </summary>
        public RegistroC100()
        {
            C101 = new RegistroC101();
            C105 = new RegistroC105();
            C110 = new List<RegistroC110>();
            C120 = new List<RegistroC120>();
            C130 = new RegistroC130();
            C140 = new RegistroC140();
            C160 = new RegistroC160();
            C165 = new List<RegistroC165>();
            C170 = new List<RegistroC170>();
            C185 = new List<RegistroC185>();
            C186 = new List<RegistroC186>();
            C190 = new List<RegistroC190>();
            C195 = new List<RegistroC195>();
        }

        /// <summary>
        /// Adds this record, its single children and every child list. Example: REG_001 set (1),
        /// C101 to C160 left unset (0), two C170 counting 2 (one set C176 child) and 1, and one set
        /// C190 (1) give 1 + 0 + 3 + 1 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C101.QuantRegistros + C105.QuantRegistros + C110.Sum(i => i.QuantRegistros) + C120.Sum(i => i.QuantRegistros) + C130.QuantRegistros + C140.QuantRegistros + C160.QuantRegistros + C165.Sum(i => i.QuantRegistros) + C170.Sum(i => i.QuantRegistros) + C185.Sum(i => i.QuantRegistros) + C186.Sum(i => i.QuantRegistros) + C190.Sum(i => i.QuantRegistros) + C195.Sum(i => i.QuantRegistros);
        /// <summary>
        /// Counts only the C100 line itself, leaving out the single children and lists that
        /// QuantRegistros adds.
        /// </summary>
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC101
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// These amounts are non-nullable decimals, so an unset value reads as 0 and is
        /// indistinguishable from an explicit zero.
        /// </summary>
        public decimal VL_FCP_UF_DEST_002 { get; set; }
        public decimal VL_ICMS_UF_DEST_003 { get; set; }
        public decimal VL_ICMS_UF_REM_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC105
    {
        public string REG_001 { get; set; }
        public string OPER_002 { get; set; }
        public string UF_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC110
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// COD_INF_002 is an int here, so codes with leading zeros lose them.
        /// </summary>
        public int COD_INF_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }
        public List<RegistroC111> C111 { get; set; }
        public List<RegistroC112> C112 { get; set; }
        public List<RegistroC113> C113 { get; set; }
        public List<RegistroC114> C114 { get; set; }
        public List<RegistroC115> C115 { get; set; }
        public List<RegistroC116> C116 { get; set; }

        /// <summary>
        /// Starts all six child lists empty. A C110 with no children counts only itself.
        /// </summary>
        public RegistroC110()
        {
            C111 = new List<RegistroC111>();
            C112 = new List<RegistroC112>();
            C113 = new List<RegistroC113>();
            C114 = new List<RegistroC114>();
            C115 = new List<RegistroC115>();
            C116 = new List<RegistroC116>();
        }

        /// <summary>
        /// Children are counted whether or not this record's REG_001 is set. Example: REG_001 set,
        /// one set C113 and two set C116 give 1 + 1 + 2 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C111.Sum(i => i.QuantRegistros) + C112.Sum(i => i.QuantRegistros) + C113.Sum(i => i.QuantRegistros) + C114.Sum(i => i.QuantRegistros) + C115.Sum(i => i.QuantRegistros) + C116.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC111
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public string IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC112
    {
        public string REG_001 { get; set; }
        public string COD_DA_002 { get; set; }
        public string UF_003 { get; set; }
        public string NUM_DA_004 { get; set; }
        public string COD_AUT_005 { get; set; }
        public string VL_DA_006 { get; set; }
        public string DT_VCTO_007 { get; set; }
        public string DT_PGTO_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC113
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// These indicators and COD_MOD_005 are ints, while SER_006 and NUM_DOC_008 stay strings.
        /// </summary>
        public int IND_OPER_002 { get; set; }
        public int IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public int COD_MOD_005 { get; set; }
        public string SER_006 { get; set; }
        public string SUB_007 { get; set; }
        public string NUM_DOC_008 { get; set; }
        /// <summary>
        /// DT_DOC_009 is a non-nullable DateTime, so an unset date reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime DT_DOC_009 { get; set; }
        public string CHV_DOCe_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC114
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string ECF_FAB_003 { get; set; }
        public string ECF_CX_004 { get; set; }
        /// <summary>
        /// Two separate properties, NUM_DOC_005 and NUM_DOC_006, both exist. Each is stored
        /// independently as given.
        /// </summary>
        public string NUM_DOC_005 { get; set; }
        public string NUM_DOC_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC115
    {
        public string REG_001 { get; set; }
        public string IND_CARGA_OPER_002 { get; set; }
        public string CNPJ_COL_003 { get; set; }
        public string IE_COL_004 { get; set; }
        public string CPF_COL_005 { get; set; }
        public string COD_MUN_COL_006 { get; set; }
        public string CNPJ_ENTG_007 { get; set; }
        public string IE_ENTG_008 { get; set; }
        public string CPF_ENTG_009 { get; set; }
        public string COD_MUN_ENTG_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC116
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public string NR_SAT_003 { get; set; }
        public string CHV_CFE_004 { get; set; }
        public string NUM_CFE_005 { get; set; }
        /// <summary>
        /// DT_DOC_006 is a non-nullable DateTime and defaults to DateTime.MinValue when unset.
        /// NR_SAT_003 and NUM_CFE_005 are strings.
        /// </summary>
        public DateTime DT_DOC_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC120
    {
        public string REG_001 { get; set; }
        public string COD_DOC_IMP_002 { get; set; }
        public string NUM_DOC_IMP_003 { get; set; }
        public string PIS_IMP_004 { get; set; }
        public string COFINS_IMP_005 { get; set; }
        public string NUM_ACDRAW_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC130
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// All amounts here are non-nullable decimals that default to 0.
        /// </summary>
        public decimal VL_SERV_NT_002 { get; set; }
        public decimal VL_BC_ISSQN_003 { get; set; }
        public decimal VL_ISSQN_004 { get; set; }
        public decimal VL_BC_IRRF_005 { get; set; }
        public decimal VL_IRRF_006 { get; set; }
        public decimal VL_BC_PREV_007 { get; set; }
        public decimal VL_PREV_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC140
    {
        public string REG_001 { get; set; }
        public string IND_EMIT_002 { get; set; }
        public string IND_TIT_003 { get; set; }
        public string DESC_TIT_004 { get; set; }
        public string NUM_TIT_005 { get; set; }
        /// <summary>
        /// QTD_PARC_006 is a decimal, not an int, so nothing restricts it to whole numbers.
        /// </summary>
        public decimal QTD_PARC_006 { get; set; }
        public decimal VL_TIT_007 { get; set; }
        public List<RegistroC141> C141 { get; set; }

        public RegistroC140()
        {
            // Starts C141 empty. RegistroC100 always holds one C140, so C141 entries added here
            // are reachable through C100's count.
            C141 = new List<RegistroC141>();
        }

        /// <summary>
        /// C141 entries count even when this record's REG_001 is empty. Example: empty REG_001 and
        /// two set C141 give 0 + 2 = 2, and that 2 reaches C100's total.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C141.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC141
    {
        public string REG_001 { get; set; }
        public string NUM_PARC_002 { get; set; }
        /// <summary>
        /// DT_VCTO_003 is a non-nullable DateTime defaulting to DateTime.MinValue. VL_PARC_004
        /// defaults to 0.
        /// </summary>
        public DateTime DT_VCTO_003 { get; set; }
        public decimal VL_PARC_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC160
    {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; }
        public string VEIC_ID_003 { get; set; }
        /// <summary>
        /// QTD_VOL_004 is a decimal while PESO_BRT_005 and PESO_LIQ_006 are strings, so numeric
        /// values here are stored in two different forms.
        /// </summary>
        public decimal QTD_VOL_004 { get; set; }
        public string PESO_BRT_005 { get; set; }
        public string PESO_LIQ_006 { get; set; }
        public string UF_ID_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC165
    {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; }
        public string VEIC_ID_003 { get; set; }
        public string COD_AUT_004 { get; set; }
        public string NR_PASSE_005 { get; set; }
        public string HORA_006 { get; set; }
        public string TEMPER_007 { get; set; }
        /// <summary>
        /// Unlike RegistroC160, QTD_VOL_008 and the weights here are all strings, stored as given.
        /// </summary>
        public string QTD_VOL_008 { get; set; }
        public string PESO_BRT_009 { get; set; }
        public string PESO_LIQ_010 { get; set; }
        public string NOM_MOT_011 { get; set; }
        public string CPF_012 { get; set; }
        public string UF_ID_013 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC170
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// NUM_ITEM_002 and CFOP_011 are ints, while CST_ICMS_010 stays a string, so any leading
        /// zeros in CST values are kept.
        /// </summary>
        public int NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string DESCR_COMPL_004 { get; set; }
        public decimal QTD_005 { get; set; }
        public string UNID_006 { get; set; }
        public decimal VL_ITEM_007 { get; set; }
        public decimal VL_DESC_008 { get; set; }
        /// <summary>
        /// IND_MOV_009 and IND_APUR_019 are plain ints with no range check.
        /// </summary>
        public int IND_MOV_009 { get; set; }
        public string CST_ICMS_010 { get; set; }
        public int CFOP_011 { get; set; }
        public string COD_NAT_012 { get; set; }
        public decimal VL_BC_ICMS_013 { get; set; }
        public decimal ALIQ_ICMS_014 { get; set; }
        public decimal VL_ICMS_015 { get; set; }
        public decimal VL_BC_ICMS_ST_016 { get; set; }
        public decimal ALIQ_ST_017 { get; set; }
        public decimal VL_ICMS_ST_018 { get; set; }
        public int IND_APUR_019 { get; set; }
        public string CST_IPI_020 { get; set; }
        public string COD_ENQ_021 { get; set; }
        public decimal VL_BC_IPI_022 { get; set; }
        public decimal ALIQ_IPI_023 { get; set; }
        public decimal VL_IPI_024 { get; set; }
        public string CST_PIS_025 { get; set; }
        public decimal VL_BC_PIS_026 { get; set; }
        public decimal ALIQ_PIS_027 { get; set; }
        /// <summary>
        /// Only these quantity-based values are nullable. The other amounts default to 0 when
        /// unset.
        /// </summary>
        public decimal? QUANT_BC_PIS_028 { get; set; }
        public decimal? ALIQ_PIS_029 { get; set; }
        public decimal VL_PIS_030 { get; set; }
        public string CST_COFINS_031 { get; set; }
        public decimal VL_BC_COFINS_032 { get; set; }
        public decimal ALIQ_COFINS_033 { get; set; }
        public decimal? QUANT_BC_COFINS_034 { get; set; }
        public decimal? ALIQ_COFINS_035 { get; set; }
        public decimal VL_COFINS_036 { get; set; }
        public string COD_CTA_037 { get; set; }
        public decimal VL_ABAT_NT_038 { get; set; }
        /// <summary>
        /// C172 and C177 to C180 are single objects created by the constructor. The others are
        /// lists, and each child joins the count only when its own REG_001 is set.
        /// </summary>
        public List<RegistroC171> C171 { get; set; }
        public RegistroC172 C172 { get; set; }
        public List<RegistroC173> C173 { get; set; }
        public List<RegistroC174> C174 { get; set; }
        public List<RegistroC175> C175 { get; set; }
        public List<RegistroC176> C176 { get; set; }
        public RegistroC177 C177 { get; set; }
        public RegistroC178 C178 { get; set; }
        public RegistroC179 C179 { get; set; }
        public RegistroC180 C180 { get; set; }
        public List<RegistroC181> C181 { get; set; }

        /// <summary>
        /// Creates all eleven children so QuantRegistros never meets null on a new record.
        /// </summary>
        public RegistroC170()
        {
            C171 = new List<RegistroC171>();
            C172 = new RegistroC172();
            C173 = new List<RegistroC173>();
            C174 = new List<RegistroC174>();
            C175 = new List<RegistroC175>();
            C176 = new List<RegistroC176>();
            C177 = new RegistroC177();
            C178 = new RegistroC178();
            C179 = new RegistroC179();
            C180 = new RegistroC180();
            C181 = new List<RegistroC181>();
        }

        /// <summary>
        /// Example: REG_001 set, one set C176, C172 and C177 to C180 left unset, and two set C181
        /// give 1 + 1 + 0 + 2 = 4. That result then feeds into the parent C100's count.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C171.Sum(i => i.QuantRegistros) + C172.QuantRegistros + C173.Sum(i => i.QuantRegistros) + C174.Sum(i => i.QuantRegistros) + C175.Sum(i => i.QuantRegistros) + C176.Sum(i => i.QuantRegistros) + C177.QuantRegistros + C178.QuantRegistros + C179.QuantRegistros + C180.QuantRegistros + C181.Sum(i => i.QuantRegistros);
        /// <summary>
        /// Counts only this item record and none of its children.
        /// </summary>
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC171
    {
        public string REG_001 { get; set; }
        public string NUM_TANQUE_002 { get; set; }
        public string QTDE_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC172
    {
        public string REG_001 { get; set; }
        public string VL_BC_ISSQN_002 { get; set; }
        public string ALIQ_ISSQN_003 { get; set; }
        public string VL_ISSQN_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC173
    {
        public string REG_001 { get; set; }
        public string LOTE_MED_002 { get; set; }
        public string QTD_ITEM_003 { get; set; }
        public string DT_FAB_004 { get; set; }
        public string DT_VAL_005 { get; set; }
        public string IND_MED_006 { get; set; }
        public string TP_PROD_007 { get; set; }
        public string VL_TAB_MAX_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC174
    {
        public string REG_001 { get; set; }
        public string IND_ARM_002 { get; set; }
        public string NUM_ARM_003 { get; set; }
        public string DESCR_COMPL_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC175
    {
        public string REG_001 { get; set; }
        public string IND_VEIC_OPER_002 { get; set; }
        public string CNPJ_003 { get; set; }
        public string UF_004 { get; set; }
        public string CHASSI_VEIC_005 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC176
    {
        public string REG_001 { get; set; }
        public string COD_MOD_ULT_E_002 { get; set; }
        public string NUM_DOC_ULT_E_003 { get; set; }
        public string SER_ULT_E_004 { get; set; }
        public string DT_ULT_E_005 { get; set; }
        public string COD_PART_ULT_E_006 { get; set; }
        public string QUANT_ULT_E_007 { get; set; }
        public string VL_UNIT_ULT_E_008 { get; set; }
        public string VL_UNIT_BC_ST_009 { get; set; }
        public string CHAVE_NFE_ULT_E_010 { get; set; }
        public string NUM_ITEM_ULT_E_011 { get; set; }
        public string VL_UNIT_BC_ICMS_ULT_E_012 { get; set; }
        public string ALIQ_ICMS_ULT_E_013 { get; set; }
        public string VL_UNIT_LIMITE_BC_ICMS_ULT_E_014 { get; set; }
        public string VL_UNIT_ICMS_ULT_E_015 { get; set; }
        public string ALIQ_ST_ULT_E_016 { get; set; }
        public string VL_UNIT_RES_017 { get; set; }
        public string COD_RESP_RET_018 { get; set; }
        public string COD_MOT_RES_019 { get; set; }
        public string CHAVE_NFE_RET_020 { get; set; }
        public string COD_PART_NFE_RET_021 { get; set; }
        public string SER_NFE_RET_022 { get; set; }
        public string NUM_NFE_RET_023 { get; set; }
        public string ITEM_NFE_RET_024 { get; set; }
        public string COD_DA_025 { get; set; }
        public string NUM_DA_026 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC177
    {
        public string REG_001 { get; set; }
        public string COD_SELO_IPI_002 { get; set; }
        public string QT_SELO_IPI_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC178
    {
        public string REG_001 { get; set; }
        public string CL_ENQ_002 { get; set; }
        public string VL_UNID_003 { get; set; }
        public string QUANT_PAD_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC179
    {
        public string REG_001 { get; set; }
        public string BC_ST_ORIG_DEST_002 { get; set; }
        public string ICMS_ST_REP_003 { get; set; }
        public string ICMS_ST_COMPL_004 { get; set; }
        public string BC_RET_005 { get; set; }
        public string ICMS_RET_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC180
    {
        public string REG_001 { get; set; }
        public string COD_RESP_RET_002 { get; set; }
        public string QUANT_CONV_003 { get; set; }
        public string UNID_004 { get; set; }
        public string VL_UNIT_CONV_005 { get; set; }
        public string VL_UNIT_ICMS_OP_CONV_006 { get; set; }
        public string VL_UNIT_BC_ICMS_ST_CONV_007 { get; set; }
        public string VL_UNIT_ICMS_ST_CONV_008 { get; set; }
        public string VL_UNIT_FCP_ST_CONV_009 { get; set; }
        public string COD_DA_010 { get; set; }
        public string NUM_DA_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC181
    {
        public string REG_001 { get; set; }
        public string COD_MOT_REST_COMPL_002 { get; set; }
        /// <summary>
        /// QUANT_CONV_003 and the unit values are non-nullable decimals that default to 0.
        /// DT_DOC_SAIDA_010 defaults to DateTime.MinValue.
        /// </summary>
        public decimal QUANT_CONV_003 { get; set; }
        public string UNID_004 { get; set; }
        public string COD_MOD_SAIDA_005 { get; set; }
        public string SERIE_SAIDA_006 { get; set; }
        public string ECF_FAB_SAIDA_007 { get; set; }
        public string NUM_DOC_SAIDA_008 { get; set; }
        public string CHV_DFE_SAIDA_009 { get; set; }
        public DateTime DT_DOC_SAIDA_010 { get; set; }
        public string NUM_ITEM_SAIDA_011 { get; set; }
        public decimal VL_UNIT_CONV_SAIDA_012 { get; set; }
        public decimal VL_UNIT_ICMS_OP_ESTOQUE_CONV_SAIDA_013 { get; set; }
        public decimal VL_UNIT_ICMS_ST_ESTOQUE_CONV_SAIDA_014 { get; set; }
        public decimal VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_SAIDA_015 { get; set; }
        public decimal VL_UNIT_ICMS_NA_OPERACAO_CONV_SAIDA_016 { get; set; }
        public decimal VL_UNIT_ICMS_OP_CONV_SAIDA_017 { get; set; }
        public decimal VL_UNIT_ICMS_ST_CONV_REST_018 { get; set; }
        public decimal VL_UNIT_FCP_ST_CONV_REST_019 { get; set; }
        public decimal VL_UNIT_ICMS_ST_CONV_COMPL_020 { get; set; }
        public decimal VL_UNIT_FCP_ST_CONV_COMPL_021 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC185
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// Unlike RegistroC170, NUM_ITEM_002 and CFOP_005 are strings here, so values copied from a
        /// C170 need conversion.
        /// </summary>
        public string NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string CST_ICMS_004 { get; set; }
        public string CFOP_005 { get; set; }
        public string COD_MOT_REST_COMPL_006 { get; set; }
        public decimal QUANT_CONV_007 { get; set; }
        public string UNID_008 { get; set; }
        public decimal VL_UNIT_CONV_009 { get; set; }
        public decimal VL_UNIT_ICMS_NA_OPERACAO_CONV_010 { get; set; }
        public decimal VL_UNIT_ICMS_OP_CONV_011 { get; set; }
        public decimal VL_UNIT_ICMS_OP_ESTOQUE_CONV_012 { get; set; }
        public decimal VL_UNIT_ICMS_ST_ESTOQUE_CONV_013 { get; set; }
        public decimal VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_014 { get; set; }
        public decimal VL_UNIT_ICMS_ST_CONV_REST_015 { get; set; }
        public decimal VL_UNIT_FCP_ST_CONV_REST_016 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC186
    {
        public string REG_001 { get; set; }
        public string NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string CST_ICMS_004 { get; set; }
        public string CFOP_005 { get; set; }
        public string COD_MOT_REST_COMPL_006 { get; set; }
        /// <summary>
        /// The quantity and unit values are decimals defaulting to 0, and DT_DOC_ENTRADA_013
        /// defaults to DateTime.MinValue.
        /// </summary>
        public decimal QUANT_CONV_007 { get; set; }
        public string UNID_008 { get; set; }
        public string COD_MOD_ENTRADA_009 { get; set; }
        public string SERIE_ENTRADA_010 { get; set; }
        public string NUM_DOC_ENTRADA_011 { get; set; }
        public string CHV_DFE_ENTRADA_012 { get; set; }
        public DateTime DT_DOC_ENTRADA_013 { get; set; }
        public string NUM_ITEM_ENTRADA_014 { get; set; }
        public decimal VL_UNIT_CONV_ENTRADA_015 { get; set; }
        public decimal VL_UNIT_ICMS_OP_CONV_ENTRADA_016 { get; set; }
        public decimal VL_UNIT_BC_ICMS_ST_CONV_ENTRADA_017 { get; set; }
        public decimal VL_UNIT_ICMS_ST_CONV_ENTRADA_018 { get; set; }
        public decimal VL_UNIT_FCP_ST_CONV_ENTRADA_019 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC190
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        /// <summary>
        /// CFOP_003 is an int and the amounts are non-nullable decimals, while COD_OBS_012 is a
        /// string.
        /// </summary>
        public int CFOP_003 { get; set; }
        public decimal ALIQ_ICMS_004 { get; set; }
        public decimal VL_OPR_005 { get; set; }
        public decimal VL_BC_ICMS_006 { get; set; }
        public decimal VL_ICMS_007 { get; set; }
        public decimal VL_BC_ICMS_ST_008 { get; set; }
        public decimal VL_ICMS_ST_009 { get; set; }
        public decimal VL_RED_BC_010 { get; set; }
        public decimal VL_IPI_011 { get; set; }
        public string COD_OBS_012 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC195
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// COD_OBS_002 is an int, while RegistroC190.COD_OBS_012 is a string, so matching the two
        /// needs conversion.
        /// </summary>
        public int COD_OBS_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }
        public List<RegistroC197> C197 { get; set; }

        public RegistroC195()
        {
            C197 = new List<RegistroC197>();
        }

        /// <summary>
        /// Example: REG_001 set with two set C197 gives 1 + 2 = 3. The C197 entries count even if
        /// REG_001 here is empty.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C197.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC197
    {
        public string REG_001 { get; set; }
        public string COD_AJ_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public string COD_ITEM_004 { get; set; }
        public string VL_BC_ICMS_005 { get; set; }
        public string ALIQ_ICMS_006 { get; set; }
        /// <summary>
        /// VL_ICMS_007 is the only decimal; the other values in this record are strings.
        /// </summary>
        public decimal VL_ICMS_007 { get; set; }
        public string VL_OUTROS_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC300
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string SER_003 { get; set; }
        public string SUB_004 { get; set; }
        public string NUM_DOC_INI_005 { get; set; }
        public string NUM_DOC_FIN_006 { get; set; }
        public string DT_DOC_007 { get; set; }
        public string VL_DOC_008 { get; set; }
        public string VL_PIS_009 { get; set; }
        public string VL_COFINS_010 { get; set; }
        public string COD_CTA_011 { get; set; }
        public List<RegistroC310> C310 { get; set; }
        public List<RegistroC320> C320 { get; set; }

        /// <summary>
        /// Creates both child lists. C320 entries carry their own C321 list, so this record's count
        /// reaches two levels down.
        /// </summary>
        public RegistroC300()
        {
            C310 = new List<RegistroC310>();
            C320 = new List<RegistroC320>();
        }

        /// <summary>
        /// Example: REG_001 set (1), one set C310 (1), and two set C320 whose subtrees count 1 + 3
        /// and 1 + 0 give 1 + 1 + 4 + 1 = 7.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C310.Sum(i => i.QuantRegistros) + C320.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC310
    {
        public string REG_001 { get; set; }
        public string NUM_DOC_CANC_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC320
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        /// <summary>
        /// VL_ICMS_007 is a decimal defaulting to 0, while the other values are strings.
        /// </summary>
        public decimal VL_ICMS_007 { get; set; }
        public string VL_RED_BC_008 { get; set; }
        public string COD_OBS_009 { get; set; }
        public List<RegistroC321> C321 { get; set; }

        public RegistroC320()
        {
            C321 = new List<RegistroC321>();
        }

        /// <summary>
        /// Adds the C321 entries to this record's own 0 or 1, whether or not REG_001 is set.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C321.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC321
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string QTD_003 { get; set; }
        public string UNID_004 { get; set; }
        public string VL_ITEM_005 { get; set; }
        public string VL_DESC_006 { get; set; }
        public string VL_BC_ICMS_007 { get; set; }
        public string VL_ICMS_008 { get; set; }
        public string VL_PIS_009 { get; set; }
        public string VL_COFINS_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC350
    {
        public string REG_001 { get; set; }
        public string SER_002 { get; set; }
        public string SUB_SER_003 { get; set; }
        public string NUM_DOC_004 { get; set; }
        public string DT_DOC_005 { get; set; }
        public string CNPJ_CPF_006 { get; set; }
        public string VL_MERC_007 { get; set; }
        public string VL_DOC_008 { get; set; }
        public string VL_DESC_009 { get; set; }
        public string VL_PIS_010 { get; set; }
        public string VL_COFINS_011 { get; set; }
        public string COD_CTA_012 { get; set; }
        public List<RegistroC370> C370 { get; set; }
        public List<RegistroC390> C390 { get; set; }

        public RegistroC350()
        {
            C370 = new List<RegistroC370>();
            C390 = new List<RegistroC390>();
        }

        /// <summary>
        /// Example: REG_001 set with three set C370 and one set C390 gives 1 + 3 + 1 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C370.Sum(i => i.QuantRegistros) + C390.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC370
    {
        public string REG_001 { get; set; }
        public string NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string QTD_004 { get; set; }
        public string UNID_005 { get; set; }
        public string VL_ITEM_006 { get; set; }
        public string VL_DESC_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC390
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        /// <summary>
        /// As in the other summary records, VL_ICMS_007 is the only decimal.
        /// </summary>
        public decimal VL_ICMS_007 { get; set; }
        public string VL_RED_BC_008 { get; set; }
        public string COD_OBS_009 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC400
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string ECF_MOD_003 { get; set; }
        public string ECF_FAB_004 { get; set; }
        public string ECF_CX_005 { get; set; }
        public List<RegistroC405> C405 { get; set; }

        public RegistroC400()
        {
            // Starts C405 empty. This record's count covers everything below it, down to C425 and
            // C470.
            C405 = new List<RegistroC405>();
        }

        /// <summary>
        /// Example: REG_001 set (1) and one C405 whose subtree counts 10, namely C405 1, C410 1,
        /// one C420 with two C425 (3), one C460 with C465 and two C470 (4) and one C490 (1), give 1
        /// + 10 = 11.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C405.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC405
    {
        public string REG_001 { get; set; }
        public string DT_DOC_002 { get; set; }
        public string CRO_003 { get; set; }
        public string CRZ_004 { get; set; }
        public string NUM_COO_FIN_005 { get; set; }
        public string GT_FIN_006 { get; set; }
        public string VL_BRT_007 { get; set; }
        /// <summary>
        /// C410 is a single object created by the constructor; it counts only when its REG_001 is
        /// set.
        /// </summary>
        public RegistroC410 C410 { get; set; }
        public List<RegistroC420> C420 { get; set; }
        public List<RegistroC460> C460 { get; set; }
        public List<RegistroC490> C490 { get; set; }

        public RegistroC405()
        {
            C410 = new RegistroC410();
            C420 = new List<RegistroC420>();
            C460 = new List<RegistroC460>();
            C490 = new List<RegistroC490>();
        }

        /// <summary>
        /// Adds this record, the single C410 and the three child lists, each list contributing its
        /// own subtree counts.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C410.QuantRegistros + C420.Sum(i => i.QuantRegistros) + C460.Sum(i => i.QuantRegistros) + C490.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC410
    {
        public string REG_001 { get; set; }
        public string VL_PIS_002 { get; set; }
        public string VL_COFINS_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC420
    {
        public string REG_001 { get; set; }
        public string COD_TOT_PAR_002 { get; set; }
        public string VLR_ACUM_TOT_003 { get; set; }
        public string NR_TOT_004 { get; set; }
        public string DESCR_NR_TOT_005 { get; set; }
        public List<RegistroC425> C425 { get; set; }

        public RegistroC420()
        {
            C425 = new List<RegistroC425>();
        }

        /// <summary>
        /// Example: REG_001 set with two set C425 gives 1 + 2 = 3.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C425.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC425
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string QTD_003 { get; set; }
        public string UNID_004 { get; set; }
        public string VL_ITEM_005 { get; set; }
        public string VL_PIS_006 { get; set; }
        public string VL_COFINS_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC460
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string COD_SIT_003 { get; set; }
        public string NUM_DOC_004 { get; set; }
        public string DT_DOC_005 { get; set; }
        public string VL_DOC_006 { get; set; }
        public string VL_PIS_007 { get; set; }
        public string VL_COFINS_008 { get; set; }
        public string CPF_CNPJ_009 { get; set; }
        public string NOM_ADQ_010 { get; set; }
        /// <summary>
        /// C465 is a single object and C470 a list, both created by the constructor.
        /// </summary>
        public RegistroC465 C465 { get; set; }
        public List<RegistroC470> C470 { get; set; }

        public RegistroC460()
        {
            C465 = new RegistroC465();
            C470 = new List<RegistroC470>();
        }

        /// <summary>
        /// Example: REG_001 set, C465 left unset and three set C470 give 1 + 0 + 3 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C465.QuantRegistros + C470.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC465
    {
        public string REG_001 { get; set; }
        public string CHV_CFE_002 { get; set; }
        public string NUM_CCF_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC470
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string QTD_003 { get; set; }
        public string QTD_CANC_004 { get; set; }
        public string UNID_005 { get; set; }
        public string VL_ITEM_006 { get; set; }
        public string CST_ICMS_007 { get; set; }
        public string CFOP_008 { get; set; }
        public string ALIQ_ICMS_009 { get; set; }
        public string VL_PIS_010 { get; set; }
        public string VL_COFINS_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC490
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        /// <summary>
        /// VL_ICMS_007 is a decimal; the rest stay strings.
        /// </summary>
        public decimal VL_ICMS_007 { get; set; }
        public string COD_OBS_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC495
    {
        public string REG_001 { get; set; }
        public string ALIQ_ICMS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string QTD_004 { get; set; }
        public string QTD_CANC_005 { get; set; }
        public string UNID_006 { get; set; }
        public string VL_ITEM_007 { get; set; }
        public string VL_DESC_008 { get; set; }
        public string VL_CANC_009 { get; set; }
        public string VL_ACMO_010 { get; set; }
        public string VL_BC_ICMS_011 { get; set; }
        public string VL_ICMS_012 { get; set; }
        public string VL_ISEN_013 { get; set; }
        public string VL_NT_014 { get; set; }
        public string VL_ICMS_ST_015 { get; set; }

        /// <summary>
        /// Held directly in BlocoC's C495 list with no children, so it adds only 0 or 1.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC500
    {
        public string REG_001 { get; set; }
        public string IND_OPER_002 { get; set; }
        public string IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public string COD_MOD_005 { get; set; }
        /// <summary>
        /// COD_SIT_006 is the only int in this record; every other value, the dates included, is a
        /// string stored as given.
        /// </summary>
        public int COD_SIT_006 { get; set; }
        public string SER_007 { get; set; }
        public string SUB_008 { get; set; }
        public string COD_CONS_009 { get; set; }
        public string NUM_DOC_010 { get; set; }
        public string DT_DOC_011 { get; set; }
        public string DT_E_S_012 { get; set; }
        public string VL_DOC_013 { get; set; }
        public string VL_DESC_014 { get; set; }
        public string VL_FORN_015 { get; set; }
        public string VL_SERV_NT_016 { get; set; }
        public string VL_TERC_017 { get; set; }
        public string VL_DA_018 { get; set; }
        public string VL_BC_ICMS_019 { get; set; }
        public string VL_ICMS_020 { get; set; }
        public string VL_BC_ICMS_ST_021 { get; set; }
        public string VL_ICMS_ST_022 { get; set; }
        public string COD_INF_023 { get; set; }
        public string VL_PIS_024 { get; set; }
        public string VL_COFINS_025 { get; set; }
        public string TP_LIGACAO_026 { get; set; }
        public string COD_GRUPO_TENSAO_027 { get; set; }
        public string CHV_DOCe_028 { get; set; }
        public string FIN_DOCe_029 { get; set; }
        public string CHV_DOCe_REF_030 { get; set; }
        public string IND_DEST_031 { get; set; }
        public string COD_MUN_DEST_032 { get; set; }
        public string COD_CTA_033 { get; set; }
        public string COD_MOD_DOC_REF_034 { get; set; }
        public string HASH_DOC_REF_035 { get; set; }
        public string SER_DOC_REF_036 { get; set; }
        public string NUM_DOC_REF_037 { get; set; }
        public string MES_DOC_REF_038 { get; set; }
        public string ENERG_INJET_039 { get; set; }
        public string OUTRAS_DED_040 { get; set; }
        public List<RegistroC510> C510 { get; set; }
        public List<RegistroC590> C590 { get; set; }

        public RegistroC500()
        {
            C510 = new List<RegistroC510>();
            C590 = new List<RegistroC590>();
        }

        /// <summary>
        /// Example: REG_001 set, four set C510 and one set C590 give 1 + 4 + 1 = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C510.Sum(i => i.QuantRegistros) + C590.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC510
    {
        public string REG_001 { get; set; }
        public string NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string COD_CLASS_004 { get; set; }
        public string QTD_005 { get; set; }
        public string UNID_006 { get; set; }
        public string VL_ITEM_007 { get; set; }
        public string VL_DESC_008 { get; set; }
        public string CST_ICMS_009 { get; set; }
        public string CFOP_010 { get; set; }
        public string VL_BC_ICMS_011 { get; set; }
        public string ALIQ_ICMS_012 { get; set; }
        public string VL_ICMS_013 { get; set; }
        public string VL_BC_ICMS_ST_014 { get; set; }
        public string ALIQ_ST_015 { get; set; }
        public string VL_ICMS_ST_016 { get; set; }
        public string IND_REC_017 { get; set; }
        public string COD_PART_018 { get; set; }
        public string VL_PIS_019 { get; set; }
        public string VL_COFINS_020 { get; set; }
        public string COD_CTA_021 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC590
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        /// <summary>
        /// VL_ICMS_007 is a decimal defaulting to 0; the other amounts are strings.
        /// </summary>
        public decimal VL_ICMS_007 { get; set; }
        public string VL_BC_ICMS_ST_008 { get; set; }
        public string VL_ICMS_ST_009 { get; set; }
        public string VL_RED_BC_010 { get; set; }
        public string COD_OBS_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC600
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string COD_MUN_003 { get; set; }
        public string SER_004 { get; set; }
        public string SUB_005 { get; set; }
        public string COD_CONS_006 { get; set; }
        public string QTD_CONS_007 { get; set; }
        public string QTD_CANC_008 { get; set; }
        public string DT_DOC_009 { get; set; }
        public string VL_DOC_010 { get; set; }
        public string VL_DESC_011 { get; set; }
        public string CONS_012 { get; set; }
        public string VL_FORN_013 { get; set; }
        public string VL_SERV_NT_014 { get; set; }
        public string VL_TERC_015 { get; set; }
        public string VL_DA_016 { get; set; }
        public string VL_BC_ICMS_017 { get; set; }
        public string VL_ICMS_018 { get; set; }
        public string VL_BC_ICMS_ST_019 { get; set; }
        public string VL_ICMS_ST_020 { get; set; }
        public string VL_PIS_021 { get; set; }
        public string VL_COFINS_022 { get; set; }
        public List<RegistroC601> C601 { get; set; }
        public List<RegistroC610> C610 { get; set; }
        public List<RegistroC690> C690 { get; set; }

        public RegistroC600()
        {
            C601 = new List<RegistroC601>();
            C610 = new List<RegistroC610>();
            C690 = new List<RegistroC690>();
        }

        /// <summary>
        /// Example: REG_001 set, one set C601, two set C610 and one set C690 give 1 + 1 + 2 + 1 =
        /// 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C601.Sum(i => i.QuantRegistros) + C610.Sum(i => i.QuantRegistros) + C690.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC601
    {
        public string REG_001 { get; set; }
        public string NUM_DOC_CANC_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC610
    {
        public string REG_001 { get; set; }
        public string COD_CLASS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string QTD_004 { get; set; }
        public string UNID_005 { get; set; }
        public string VL_ITEM_006 { get; set; }
        public string VL_DESC_007 { get; set; }
        public string CST_ICMS_008 { get; set; }
        public string CFOP_009 { get; set; }
        public string ALIQ_ICMS_010 { get; set; }
        public string VL_BC_ICMS_011 { get; set; }
        public string VL_ICMS_012 { get; set; }
        public string VL_BC_ICMS_ST_013 { get; set; }
        public string VL_ICMS_ST_014 { get; set; }
        public string VL_PIS_015 { get; set; }
        public string VL_COFINS_016 { get; set; }
        public string COD_CTA_017 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC690
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        public decimal VL_ICMS_007 { get; set; }
        public string VL_RED_BC_008 { get; set; }
        public string VL_BC_ICMS_ST_009 { get; set; }
        public string VL_ICMS_ST_010 { get; set; }
        public string COD_OBS_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC700
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string SER_003 { get; set; }
        public string NRO_ORD_INI_004 { get; set; }
        public string NRO_ORD_FIN_005 { get; set; }
        public string DT_DOC_INI_006 { get; set; }
        public string DT_DOC_FIN_007 { get; set; }
        public string NOM_MEST_008 { get; set; }
        public string CHV_COD_DIG_009 { get; set; }
        public List<RegistroC790> C790 { get; set; }

        public RegistroC700()
        {
            C790 = new List<RegistroC790>();
        }

        /// <summary>
        /// Each C790 brings its own C791 list. Example: REG_001 set with two C790, each holding one
        /// set C791, gives 1 + 2 + 2 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C790.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC790
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        public decimal VL_ICMS_007 { get; set; }
        public string VL_BC_ICMS_ST_008 { get; set; }
        public string VL_ICMS_ST_009 { get; set; }
        public string VL_RED_BC_010 { get; set; }
        public string COD_OBS_011 { get; set; }
        public List<RegistroC791> C791 { get; set; }

        public RegistroC790()
        {
            C791 = new List<RegistroC791>();
        }

        /// <summary>
        /// Adds the C791 entries to this record's own 0 or 1.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C791.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC791
    {
        public string REG_001 { get; set; }
        public string UF_002 { get; set; }
        public string VL_BC_ICMS_ST_003 { get; set; }
        public string VL_ICMS_ST_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC800
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// COD_MOD_002, COD_SIT_003, NUM_CFE_004 and NR_SAT_010 are ints, so they must fit int
        /// range and keep no leading zeros.
        /// </summary>
        public int COD_MOD_002 { get; set; }
        public int COD_SIT_003 { get; set; }
        public int NUM_CFE_004 { get; set; }
        /// <summary>
        /// DT_DOC_005 is nullable, unlike the date fields in C860 and C116, so an unset date stays
        /// null here.
        /// </summary>
        public DateTime? DT_DOC_005 { get; set; }
        public decimal VL_CFE_006 { get; set; }
        public decimal VL_PIS_007 { get; set; }
        public decimal VL_COFINS_008 { get; set; }
        public string CNPJ_CPF_009 { get; set; }
        public int NR_SAT_010 { get; set; }
        public string CHV_CFE_011 { get; set; }
        public decimal VL_DESC_012 { get; set; }
        public decimal VL_MERC_013 { get; set; }
        public decimal VL_OUT_DA_014 { get; set; }
        public decimal VL_ICMS_015 { get; set; }
        public decimal VL_PIS_ST_016 { get; set; }
        public decimal VL_COFINS_ST_017 { get; set; }
        public List<RegistroC810> C810 { get; set; }
        public List<RegistroC850> C850 { get; set; }
        public List<RegistroC855> C855 { get; set; }

        public RegistroC800()
        {
            C810 = new List<RegistroC810>();
            C850 = new List<RegistroC850>();
            C855 = new List<RegistroC855>();
        }

        /// <summary>
        /// Example: REG_001 set, two C810 with C815 unset, one set C850 and no C855 give 1 + 2 + 1
        /// + 0 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C810.Sum(i => i.QuantRegistros) + C850.Sum(i => i.QuantRegistros) + C855.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC810
    {
        public string REG_001 { get; set; }
        public int NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal QTD_004 { get; set; }
        public string UNID_005 { get; set; }
        public decimal VL_ITEM_006 { get; set; }
        public string CST_ICMS_007 { get; set; }
        public int CFOP_008 { get; set; }
        /// <summary>
        /// ALIQ_ICMS, VL_BC_ICMS and VL_ICMS have no numeric suffix, unlike the fields before them.
        /// All are decimals defaulting to 0.
        /// </summary>
        public decimal ALIQ_ICMS { get; set; }
        public RegistroC815 C815 { get; set; }
        public decimal VL_BC_ICMS { get; set; }
        public decimal VL_ICMS { get; set; }

        public RegistroC810()
        {
            C815 = new RegistroC815();
        }

        /// <summary>
        /// C815 is a single object, so each item counts 1 or 2, depending on whether C815's REG_001
        /// is set.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C815.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC815
    {
        public string REG_001 { get; set; }
        public string COD_MOT_REST_COMPL_002 { get; set; }
        public string QUANT_CONV_003 { get; set; }
        public string UNID_004 { get; set; }
        public string VL_UNIT_CONV_005 { get; set; }
        public string VL_UNIT_ICMS_NA_OPERACAO_CONV_006 { get; set; }
        /// <summary>
        /// Only VL_UNIT_ICMS_OP_CONV_007 is a decimal. The other unit values are strings, unlike
        /// their decimal counterparts in RegistroC181 and RegistroC185.
        /// </summary>
        public decimal VL_UNIT_ICMS_OP_CONV_007 { get; set; }
        public string VL_UNIT_ICMS_OP_ESTOQUE_CONV_008 { get; set; }
        public string VL_UNIT_ICMS_ST_ESTOQUE_CONV_009 { get; set; }
        public string VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_010 { get; set; }
        public string VL_UNIT_ICMS_ST_CONV_REST_011 { get; set; }
        public string VL_UNIT_FCP_ST_CONV_REST_012 { get; set; }
        public string VL_UNIT_ICMS_ST_CONV_COMPL_013 { get; set; }
        public string VL_UNIT_FCP_ST_CONV_COMPL_014 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC850
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public int CFOP_003 { get; set; }
        public decimal ALIQ_ICMS_004 { get; set; }
        public decimal VL_OPR_005 { get; set; }
        public decimal VL_BC_ICMS_006 { get; set; }
        public decimal VL_ICMS_007 { get; set; }
        public string COD_OBS_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC855
    {
        public string REG_001 { get; set; }
        public int COD_OBS_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }
        public List<RegistroC857> C857 { get; set; }

        public RegistroC855()
        {
            C857 = new List<RegistroC857>();
        }

        /// <summary>
        /// Example: REG_001 set with three set C857 gives 1 + 3 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C857.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC857
    {
        public string REG_001 { get; set; }
        public string COD_AJ_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public string COD_ITEM_004 { get; set; }
        /// <summary>
        /// These four values are ints, while RegistroC197 holds the same kinds of values as strings
        /// and a decimal, so a copy between them needs conversion.
        /// </summary>
        public int VL_BC_ICMS_005 { get; set; }
        public int ALIQ_ICMS_006 { get; set; }
        public int VL_ICMS_007 { get; set; }
        public int VL_OUTROS_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC860
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public int NR_SAT_003 { get; set; }
        /// <summary>
        /// DT_DOC_004 is a non-nullable DateTime, so an unset date reads as DateTime.MinValue.
        /// DOC_INI_005 and DOC_FIM_006 are ints.
        /// </summary>
        public DateTime DT_DOC_004 { get; set; }
        public int DOC_INI_005 { get; set; }
        public int DOC_FIM_006 { get; set; }
        public List<RegistroC870> C870 { get; set; }
        public List<RegistroC890> C890 { get; set; }
        public List<RegistroC895> C895 { get; set; }

        public RegistroC860()
        {
            C870 = new List<RegistroC870>();
            C890 = new List<RegistroC890>();
            C895 = new List<RegistroC895>();
        }

        /// <summary>
        /// Example: REG_001 set (1), two C870 each with C880 set (2 + 2), one set C890 (1), and one
        /// C895 with one set C897 (2) give 1 + 4 + 1 + 2 = 8.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C870.Sum(i => i.QuantRegistros) + C890.Sum(i => i.QuantRegistros) + C895.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC870
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_003 { get; set; }
        public string UNID_004 { get; set; }
        public string CST_ICMS_005 { get; set; }
        public int CFOP_006 { get; set; }
        public RegistroC880 C880 { get; set; }

        public RegistroC870()
        {
            C880 = new RegistroC880();
        }

        /// <summary>
        /// Adds the single C880, created by the constructor, which counts only once its REG_001 is
        /// set.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C880.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC880
    {
        public string REG_001 { get; set; }
        public string COD_MOT_REST_COMPL_002 { get; set; }
        public string QUANT_CONV_003 { get; set; }
        public string UNID_004 { get; set; }
        public string VL_UNIT_CONV_005 { get; set; }
        public string VL_UNIT_ICMS_NA_OPERACAO_CONV_006 { get; set; }
        public string VL_UNIT_ICMS_OP_CONV_007 { get; set; }
        public string VL_UNIT_ICMS_OP_ESTOQUE_CONV_008 { get; set; }
        public string VL_UNIT_ICMS_ST_ESTOQUE_CONV_009 { get; set; }
        public string VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_010 { get; set; }
        public string VL_UNIT_ICMS_ST_CONV_REST_011 { get; set; }
        public string VL_UNIT_FCP_ST_CONV_REST_012 { get; set; }
        public string VL_UNIT_ICMS_ST_CONV_COMPL_013 { get; set; }
        public string VL_UNIT_FCP_ST_CONV_COMPL_014 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC890
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public int CFOP_003 { get; set; }
        public decimal ALIQ_ICMS_004 { get; set; }
        public decimal VL_OPR_005 { get; set; }
        public decimal VL_BC_ICMS_006 { get; set; }
        public decimal VL_ICMS_007 { get; set; }
        public string COD_OBS_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC895
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// COD_OBS_002 is an int, matching RegistroC195 and RegistroC855.
        /// </summary>
        public int COD_OBS_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }
        public List<RegistroC897> C897 { get; set; }

        public RegistroC895()
        {
            C897 = new List<RegistroC897>();
        }

        /// <summary>
        /// C897 entries count whether or not this record's REG_001 is set.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C897.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC897
    {
        public string REG_001 { get; set; }
        public string COD_AJ_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public string COD_ITEM_004 { get; set; }
        /// <summary>
        /// Ints, as in RegistroC857, so copying from string or decimal sources needs conversion.
        /// </summary>
        public int VL_BC_ICMS_005 { get; set; }
        public int ALIQ_ICMS_006 { get; set; }
        public int VL_ICMS_007 { get; set; }
        public int VL_OUTROS_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroC990
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// Nothing here fills QTD_LIN_C_002; it keeps the caller's value, separate from
        /// BlocoC.QuantRegistros.
        /// </summary>
        public int QTD_LIN_C_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
