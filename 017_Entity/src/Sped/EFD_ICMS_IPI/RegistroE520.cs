using System;
using System.Linq;
using System.Collections.Generic;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Adjustment summary record of block E for one period; its count feeds the block E line total.
    /// </summary>
    public class RegistroE520
    {
        /// <summary>
        /// A fixed literal, so the emptiness checks below never drop this record from the counts.
        /// </summary>
        public string REG_001 => "E520";
        public decimal VL_SD_ANT_IPI_002 { get; set; } //DECIMAL (2) N *
        public decimal VL_DEB_IPI_003 { get; set; } //DECIMAL (2) N *
        public decimal VL_CRED_IPI_004 { get; set; } //DECIMAL (2) N *
        public decimal VL_OD_IPI_005 { get; set; } //DECIMAL (2) N *
        public decimal VL_OC_IPI_006 { get; set; } //DECIMAL (2) N *
        public decimal VL_SC_IPI_007 { get; set; } //DECIMAL (2) N *
        public decimal VL_SD_IPI_008 { get; set; } //DECIMAL (2) N *

        /// <summary>
        /// Child adjustment records, each written after this record; started empty so the counters
        /// can sum without a null check.
        /// </summary>
        public List<RegistroE530> e530 { get; set; }

        /// <summary>
        /// Counts this line plus each E530 and its E531 lines. For example, 2 E530 with 3 E531 in
        /// total gives 1 + 2 + 3 = 6.
        /// </summary>
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1 + e530.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;

        public RegistroE520()
        {
            e530 = new List<RegistroE530>();
        }
    }


    /// <summary>
    /// Adjustment line under E520; its own count includes the E531 detail lines beneath it.
    /// </summary>
    public class RegistroE530
    {
        public string REG_001 => "E530";
        public int IND_AJ_002 { get; set; } //C(1) - N *
        public decimal VL_AJ_003 { get; set; } //N(02) - N *
        public string COD_AJ_004 { get; set; } //C(04) - N *
        public string IND_DOC_005 { get; set; } //C(02) 2 N
        public string NUM_DOC_006 { get; set; } //C(40) 3 N
        public string DESCR_AJ_007 { get; set; } //C N *

        public List<RegistroE531> e531 { get; set; }

        /// <summary>
        /// Counts this line plus one for each E531. For example, 4 E531 gives 5.
        /// </summary>
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1 + e531.Sum(i => i.QuantRegistroUnico);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;

        public RegistroE530()
        {
            e531 = new List<RegistroE531>();
        }
    }


    /// <summary>
    /// Leaf detail record under E530; it has no children, so it only counts itself.
    /// </summary>
    public class RegistroE531
    {
        public string REG_001 => "E531";
        public string COD_PART_002 { get; set; } //C (060) N
        public string COD_MOD_003 { get; set; } //C (002) 1 N
        public string SER_004 { get; set; } //C(03) 1 S
        public int SUB_005 { get; set; } //C(01) 1 S
        public int NUM_DOC_006 { get; set; } //C(06) 1 N
        public DateTime DT_DOC_007 { get; set; } //C N *
        public string COD_ITEM_008 { get; set; } //C(60) 2 N
        public decimal VL_AJ_ITEM_009 { get; set; } //N(02) 3 N
        public string CHV_NFE_010 { get; set; }  //N S *

        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block E. The caller must set QTD_LIN_E_002 to the block's line total,
    /// including this line.
    /// </summary>
    public class RegistroE990
    {
        public string REG_001 => "E990";
        public int QTD_LIN_E_002 { get; set; } //N(*) - N Qtd. total de linhas do Bloco E

        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
}
