/*
 * Holds the block 0 records of the EFD Contribuições file as plain property bags whose numbered
 * suffixes follow each record's field order. Each record reports through QuantRegistros how many
 * file lines it adds: one when REG_001 holds a code, none when isEmpty reports it empty, so a
 * record built but left without its code drops out of the counts. Registro0200 is the only record
 * here with child records, and it adds their counts to its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Record 0150: Participant (customer or supplier) of the establishment.
    /// </summary>
    public class Registro0150
    {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; }
        public string NOME_003 { get; set; }
        public string COD_PAIS_004 { get; set; }
        public string CNPJ_005 { get; set; }
        public string CPF_006 { get; set; }
        public string IE_007 { get; set; }
        public int COD_MUN_008 { get; set; }
        public string SUFRAMA_009 { get; set; }
        public string END_010 { get; set; }
        public string NUM_011 { get; set; }
        public string COMPL_012 { get; set; }
        public string BAIRRO_013 { get; set; }
        /// <summary>
        /// REG_001 doubles as the presence flag, and the same one-or-zero rule is repeated in every
        /// record class of this file.
        /// </summary>
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0190: Unit of measure.
    /// </summary>
    public class Registro0190
    {
        public string REG_001 { get; set; }
        public string UNID_002 { get; set; }
        public string DESCR_003 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0200: Item (product or service). QuantRegistros counts it (unless REG_001 is empty) and its child records.
    /// </summary>
    public class Registro0200
    {
        /// <summary>
        /// Only one member is declared; TIPO_ITEM_007 is a plain int, so a caller converts with
        /// (int)TIPO_ITEM.Mercadoria_Revenda, which gives 0.
        /// </summary>
        public enum TIPO_ITEM
        {
            Mercadoria_Revenda = 0
        }

        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; }
        public string DESCR_ITEM_003 { get; set; }
        public string COD_BARRA_004 { get; set; }
        public string COD_ANT_ITEM_005 { get; set; }
        public string UNID_INV_006 { get; set; }
        public int TIPO_ITEM_007 { get; set; }
        public string COD_NCM_008 { get; set; }
        public string EX_IPI_009 { get; set; }
        public string COD_GEN_010 { get; set; }
        public string COD_LST_011 { get; set; }
        public decimal ALIQ_ICMS_012 { get; set; }
        /// <summary>
        /// An item may carry several 0205 lines but at most one 0206 and one 0208, each held as a
        /// single object rather than a list.
        /// </summary>
        public List<Registro0205> R0205 { get; set; }
        public Registro0206 R0206 { get; set; }
        public Registro0208 R0208 { get; set; }

        /// <summary>
        /// Children start as an empty list and two blank records, so QuantRegistros can sum them
        /// without meeting null unless a caller later assigns null to one of them.
        /// </summary>
        public Registro0200()
        {
            R0205 = new List<Registro0205>();
            R0206 = new Registro0206();
            R0208 = new Registro0208();
        }

        /// <summary>
        /// The conditional operator binds looser than +, so an empty REG_001 returns 0 and skips
        /// the children as well; otherwise the result is 1 plus the children. Example: REG_001 set,
        /// two filled 0205 lines, a blank 0206 and a filled 0208 give 1 + 2 + 0 + 1 = 4.
        /// </summary>
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1 + R0205.Sum(i => i.QuantRegistros) + R0206.QuantRegistros + R0208.QuantRegistros;
    }

    /// <summary>
    /// Record 0205: Former description or code of the item.
    /// </summary>
    public class Registro0205
    {
        public string REG_001 { get; set; }
        public string DESCR_ANT_ITEM_002 { get; set; }
        /// <summary>
        /// Both period dates are kept as strings, so their text format is whatever the caller puts
        /// in, unlike the DateTime dates of records 0500 and 0600.
        /// </summary>
        public string DT_INI_003 { get; set; }
        public string DT_FIM_004 { get; set; }
        public string COD_ANT_ITEM_005 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0206: Fuel code of the item (ANP).
    /// </summary>
    public class Registro0206
    {
        public string REG_001 { get; set; }
        public string COD_COMB_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0208: Beverage table, group and brand of the item.
    /// </summary>
    public class Registro0208
    {
        public string REG_001 { get; set; }
        public string COD_TAB_002 { get; set; }
        public string COD_GRU_003 { get; set; }
        public string MARCA_COM_004 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0400: Nature of the operation.
    /// </summary>
    public class Registro0400
    {
        public string REG_001 { get; set; }
        public string COD_NAT_002 { get; set; }
        public string DESCR_NAT_003 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0450: Complementary information of a document.
    /// </summary>
    public class Registro0450
    {
        public string REG_001 { get; set; }
        public int COD_INF_002 { get; set; }
        public string TXT_003 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0500: Account of the chart of accounts.
    /// </summary>
    public class Registro0500
    {
        public string REG_001 { get; set; }
        public DateTime DT_ALT_002 { get; set; }
        public string COD_NAT_CC_003 { get; set; }
        public string IND_CTA_004 { get; set; }
        public int NIVEL_005 { get; set; }
        public string COD_CTA_006 { get; set; }
        public string NOME_CTA_007 { get; set; }
        public string COD_CTA_REF_008 { get; set; }
        public string CNPJ_EST_009 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0600: Cost center.
    /// </summary>
    public class Registro0600
    {
        public string REG_001 { get; set; }
        public DateTime DT_ALT_002 { get; set; }
        public string COD_CCUS_003 { get; set; }
        public string CCUS_004 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0900: Gross revenue of the period by block, split into total and not-for-credit receipts.
    /// </summary>
    public class Registro0900
    {
        public string REG_001 { get; set; }
        public decimal REC_TOTAL_BLOCO_A_002 { get; set; }
        public decimal REC_NRB_BLOCO_A_003 { get; set; }
        public decimal REC_TOTAL_BLOCO_C_004 { get; set; }
        public decimal REC_NRB_BLOCO_C_005 { get; set; }
        public decimal REC_TOTAL_BLOCO_D_006 { get; set; }
        public decimal REC_NRB_BLOCO_D_007 { get; set; }
        public decimal REC_TOTAL_BLOCO_F_008 { get; set; }
        public decimal REC_NRB_BLOCO_F_009 { get; set; }
        public decimal REC_TOTAL_BLOCO_I_010 { get; set; }
        public decimal REC_NRB_BLOCO_I_011 { get; set; }
        public decimal REC_TOTAL_BLOCO_1_012 { get; set; }
        public decimal REC_NRB_BLOCO_1_013 { get; set; }
        /// <summary>
        /// The period totals are stored as given; nothing in this class derives them from the
        /// per-block pairs above.
        /// </summary>
        public decimal REC_TOTAL_PERIODO_014 { get; set; }
        public decimal REC_TOTAL_NRB_PERIODO_015 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record 0990: Closing record of block 0: its number of lines.
    /// </summary>
    public class Registro0990
    {
        public string REG_001 { get; set; }
        /// <summary>
        /// The line count is set by the caller; QuantRegistros of this record counts only its own
        /// line, never the lines of the block.
        /// </summary>
        public int QTD_LIN_0_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
