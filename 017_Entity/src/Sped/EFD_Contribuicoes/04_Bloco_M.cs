/*
 * Builds Block M of the EFD_Contribuicoes namespace as a tree of plain record classes and counts
 * how many records the tree holds. BlocoM has one slot for each top-level record. Each slot holds
 * either a single record or a list, and many records own child lists of their own, nested several
 * levels deep (for example M200, then M210, then M220, then M225). Each record's QuantRegistros
 * adds one for itself when isEmpty reports REG_001 as filled, then adds the QuantRegistros of each
 * child, so a call on BlocoM walks the whole tree. QuantRegistroUnico applies the same test to the
 * record alone. Constructors create every child list and child record, so the sums start from
 * empty lists rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Root of the block. Its constructor fills every slot, so QuantRegistros can be read right
    /// after construction. The single-record slots (M001, M200, M350, M600, M990) start with an
    /// object that adds zero while its REG_001 stays empty, so an unused record is kept out of the
    /// count without being removed.
    /// </summary>
    public class BlocoM
    {
        public RegistroM001 M001 { get; set; }
        /// <summary>
        /// List slots may hold any number of records, including none. An empty list sums to zero,
        /// and each item adds its whole subtree count.
        /// </summary>
        public List<RegistroM100> M100 { get; set; }
        public RegistroM200 M200 { get; set; }
        public List<RegistroM300> M300 { get; set; }
        public RegistroM350 M350 { get; set; }
        public List<RegistroM400> M400 { get; set; }
        public List<RegistroM500> M500 { get; set; }
        public RegistroM600 M600 { get; set; }
        public List<RegistroM700> M700 { get; set; }
        public List<RegistroM800> M800 { get; set; }
        /// <summary>
        /// Closing record of the block. QuantRegistros counts it like any other record. Its
        /// QTD_LIN_M_002 field is stored as given; nothing in this file computes it.
        /// </summary>
        public RegistroM990 M990 { get; set; }

        /// <summary>
        /// If a setter later replaces any of these with null, QuantRegistros throws. LINQ Sum
        /// rejects a null list, and the single records are dereferenced directly.
        /// </summary>
        public BlocoM()
        {
            M001 = new RegistroM001();
            M100 = new List<RegistroM100>();
            M200 = new RegistroM200();
            M300 = new List<RegistroM300>();
            M350 = new RegistroM350();
            M400 = new List<RegistroM400>();
            M500 = new List<RegistroM500>();
            M600 = new RegistroM600();
            M700 = new List<RegistroM700>();
            M800 = new List<RegistroM800>();
            M990 = new RegistroM990();
        }

        /// <summary>
        /// Sums the full subtree count of each slot. Example: M001 filled; one filled M100 holding
        /// two filled M105 and one filled M110, which itself holds one filled M115; all other
        /// records empty; M990 filled. The total is 1 + (1 + 2 + (1 + 1)) + 1 = 7.
        /// </summary>
        public int QuantRegistros => M001.QuantRegistros + M100.Sum(i => i.QuantRegistros) + M200.QuantRegistros + M300.Sum(i => i.QuantRegistros) + M350.QuantRegistros + M400.Sum(i => i.QuantRegistros) + M500.Sum(i => i.QuantRegistros) + M600.QuantRegistros + M700.Sum(i => i.QuantRegistros) + M800.Sum(i => i.QuantRegistros) + M990.QuantRegistros;
    }

    /// <summary>
    /// Alternative layout of the M210 record, kept beside RegistroM210 in M200.OldM210Ver4. It
    /// lacks the base-adjustment fields and the M215 list, so its rate is field _005 rather than
    /// _008. Every later field sits three positions lower: VL_CONT_PER is _013 here and _016 in
    /// RegistroM210. It shares the RegistroM211, RegistroM220 and RegistroM230 child types with the
    /// current layout.
    /// </summary>
    public class OldRegistroM210Ver4
    {
        public string REG_001 { get; set; }
        public int COD_CONT_002 { get; set; }
        public decimal VL_REC_BRT_003 { get; set; }
        public decimal VL_BC_CONT_004 { get; set; }
        public decimal ALIQ_PIS_005 { get; set; }
        /// <summary>
        /// The quantity fields are nullable, so they can be left unset. The non-nullable decimal
        /// fields read 0 until assigned.
        /// </summary>
        public decimal? QUANT_BC_PIS_006 { get; set; }
        public decimal? ALIQ_PIS_QUANT_007 { get; set; }
        public decimal VL_CONT_APUR_008 { get; set; }
        public decimal VL_AJUS_ACRES_009 { get; set; }
        public decimal VL_AJUS_REDUC_010 { get; set; }
        public decimal VL_CONT_DIFER_011 { get; set; }
        public decimal VL_CONT_DIFER_ANT_012 { get; set; }
        public decimal VL_CONT_PER_013 { get; set; }
        /// <summary>
        /// Single child, created empty by the constructor. It adds to the parent's count only once
        /// its own REG_001 is filled.
        /// </summary>
        public RegistroM211 M211 { get; set; }
        public List<RegistroM220> M220 { get; set; }
        public List<RegistroM230> M230 { get; set; }

        public OldRegistroM210Ver4()
        {
            M211 = new RegistroM211();
            M220 = new List<RegistroM220>();
            M230 = new List<RegistroM230>();
        }

        /// <summary>
        /// Counts the record plus every descendant. Example: filled record, unfilled M211, three
        /// filled M220 each holding one filled M225, and no M230. That gives 1 + 0 + 3 × 2 + 0 = 7.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M211.QuantRegistros + M220.Sum(i => i.QuantRegistros) + M230.Sum(i => i.QuantRegistros);
        /// <summary>
        /// Applies the same REG_001 test but ignores the children. For the record in the example
        /// above it gives 1 where QuantRegistros gives 7.
        /// </summary>
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of OldRegistroM210Ver4, with the same field positions and counting rule.
    /// It is held in M600.OldM610Ver4 and shares the RegistroM611, RegistroM620 and RegistroM630
    /// child types with RegistroM610.
    /// </summary>
    public class OldRegistroM610Ver4
    {
        public string REG_001 { get; set; }
        public int COD_CONT_002 { get; set; }
        public decimal VL_REC_BRT_003 { get; set; }
        public decimal VL_BC_CONT_004 { get; set; }
        public decimal ALIQ_COFINS_005 { get; set; }
        public decimal? QUANT_BC_COFINS_006 { get; set; }
        public decimal? ALIQ_COFINS_QUANT_007 { get; set; }
        public decimal VL_CONT_APUR_008 { get; set; }
        public decimal VL_AJUS_ACRES_009 { get; set; }
        public decimal VL_AJUS_REDUC_010 { get; set; }
        public decimal VL_CONT_DIFER_011 { get; set; }
        public decimal VL_CONT_DIFER_ANT_012 { get; set; }
        public decimal VL_CONT_PER_013 { get; set; }
        public RegistroM611 M611 { get; set; }
        public List<RegistroM620> M620 { get; set; }
        public List<RegistroM630> M630 { get; set; }

        public OldRegistroM610Ver4()
        {
            M611 = new RegistroM611();
            M620 = new List<RegistroM620>();
            M630 = new List<RegistroM630>();
        }

        /// <summary>
        /// Descends through M611, then M620 with its M625 details, then M630, adding one for each
        /// record whose REG_001 is filled.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M611.QuantRegistros + M620.Sum(i => i.QuantRegistros) + M630.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of the block. It has no children, so QuantRegistros and QuantRegistroUnico
    /// always agree on 0 or 1.
    /// </summary>
    public class RegistroM001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// PIS credit record. Its numbered fields _004 to _015 are decimals or ints, while its M110 and
    /// M115 descendants hold their values as strings. The counts of its M105 and M110 lists roll up
    /// into its own.
    /// </summary>
    public class RegistroM100
    {
        public string REG_001 { get; set; }
        public string COD_CRED_002 { get; set; }
        public int IND_CRED_ORI_003 { get; set; }
        public decimal VL_BC_PIS_004 { get; set; }
        public decimal ALIQ_PIS_005 { get; set; }
        /// <summary>
        /// QUANT_BC_PIS_006 is a plain decimal and reads 0 when not assigned. ALIQ_PIS_QUANT_007 is
        /// nullable and can stay unset.
        /// </summary>
        public decimal QUANT_BC_PIS_006 { get; set; }
        public decimal? ALIQ_PIS_QUANT_007 { get; set; }
        public decimal VL_CRED_008 { get; set; }
        public decimal VL_AJUS_ACRES_009 { get; set; }
        public decimal VL_AJUS_REDUC_010 { get; set; }
        public decimal VL_CRED_DIF_011 { get; set; }
        public decimal VL_CRED_DISP_012 { get; set; }
        public int IND_DESC_CRED_013 { get; set; }
        public decimal VL_CRED_DESC_014 { get; set; }
        public decimal SLD_CRED_015 { get; set; }
        /// <summary>
        /// Cst has no numeric suffix, unlike the numbered fields around it. No member in this file
        /// reads it.
        /// </summary>
        public string Cst { get; set; }
        public List<RegistroM105> M105 { get; set; }
        public List<RegistroM110> M110 { get; set; }

        public RegistroM100()
        {
            M105 = new List<RegistroM105>();
            M110 = new List<RegistroM110>();
        }

        /// <summary>
        /// Counts three levels: this record, its M105 and M110 items, and each M110's M115 list.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M105.Sum(i => i.QuantRegistros) + M110.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf record under M100. VL_BC_PIS_CUM_005 and QUANT_BC_PIS_TOT_008 are nullable and can be
    /// left unset. The other amounts are plain decimals that default to 0.
    /// </summary>
    public class RegistroM105
    {
        public string REG_001 { get; set; }
        public string NAT_BC_CRED_002 { get; set; }
        public string CST_PIS_003 { get; set; }
        public decimal VL_BC_PIS_TOT_004 { get; set; }
        public decimal? VL_BC_PIS_CUM_005 { get; set; }
        public decimal VL_BC_PIS_NC_006 { get; set; }
        public decimal VL_BC_PIS_007 { get; set; }
        public decimal? QUANT_BC_PIS_TOT_008 { get; set; }
        public decimal QUANT_BC_PIS_009 { get; set; }
        public string DESC_CRED_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Adjustment record under M100. Its amount and reference date are strings, so these classes do
    /// no number or date formatting on them. Its M115 details add to its count.
    /// </summary>
    public class RegistroM110
    {
        public string REG_001 { get; set; }
        public string IND_AJ_002 { get; set; }
        public string VL_AJ_003 { get; set; }
        public string COD_AJ_004 { get; set; }
        public string NUM_DOC_005 { get; set; }
        public string DESCR_AJ_006 { get; set; }
        public string DT_REF_007 { get; set; }
        public List<RegistroM115> M115 { get; set; }

        public RegistroM110()
        {
            M115 = new List<RegistroM115>();
        }

        /// <summary>
        /// One for this record when filled, plus one for each filled M115.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M115.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf detail under M110. Every field is a string, and it counts one only when REG_001 is
    /// filled.
    /// </summary>
    public class RegistroM115
    {
        public string REG_001 { get; set; }
        public string DET_VALOR_AJ_002 { get; set; }
        public string CST_PIS_003 { get; set; }
        public string DET_BC_CRED_004 { get; set; }
        public string DET_ALIQ_005 { get; set; }
        public string DT_OPER_AJ_006 { get; set; }
        public string DESC_AJ_007 { get; set; }
        public string COD_CTA_008 { get; set; }
        public string INFO_COMPL_009 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// PIS consolidation record. Its count adds the M205, M210 and OldM210Ver4 children. Records
    /// placed in the current and the older M210 lists are therefore both summed.
    /// </summary>
    public class RegistroM200
    {
        public string REG_001 { get; set; }
        public decimal VL_TOT_CONT_NC_PER_002 { get; set; }
        public decimal VL_TOT_CRED_DESC_003 { get; set; }
        public decimal VL_TOT_CRED_DESC_ANT_004 { get; set; }
        public decimal VL_TOT_CONT_NC_DEV_005 { get; set; }
        public decimal VL_RET_NC_006 { get; set; }
        public decimal VL_OUT_DED_NC_007 { get; set; }
        public decimal VL_CONT_NC_REC_008 { get; set; }
        public decimal VL_TOT_CONT_CUM_PER_009 { get; set; }
        public decimal VL_RET_CUM_010 { get; set; }
        public decimal VL_OUT_DED_CUM_011 { get; set; }
        public decimal VL_CONT_CUM_REC_012 { get; set; }
        public decimal VL_TOT_CONT_REC_013 { get; set; }
        public List<RegistroM205> M205 { get; set; }
        public List<RegistroM210> M210 { get; set; }
        /// <summary>
        /// Holds records in the older M210 layout. It is created empty and summed alongside M210,
        /// not in place of it.
        /// </summary>
        public List<OldRegistroM210Ver4> OldM210Ver4 { get; set; }

        public RegistroM200()
        {
            M205 = new List<RegistroM205>();
            M210 = new List<RegistroM210>();
            OldM210Ver4 = new List<OldRegistroM210Ver4>();
        }

        /// <summary>
        /// Example: filled M200, one filled M205, an empty OldM210Ver4, and two M210 items. Each
        /// M210 counts 4: itself, a filled M211 and two filled M220 with no M225. The total is 1 +
        /// 1 + 8 + 0 = 10.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M205.Sum(i => i.QuantRegistros) + M210.Sum(i => i.QuantRegistros) + OldM210Ver4.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf under M200 holding an int field number, a text code and a decimal debit. It counts only
    /// when REG_001 is filled.
    /// </summary>
    public class RegistroM205
    {
        public string REG_001 { get; set; }
        public int NUM_CAMPO_002 { get; set; }
        public string COD_REC_003 { get; set; }
        public decimal VL_DEBITO_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Current layout of the per-contribution record under M200. Its children are one M211 plus
    /// lists of M215, M220 and M230, and QuantRegistros counts all of them.
    /// </summary>
    public class RegistroM210
    {
        public string REG_001 { get; set; }
        public int COD_CONT_002 { get; set; }
        public decimal VL_REC_BRT_003 { get; set; }
        public decimal VL_BC_CONT_004 { get; set; }
        /// <summary>
        /// Fields _005 to _007 exist only in this layout. They push the rate and every later field
        /// three positions past those of OldRegistroM210Ver4.
        /// </summary>
        public decimal VL_AJUS_ACRESC_BC_PIS_005 { get; set; }
        public decimal VL_AJUS_REDUC_BC_PIS_006 { get; set; }
        public decimal VL_BC_CONT_AJUS_007 { get; set; }
        public decimal ALIQ_PIS_008 { get; set; }
        public decimal? QUANT_BC_PIS_009 { get; set; }
        public decimal? ALIQ_PIS_QUANT_010 { get; set; }
        public decimal VL_CONT_APUR_011 { get; set; }
        public decimal VL_AJUS_ACRES_012 { get; set; }
        public decimal VL_AJUS_REDUC_013 { get; set; }
        public decimal VL_CONT_DIFER_014 { get; set; }
        public decimal VL_CONT_DIFER_ANT_015 { get; set; }
        public decimal VL_CONT_PER_016 { get; set; }
        public RegistroM211 M211 { get; set; }
        public List<RegistroM215> M215 { get; set; }
        public List<RegistroM220> M220 { get; set; }
        public List<RegistroM230> M230 { get; set; }

        public RegistroM210()
        {
            M211 = new RegistroM211();
            M215 = new List<RegistroM215>();
            M220 = new List<RegistroM220>();
            M230 = new List<RegistroM230>();
        }

        /// <summary>
        /// Same rule as the older layout, with the M215 list added. Example: filled record, filled
        /// M211, two M215, one M220 with two M225 gives 1 + 1 + 2 + 3 = 7.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M211.QuantRegistros + M215.Sum(i => i.QuantRegistros) + M220.Sum(i => i.QuantRegistros) + M230.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Single child of both RegistroM210 and OldRegistroM210Ver4, with all values held as strings.
    /// An unfilled instance adds nothing to either parent's count.
    /// </summary>
    public class RegistroM211
    {
        public string REG_001 { get; set; }
        public string IND_TIP_COOP_002 { get; set; }
        public string VL_BC_CONT_ANT_EXC_COOP_003 { get; set; }
        public string VL_EXC_COOP_GER_004 { get; set; }
        public string VL_EXC_ESP_COOP_005 { get; set; }
        public string VL_BC_CONT_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf list item found only under RegistroM210; OldRegistroM210Ver4 has no list of this type.
    /// All of its fields are strings.
    /// </summary>
    public class RegistroM215
    {
        public string REG_001 { get; set; }
        public string IND_AJ_BC_002 { get; set; }
        public string VL_AJ_BC_003 { get; set; }
        public string COD_AJ_BC_004 { get; set; }
        public string NUM_DOC_005 { get; set; }
        public string DESCR_AJ_BC_006 { get; set; }
        public string DT_REF_007 { get; set; }
        public string COD_CTA_008 { get; set; }
        public string CNPJ_009 { get; set; }
        public string INFO_COMPL_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Adjustment record shared by both M210 layouts. Its M225 details add to its count.
    /// </summary>
    public class RegistroM220
    {
        public string REG_001 { get; set; }
        public string IND_AJ_002 { get; set; }
        public string VL_AJ_003 { get; set; }
        public string COD_AJ_004 { get; set; }
        public string NUM_DOC_005 { get; set; }
        public string DESCR_AJ_006 { get; set; }
        public string DT_REF_007 { get; set; }
        public List<RegistroM225> M225 { get; set; }

        public RegistroM220()
        {
            M225 = new List<RegistroM225>();
        }

        /// <summary>
        /// One for this record when filled, plus one for each filled M225.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M225.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf detail under M220, with string fields only. It has the same shape as RegistroM115.
    /// </summary>
    public class RegistroM225
    {
        public string REG_001 { get; set; }
        public string DET_VALOR_AJ_002 { get; set; }
        public string CST_PIS_003 { get; set; }
        public string DET_BC_CRED_004 { get; set; }
        public string DET_ALIQ_005 { get; set; }
        public string DT_OPER_AJ_006 { get; set; }
        public string DESC_AJ_007 { get; set; }
        public string COD_CTA_008 { get; set; }
        public string INFO_COMPL_009 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf list item shared by both M210 layouts, with amounts held as strings.
    /// </summary>
    public class RegistroM230
    {
        public string REG_001 { get; set; }
        public string CNPJ_002 { get; set; }
        public string VL_VEND_003 { get; set; }
        public string VL_NAO_RECEB_004 { get; set; }
        public string VL_CONT_DIF_005 { get; set; }
        public string VL_CRED_DIF_006 { get; set; }
        public string COD_CRED_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Top-level list item of BlocoM with no children. Every field, amounts and dates included, is
    /// a string.
    /// </summary>
    public class RegistroM300
    {
        public string REG_001 { get; set; }
        public string COD_CONT_002 { get; set; }
        public string VL_CONT_APUR_DIFER_003 { get; set; }
        public string NAT_CRED_DESC_004 { get; set; }
        public string VL_CRED_DESC_DIFER_005 { get; set; }
        public string VL_CONT_DIFER_ANT_006 { get; set; }
        public string PER_APUR_007 { get; set; }
        public string DT_RECEB_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Single top-level record with no children. BlocoM creates it empty, so it adds zero until
    /// REG_001 is filled.
    /// </summary>
    public class RegistroM350
    {
        public string REG_001 { get; set; }
        public string VL_TOT_FOL_002 { get; set; }
        public string VL_EXC_BC_003 { get; set; }
        public string VL_TOT_BC_004 { get; set; }
        public string ALIQ_PIS_FOL_005 { get; set; }
        public string VL_TOT_CONT_FOL_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Top-level list item with one child list, M410. VL_TOT_REC_003 is a separate stored value;
    /// nothing here derives it from the children's VL_REC_003.
    /// </summary>
    public class RegistroM400
    {
        public string REG_001 { get; set; }
        public string CST_PIS_002 { get; set; }
        public decimal VL_TOT_REC_003 { get; set; }
        public string COD_CTA_004 { get; set; }
        public string DESC_COMPL_005 { get; set; }
        public List<RegistroM410> M410 { get; set; }

        public RegistroM400()
        {
            M410 = new List<RegistroM410>();
        }

        /// <summary>
        /// Example: a filled M400 with three filled M410 counts 1 + 3 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M410.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf under M400 with one decimal amount. It counts only when REG_001 is filled.
    /// </summary>
    public class RegistroM410
    {
        public string REG_001 { get; set; }
        public string NAT_REC_002 { get; set; }
        public decimal VL_REC_003 { get; set; }
        public string COD_CTA_004 { get; set; }
        public string DESC_COMPL_005 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of RegistroM100, with the same field positions and the same unnumbered
    /// Cst property. Its M505 and M510 lists are counted the same way.
    /// </summary>
    public class RegistroM500
    {
        public string REG_001 { get; set; }
        public string COD_CRED_002 { get; set; }
        public int IND_CRED_ORI_003 { get; set; }
        public decimal VL_BC_COFINS_004 { get; set; }
        public decimal ALIQ_COFINS_005 { get; set; }
        /// <summary>
        /// QUANT_BC_COFINS_006 is a plain decimal that reads 0 when unset. ALIQ_COFINS_QUANT_007 is
        /// nullable.
        /// </summary>
        public decimal QUANT_BC_COFINS_006 { get; set; }
        public decimal? ALIQ_COFINS_QUANT_007 { get; set; }
        public decimal VL_CRED_008 { get; set; }
        public decimal VL_AJUS_ACRES_009 { get; set; }
        public decimal VL_AJUS_REDUC_010 { get; set; }
        public decimal VL_CRED_DIFER_011 { get; set; }
        public decimal VL_CRED_DISP_012 { get; set; }
        public int IND_DESC_CRED_013 { get; set; }
        public decimal VL_CRED_DESC_014 { get; set; }
        public decimal SLD_CRED_015 { get; set; }
        public string Cst { get; set; }
        public List<RegistroM505> M505 { get; set; }
        public List<RegistroM510> M510 { get; set; }

        public RegistroM500()
        {
            M505 = new List<RegistroM505>();
            M510 = new List<RegistroM510>();
        }

        /// <summary>
        /// Counts this record, its M505 and M510 items, and each M510's M515 list.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M505.Sum(i => i.QuantRegistros) + M510.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of RegistroM105. Its cumulative base and total quantity are nullable; the
    /// other amounts default to 0.
    /// </summary>
    public class RegistroM505
    {
        public string REG_001 { get; set; }
        public string NAT_BC_CRED_002 { get; set; }
        public string CST_COFINS_003 { get; set; }
        public decimal VL_BC_COFINS_TOT_004 { get; set; }
        public decimal? VL_BC_COFINS_CUM_005 { get; set; }
        public decimal VL_BC_COFINS_NC_006 { get; set; }
        public decimal VL_BC_COFINS_007 { get; set; }
        public decimal? QUANT_BC_COFINS_TOT_008 { get; set; }
        public decimal QUANT_BC_COFINS_009 { get; set; }
        public string DESC_CRED_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of RegistroM110. It has string amount and date fields, and its M515
    /// details add to its count.
    /// </summary>
    public class RegistroM510
    {
        public string REG_001 { get; set; }
        public string IND_AJ_002 { get; set; }
        public string VL_AJ_003 { get; set; }
        public string COD_AJ_004 { get; set; }
        public string NUM_DOC_005 { get; set; }
        public string DESCR_AJ_006 { get; set; }
        public string DT_REF_007 { get; set; }
        public List<RegistroM515> M515 { get; set; }

        public RegistroM510()
        {
            M515 = new List<RegistroM515>();
        }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M515.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf detail under M510, with string fields only.
    /// </summary>
    public class RegistroM515
    {
        public string REG_001 { get; set; }
        public string DET_VALOR_AJ_002 { get; set; }
        public string CST_COFINS_003 { get; set; }
        public string DET_BC_CRED_004 { get; set; }
        public string DET_ALIQ_005 { get; set; }
        public string DT_OPER_AJ_006 { get; set; }
        public string DESC_AJ_007 { get; set; }
        public string COD_CTA_008 { get; set; }
        public string INFO_COMPL_009 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS consolidation record mirroring RegistroM200. The M605, M610 and OldM610Ver4 children
    /// are all summed.
    /// </summary>
    public class RegistroM600
    {
        public string REG_001 { get; set; }
        public decimal VL_TOT_CONT_NC_PER_002 { get; set; }
        public decimal VL_TOT_CRED_DESC_003 { get; set; }
        public decimal VL_TOT_CRED_DESC_ANT_004 { get; set; }
        public decimal VL_TOT_CONT_NC_DEV_005 { get; set; }
        public decimal VL_RET_NC_006 { get; set; }
        public decimal VL_OUT_DED_NC_007 { get; set; }
        public decimal VL_CONT_NC_REC_008 { get; set; }
        public decimal VL_TOT_CONT_CUM_PER_009 { get; set; }
        public decimal VL_RET_CUM_010 { get; set; }
        public decimal VL_OUT_DED_CUM_011 { get; set; }
        public decimal VL_CONT_CUM_REC_012 { get; set; }
        public decimal VL_TOT_CONT_REC_013 { get; set; }
        public List<RegistroM605> M605 { get; set; }
        public List<RegistroM610> M610 { get; set; }
        /// <summary>
        /// Older-layout COFINS records, created empty and summed alongside M610.
        /// </summary>
        public List<OldRegistroM610Ver4> OldM610Ver4 { get; set; }

        public RegistroM600()
        {
            M605 = new List<RegistroM605>();
            M610 = new List<RegistroM610>();
            OldM610Ver4 = new List<OldRegistroM610Ver4>();
        }

        /// <summary>
        /// Example: filled M600, one filled M605 and one M610 whose own count is 3 gives 1 + 1 + 3
        /// = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M605.Sum(i => i.QuantRegistros) + M610.Sum(i => i.QuantRegistros) + OldM610Ver4.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf under M600, shaped like RegistroM205.
    /// </summary>
    public class RegistroM605
    {
        public string REG_001 { get; set; }
        public int NUM_CAMPO_002 { get; set; }
        public string COD_REC_003 { get; set; }
        public decimal VL_DEBITO_004 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Current layout of the COFINS per-contribution record. It holds one M611 plus lists of M615,
    /// M620 and M630, counted as in RegistroM210.
    /// </summary>
    public class RegistroM610
    {
        public string REG_001 { get; set; }
        public int COD_CONT_002 { get; set; }
        public decimal VL_REC_BRT_003 { get; set; }
        public decimal VL_BC_CONT_004 { get; set; }
        public decimal VL_AJUS_ACRES_BC_COFINS_005 { get; set; }
        public decimal VL_AJUS_ACRES_BC_COFINS_006 { get; set; }
        public decimal VL_BC_CONT_AJUS_007 { get; set; }
        public decimal ALIQ_COFINS_008 { get; set; }
        public decimal? QUANT_BC_COFINS_009 { get; set; }
        public decimal? ALIQ_COFINS_QUANT_010 { get; set; }
        public decimal VL_CONT_APUR_011 { get; set; }
        public decimal VL_AJUS_ACRES_012 { get; set; }
        public decimal VL_AJUS_REDUC_013 { get; set; }
        public decimal VL_CONT_DIFER_014 { get; set; }
        public decimal VL_CONT_DIFER_ANT_015 { get; set; }
        public decimal VL_CONT_PER_016 { get; set; }
        public RegistroM611 M611 { get; set; }
        public List<RegistroM615> M615 { get; set; }
        public List<RegistroM620> M620 { get; set; }
        public List<RegistroM630> M630 { get; set; }

        public RegistroM610()
        {
            M611 = new RegistroM611();
            M615 = new List<RegistroM615>();
            M620 = new List<RegistroM620>();
            M630 = new List<RegistroM630>();
        }

        /// <summary>
        /// Walks M611, the M615 list, each M620 with its M625 list, and the M630 list.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M611.QuantRegistros + M615.Sum(i => i.QuantRegistros) + M620.Sum(i => i.QuantRegistros) + M630.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Single child of both M610 layouts, with string values only. It adds nothing while REG_001 is
    /// empty.
    /// </summary>
    public class RegistroM611
    {
        public string REG_001 { get; set; }
        public string IND_TIP_COOP_002 { get; set; }
        public string VL_BC_CONT_ANT_EXC_COO_003 { get; set; }
        public string VL_EXC_COOP_GER_004 { get; set; }
        public string VL_EXC_ESP_COOP_005 { get; set; }
        public string VL_BC_CONT_006 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf list item found only under RegistroM610, not under OldRegistroM610Ver4.
    /// </summary>
    public class RegistroM615
    {
        public string REG_001 { get; set; }
        public string IND_AJ_BC_002 { get; set; }
        public string VL_AJ_BC_003 { get; set; }
        public string COD_AJ_BC_004 { get; set; }
        public string NUM_DOC_005 { get; set; }
        public string DESCR_AJ_BC_006 { get; set; }
        public string DT_REF_007 { get; set; }
        public string COD_CTA_008 { get; set; }
        public string CNPJ_009 { get; set; }
        public string INFO_COMPL_010 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Adjustment record shared by both M610 layouts. Its M625 details add to its count.
    /// </summary>
    public class RegistroM620
    {
        public string REG_001 { get; set; }
        public string IND_AJ_002 { get; set; }
        public string VL_AJ_003 { get; set; }
        public string COD_AJ_004 { get; set; }
        public string NUM_DOC_005 { get; set; }
        public string DESCR_AJ_006 { get; set; }
        public string DT_REF_007 { get; set; }
        public List<RegistroM625> M625 { get; set; }

        public RegistroM620()
        {
            M625 = new List<RegistroM625>();
        }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M625.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf detail under M620, with string fields only.
    /// </summary>
    public class RegistroM625
    {
        public string REG_001 { get; set; }
        public string DET_VALOR_AJ_002 { get; set; }
        public string CST_COFINS_003 { get; set; }
        public string DET_BC_CRED_004 { get; set; }
        public string DET_ALIQ_005 { get; set; }
        public string DT_OPER_AJ_006 { get; set; }
        public string DESC_AJ_007 { get; set; }
        public string COD_CTA_008 { get; set; }
        public string INFO_COMPL_009 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf list item shared by both M610 layouts, with amounts held as strings.
    /// </summary>
    public class RegistroM630
    {
        public string REG_001 { get; set; }
        public string CNPJ_002 { get; set; }
        public string VL_VEND_003 { get; set; }
        public string VL_NAO_RECEB_004 { get; set; }
        public string VL_CONT_DIF_005 { get; set; }
        public string VL_CRED_DIF_006 { get; set; }
        public string COD_CRED_007 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of RegistroM300, a childless top-level list item whose fields are all
    /// strings.
    /// </summary>
    public class RegistroM700
    {
        public string REG_001 { get; set; }
        public string COD_CONT_002 { get; set; }
        public string VL_CONT_APUR_DIFER_003 { get; set; }
        public string NAT_CRED_DESC_004 { get; set; }
        public string VL_CRED_DESC_DIFER_005 { get; set; }
        public string VL_CONT_DIFER_ANT_006 { get; set; }
        public string PER_APUR_007 { get; set; }
        public string DT_RECEB_008 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// COFINS counterpart of RegistroM400. Its one child list, M810, adds to its count, and its
    /// total is stored rather than derived from the children.
    /// </summary>
    public class RegistroM800
    {
        public string REG_001 { get; set; }
        public string CST_COFINS_002 { get; set; }
        public decimal VL_TOT_REC_003 { get; set; }
        public string COD_CTA_004 { get; set; }
        public string DESC_COMPL_005 { get; set; }
        public List<RegistroM810> M810 { get; set; }

        public RegistroM800()
        {
            M810 = new List<RegistroM810>();
        }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + M810.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf under M800 with one decimal amount.
    /// </summary>
    public class RegistroM810
    {
        public string REG_001 { get; set; }
        public string NAT_REC_002 { get; set; }
        public decimal VL_REC_003 { get; set; }
        public string COD_CTA_004 { get; set; }
        public string DESC_COMPL_005 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record, counted like any other as one when REG_001 is filled. Its line total is an
    /// int that this file stores but never computes.
    /// </summary>
    public class RegistroM990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_M_002 { get; set; }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
