/*
 * Builds the E block of the EFD ICMS/IPI file as a tree rooted at BlocoE and counts its records.
 * Unlike block D, each record's REG_001 here is a read-only property returning that record's own
 * code. Callers therefore cannot switch a record's flag off, and every instance of a type gets the
 * same isEmpty result. Constructors pre-create the single children (E110 under E100, E210 under
 * E200, E310 under E300, E520 under E500) and empty lists. A parent's total therefore always
 * includes its single child's subtree. QuantRegistros adds each record's flag to its children's
 * sums, and BlocoE adds up all its members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Root of the E block. Setters are public, so a list replaced by null makes QuantRegistros
    /// throw at its Sum call.
    /// </summary>
    public class BlocoE
    {
        public RegistroE001 e001 { get; set; }
        public RegistroE990 e990 { get; set; }
        public List<RegistroE100> e100 { get; set; }
        public List<RegistroE200> e200 { get; set; }
        public List<RegistroE300> e300 { get; set; }
        public List<RegistroE500> e500 { get; set; }

        public BlocoE()
        {
            e001 = new RegistroE001();
            e990 = new RegistroE990();
            e100 = new List<RegistroE100>();
            e200 = new List<RegistroE200>();
            e300 = new List<RegistroE300>();
            e500 = new List<RegistroE500>();
        }

        /// <summary>
        /// e990 contributes only its own-record flag (QuantRegistroUnico), while e001 and each list
        /// item contribute their full QuantRegistros. Example, assuming each fixed code counts as
        /// 1: e001, e990 and one E100 whose E110 has two E111 items, each with one E112, give 1 + 1
        /// + (1 + 1 + 2 × 2) = 8.
        /// </summary>
        public int QuantRegistros => e001.QuantRegistros + e990.QuantRegistroUnico + e100.Sum(i => i.QuantRegistros) + e200.Sum(i => i.QuantRegistros) + e300.Sum(i => i.QuantRegistros) + e500.Sum(i => i.QuantRegistros);
    }

    public class RegistroE001
    {
        public string REG_001 => "E001";
        /// <summary>
        /// IND_MOV_002 is a plain int, so an unset value reads as 0.
        /// </summary>
        public int IND_MOV_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Covers one period given by DT_INI_002 and DT_FIN_003. Both are non-nullable DateTime, so an
    /// unset date holds DateTime.MinValue.
    /// </summary>
    public class RegistroE100
    {
        public string REG_001 => "E100";
        public DateTime DT_INI_002 { get; set; }
        public DateTime DT_FIN_003 { get; set; }
        public RegistroE110 e110 { get; set; }

        public RegistroE100()
        {
            e110 = new RegistroE110();
        }

        /// <summary>
        /// e110 is always created by the constructor and carries a fixed code, so every E100 brings
        /// its E110 subtree into the count.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e110.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Fields 002 to 015 are the monetary totals of the period as decimals. The three child lists
    /// are counted below.
    /// </summary>
    public class RegistroE110
    {
        public string REG_001 => "E110";
        public decimal VL_TOT_DEBITOS_002 { get; set; }
        public decimal VL_AJ_DEBITOS_003 { get; set; }
        public decimal VL_TOT_AJ_DEBITOS_004 { get; set; }
        public decimal VL_ESTORNOS_CRED_005 { get; set; }
        public decimal VL_TOT_CREDITOS_006 { get; set; }
        public decimal VL_AJ_CREDITOS_007 { get; set; }
        public decimal VL_TOT_AJ_CREDITOS_008 { get; set; }
        public decimal VL_ESTORNOS_DEB_009 { get; set; }
        public decimal VL_SLD_CREDOR_ANT_010 { get; set; }
        public decimal VL_SLD_APURADO_011 { get; set; }
        public decimal VL_TOT_DED_012 { get; set; }
        public decimal VL_ICMS_RECOLHER_013 { get; set; }
        public decimal VL_SLD_CREDOR_TRANSPORTAR_014 { get; set; }
        public decimal DEB_ESP_015 { get; set; }
        public List<RegistroE111> e111 { get; set; }
        public List<RegistroE115> e115 { get; set; }
        public List<RegistroE116> e116 { get; set; }

        public RegistroE110()
        {
            e111 = new List<RegistroE111>();
            e115 = new List<RegistroE115>();
            e116 = new List<RegistroE116>();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: an E110 with one E111, two E115 and one
        /// E116 counts 1 + 1 + 2 + 1 = 5. This rises further if the E111 has E112 or E113 children.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e111.Sum(i => i.QuantRegistros) + e115.Sum(i => i.QuantRegistros) + e116.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Adjustment record with two lists of detail children, E112 and E113, both counted in its
    /// subtree.
    /// </summary>
    public class RegistroE111
    {
        public string REG_001 => "E111";
        public string COD_AJ_APUR_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public decimal VL_AJ_APUR_004 { get; set; }
        public List<RegistroE112> e112 { get; set; }
        public List<RegistroE113> e113 { get; set; }

        public RegistroE111()
        {
            e112 = new List<RegistroE112>();
            e113 = new List<RegistroE113>();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: one E112 and three E113 under an E111
        /// give 1 + 1 + 3 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e112.Sum(i => i.QuantRegistros) + e113.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE112
    {
        public string REG_001 => "E112";
        public string NUM_DA_002 { get; set; }
        public string NUM_PROC_003 { get; set; }
        /// <summary>
        /// IND_PROC_004 is a string here, while the matching field in E230 and E312 is an int.
        /// </summary>
        public string IND_PROC_004 { get; set; }
        public string PROC_005 { get; set; }
        public string TXT_COMPL_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Document-level detail of an adjustment. SER_004 is a string, while SUB_005 and NUM_DOC_006
    /// are ints, so leading zeros in those two are not kept.
    /// </summary>
    public class RegistroE113
    {
        public string REG_001 => "E113";
        public string COD_PART_002 { get; set; }
        public string COD_MOD_003 { get; set; }
        public string SER_004 { get; set; }
        public int SUB_005 { get; set; }
        public int NUM_DOC_006 { get; set; }
        /// <summary>
        /// Non-nullable, so an unset document date holds DateTime.MinValue.
        /// </summary>
        public DateTime DT_DOC_007 { get; set; }
        public string COD_ITEM_008 { get; set; }
        public decimal VL_AJ_ITEM_009 { get; set; }
        /// <summary>
        /// CHV_DOCe_010 comes last here, whereas in E313 the key is field 007, ahead of the date.
        /// </summary>
        public string CHV_DOCe_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE115
    {
        public string REG_001 => "E115";
        public string COD_INF_ADIC_002 { get; set; }
        public decimal VL_INF_ADIC_003 { get; set; }
        public string DESCR_COMPL_AJ_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE116
    {
        /// <summary>
        /// Codes of the ICMS obligations to be paid (COD_OR, table 5.4).
        /// </summary>
        public enum CODIGO_OBRIGACAO_ICMS
        {
            /// <summary>
            /// Each member's Description text is the three-digit code, while its numeric value is
            /// not padded. For example, RECOLHIMENTO_ICMS_ST has value 2 and description "002", so
            /// the int's ToString gives "2" and only the attribute keeps the padded form.
            /// </summary>
            [System.ComponentModel.Description("000")]
            RECOLHIMENTO_ICMS = 0,
            [System.ComponentModel.Description("002")]
            RECOLHIMENTO_ICMS_ST = 2,
            [System.ComponentModel.Description("999")]
            RECOLHIMENTO_ICMS_OUTRA_UF = 999
        }

        public string REG_001 => "E116";
        /// <summary>
        /// COD_OR_002 is a plain string, so the enum does not constrain it. A value taken from
        /// CODIGO_OBRIGACAO_ICMS has to be turned into text by the caller.
        /// </summary>
        public string COD_OR_002 { get; set; }
        public decimal VL_OR_003 { get; set; }
        /// <summary>
        /// DT_VCTO_004 is non-nullable, so an unset due date holds DateTime.MinValue.
        /// </summary>
        public DateTime DT_VCTO_004 { get; set; }
        public string COD_REC_005 { get; set; }
        public string NUM_PROC_006 { get; set; }
        public string IND_PROC_007 { get; set; }
        public string PROC_008 { get; set; }
        public string TXT_COMPL_009 { get; set; }
        /// <summary>
        /// MES_REF_010 is kept as a string, so its format is whatever the caller supplies.
        /// </summary>
        public string MES_REF_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Per-UF period record. Its single E210 is created in the constructor, so the E210 subtree is
    /// always part of this record's count.
    /// </summary>
    public class RegistroE200
    {
        public string REG_001 => "E200";
        public string UF_002 { get; set; }
        public DateTime DT_INI_003 { get; set; }
        public DateTime DT_FIN_004 { get; set; }
        public RegistroE210 e210 { get; set; }

        public RegistroE200()
        {
            e210 = new RegistroE210();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: an E200 whose E210 holds one E220 and one
        /// E250 counts 1 + (1 + 1 + 1) = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e210.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Fields 003 to 015 hold the ST totals as decimals. The E220 and E250 lists are counted below.
    /// </summary>
    public class RegistroE210
    {
        public string REG_001 => "E210";
        /// <summary>
        /// IND_MOV_ST_002 is an int, so an unset value reads as 0.
        /// </summary>
        public int IND_MOV_ST_002 { get; set; }
        public decimal VL_SLD_CRED_ANT_ST_003 { get; set; }
        public decimal VL_DEVOL_ST_004 { get; set; }
        public decimal VL_RESSARC_ST_005 { get; set; }
        public decimal VL_OUT_CRED_ST_006 { get; set; }
        public decimal VL_AJ_CREDITOS_ST_007 { get; set; }
        public decimal VL_RETENCAO_ST_008 { get; set; }
        public decimal VL_OUT_DEB_ST_009 { get; set; }
        public decimal VL_AJ_DEBITOS_ST_010 { get; set; }
        public decimal VL_SLD_DEV_ANT_ST_011 { get; set; }
        /// <summary>
        /// This identifier contains accented letters, which C# accepts. Any code that matches
        /// properties by their text name must use the same spelling.
        /// </summary>
        public decimal VL_DEDUÇÕES_ST_012 { get; set; }
        public decimal VL_ICMS_RECOL_ST_013 { get; set; }
        public decimal VL_SLD_CRED_ST_TRANSPORTAR_014 { get; set; }
        public decimal DEB_ESP_ST_015 { get; set; }
        public List<RegistroE220> e220 { get; set; }
        public List<RegistroE250> e250 { get; set; }

        public RegistroE210()
        {
            e220 = new List<RegistroE220>();
            e250 = new List<RegistroE250>();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: two E220 items each with one E230, plus
        /// one E250, give 1 + 2 × (1 + 1) + 1 = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e220.Sum(i => i.QuantRegistros) + e250.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Same shape as E111 within the ST group, with E230 and E240 lists as its details.
    /// </summary>
    public class RegistroE220
    {
        public string REG_001 => "E220";
        public string COD_AJ_APUR_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public decimal VL_AJ_APUR_004 { get; set; }
        public List<RegistroE230> e230 { get; set; }
        public List<RegistroE240> e240 { get; set; }

        public RegistroE220()
        {
            e230 = new List<RegistroE230>();
            e240 = new List<RegistroE240>();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: an E220 with two E230 and one E240 counts
        /// 1 + 2 + 1 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e230.Sum(i => i.QuantRegistros) + e240.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE230
    {
        public string REG_001 => "E230";
        public string NUM_DA_002 { get; set; }
        public string NUM_PROC_003 { get; set; }
        /// <summary>
        /// Stored as an int, unlike IND_PROC_004 in E112, so an unset value reads as 0.
        /// </summary>
        public int IND_PROC_004 { get; set; }
        public string PROC_005 { get; set; }
        public string TXT_COMPL_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Same fields and order as E113, with CHV_DOCe_010 last. SUB_005 and NUM_DOC_006 are ints.
    /// </summary>
    public class RegistroE240
    {
        public string REG_001 => "E240";
        public string COD_PART_002 { get; set; }
        public string COD_MOD_003 { get; set; }
        public string SER_004 { get; set; }
        public int SUB_005 { get; set; }
        public int NUM_DOC_006 { get; set; }
        public DateTime DT_DOC_007 { get; set; }
        public string COD_ITEM_008 { get; set; }
        public decimal VL_AJ_ITEM_009 { get; set; }
        public string CHV_DOCe_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Same fields as E116, but no enum is attached, so COD_OR_002 is free text.
    /// </summary>
    public class RegistroE250
    {
        public string REG_001 => "E250";
        public string COD_OR_002 { get; set; }
        public decimal VL_OR_003 { get; set; }
        public DateTime DT_VCTO_004 { get; set; }
        public string COD_REC_005 { get; set; }
        public string NUM_PROC_006 { get; set; }
        public string IND_PROC_007 { get; set; }
        public string PROC_008 { get; set; }
        public string TXT_COMPL_009 { get; set; }
        public string MES_REF_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Per-UF period record whose single E310 is created in the constructor, so the E310 subtree
    /// always counts with it.
    /// </summary>
    public class RegistroE300
    {
        public string REG_001 => "E300";
        public string UF_002 { get; set; }
        public DateTime DT_INI_003 { get; set; }
        public DateTime DT_FIN_004 { get; set; }
        public RegistroE310 e310 { get; set; }

        public RegistroE300()
        {
            e310 = new RegistroE310();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: an E300 whose E310 holds one E311 (with
        /// one E312) and two E316 counts 1 + (1 + 2 + 2) = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e310.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Fields 003 to 012 form the DIFAL group and fields 013 to 022 the FCP group. Each group
    /// follows the same sequence: prior balance, debits, other debits, credits, other credits,
    /// prior debtor balance, deductions, amount due, balance carried forward and special debits.
    /// </summary>
    public class RegistroE310
    {
        public string REG_001 => "E310";
        /// <summary>
        /// IND_MOV_FCP_DIFAL_002 is an int, so an unset value reads as 0.
        /// </summary>
        public int IND_MOV_FCP_DIFAL_002 { get; set; }
        public decimal VL_SLD_CRED_ANT_DIFAL_003 { get; set; }
        public decimal VL_TOT_DEBITOS_DIFAL_004 { get; set; }
        public decimal VL_OUT_DEB_DIFAL_005 { get; set; }
        public decimal VL_TOT_CREDITOS_DIFAL_006 { get; set; }
        public decimal VL_OUT_CRED_DIFAL_007 { get; set; }
        public decimal VL_SLD_DEV_ANT_DIFAL_008 { get; set; }
        public decimal VL_DEDUCOES_DIFAL_009 { get; set; }
        public decimal VL_RECOL_DIFAL_010 { get; set; }
        public decimal VL_SLD_CRED_TRANSPORTAR_DIFAL_011 { get; set; }
        public decimal DEB_ESP_DIFAL_012 { get; set; }
        public decimal VL_SLD_CRED_ANT_FCP_013 { get; set; }
        public decimal VL_TOT_DEB_FCP_014 { get; set; }
        public decimal VL_OUT_DEB_FCP_015 { get; set; }
        public decimal VL_TOT_CRED_FCP_016 { get; set; }
        public decimal VL_OUT_CRED_FCP_017 { get; set; }
        public decimal VL_SLD_DEV_ANT_FCP_018 { get; set; }
        public decimal VL_DEDUCOES_FCP_019 { get; set; }
        public decimal VL_RECOL_FCP_020 { get; set; }
        public decimal VL_SLD_CRED_TRANSPORTAR_FCP_021 { get; set; }
        public decimal DEB_ESP_FCP_022 { get; set; }
        public List<RegistroE311> e311 { get; set; }
        public List<RegistroE316> e316 { get; set; }

        public RegistroE310()
        {
            e311 = new List<RegistroE311>();
            e316 = new List<RegistroE316>();
        }

        /// <summary>
        /// Adds the E311 subtrees, each including its E312 and E313 items, and the E316 items to
        /// this record's own 1.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e311.Sum(i => i.QuantRegistros) + e316.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Adjustment record of the DIFAL/FCP group, with E312 and E313 detail lists.
    /// </summary>
    public class RegistroE311
    {
        public string REG_001 => "E311";
        public string COD_AJ_APUR_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public decimal VL_AJ_APUR_004 { get; set; }
        public List<RegistroE312> e312 { get; set; }
        public List<RegistroE313> e313 { get; set; }

        public RegistroE311()
        {
            e312 = new List<RegistroE312>();
            e313 = new List<RegistroE313>();
        }

        /// <summary>
        /// Example, assuming each fixed code counts as 1: two E312 and two E313 items give 1 + 2 +
        /// 2 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e312.Sum(i => i.QuantRegistros) + e313.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE312
    {
        public string REG_001 => "E312";
        public string NUM_DA_002 { get; set; }
        public string NUM_PROC_003 { get; set; }
        /// <summary>
        /// Stored as an int, like IND_PROC_004 in E230.
        /// </summary>
        public int IND_PROC_004 { get; set; }
        public string PROC_005 { get; set; }
        public string TXT_COMPL_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// The field order differs from E113 and E240: the document key CHV_DOCe_007 sits before
    /// DT_DOC_008. Suffix numbers therefore, not the sister types, give the positions.
    /// </summary>
    public class RegistroE313
    {
        public string REG_001 => "E313";
        public string COD_PART_002 { get; set; }
        public string COD_MOD_003 { get; set; }
        public string SER_004 { get; set; }
        public int SUB_005 { get; set; }
        public int NUM_DOC_006 { get; set; }
        public string CHV_DOCe_007 { get; set; }
        public DateTime DT_DOC_008 { get; set; }
        public string COD_ITEM_009 { get; set; }
        public decimal VL_AJ_ITEM_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Same fields as E116 and E250, with COD_OR_002 as free text.
    /// </summary>
    public class RegistroE316
    {
        public string REG_001 => "E316";
        public string COD_OR_002 { get; set; }
        public decimal VL_OR_003 { get; set; }
        public DateTime DT_VCTO_004 { get; set; }
        public string COD_REC_005 { get; set; }
        public string NUM_PROC_006 { get; set; }
        public string IND_PROC_007 { get; set; }
        public string PROC_008 { get; set; }
        public string TXT_COMPL_009 { get; set; }
        public string MES_REF_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE500
    {
        /// <summary>
        /// IND_APUR of the IPI: 0 monthly.
        /// </summary>
        public enum PERIODO_IPI
        {
            /// <summary>
            /// IND_APUR_002 below is a string, so MENSAL's value 0 has to be converted to text by
            /// the caller.
            /// </summary>
            MENSAL = 0
        }

        public string REG_001 => "E500";
        public string IND_APUR_002 { get; set; }
        /// <summary>
        /// DT_INI_003 and DT_FIN_004 are non-nullable, so an unset period bound holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DT_INI_003 { get; set; }
        public DateTime DT_FIN_004 { get; set; }
        public List<RegistroE510> e510 { get; set; }
        public RegistroE520 e520 { get; set; }

        public RegistroE500()
        {
            e510 = new List<RegistroE510>();
            e520 = new RegistroE520();
        }

        /// <summary>
        /// e520 is always present after construction and adds its own count. Example, assuming each
        /// fixed code counts as 1: an E500 with three E510 items gives 1 + 3 + e520.QuantRegistros.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + e510.Sum(i => i.QuantRegistros) + e520.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroE510
    {
        public string REG_001 => "E510";
        /// <summary>
        /// CFOP_002 is an int, while CST_IPI_003 is a string, so any leading zeros of the CST are
        /// kept.
        /// </summary>
        public int CFOP_002 { get; set; }
        public string CST_IPI_003 { get; set; }
        public decimal VL_CONT_IPI_004 { get; set; }
        public decimal VL_BC_IPI_005 { get; set; }
        public decimal VL_IPI_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
