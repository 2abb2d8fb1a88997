/*
 * Plain data classes for D-block records of an EFD ICMS/IPI file. Each class holds its field
 * values as properties and owns its child records, either in lists or in single nested objects
 * that its constructor creates. QuantRegistros on each class counts the records its subtree adds.
 * The record counts itself as 1 only when REG_001 is not empty according to the isEmpty extension,
 * and then adds the counts of all its children, recursively. Nothing here changes state, so every
 * read recomputes the count from whatever has been filled in at that moment. Children are counted
 * even when the parent's own REG_001 is empty.
 */
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI {
    #region Registro D195

    /// <summary>
    /// Parent of a list of D197 records. Its count is its own flag plus the count of each D197.
    /// </summary>
    public class RegistroD195 {
        public string REG_001 { get; set; }
        public string COD_OBS_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }
        /// <summary>
        /// Every list-typed child property in this file is created empty by its class's constructor
        /// so that Sum always has a source. If one is replaced with null, QuantRegistros throws,
        /// because LINQ Sum rejects a null source.
        /// </summary>
        public List<RegistroD197> D197 { get; set; }

        public RegistroD195() {
            D197 = new List<RegistroD197>();
        }

        /// <summary>
        /// Example: REG_001 set and three D197 items, two of them with REG_001 set, gives 1 + 2 =
        /// 3. With REG_001 empty, the same children still give 2, because the parent's flag does
        /// not gate its children.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D197.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf record with no child collections, so its count is only its own flag.
    /// </summary>
    public class RegistroD197 {
        public string REG_001 { get; set; }
        public string COD_AJ_002 { get; set; }
        public string DESCR_COMPL_AJ_003 { get; set; }
        public string COD_ITEM_004 { get; set; }
        public string VL_BC_ICMS_005 { get; set; }
        public string ALIQ_ICMS_006 { get; set; }
        public string VL_ICMS_007 { get; set; }
        public string VL_OUTROS_008 { get; set; }

        /// <summary>
        /// Yields only 1 or 0. Each leaf class defined here uses this same expression, so a leaf
        /// that was built but never filled adds nothing.
        /// </summary>
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    #endregion

    #region Registro D300

    /// <summary>
    /// Owns two independent child lists, D301 and D310, and both are summed into its count.
    /// </summary>
    public class RegistroD300 {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string SER_003 { get; set; }
        public string SUB_004 { get; set; }
        public string NUM_DOC_INI_005 { get; set; }
        public string NUM_DOC_FIN_006 { get; set; }
        public string CST_ICMS_007 { get; set; }
        public string CFOP_008 { get; set; }
        public string ALIQ_ICMS_009 { get; set; }
        public string DT_DOC_020 { get; set; }
        public string VL_OPR_021 { get; set; }
        public string VL_DESC_022 { get; set; }
        public string VL_SERV_023 { get; set; }
        public string VL_SEG_024 { get; set; }
        public string VL_OUT_DESP_025 { get; set; }
        public string VL_BC_ICMS_026 { get; set; }
        public string VL_ICMS_027 { get; set; }
        public string VL_RED_BC_028 { get; set; }
        public string COD_OBS_029 { get; set; }
        public string COD_CTA_030 { get; set; }
        public List<RegistroD301> D301 { get; set; }
        public List<RegistroD310> D310 { get; set; }

        /// <summary>
        /// Both lists start empty, so a new D300 counts 1 once REG_001 is set and adds nothing more
        /// until children are added.
        /// </summary>
        public RegistroD300() {
            D301 = new List<RegistroD301>();
            D310 = new List<RegistroD310>();
        }

        /// <summary>
        /// Example: REG_001 set, two D301 and one D310, all with REG_001 set, gives 1 + 2 + 1 = 4.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D301.Sum(i => i.QuantRegistros) + D310.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf held in D300.D301. It counts itself only by its REG_001.
    /// </summary>
    public class RegistroD301 {
        public string REG_001 { get; set; }
        public string NUM_DOC_CANC_002 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf held in D300.D310, counted by the same REG_001 rule.
    /// </summary>
    public class RegistroD310 {
        public string REG_001 { get; set; }
        public string COD_MUN_ORIG_002 { get; set; }
        public string VL_SERV_003 { get; set; }
        public string VL_BC_ICMS_004 { get; set; }
        public string VL_ICMS_005 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    #endregion

    #region Registro D350

    /// <summary>
    /// Root of a three-level tree: D350 holds D355 items; each D355 holds one D360 plus D365 and
    /// D390 lists; each D365 holds D370 items.
    /// </summary>
    public class RegistroD350 {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string ECF_MOD_003 { get; set; }
        public string ECF_FAB_004 { get; set; }
        public string ECF_CX_005 { get; set; }
        public List<RegistroD355> D355 { get; set; }

        public RegistroD350() {
            D355 = new List<RegistroD355>();
        }

        /// <summary>
        /// The count descends through each D355 into its children, so a D370 two levels down still
        /// raises this number.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D355.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Mixes a single nested D360 with two lists. All three are created by the constructor and read
    /// in QuantRegistros.
    /// </summary>
    public class RegistroD355 {
        public string REG_001 { get; set; }
        public string DT_DOC_002 { get; set; }
        public string CRO_003 { get; set; }
        public string CRZ_004 { get; set; }
        public string NUM_COO_FIN_005 { get; set; }
        public string GT_FIN_006 { get; set; }
        public string VL_BRT_007 { get; set; }
        /// <summary>
        /// A single object rather than a list, so at most one D360 adds to this record's count.
        /// </summary>
        public RegistroD360 D360 { get; set; }
        public List<RegistroD365> D365 { get; set; }
        public List<RegistroD390> D390 { get; set; }

        public RegistroD355() {
            // Created eagerly so QuantRegistros can read D360.QuantRegistros without a null check.
            // The D360 is counted by the same REG_001 rule as any other record. Replacing it with
            // null makes the count throw NullReferenceException.
            D360 = new RegistroD360();
            D365 = new List<RegistroD365>();
            D390 = new List<RegistroD390>();
        }

        /// <summary>
        /// Example: REG_001 set, D360 left unfilled (0), two D365 each set and each holding one set
        /// D370 (2 × 2), and one set D390 gives 1 + 0 + 4 + 1 = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D360.QuantRegistros + D365.Sum(i => i.QuantRegistros) + D390.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf that sits under D355 as a single object instead of in a list.
    /// </summary>
    public class RegistroD360 {
        public string REG_001 { get; set; }
        public string VL_PIS_002 { get; set; }
        public string VL_COFINS_003 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Middle level between D355 and D370. It adds its own flag to the sum of its D370 items.
    /// </summary>
    public class RegistroD365 {
        public string REG_001 { get; set; }
        public string COD_TOT_PAR_002 { get; set; }
        public string VLR_ACUM_TOT_003 { get; set; }
        public string NR_TOT_004 { get; set; }
        public string DESCR_NR_TOT_005 { get; set; }
        public List<RegistroD370> D370 { get; set; }

        public RegistroD365() {
            D370 = new List<RegistroD370>();
        }

        /// <summary>
        /// Example: REG_001 set and four set D370 items gives 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D370.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf held in D365.D370.
    /// </summary>
    public class RegistroD370 {
        public string REG_001 { get; set; }
        public string COD_MUN_ORIG_002 { get; set; }
        public string VL_SERV_003 { get; set; }
        public string QTD_BILH_004 { get; set; }
        public string VL_BC_ICMS_005 { get; set; }
        public string VL_ICMS_006 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf held in the D355.D390 list.
    /// </summary>
    public class RegistroD390 {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ISSQN_006 { get; set; }
        public string ALIQ_ISSQN_007 { get; set; }
        public string VL_ISSQN_008 { get; set; }
        public string VL_BC_ICMS_009 { get; set; }
        public string VL_ICMS_010 { get; set; }
        public string COD_OBS_011 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    #endregion

    #region Registro D400

    /// <summary>
    /// Owns two lists. D410 items carry their own D411 list, so the tree here is three levels deep
    /// on that branch.
    /// </summary>
    public class RegistroD400 {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; }
        public string COD_MOD_003 { get; set; }
        public string COD_SIT_004 { get; set; }
        public string SER_005 { get; set; }
        public string SUB_006 { get; set; }
        public string NUM_DOC_007 { get; set; }
        public string DT_DOC_008 { get; set; }
        public string VL_DOC_009 { get; set; }
        public string VL_DESC_010 { get; set; }
        public string VL_SERV_011 { get; set; }
        public string VL_BC_ICMS_012 { get; set; }
        public string VL_ICMS_013 { get; set; }
        public string VL_PIS_014 { get; set; }
        public string VL_COFINS_015 { get; set; }
        public string COD_CTA_016 { get; set; }
        public List<RegistroD410> D410 { get; set; }
        public List<RegistroD420> D420 { get; set; }

        /// <summary>
        /// Both lists start empty, so only REG_001 decides whether a new D400 counts.
        /// </summary>
        public RegistroD400() {
            D410 = new List<RegistroD410>();
            D420 = new List<RegistroD420>();
        }

        /// <summary>
        /// Example: REG_001 set, one set D410 with two set D411, and one set D420 gives 1 + (1 + 2)
        /// + 1 = 5.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D410.Sum(i => i.QuantRegistros) + D420.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Middle level under D400. It adds its own flag to the sum of its D411 items.
    /// </summary>
    public class RegistroD410 {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string SER_003 { get; set; }
        public string SUB_004 { get; set; }
        public string NUM_DOC_INI_005 { get; set; }
        public string NUM_DOC_FIN_006 { get; set; }
        public string DT_DOC_007 { get; set; }
        public string CST_ICMS_008 { get; set; }
        public string CFOP_009 { get; set; }
        public string ALIQ_ICMS_010 { get; set; }
        public string VL_OPR_011 { get; set; }
        public string VL_DESC_012 { get; set; }
        public string VL_SERV_013 { get; set; }
        public string VL_BC_ICMS_014 { get; set; }
        public string VL_ICMS_015 { get; set; }
        public List<RegistroD411> D411 { get; set; }

        public RegistroD410() {
            D411 = new List<RegistroD411>();
        }

        /// <summary>
        /// Nested D411 counts reach D400 through this sum. If it were left out of D400's
        /// expression, those records would drop out of the total.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D411.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf held in D410.D411.
    /// </summary>
    public class RegistroD411 {
        public string REG_001 { get; set; }
        public string NUM_DOC_CANC_002 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf held in the D400.D420 list.
    /// </summary>
    public class RegistroD420 {
        public string REG_001 { get; set; }
        public string COD_MUN_ORIG_002 { get; set; }
        public string VL_SERV_003 { get; set; }
        public string VL_BC_ICMS_004 { get; set; }
        public string VL_ICMS_005 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    #endregion

    #region Registro D500

    /// <summary>
    /// Owns three child lists, D510, D530 and D590, and all three feed its count.
    /// </summary>
    public class RegistroD500 {
        public string REG_001 { get; set; }
        public string IND_OPER_002 { get; set; }
        public string IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public string COD_MOD_005 { get; set; }
        public string COD_SIT_006 { get; set; }
        public string SER_007 { get; set; }
        public string SUB_008 { get; set; }
        public string NUM_DOC_009 { get; set; }
        public string DT_DOC_010 { get; set; }
        public string DT_A_P_011 { get; set; }
        public string VL_DOC_012 { get; set; }
        public string VL_DESC_013 { get; set; }
        public string VL_SERV_014 { get; set; }
        public string VL_SERV_NT_015 { get; set; }
        public string VL_TERC_016 { get; set; }
        public string VL_DA_017 { get; set; }
        public string VL_BC_ICMS_018 { get; set; }
        public string VL_ICMS_019 { get; set; }
        public string COD_INF_020 { get; set; }
        public string VL_PIS_021 { get; set; }
        public string VL_COFINS_022 { get; set; }
        public string COD_CTA_023 { get; set; }
        public string TP_ASSINANTE_024 { get; set; }
        public List<RegistroD510> D510 { get; set; }
        public List<RegistroD530> D530 { get; set; }
        public List<RegistroD590> D590 { get; set; }

        /// <summary>
        /// The three lists are created together, so any combination of them can be empty without
        /// affecting the Sum calls.
        /// </summary>
        public RegistroD500() {
            D510 = new List<RegistroD510>();
            D530 = new List<RegistroD530>();
            D590 = new List<RegistroD590>();
        }

        /// <summary>
        /// Example: REG_001 set, three set D510, no D530 and two set D590 gives 1 + 3 + 0 + 2 = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D510.Sum(i => i.QuantRegistros) + D530.Sum(i => i.QuantRegistros) + D590.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf held in D500.D510. Its field values are kept as strings, and nothing in this class
    /// parses or checks them.
    /// </summary>
    public class RegistroD510 {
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
        public string VL_BC_ICMS_UF_014 { get; set; }
        public string VL_ICMS_UF_015 { get; set; }
        public string IND_REC_016 { get; set; }
        public string COD_PART_017 { get; set; }
        public string COD_PART_018 { get; set; }
        public string VL_COFINS_019 { get; set; }
        public string COD_CTA_020 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf held in D500.D530.
    /// </summary>
    public class RegistroD530 {
        public string REG_001 { get; set; }
        public string IND_SERV_002 { get; set; }
        public string DT_INI_SERV_003 { get; set; }
        public string DT_FIN_SERV_004 { get; set; }
        public string PER_FISCAL_005 { get; set; }
        public string COD_AREA_006 { get; set; }
        public string TERMINAL_007 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf held in D500.D590.
    /// </summary>
    public class RegistroD590 {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        public string VL_ICMS_007 { get; set; }
        public string VL_BC_ICMS_UF_008 { get; set; }
        public string VL_ICMS_UF_009 { get; set; }
        public string VL_RED_BC_010 { get; set; }
        public string COD_OBS_011 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    #endregion

    #region Registro D600

    /// <summary>
    /// Owns two child lists, D610 and D690, both summed into its count.
    /// </summary>
    public class RegistroD600 {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string COD_MUN_003 { get; set; }
        public string SER_004 { get; set; }
        public string SUB_006 { get; set; }
        public string COD_CONS_007 { get; set; }
        public string COD_CONS_008 { get; set; }
        public string DT_DOC_009 { get; set; }
        public string VL_DOC_010 { get; set; }
        public string VL_DESC_011 { get; set; }
        public string VL_SERV_012 { get; set; }
        public string VL_SERV_NT_013 { get; set; }
        public string VL_TERC_014 { get; set; }
        public string VL_DA_015 { get; set; }
        public string VL_BC_ICMS_016 { get; set; }
        public string VL_ICMS_017 { get; set; }
        public string VL_PIS_018 { get; set; }
        public string VL_COFINS_019 { get; set; }
        public List<RegistroD610> D610 { get; set; }
        public List<RegistroD690> D690 { get; set; }

        public RegistroD600() {
            D610 = new List<RegistroD610>();
            D690 = new List<RegistroD690>();
        }

        /// <summary>
        /// Example: REG_001 empty with two set D610 and one set D690 gives 0 + 2 + 1 = 3, because
        /// the children count on their own.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D610.Sum(i => i.QuantRegistros) + D690.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf held in D600.D610, with all fields kept as strings.
    /// </summary>
    public class RegistroD610 {
        public string REG_001 { get; set; }
        public string COD_CLASS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public string QTD_004 { get; set; }
        public string UNID_005 { get; set; }
        public string VL_ITEM_006 { get; set; }
        public string VL_DESC_007 { get; set; }
        public string CST_ICMS_008 { get; set; }
        public string CST_ICMS_009 { get; set; }
        public string ALIQ_ICMS_010 { get; set; }
        public string VL_BC_ICMS_011 { get; set; }
        public string VL_ICMS_012 { get; set; }
        public string VL_BC_ICMS_UF_013 { get; set; }
        public string VL_ICMS_UF_014 { get; set; }
        public string VL_RED_BC_015 { get; set; }
        public string VL_PIS_016 { get; set; }
        public string VL_COFINS_017 { get; set; }
        public string COD_CTA_018 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Leaf held in D600.D690.
    /// </summary>
    public class RegistroD690 {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        public string VL_ICMS_007 { get; set; }
        public string VL_BC_ICMS_UF_008 { get; set; }
        public string VL_ICMS_UF_009 { get; set; }
        public string VL_RED_BC_010 { get; set; }
        public string COD_OBS_011 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Root of its own chain, D695 to D696 to D697. It is not a child of D600 in this code.
    /// </summary>
    public class RegistroD695 {
        public string REG_001 { get; set; }
        public string COD_MOD_002 { get; set; }
        public string SER_003 { get; set; }
        public string NRO_ORD_INI_004 { get; set; }
        public string NRO_ORD_FIN_005 { get; set; }
        public string DT_DOC_INI_006 { get; set; }
        public string DT_DOC_FIN_007 { get; set; }
        public string NOM_MEST_008 { get; set; }
        public string CHV_COD_DIG_009 { get; set; }
        public List<RegistroD696> D696 { get; set; }

        public RegistroD695() {
            D696 = new List<RegistroD696>();
        }

        /// <summary>
        /// Example: REG_001 set, two set D696 each holding three set D697 gives 1 + 2 × (1 + 3) =
        /// 9.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D696.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Middle level of the D695 chain. It adds its own flag to the sum of its D697 items.
    /// </summary>
    public class RegistroD696 {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; }
        public string CFOP_003 { get; set; }
        public string ALIQ_ICMS_004 { get; set; }
        public string VL_OPR_005 { get; set; }
        public string VL_BC_ICMS_006 { get; set; }
        public string VL_ICMS_007 { get; set; }
        public string VL_BC_ICMS_UF_008 { get; set; }
        public string VL_ICMS_UF_009 { get; set; }
        public string VL_RED_BC_010 { get; set; }
        public string COD_OBS_011 { get; set; }
        public List<RegistroD697> D697 { get; set; }

        public RegistroD696() {
            D697 = new List<RegistroD697>();
        }

        /// <summary>
        /// Ranges from 0 up to 1 plus the number of D697 items.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D697.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Leaf held in D696.D697.
    /// </summary>
    public class RegistroD697 {
        public string REG_001 { get; set; }
        public string UF_002 { get; set; }
        public string VL_BC_ICMS_003 { get; set; }
        public string VL_ICMS_004 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    #endregion

    #region Registro D700

    /// <summary>
    /// Unlike the earlier classes, most fields here are typed int. They read 0 until they are
    /// assigned, and the count does not look at them at all; only REG_001 and the two child lists
    /// matter.
    /// </summary>
    public class RegistroD700 {
        public string REG_001 { get; set; }
        public string IND_OPER_002 { get; set; }
        public string IND_EMIT_003 { get; set; }
        public string COD_PART_004 { get; set; }
        public string COD_MOD_005 { get; set; }
        public int COD_SIT_006 { get; set; }
        public int SER_007 { get; set; }
        public int NUM_DOC_008 { get; set; }
        public int DT_DOC_009 { get; set; }
        public int DT_E_S_010 { get; set; }
        public int VL_DOC_011 { get; set; }
        public int VL_DESC_012 { get; set; }
        public int VL_SERV_013 { get; set; }
        public int VL_SERV_NT_014 { get; set; }
        public int VL_TERC_015 { get; set; }
        public int VL_DA_016 { get; set; }
        public int VL_BC_ICMS_017 { get; set; }
        public int VL_ICMS_018 { get; set; }
        public string COD_INF_019 { get; set; }
        public int VL_PIS_020 { get; set; }
        public int VL_COFINS_021 { get; set; }
        public int CHV_DOCe_022 { get; set; }
        public int FIN_DOCe_023 { get; set; }
        public int TIP_FAT_024 { get; set; }
        public int COD_MOD_DOC_REF_025 { get; set; }
        public int CHV_DOCe_REF_026 { get; set; }
        public string HASH_DOC_REF_027 { get; set; }
        public string SER_DOC_REF_028 { get; set; }
        public int NUM_DOC_REF_029 { get; set; }
        public int MES_DOC_REF_030 { get; set; }
        public int COD_MUN_DEST_031 { get; set; }
        public List<RegistroD730> D730 { get; set; }
        public List<RegistroD735> D735 { get; set; }

        /// <summary>
        /// Both lists start empty; D730 items bring along their own single D731.
        /// </summary>
        public RegistroD700() {
            D730 = new List<RegistroD730>();
            D735 = new List<RegistroD735>();
        }

        /// <summary>
        /// Example: REG_001 set, two set D730 each with a set D731, and one set D735 with no D737
        /// gives 1 + 2 × 2 + 1 = 6.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D730.Sum(i => i.QuantRegistros) + D735.Sum(i => i.QuantRegistros);
    }

    /// <summary>
    /// Holds a single D731 object rather than a list, so at most one D731 adds to this record's
    /// count.
    /// </summary>
    public class RegistroD730 {
        public string REG_001 { get; set; }
        public int CST_ICMS_002 { get; set; }
        public int CFOP_003 { get; set; }
        public int ALIQ_ICMS_004 { get; set; }
        public int VL_OPR_005 { get; set; }
        public int VL_BC_ICMS_006 { get; set; }
        public int VL_ICMS_007 { get; set; }
        public int VL_RED_BC_008 { get; set; }
        public string COD_OBS_009 { get; set; }
        public RegistroD731 D731 { get; set; }

        public RegistroD730() {
            // Created eagerly so the count can read D731.QuantRegistros without a null check. An
            // unfilled D731 still exists and is counted by its REG_001 rule.
            D731 = new RegistroD731();
        }

        /// <summary>
        /// Always between 0 and 2: its own flag plus the 0 or 1 from D731.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D731.QuantRegistros;
    }

    /// <summary>
    /// Leaf that sits under D730 as a single object.
    /// </summary>
    public class RegistroD731 {
        public string REG_001 { get; set; }
        public int VL_FCP_OP_002 { get; set; }

        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Owns a list of D737 records. Its count adds their QuantRegistros values to its own flag.
    /// </summary>
    public class RegistroD735 {
        public string REG_001 { get; set; }
        public string COD_OBS_002 { get; set; }
        public string TXT_COMPL_003 { get; set; }
        public List<RegistroD737> D737 { get; set; }

        public RegistroD735() {
            D737 = new List<RegistroD737>();
        }

        /// <summary>
        /// Each D737 item contributes whatever its QuantRegistros returns. With an empty list, this
        /// reduces to the record's own 0 or 1.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + D737.Sum(i => i.QuantRegistros);
    }

    #endregion
}
