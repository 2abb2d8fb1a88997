/*
 * Models block H of the EFD ICMS/IPI file as an object tree. BlocoH holds one opening H001, a list
 * of H005 records and a closing H990; each H005 owns H010 items, and each H010 owns H020 entries
 * and one H030. Every record counts itself as one line when REG_001.isEmpty() is false, and each
 * parent adds its children's counts, so BlocoH.QuantRegistros rolls the whole tree up into a
 * single line total. Constructors create every child list and the H030, so the sums run without
 * null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class BlocoH
    {
        /// <summary>
        /// Creating the children here keeps QuantRegistros from throwing. Enumerable.Sum throws
        /// ArgumentNullException on a null list, and a null H001 or H990 throws
        /// NullReferenceException, so setting any of them to null breaks the count.
        /// </summary>
        public BlocoH()
        {
            H001 = new RegistroH001();
            H005 = new List<RegistroH005>();
            H990 = new RegistroH990();
        }

        public RegistroH001 H001 { get; set; }

        public List<RegistroH005> H005 { get; set; }

        public RegistroH990 H990 { get; set; }

        /// <summary>
        /// Example: H001 and H990 filled, plus one H005 holding two H010, each with one H020 and a
        /// filled H030, give 1 + (1 + 2 × (1 + 1 + 1)) + 1 = 9.
        /// </summary>
        public int QuantRegistros
        {
            get
            {
                return H001.QuantRegistros +
                       H005.Sum(i => i.QuantRegistros) + 
                       H990.QuantRegistros;
            }
        }
    }
    
    public class RegistroH001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; } //N(1) - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
    
    public class RegistroH005
    {
        public RegistroH005()
        {
            H010 = new List<RegistroH010>();
        }

        /// <summary>
        /// MOT_INV_004 is an int, so these numbers are what gets stored there. FINAL starts at 1
        /// and the next five follow as 2 to 6.
        /// </summary>
        public enum MOTIVO
        {
            [System.ComponentModel.Description("No final no período")]
            FINAL = 1,
            [System.ComponentModel.Description("Na mudança de forma de tributação da mercadoria (ICMS)")]
            MUDANCA_TRIBUTACAO,
            [System.ComponentModel.Description("Na solicitação da baixa cadastral, paralisação temporária e outras situações")]
            BAIXA_CADASTRAL,
            [System.ComponentModel.Description("Na alteração de regime de pagamento - condição do contribuinte")]
            ALTERACAO_REGIME,
            [System.ComponentModel.Description("Por determinação dos fiscos")]
            POR_FISCOS,
            [System.ComponentModel.Description("Para controle das mercadorias sujeitas ao regime de substituição tributária")]
            CONTROLE_SUBSTITUICAO_TRIBUTARIA,
            // The names the SPED code uses for the same values.
            [System.ComponentModel.Description("Na mudança de forma de tributação da mercadoria (ICMS)")]
            DEVOLUCAO = MUDANCA_TRIBUTACAO,
            /// <summary>
            /// Each alias shares its number with an earlier member, so casting 3 to MOTIVO cannot
            /// tell RECUPERACAO from BAIXA_CADASTRAL, and ToString may return either name.
            /// </summary>
            [System.ComponentModel.Description("Na solicitação da baixa cadastral, paralisação temporária e outras situações")]
            RECUPERACAO = BAIXA_CADASTRAL,
            [System.ComponentModel.Description("Na alteração de regime de pagamento - condição do contribuinte")]
            DETERIORADOS = ALTERACAO_REGIME,
            [System.ComponentModel.Description("Por determinação dos fiscos")]
            OUTRAS_ENTRADAS = POR_FISCOS,
            [System.ComponentModel.Description("Para controle das mercadorias sujeitas ao regime de substituição tributária")]
            LEILAO = CONTROLE_SUBSTITUICAO_TRIBUTARIA,
        }
        
        public string REG_001 { get; set; }
        public DateTime DT_INV_002 { get; set; } //N (08) - N *
        public decimal VL_INV_003 { get; set; } //N (13) 2 N
        public int MOT_INV_004 { get; set; } //N (02) - N

        public List<RegistroH010> H010 { get; set; }
        
        /// <summary>
        /// Children are added whether or not this record's REG_001 is set, so an H005 with an empty
        /// REG_001 still counts its H010 lines. QuantRegistroUnico counts only the record itself.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + H010.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
    
    public class RegistroH010
    {
        /// <summary>
        /// IND_PROP_007 is a string, so these values are not tied to it by type. MODULO is another
        /// name for 0, the same as INFORMANTE.
        /// </summary>
        public enum PROPRIEDADE
        {
            INFORMANTE = 0,
            INFORMANTE_COM_TERCEIRO = 1,
            TERCEIRO_COM_INFORMANTE = 2,
            // The names the SPED code uses for the same values.
            MODULO = INFORMANTE,
        }

        public RegistroH010()
        {
            H020 = new List<RegistroH020>();
            H030 = new RegistroH030();
        }

        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; } //C(060) - N *
        public string UNID_003 { get; set; } //C(06) 1 N *
        public decimal QTD_004 { get; set; } //N (013+06) 1 N *
        public decimal VL_UNIT_005 { get; set; } //N(013+06) 1 N *
        public decimal VL_ITEM_006 { get; set; } //N(13) 2 N *
        public string IND_PROP_007 { get; set; } //C(001) 2 N *
        public string COD_PROP_008 { get; set; } //C(060) 3 N
        public string TXT_COMP_009 { get; set; } //C(053) 2 S
        public string COD_CTA_010 { get; set; } //C N *
        public decimal VL_ITEM_IR_011 { get; set; } //N(13) 4 N
        public List<RegistroH020> H020 { get; set; }
        public RegistroH030 H030 { get; set; }
        /// <summary>
        /// Adds this item, every H020 under it and its single H030. The H030 created in the
        /// constructor counts 0 until its REG_001 is filled.
        /// </summary>
        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + H020.Sum(i => i.QuantRegistros) + H030.QuantRegistros;
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }
    
    public class RegistroH020
    {
        public string REG_001 { get; set; }
        public string CST_ICMS_002 { get; set; } //N(003) 1 S
        public decimal BC_ICMS_003 { get; set; } //N(013+06) 2 N
        public decimal VL_ICMS_004 { get; set; } //N(013+06) 1 N
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
    
    public class RegistroH030
    {
        public string REG_001 { get; set; }
        public decimal VL_ICMS_OP_002 { get; set; } //N(013) - N
        public decimal VL_BC_ICMS_ST_003 { get; set; } //N(013) 1 N
        public decimal VL_ICMS_ST_004 { get; set; } //N(013) 2 N
        public decimal VL_FCP_005 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
    
    /// <summary>
    /// QTD_LIN_H_002 is a plain stored value, and nothing here fills it from BlocoH.QuantRegistros.
    /// </summary>
    public class RegistroH990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_H_002 { get; set; } //N(*) - N Quantidade total de linhas do Bloco H
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
