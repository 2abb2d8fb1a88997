/*
 * Models block K of the EFD ICMS/IPI file. BlocoK holds the opening K001, a K010 layout record,
 * one K100 period and the closing K990, and the K100 owns ten lists of detail records, several of
 * which own child lists. Every record inherits REG_001 and a one-line count from BaseBlocoK, and
 * parents with children add their subtree in quantRegistros. Unlike block H, a parent whose
 * REG_001 is empty returns 0 for its whole subtree, so children count only under a filled parent.
 * Constructors create every list, which the sums need.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI.BlocoKEntitys
{
    public class BlocoK
    {
        /// <summary>
        /// IND_TP_LEIAUTE_002 in RegistroK010 is an int, so a TipoLayout value must be cast to
        /// store it. v015 is another name for 0, so casting 0 back cannot tell it from
        /// Simplificado.
        /// </summary>
        public enum TipoLayout
        {
            [Description("Simplificado")]
            Simplificado = 0,
            [Description("Completo")]
            Completo = 1,
            [Description("Restrito aos saldos de estoque")]
            RestritoSaldosEstoque = 2,
            // The names the SPED code uses for the same values.
            [Description("Simplificado")]
            v015 = Simplificado,
        }
    
        /// <summary>
        /// Every child is created here because quantRegistros dereferences all four, and a null one
        /// throws NullReferenceException.
        /// </summary>
        public BlocoK()
        {
            K001 = new RegistroK001();
            K010 = new RegistroK010();
            K100 = new RegistroK100();
            K990 = new RegistroK990();
        }

        public RegistroK001 K001 { get; set; }

        public RegistroK010 K010 { get; set; }
        
        public RegistroK100 K100 { get; set; }

        public RegistroK990 K990 { get; set; }

        /// <summary>
        /// K100 is the only part counted with its subtree. K001, K010 and K990 add one line each
        /// when REG_001 is set. Example: all four filled and a K100 holding two K200 give 1 + 1 +
        /// (1 + 2) + 1 = 6.
        /// </summary>
        public int quantRegistros() =>K001.quantRegistroUnico() + 
                                      K100.quantRegistros() +
                                      K990.quantRegistroUnico() +
                                      K010.quantRegistroUnico(); 
    }

    /// <summary>
    /// Base for every block K record. REG_001 carries the record code, and quantRegistroUnico
    /// returns 1 when REG_001.isEmpty() is false and 0 otherwise. Records with children add their
    /// subtree in a separate quantRegistros method rather than overriding this one.
    /// </summary>
    public abstract class BaseBlocoK
    {
        public string REG_001 { get; set; }
        
        public virtual int quantRegistroUnico() => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroK010: BaseBlocoK
    {
        public int IND_TP_LEIAUTE_002 { get; set; }  //C(01) - N  Tipo do “Leiaute” da Escrituração do Bloco K: 0 - Simplificado; 1- Completo; 2- Restrito aos saldos de estoque.
    }

    public class RegistroK001: BaseBlocoK
    {
        public int IND_MOV_002 { get; set; } //N(1) - N *
    }

    public class RegistroK100: BaseBlocoK
    {
        public System.DateTime DT_INI_002 { get; set; } //N S *
        public System.DateTime DT_FIN_003 { get; set; } //N S *
        
        public List<RegistroK200> K200 { get; set; }
        public List<RegistroK210> K210 { get; set; }
        public List<RegistroK220> K220 { get; set; }
        public List<RegistroK230> K230 { get; set; }
        public List<RegistroK250> K250 { get; set; }
        public List<RegistroK260> K260 { get; set; }
        public List<RegistroK270> K270 { get; set; }
        public List<RegistroK280> K280 { get; set; }
        public List<RegistroK290> K290 { get; set; }
        public List<RegistroK300> K300 { get; set; }

        /// <summary>
        /// All ten lists start empty because quantRegistros sums each one, and Enumerable.Sum
        /// throws ArgumentNullException on a null list.
        /// </summary>
        public RegistroK100()
        {
            K200 = new List<RegistroK200>();
            K210 = new List<RegistroK210>();
            K220 = new List<RegistroK220>();
            K230 = new List<RegistroK230>();
            K250 = new List<RegistroK250>();
            K260 = new List<RegistroK260>();
            K270 = new List<RegistroK270>();
            K280 = new List<RegistroK280>();
            K290 = new List<RegistroK290>();
            K300 = new List<RegistroK300>();
        }

        /// <summary>
        /// The conditional binds looser than +, so this reads as: REG_001 empty ? 0 : (1 + all
        /// sums). With REG_001 empty, the children are not counted at all. K200, K220 and K280 add
        /// one line each, and the other lists add their own subtrees. Example: REG_001 set, three
        /// K200 and one K230 holding two K235 give 1 + 3 + (1 + 2) = 7.
        /// </summary>
        public int quantRegistros(){
            return REG_001.isEmpty() ? 0 : 1 +
                K200.Sum(i => i.quantRegistroUnico())  + 
                K210.Sum(i => i.quantRegistros()) +
                K220.Sum(i => i.quantRegistroUnico()) +
                K230.Sum(i => i.quantRegistros()) +
                K250.Sum(i => i.quantRegistros()) +
                K260.Sum(i => i.quantRegistros()) +
                K270.Sum(i => i.quantRegistros()) +
                K280.Sum(i => i.quantRegistroUnico()) +
                K290.Sum(i => i.quantRegistros()) +
                K300.Sum(i => i.quantRegistros());
        }
    }

    public class RegistroK200: BaseBlocoK
    {
        public System.DateTime DT_EST_002 { get; set; } //N S www
        public string COD_ITEM_003 { get; set; } //C(060) - N *
        public decimal QTD_004 { get; set; } //C(053) - N *
        public int IND_EST_005 { get; set; } //C S *
        public string COD_PART_006 { get; set; } //C N *
    }

    public class RegistroK210: BaseBlocoK
    {
        public System.DateTime DT_INI_OS_002 { get; set; } 
        public System.DateTime DT_FIN_OS_003 { get; set; }
        public string COD_DOC_OS_004 { get; set; }
        public string COD_ITEM_ORI_005 { get; set; }
        public decimal QTD_ORI_006 { get; set; }

        public List<RegistroK215> K215 { get; set; }
        
        public RegistroK210() => K215 = new List<RegistroK215>();

        /// <summary>
        /// As in K100, an empty REG_001 makes this record and all its K215 lines count 0. Otherwise
        /// the count is 1 plus one per filled K215.
        /// </summary>
        public int quantRegistros() => REG_001.isEmpty() ? 0 : 1 + K215.Sum(i => i.quantRegistroUnico()); 
    }

    public class RegistroK215 : BaseBlocoK
    {
        public string COD_ITEM_DES_002 { get; set; }
        public decimal QTD_DES_003 { get; set; }
    }

    public class RegistroK220: BaseBlocoK
    {
        public System.DateTime DT_MOV_002 { get; set; }
        public string COD_ITEM_ORI_003 { get; set; }
        public string COD_ITEM_DEST_004 { get; set; }
        public decimal QTD_ORI_005 { get; set; }
        public decimal QTD_DEST_006 { get; set; }
    }

    public class RegistroK230: BaseBlocoK
    {
        public System.DateTime DT_INI_OP_002 { get; set; }
        /// <summary>
        /// Nullable, so a K230 can be kept with no end date.
        /// </summary>
        public System.DateTime? DT_FIN_OP_003 { get; set; }
        public string COD_DOC_OP_004 { get; set; }
        public string COD_ITEM_005 { get; set; }
        public decimal QTD_ENC_006 { get; set; }
        
        public List<RegistroK235> K235 { get; set; }

        public RegistroK230() => K235 = new List<RegistroK235>();

        /// <summary>
        /// Same rule as K210: 0 when REG_001 is empty, otherwise 1 plus the filled K235 lines.
        /// </summary>
        public int quantRegistros() =>  REG_001.isEmpty() ? 0 : 1 + K235.Sum(i => i.quantRegistroUnico());
    }

    public class RegistroK235: BaseBlocoK
    {
        public System.DateTime DT_SAIDA_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal QTD_004 { get; set; }
        public string COD_INS_SUBST_005 { get; set; }
    }

    public class RegistroK250: BaseBlocoK
    {
        public System.DateTime DT_PROD_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal QTD_004 { get; set; }
        
        public List<RegistroK255> K255 { get; set; }

        public RegistroK250() => K255 = new List<RegistroK255>();
        
        /// <summary>
        /// Counts 1 plus the filled K255 lines, or 0 for the whole record when REG_001 is empty.
        /// </summary>
        public int quantRegistros() =>  REG_001.isEmpty() ? 0 : 1 + K255.Sum(i => i.quantRegistroUnico());
    }

    public class RegistroK255: BaseBlocoK
    {
        public System.DateTime DT_CONS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal QTD_004 { get; set; }
        public string COD_INS_SUBST_005 { get; set; }
    }

    public class RegistroK260: BaseBlocoK
    {
        public string COD_OP_OS_002 { get; set; }
        public string COD_ITEM_003 { get; set; }
        public System.DateTime DT_SAIDA_004 { get; set; }
        public decimal QTD_SAIDA_005 { get; set; }
        public System.DateTime DT_RET_006 { get; set; }
        public decimal QTD_RET_007 { get; set; }
        
        public List<RegistroK265> K265 { get; set; }

        public RegistroK260() => K265 = new List<RegistroK265>(); 

        /// <summary>
        /// Counts 1 plus the filled K265 lines, or 0 for the whole record when REG_001 is empty.
        /// </summary>
        public int quantRegistros() => REG_001.isEmpty() ? 0 : 1 + K265.Sum(i => i.quantRegistroUnico()); 
    }

    public class RegistroK265: BaseBlocoK
    {
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_CONS_003 { get; set; }
        public decimal QTD_RET_004 { get; set; }
    }

    public class RegistroK270: BaseBlocoK
    {
        public System.DateTime DT_INI_AP_002 { get; set; }
        public System.DateTime DT_FIN_AP_003 { get; set; }
        public string COD_OP_OS_004 { get; set; }
        public string COD_ITEM_005 { get; set; }
        public decimal QTD_COR_POS_006 { get; set; }
        public decimal QTD_COR_NEG_007 { get; set; }
        public int ORIGEM_008 { get; set; }

        public List<RegistroK275> K275 { get; set; }

        public RegistroK270() => K275 = new List<RegistroK275>();

        /// <summary>
        /// Counts 1 plus the filled K275 lines, or 0 for the whole record when REG_001 is empty.
        /// </summary>
        public int quantRegistros() => REG_001.isEmpty() ? 0 : 1 + K275.Sum(i => i.quantRegistroUnico()); 
    }

    public class RegistroK275 : BaseBlocoK
    {
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_COR_POS_003 { get; set; }
        public decimal QTD_COR_NEG_004 { get; set; }
        public string COD_INS_SUBST_005 { get; set; }
    }

    public class RegistroK280: BaseBlocoK
    {
        public System.DateTime DT_EST_002{ get; set; }
        public string COD_ITEM_003 { get; set; }
        public decimal QTD_COR_POS_004 { get; set; }
        public decimal QTD_COR_NEG_005 { get; set; }
        public int IND_EST_006 { get; set; }
        public string COD_PART_007 { get; set; }
    }

    public class RegistroK290: BaseBlocoK
    {
        public System.DateTime DT_INI_OP_002 { get; set; }
        /// <summary>
        /// Nullable like the end date in K230, so the record can carry none.
        /// </summary>
        public System.DateTime? DT_FIN_OP_003 { get; set; }
        public string COD_DOC_OP_004 { get; set; }
        
        public List<RegistroK291> K291 { get; set; }
        public List<RegistroK292> K292 { get; set; }

        public RegistroK290()
        {
            K291 = new List<RegistroK291>();
            K292 = new List<RegistroK292>();
        }

        /// <summary>
        /// The 1 sits inside the false branch, giving the same rule as the other parents. Example:
        /// two K291 and one K292 under a filled K290 give 1 + 2 + 1 = 4.
        /// </summary>
        public int quantRegistros() => REG_001.isEmpty() ? 0 :
                1 + K291.Sum( i => i.quantRegistroUnico()) +
                K292.Sum( i => i.quantRegistroUnico());
    }

    public class RegistroK291: BaseBlocoK
    {
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_003 { get; set; }
    }

    public class RegistroK292: BaseBlocoK
    {
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_003 { get; set; }
    }

    public class RegistroK300: BaseBlocoK
    {
        public System.DateTime DT_PROD_002 { get; set; }

        public List<RegistroK301> K301 { get; set; }
        public List<RegistroK302> K302 { get; set; }

        public RegistroK300()
        {
            K301 = new List<RegistroK301>();
            K302 = new List<RegistroK302>();
        }

        /// <summary>
        /// Same rule with K301 and K302: an empty REG_001 hides both lists from the count.
        /// </summary>
        public int quantRegistros() => REG_001.isEmpty() ? 0 :
                1 + K301.Sum(i => i.quantRegistroUnico())  +
                K302.Sum(i => i.quantRegistroUnico());
    }

    public class RegistroK301: BaseBlocoK
    {
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_003 { get; set; }
    }

    public class RegistroK302: BaseBlocoK
    {
        public string COD_ITEM_002 { get; set; }
        public decimal QTD_003 { get; set; }
    }

    /// <summary>
    /// QTD_LIN_K_002 is a plain stored value, and nothing here derives it from
    /// BlocoK.quantRegistros.
    /// </summary>
    public class RegistroK990: BaseBlocoK
    {
        public int QTD_LIN_K_002 { get; set; }
    }
}
