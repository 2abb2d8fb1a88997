/*
 * Models block C of an EFD-Contribuições file as a tree of record objects: BlocoC holds the
 * opening C001, a list of C010 records and the closing C990, and each record class owns lists of
 * its child records. Every class exposes QuantRegistros, which counts 1 for itself when the
 * isEmpty extension finds REG_001 non-empty and adds its children's QuantRegistros recursively, so
 * the top-level sum covers the whole subtree. QuantRegistroUnico counts only the record itself.
 * Constructors create the child lists empty, so counting works on a fresh object. Field names end
 * in a three-digit suffix numbering them in declaration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Root of the block; a caller adds one RegistroC010 per entry to C010 and fills REG_001 of
    /// C001 and C990 for those records to be counted.
    /// </summary>
    public class BlocoC
    {
        public RegistroC001 C001 { get; set; }
        /// <summary>
        /// Each entry carries its own subtree; replacing the list with null would make
        /// QuantRegistros throw, because Enumerable.Sum rejects a null source.
        /// </summary>
        public List<RegistroC010> C010 { get; set; }
        /// <summary>
        /// Closing record; it is held here directly, and its own 0 or 1 is added like any other
        /// record.
        /// </summary>
        public RegistroC990 C990 { get; set; }

        public BlocoC()
        {
            C001 = new RegistroC001();
            C010 = new List<RegistroC010>();
            C990 = new RegistroC990();
        }

        /// <summary>
        /// Worked example: C001 and C990 set, plus one C010 set that holds a single C100 set with
        /// two C170 set, gives 1 + (1 + (1 + 2)) + 1 = 6. An empty C010 list adds 0 through Sum.
        /// </summary>
        public int QuantRegistros => C001.QuantRegistros + C010.Sum(i => i.QuantRegistros) + C990.QuantRegistros;
    }

    /// <summary>
    /// Opening record of block C; IND_MOV_002 is a plain int set by the caller and takes no part in
    /// the counts.
    /// </summary>
    public class RegistroC001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }

        /// <summary>
        /// C001 has no children, so QuantRegistros and QuantRegistroUnico give the same 0 or 1
        /// here; in the parent classes below they differ.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record that is the parent of eleven child lists, from C100 through C860, with CNPJ_002 held
    /// as text.
    /// </summary>
    public class RegistroC010
    {
        /// <summary>
        /// IND_ESCRI: 2 when the period is kept from the individual documents (C100 and C170).
        /// </summary>
        public enum IND_ESCRI
        {
            /// <summary>
            /// The Description carries the value as the text "2", matching the numeric value; this
            /// is the enum's only member.
            /// </summary>
            [System.ComponentModel.Description("2")]
            Verdadeiro = 2
        }

        public string REG_001 { get; set; }
        public string CNPJ_002 { get; set; }
        /// <summary>
        /// Typed string rather than the IND_ESCRI enum, so a caller converts the enum, for example
        /// through its Description, before assigning.
        /// </summary>
        public string IND_ESCRI_003 { get; set; }
        public List<RegistroC100> C100 { get; set; }
        public List<RegistroC180> C180 { get; set; }
        public List<RegistroC190> C190 { get; set; }
        public List<RegistroC380> C380 { get; set; }
        public List<RegistroC395> C395 { get; set; }
        public List<RegistroC400> C400 { get; set; }
        public List<RegistroC490> C490 { get; set; }
        public List<RegistroC500> C500 { get; set; }
        public List<RegistroC600> C600 { get; set; }
        public List<RegistroC800> C800 { get; set; }
        public List<RegistroC860> C860 { get; set; }

        /// <summary>
        /// Creates all eleven child lists empty so that QuantRegistros can sum them on a new
        /// instance.
        /// </summary>
        public RegistroC010()
        {
            C100 = new List<RegistroC100>();
            C180 = new List<RegistroC180>();
            C190 = new List<RegistroC190>();
            C380 = new List<RegistroC380>();
            C395 = new List<RegistroC395>();
            C400 = new List<RegistroC400>();
            C490 = new List<RegistroC490>();
            C500 = new List<RegistroC500>();
            C600 = new List<RegistroC600>();
            C800 = new List<RegistroC800>();
            C860 = new List<RegistroC860>();
        }

        /// <summary>
        /// Adds this record's own 0 or 1 to the sums of all eleven child lists. The parent's
        /// REG_001 does not gate its children: children filled under a C010 whose REG_001 is empty
        /// are still counted. Example: REG_001 set, one C100 counting 3 and two C400 counting 2
        /// each gives 1 + 3 + 4 = 8.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C100.Sum(i => i.QuantRegistros) + C180.Sum(i => i.QuantRegistros) + C190.Sum(i => i.QuantRegistros) + C380.Sum(i => i.QuantRegistros) + C395.Sum(i => i.QuantRegistros) + C400.Sum(i => i.QuantRegistros) + C490.Sum(i => i.QuantRegistros) + C500.Sum(i => i.QuantRegistros) + C600.Sum(i => i.QuantRegistros) + C800.Sum(i => i.QuantRegistros) + C860.Sum(i => i.QuantRegistros);
        /// <summary>
        /// Counts only this C010 record itself, leaving all its children out.
        /// </summary>
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Document record with five child lists (C110, C111, C120, C170, C175); many header values are
    /// nullable, so an unknown amount or date stays distinct from zero.
    /// </summary>
    public class RegistroC100
    {
        public string REG_001 { get; set; }
        public int IND_OPER_002 { get; set; }
        public int IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public int COD_MOD_005 { get; set; }
        public int COD_SIT_006 { get; set; }
        public int SER_007 { get; set; }
        public int NUM_DOC_008 { get; set; }
        public string CHV_NFE_009 { get; set; }
        /// <summary>
        /// DT_DOC_010 and DT_E_S_011 are nullable, unlike the plain DateTime fields of later
        /// records, so an unset date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? DT_DOC_010 { get; set; }
        public DateTime? DT_E_S_011 { get; set; }
        public decimal? VL_DOC_012 { get; set; }
        public string IND_PGTO_013 { get; set; }
        public decimal? VL_DESC_014 { get; set; }
        public decimal? VL_ABAT_NT_015 { get; set; }
        public decimal? VL_MERC_016 { get; set; }
        /// <summary>
        /// IND_FRT_017 is a nullable int, while the other indicator fields of this record are plain
        /// int or string.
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
        public List<RegistroC110> C110 { get; set; }
        public List<RegistroC111> C111 { get; set; }
        public List<RegistroC120> C120 { get; set; }
        public List<RegistroC170> C170 { get; set; }
        public List<RegistroC175> C175 { get; set; }
        /// <summary>
        /// UF_PART has no position suffix, unlike the numbered fields above it, so it stands
        /// outside the record's numbered sequence.
        /// </summary>
        public string UF_PART { get; set; }

        /// <summary>
        /// Empty child lists keep QuantRegistros from ever meeting a null list on a new instance.
        /// </summary>
        public RegistroC100()
        {
            C110 = new List<RegistroC110>();
            C111 = new List<RegistroC111>();
            C120 = new List<RegistroC120>();
            C170 = new List<RegistroC170>();
            C175 = new List<RegistroC175>();
        }

        /// <summary>
        /// Example: REG_001 set, one C110 set, one C170 with REG_001 empty and two C170 set gives 1
        /// + 1 + 0 + 2 = 4; the unset C170 stays in the list but adds nothing.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C110.Sum(i => i.QuantRegistros) + C111.Sum(i => i.QuantRegistros) + C120.Sum(i => i.QuantRegistros) + C170.Sum(i => i.QuantRegistros) + C175.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C100 pairing COD_INF_002 with the free text TXT_COMPL_003; it counts 1 only
    /// when REG_001 is non-empty.
    /// </summary>
    public class RegistroC110
    {
        public string REG_001 { get; set; }
        public int COD_INF_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C100; IND_PROC_003 is an int here but a string in C188 and a decimal in C489,
    /// so each class takes its own conversion.
    /// </summary>
    public class RegistroC111
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public int IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C100; its amounts are plain decimals, so unset values read as 0 rather than
    /// null.
    /// </summary>
    public class RegistroC120
    {
        public string REG_001 { get; set; }
        public string COD_DOC_IMP_002 { get; set; }
        public string NUM_DOC_IMP_003 { get; set; }
        public decimal VL_PIS_IMP_004 { get; set; }
        public decimal VL_COFINS_IMP_005 { get; set; }
        /// <summary>
        /// NUM_ACD_RAW_006 is typed decimal, whereas the similar NUM_ACDRAW_006 of C199 is a
        /// string.
        /// </summary>
        public decimal NUM_ACD_RAW_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Item record under a C100 document, carrying 37 numbered fields; it has no children, so each
    /// instance counts at most 1.
    /// </summary>
    public class RegistroC170
    {
        public string REG_001 { get; set; }
        public int NUM_ITEM_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string DESCR_COMPL_004 { get; set; }
        public decimal QTD_005 { get; set; }
        public string UNID_006 { get; set; }
        public decimal VL_ITEM_007 { get; set; }
        public decimal VL_DESC_008 { get; set; }
        public int IND_MOV_009 { get; set; }
        public string CST_ICMS_010 { get; set; }
        public string CFOP_011 { get; set; }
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
        /// The quantity-based base and rate for PIS here, and for COFINS in the 034 and 035 fields,
        /// are nullable, while the value-based fields are plain decimals that default to 0.
        /// </summary>
        public decimal? QUANT_BC_PIS_028 { get; set; }
        public decimal? ALIQ_PIS_QUANT_029 { get; set; }
        public decimal VL_PIS_030 { get; set; }
        public string CST_COFINS_031 { get; set; }
        public decimal VL_BC_COFINS_032 { get; set; }
        public decimal ALIQ_COFINS_033 { get; set; }
        public decimal? QUANT_BC_COFINS_034 { get; set; }
        public decimal? ALIQ_COFINS_QUANT_035 { get; set; }
        public decimal VL_COFINS_036 { get; set; }
        public string COD_CTA_037 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C100 summarising by CFOP_002; its quantity base and quantity rate fields are
    /// strings here, unlike the nullable decimals of C170.
    /// </summary>
    public class RegistroC175
    {
        public string REG_001 { get; set; }
        public string CFOP_002 { get; set; }
        public decimal VL_OPR_003 { get; set; }
        public decimal VL_DESC_004 { get; set; }
        public string CST_PIS_005 { get; set; }
        public decimal VL_BC_PIS_006 { get; set; }
        public decimal ALIQ_PIS_007 { get; set; }
        public string QUANT_BC_PIS_008 { get; set; }
        public string ALIQ_PIS_QUANT_009 { get; set; }
        public decimal VL_PIS_010 { get; set; }
        public string CST_COFINS_011 { get; set; }
        public decimal VL_BC_COFINS_012 { get; set; }
        public decimal ALIQ_COFINS_013 { get; set; }
        public string QUANT_BC_COFINS_014 { get; set; }
        public string ALIQ_COFINS_QUANT_015 { get; set; }
        public decimal VL_COFINS_016 { get; set; }
        public string COD_CTA_017 { get; set; }
        public string INFO_COMPL_018 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with three child lists, C181, C185 and C188; its two DateTime fields read as
    /// DateTime.MinValue when not set.
    /// </summary>
    public class RegistroC180
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public DateTime DT_DOC_INI_003 { get; set; }
        public DateTime DT_DOC_FIN_004 { get; set; }
        public string COD_ITEM_005 { get; set; }
        public string COD_NCM_006 { get; set; }
        public string EX_IPIS_007 { get; set; }
        public decimal VL_TOT_ITEM_008 { get; set; }
        public List<RegistroC181> C181 { get; set; }
        public List<RegistroC185> C185 { get; set; }
        public List<RegistroC188> C188 { get; set; }

        public RegistroC180()
        {
            C181 = new List<RegistroC181>();
            C185 = new List<RegistroC185>();
            C188 = new List<RegistroC188>();
        }

        /// <summary>
        /// Example: REG_001 set with two C181, two C185 and no C188 gives 1 + 2 + 2 + 0 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C181.Sum(i => i.QuantRegistros) + C185.Sum(i => i.QuantRegistros) + C188.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C180 for PIS values; QUANT_BC_PIS_008 is a nullable decimal while
    /// ALIQ_PIS_QUANT_009 is a string.
    /// </summary>
    public class RegistroC181
    {
        public string REG_001 { get; set; }
        public string CST_PIS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public decimal VL_ITEM_004 { get; set; }
        public decimal VL_DESC_005 { get; set; }
        public decimal VL_BC_PIS_006 { get; set; }
        public decimal ALIQ_PIS_007 { get; set; }
        public decimal? QUANT_BC_PIS_008 { get; set; }
        public string ALIQ_PIS_QUANT_009 { get; set; }
        public decimal VL_PIS_010 { get; set; }
        public string COD_CTA_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C181 under C180, with the same field pattern and the same 0-or-1
    /// count.
    /// </summary>
    public class RegistroC185
    {
        public string REG_001 { get; set; }
        public string CST_COFINS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public decimal VL_ITEM_004 { get; set; }
        public decimal VL_DESC_005 { get; set; }
        public decimal VL_BC_COFINS_006 { get; set; }
        public decimal ALIQ_COFINS_007 { get; set; }
        public decimal? QUANT_BC_COFINS_008 { get; set; }
        public string ALIQ_COFINS_QUANT_009 { get; set; }
        public decimal VL_COFINS_010 { get; set; }
        public string COD_CTA_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C180 holding NUM_PROC_002 and IND_PROC_003, both as strings.
    /// </summary>
    public class RegistroC188
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public string IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with four child lists (C191, C195, C198, C199); COD_ITEM_005 and EX_IPI_007
    /// are ints here, whereas C180 keeps its matching item fields as strings.
    /// </summary>
    public class RegistroC190
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public DateTime DT_REF_INI_003 { get; set; }
        public DateTime DT_REF_FIN_004 { get; set; }
        public int COD_ITEM_005 { get; set; }
        public string COD_NCM_006 { get; set; }
        public int EX_IPI_007 { get; set; }
        public decimal VL_TOT_ITEM_008 { get; set; }
        public List<RegistroC191> C191 { get; set; }
        public List<RegistroC195> C195 { get; set; }
        public List<RegistroC198> C198 { get; set; }
        public List<RegistroC199> C199 { get; set; }

        public RegistroC190()
        {
            C191 = new List<RegistroC191>();
            C195 = new List<RegistroC195>();
            C198 = new List<RegistroC198>();
            C199 = new List<RegistroC199>();
        }

        /// <summary>
        /// Sums its own record with all four child lists; with REG_001 empty and one C191 and one
        /// C195 set it still returns 2.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C191.Sum(i => i.QuantRegistros) + C195.Sum(i => i.QuantRegistros) + C198.Sum(i => i.QuantRegistros) + C199.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C190 for PIS values per participant; CST_PIS_003 and COD_CTA_012 are ints, so
    /// a leading zero in those codes cannot be kept by this type.
    /// </summary>
    public class RegistroC191
    {
        public string REG_001 { get; set; }
        public string CNPJ_CPF_PART_002 { get; set; }
        public int CST_PIS_003 { get; set; }
        public string CFOP_004 { get; set; }
        public decimal VL_ITEM_005 { get; set; }
        public decimal VL_DESC_006 { get; set; }
        public decimal VL_BC_PIS_007 { get; set; }
        public decimal ALIQ_PIS_008 { get; set; }
        public decimal QUANT_BC_PIS_009 { get; set; }
        public decimal ALIQ_PIS_QUANT_010 { get; set; }
        public decimal VL_PIS_011 { get; set; }
        public int COD_CTA_012 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C191 under C190, with the same int-typed CST and account fields.
    /// </summary>
    public class RegistroC195
    {
        public string REG_001 { get; set; }
        public string CNPJ_CPF_PART_002 { get; set; }
        public int CST_COFINS_003 { get; set; }
        public string CFOP_004 { get; set; }
        public decimal VL_ITEM_005 { get; set; }
        public decimal VL_DESC_006 { get; set; }
        public decimal VL_BC_COFINS_007 { get; set; }
        public decimal ALIQ_COFINS_008 { get; set; }
        public decimal QUANT_BC_COFINS_009 { get; set; }
        public decimal ALIQ_COFINS_QUANT_010 { get; set; }
        public decimal VL_COFINS_011 { get; set; }
        public int COD_CTA_012 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C190 for a process reference, both fields as strings; counts 1 when REG_001 is
    /// non-empty.
    /// </summary>
    public class RegistroC198
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public string IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C190; COD_DOC_IMP_002 is an int here but a string in C120, its counterpart
    /// under C100.
    /// </summary>
    public class RegistroC199
    {
        public string REG_001 { get; set; }
        public int COD_DOC_IMP_002 { get; set; }
        public string NUM_DOC_IMP_003 { get; set; }
        public decimal VL_PIS_IMP_004 { get; set; }
        public decimal VL_COFINS_IMP_005 { get; set; }
        public string NUM_ACDRAW_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C381 and C385 children; the document number range is held as two ints and
    /// the date range as two DateTime values.
    /// </summary>
    public class RegistroC380
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public DateTime DT_DOC_INI_003 { get; set; }
        public DateTime DT_DOC_FIN_004 { get; set; }
        public int NUM_DOC_INI_005 { get; set; }
        public int NUM_DOC_FIN_006 { get; set; }
        public decimal VL_DOC_007 { get; set; }
        public decimal VL_DOC_CANC_008 { get; set; }
        public List<RegistroC381> C381 { get; set; }
        public List<RegistroC385> C385 { get; set; }

        public RegistroC380()
        {
            C381 = new List<RegistroC381>();
            C385 = new List<RegistroC385>();
        }

        /// <summary>
        /// Example: REG_001 set with three C381 and three C385 gives 1 + 3 + 3 = 7.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C381.Sum(i => i.QuantRegistros) + C385.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C380 for PIS per item; COD_CTA_010 is an int here while the similar C481 keeps
    /// it as a string.
    /// </summary>
    public class RegistroC381
    {
        public string REG_001 { get; set; }
        public string CST_PIS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal VL_ITEM_004 { get; set; }
        public decimal VL_BC_PIS_005 { get; set; }
        public decimal ALIQ_PIS_006 { get; set; }
        public decimal QUANT_BC_PIS_007 { get; set; }
        public decimal ALIQ_PIS_QUANT_008 { get; set; }
        public decimal VL_PIS_009 { get; set; }
        public int COD_CTA_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C381 under C380, with the same types and counting.
    /// </summary>
    public class RegistroC385
    {
        public string REG_001 { get; set; }
        public string CST_COFINS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal VL_ITEM_004 { get; set; }
        public decimal VL_BC_COFINS_005 { get; set; }
        public decimal ALIQ_COFINS_006 { get; set; }
        public decimal QUANT_BC_COFINS_007 { get; set; }
        public decimal ALIQ_COFINS_QUANT_008 { get; set; }
        public decimal VL_COFINS_009 { get; set; }
        public int COD_CTA_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with a single child list, C396; series, sub-series and document number are
    /// strings here.
    /// </summary>
    public class RegistroC395
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public string COD_PART_003 { get; set; }
        public string SER_004 { get; set; }
        public string SUB_SER_005 { get; set; }
        public string NUM_DOC_006 { get; set; }
        public DateTime DT_DOC_007 { get; set; }
        public decimal VL_DOC_008 { get; set; }
        public List<RegistroC396> C396 { get; set; }

        public RegistroC395()
        {
            C396 = new List<RegistroC396>();
        }

        /// <summary>
        /// One for itself plus one per C396 whose REG_001 is set: REG_001 set with four C396, one
        /// of them unset, gives 1 + 3 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C396.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C395 carrying both PIS and COFINS values for one item, together with
    /// NAT_BC_CRED_005 as text.
    /// </summary>
    public class RegistroC396
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public decimal VL_DESC_004 { get; set; }
        public string NAT_BC_CRED_005 { get; set; }
        public string CST_PIS_006 { get; set; }
        public decimal VL_BC_PIS_007 { get; set; }
        public decimal ALIQ_PIS_008 { get; set; }
        public decimal VL_PIS_009 { get; set; }
        public string CST_COFINS_010 { get; set; }
        public decimal VL_BC_COFINS_011 { get; set; }
        public decimal ALIQ_COFINS_012 { get; set; }
        public decimal VL_COFINS_013 { get; set; }
        public string COD_CTA_014 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C405 and C489 children; its count takes in every C405 subtree, so it
    /// reaches down to C481 and C485 as well.
    /// </summary>
    public class RegistroC400
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string ECF_MOD_003 { get; set; }
        public string ECF_FAB_004 { get; set; }
        public string ECF_CX_005 { get; set; }
        public List<RegistroC405> C405 { get; set; }
        public List<RegistroC489> C489 { get; set; }

        public RegistroC400()
        {
            C405 = new List<RegistroC405>();
            C489 = new List<RegistroC489>();
        }

        /// <summary>
        /// Example: REG_001 set, one C405 counting 1 + 2 C481 + 2 C485 = 5, and one C489 gives 1 +
        /// 5 + 1 = 7.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C405.Sum(i => i.QuantRegistros) + C489.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Middle level under C400 with its own C481 and C485 lists; its count feeds into
    /// C400.QuantRegistros and from there into C010 and BlocoC.
    /// </summary>
    public class RegistroC405
    {
        public string REG_001 { get; set; }
        public DateTime DT_DOC_002 { get; set; }
        public string CRO_003 { get; set; }
        public string CRZ_004 { get; set; }
        public string NUM_COO_FIN_005 { get; set; }
        public decimal GT_FIN_006 { get; set; }
        public decimal VL_BRT_007 { get; set; }
        public List<RegistroC481> C481 { get; set; }
        public List<RegistroC485> C485 { get; set; }

        public RegistroC405()
        {
            C481 = new List<RegistroC481>();
            C485 = new List<RegistroC485>();
        }

        /// <summary>
        /// Example: REG_001 set with two C481 and one C485 gives 1 + 2 + 1 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C481.Sum(i => i.QuantRegistros) + C485.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C405 for PIS per item; its quantity fields are plain decimals and default to
    /// 0.
    /// </summary>
    public class RegistroC481
    {
        public string REG_001 { get; set; }
        public string CST_PIS_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public decimal VL_BC_PIS_004 { get; set; }
        public decimal ALIQ_PIS_005 { get; set; }
        public decimal QUANT_BC_PIS_006 { get; set; }
        public decimal ALIQ_PIS_QUANT_007 { get; set; }
        public decimal VL_PIS_008 { get; set; }
        public string COD_ITEM_009 { get; set; }
        public string COD_CTA_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C481 under C405, with the same types and counting.
    /// </summary>
    public class RegistroC485
    {
        public string REG_001 { get; set; }
        public string CST_COFINS_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public decimal VL_BC_COFINS_004 { get; set; }
        public decimal ALIQ_COFINS_005 { get; set; }
        public decimal QUANT_BC_COFINS_006 { get; set; }
        public decimal ALIQ_COFINS_QUANT_007 { get; set; }
        public decimal VL_COFINS_008 { get; set; }
        public string COD_ITEM_009 { get; set; }
        public string COD_CTA_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C400; IND_PROC_003 is typed decimal here.
    /// </summary>
    public class RegistroC489
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public decimal IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C491, C495 and C499 children over a date range from DT_DOC_INI_002 to
    /// DT_DOC_FIN_003.
    /// </summary>
    public class RegistroC490
    {
        public string REG_001 { get; set; }
        public DateTime DT_DOC_INI_002 { get; set; }
        public DateTime DT_DOC_FIN_003 { get; set; }
        public string COD_MOD_004 { get; set; }
        public List<RegistroC491> C491 { get; set; }
        public List<RegistroC495> C495 { get; set; }
        public List<RegistroC499> C499 { get; set; }

        public RegistroC490()
        {
            C491 = new List<RegistroC491>();
            C495 = new List<RegistroC495>();
            C499 = new List<RegistroC499>();
        }

        /// <summary>
        /// Example: REG_001 set with two C491, two C495 and one C499 gives 1 + 2 + 2 + 1 = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C491.Sum(i => i.QuantRegistros) + C495.Sum(i => i.QuantRegistros) + C499.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C490 for PIS per item and CFOP; counts 0 or 1 by REG_001.
    /// </summary>
    public class RegistroC491
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string CST_PIS_003 { get; set; }
        public string CFOP_004 { get; set; }
        public decimal VL_ITEM_005 { get; set; }
        public decimal VL_BC_PIS_006 { get; set; }
        public decimal ALIQ_PIS_007 { get; set; }
        public decimal QUANT_BC_PIS_008 { get; set; }
        public decimal ALIQ_PIS_QUANT_009 { get; set; }
        public decimal VL_PIS_010 { get; set; }
        public string COD_CTA_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C491 under C490, with the same field pattern.
    /// </summary>
    public class RegistroC495
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string CST_COFINS_003 { get; set; }
        public string CFOP_004 { get; set; }
        public decimal VL_ITEM_005 { get; set; }
        public decimal VL_BC_COFINS_006 { get; set; }
        public decimal ALIQ_COFINS_007 { get; set; }
        public decimal QUANT_BC_COFINS_008 { get; set; }
        public decimal ALIQ_COFINS_QUANT_009 { get; set; }
        public decimal VL_COFINS_010 { get; set; }
        public string COD_CTA_011 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C490; NUM_PROC_002 is an int and COD_MOD_003 a decimal, unlike the string
    /// process numbers of C188 or C609.
    /// </summary>
    public class RegistroC499
    {
        public string REG_001 { get; set; }
        public int NUM_PROC_002 { get; set; }
        public decimal COD_MOD_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C501, C505 and C509 children; DT_DOC_008 and DT_ENT_009 are plain
    /// DateTime, so unset dates read as DateTime.MinValue.
    /// </summary>
    public class RegistroC500
    {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; }
        public string COD_MOD_003 { get; set; }
        public string COD_SIT_004 { get; set; }
        public string SER_005 { get; set; }
        public string SUB_006 { get; set; }
        public string NUM_DOC_007 { get; set; }
        public DateTime DT_DOC_008 { get; set; }
        public DateTime DT_ENT_009 { get; set; }
        public decimal VL_DOC_010 { get; set; }
        public decimal VL_ICMS_011 { get; set; }
        public string COD__INF_012 { get; set; }
        public decimal VL_PIS_013 { get; set; }
        public decimal VL_COFINS_014 { get; set; }
        public string CHV_DOCe_015 { get; set; }
        public List<RegistroC501> C501 { get; set; }
        public List<RegistroC505> C505 { get; set; }
        public List<RegistroC509> C509 { get; set; }

        public RegistroC500()
        {
            C501 = new List<RegistroC501>();
            C505 = new List<RegistroC505>();
            C509 = new List<RegistroC509>();
        }

        /// <summary>
        /// Example: REG_001 empty with one C501 and one C505 set gives 0 + 1 + 1 + 0 = 2, since the
        /// children count without the parent's own record.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C501.Sum(i => i.QuantRegistros) + C505.Sum(i => i.QuantRegistros) + C509.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C500 for PIS credit values, with NAT_BC_CRED_004 held as text.
    /// </summary>
    public class RegistroC501
    {
        public string REG_001 { get; set; }
        public string CST_PIS_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public string NAT_BC_CRED_004 { get; set; }
        public decimal VL_BC_PIS_005 { get; set; }
        public decimal ALIQ_PIS_006 { get; set; }
        public decimal VL_PIS_007 { get; set; }
        public string COD_CTA_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C501 under C500, with the same field pattern.
    /// </summary>
    public class RegistroC505
    {
        public string REG_001 { get; set; }
        public string CST_COFINS_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public string NAT_BC_CRED_004 { get; set; }
        public decimal VL_BC_COFINS_005 { get; set; }
        public decimal ALIQ_COFINS_006 { get; set; }
        public decimal VL_COFINS_007 { get; set; }
        public string COD_CTA_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C500 for a process reference; IND_PROC_003 is a decimal here.
    /// </summary>
    public class RegistroC509
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public decimal IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C601, C605 and C609 children; apart from the codes and DT_DOC_009 its
    /// values are plain decimals defaulting to 0.
    /// </summary>
    public class RegistroC600
    {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string COD_MUN_003 { get; set; }
        public string SER_004 { get; set; }
        public string SUB_005 { get; set; }
        public decimal COD_CONS_006 { get; set; }
        public decimal QTD_CONS_007 { get; set; }
        public decimal QTD_CANC_008 { get; set; }
        public DateTime DT_DOC_009 { get; set; }
        public decimal VL_DOC_010 { get; set; }
        public decimal VL_DESC_011 { get; set; }
        public decimal CONS_012 { get; set; }
        public decimal VL_FORN_013 { get; set; }
        public decimal VL_SERV_NT_014 { get; set; }
        public decimal VL_TERC_015 { get; set; }
        public decimal VL_DA_016 { get; set; }
        public decimal VL_BC_ICMS_017 { get; set; }
        public decimal VL_ICMS_018 { get; set; }
        public decimal VL_BC_ICMS_ST_019 { get; set; }
        public decimal VL_ICMS_ST_020 { get; set; }
        public decimal VL_PIS_021 { get; set; }
        public decimal VL_COFINS_022 { get; set; }
        public List<RegistroC601> C601 { get; set; }
        public List<RegistroC605> C605 { get; set; }
        public List<RegistroC609> C609 { get; set; }

        public RegistroC600()
        {
            C601 = new List<RegistroC601>();
            C605 = new List<RegistroC605>();
            C609 = new List<RegistroC609>();
        }

        /// <summary>
        /// Example: REG_001 set with one C601, one C605 and one C609 gives 1 + 1 + 1 + 1 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C601.Sum(i => i.QuantRegistros) + C605.Sum(i => i.QuantRegistros) + C609.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C600 for PIS values, counting 0 or 1.
    /// </summary>
    public class RegistroC601
    {
        public string REG_001 { get; set; }
        public string CST_PIS_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public decimal VL_BC_PIS_004 { get; set; }
        public decimal ALIQ_PIS_005 { get; set; }
        public decimal VL_PIS_006 { get; set; }
        public string COD_CTA_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of C601 under C600.
    /// </summary>
    public class RegistroC605
    {
        public string REG_001 { get; set; }
        public string CST_COFINS_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public decimal VL_BC_COFINS_004 { get; set; }
        public decimal ALIQ_COFINS_005 { get; set; }
        public decimal VL_COFINS_006 { get; set; }
        public string COD_CTA_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C600 with the process number and indicator as strings.
    /// </summary>
    public class RegistroC609
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public string IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C810, C820 and C830 children; DT_DOC_005 is a nullable DateTime while the
    /// amounts are plain decimals.
    /// </summary>
    public class RegistroC800
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public int COD_SIT_003 { get; set; }
        public int NUM_CFE_004 { get; set; }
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
        public List<RegistroC820> C820 { get; set; }
        public List<RegistroC830> C830 { get; set; }

        public RegistroC800()
        {
            C810 = new List<RegistroC810>();
            C820 = new List<RegistroC820>();
            C830 = new List<RegistroC830>();
        }

        /// <summary>
        /// Example: REG_001 set with three C810, no C820 and one C830 gives 1 + 3 + 0 + 1 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C810.Sum(i => i.QuantRegistros) + C820.Sum(i => i.QuantRegistros) + C830.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C800; CFOP_002 is an int here but a string in C820, so the two take different
    /// conversions.
    /// </summary>
    public class RegistroC810
    {
        public string REG_001 { get; set; }
        public int CFOP_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public string COD_ITEM_004 { get; set; }
        public string CST_PIS_005 { get; set; }
        public decimal VL_BC_PIS_006 { get; set; }
        public decimal ALIQ_PIS_007 { get; set; }
        public decimal VL_PIS_008 { get; set; }
        public string CST_COFINS_009 { get; set; }
        public decimal VL_BC_COFINS_010 { get; set; }
        public decimal ALIQ_COFINS_011 { get; set; }
        public decimal VL_COFINS_012 { get; set; }
        public string COD_CTA_013 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C800 for quantity-based PIS and COFINS; QUANT_BC_COFINS_010 is a string while
    /// the matching QUANT_BC_PIS_006 is a decimal.
    /// </summary>
    public class RegistroC820
    {
        public string REG_001 { get; set; }
        public string CFOP_002 { get; set; }
        public decimal VL_ITEM_003 { get; set; }
        public string COD_ITEM_004 { get; set; }
        public string CST_PIS_005 { get; set; }
        public decimal QUANT_BC_PIS_006 { get; set; }
        public decimal ALIQ_PIS_QUANT_007 { get; set; }
        public decimal VL_PIS_008 { get; set; }
        public string CST_COFINS_009 { get; set; }
        public string QUANT_BC_COFINS_010 { get; set; }
        public decimal ALIQ_COFINS_QUANT_011 { get; set; }
        public decimal VL_COFINS_012 { get; set; }
        public string COD_CTA_013 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C800 with the process field named NMU_PROC_002 as a string and IND_PROC_003 as
    /// a decimal.
    /// </summary>
    public class RegistroC830
    {
        public string REG_001 { get; set; }
        public string NMU_PROC_002 { get; set; }
        public decimal IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Parent record with C870, C880 and C890 children; DOC_INI_005 and DOC_FIM_006 hold the
    /// document range as ints.
    /// </summary>
    public class RegistroC860
    {
        public string REG_001 { get; set; }
        public int COD_MOD_002 { get; set; }
        public int NR_SAT_003 { get; set; }
        public DateTime DT_DOC_004 { get; set; }
        public int DOC_INI_005 { get; set; }
        public int DOC_FIM_006 { get; set; }
        public List<RegistroC870> C870 { get; set; }
        public List<RegistroC880> C880 { get; set; }
        public List<RegistroC890> C890 { get; set; }

        public RegistroC860()
        {
            C870 = new List<RegistroC870>();
            C880 = new List<RegistroC880>();
            C890 = new List<RegistroC890>();
        }

        /// <summary>
        /// Example: REG_001 set with two C870, one C880 and no C890 gives 1 + 2 + 1 + 0 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + C870.Sum(i => i.QuantRegistros) + C880.Sum(i => i.QuantRegistros) + C890.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C860 with value-based PIS and COFINS for one item; CFOP_003 is an int here.
    /// </summary>
    public class RegistroC870
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public int CFOP_003 { get; set; }
        public decimal VL_ITEM_004 { get; set; }
        public decimal VL_DESC_005 { get; set; }
        public string CST_PIS_006 { get; set; }
        public decimal VL_BC_PIS_007 { get; set; }
        public decimal ALIQ_PIS_008 { get; set; }
        public decimal VL_PIS_009 { get; set; }
        public string CST_COFINS_010 { get; set; }
        public decimal VL_BC_COFINS_011 { get; set; }
        public decimal ALIQ_COFINS_012 { get; set; }
        public decimal VL_COFINS_013 { get; set; }
        public string COD_CTA_014 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C860 with quantity-based PIS and COFINS; CFOP_003 is a string here, unlike in
    /// C870.
    /// </summary>
    public class RegistroC880
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string CFOP_003 { get; set; }
        public decimal VL_ITEM_004 { get; set; }
        public decimal VL_DESC_005 { get; set; }
        public string CST_PIS_006 { get; set; }
        public decimal QUANT_BC_PIS_007 { get; set; }
        public decimal ALIQ_PIS_QUANT_008 { get; set; }
        public decimal VL_PIS_009 { get; set; }
        public string CST_COFINS_010 { get; set; }
        public decimal QUANT_BC_COFINS_011 { get; set; }
        public decimal ALIQ_COFINS_QUANT_012 { get; set; }
        public decimal VL_COFINS_013 { get; set; }
        public string COD_CTA_014 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf child of C860 for a process reference, counting 0 or 1.
    /// </summary>
    public class RegistroC890
    {
        public string REG_001 { get; set; }
        public string NUM_PROC_002 { get; set; }
        public string IND_PROC_003 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block C, held directly by BlocoC rather than inside a C010.
    /// </summary>
    public class RegistroC990
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// Nothing in these classes assigns it; BlocoC.QuantRegistros is the count that covers
        /// C001, every C010 subtree and this C990 record itself.
        /// </summary>
        public int QTD_LIN_C_002 { get; set; }

        /// <summary>
        /// Counts this record alone, 0 or 1, like every class without children.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
