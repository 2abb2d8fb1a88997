/*
 * Models block 0 of an EFD-Contribuições SPED file as plain record classes whose properties mirror
 * each record's fields, with the numeric suffix giving the field's position. Bloco0 owns the
 * top-level records, and Registro0110 and Registro0140 own their child records. Constructors
 * create all of these records empty, so none starts null. Each record reports QuantRegistros: 1
 * when its REG_001 is filled, otherwise 0, plus its children's counts. Bloco0 adds these up for
 * the whole block.
 */
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Holds one instance of each record that occurs once and a list for each record that may
    /// repeat; the lists start empty rather than null.
    /// </summary>
    public class Bloco0
    {
        public Registro0000 R0000 { get; set; }
        public Registro0001 R0001 { get; set; }
        public List <Registro0035> R0035 { get; set; }
        public List <Registro0100> R0100 { get; set; }
        public Registro0110 R0110 { get; set; }
        public List <Registro0120> R0120 { get; set; }
        public List <Registro0140> R0140 { get; set; }
        public List <Registro0500> R0500 { get; set; }
        public List <Registro0600> R0600 { get; set; }
        public Registro0900 R0900 { get; set; }
        public Registro0990 R0990 { get; set; }

        /// <summary>
        /// Creating every member here lets QuantRegistros call Sum and read child counts without
        /// null checks; assigning null to any of these properties later makes QuantRegistros throw.
        /// </summary>
        public Bloco0()
        {
            this.R0000 = new Registro0000();
            this.R0001 = new Registro0001();
            this.R0035 = new List<Registro0035>();
            this.R0100 = new List<Registro0100>();
            this.R0110 = new Registro0110();
            this.R0120 = new List<Registro0120>();
            this.R0140 = new List<Registro0140>();
            this.R0500 = new List<Registro0500>();
            this.R0600 = new List<Registro0600>();
            this.R0900 = new Registro0900();
            this.R0990 = new Registro0990();
        }

        /// <summary>
        /// Counts the filled records in the block by adding each record's own count, so the
        /// children of 0110 and 0140 are counted through those records. Example: a filled 0000, a
        /// filled 0001, a 0110 with a filled 0111, and one 0140 with a filled 0145 and empty child
        /// lists add 1+1+2+2 = 6 to the total.
        /// </summary>
        public int QuantRegistros 
        { 
            get 
            { 
                return R0000.QuantRegistros +
                       R0001.QuantRegistros +
                       R0035.Sum(i => i.QuantRegistros) +
                       R0100.Sum(i => i.QuantRegistros) +
                       R0110.QuantRegistros +
                       R0120.Sum(i => i.QuantRegistros) +
                       R0140.Sum(i => i.QuantRegistros) +
                       R0500.Sum(i => i.QuantRegistros) +
                       R0600.Sum(i => i.QuantRegistros) +
                       R0900.QuantRegistros +
                       R0990.QuantRegistros;
            } 
        }
    }

    /// <summary>
    /// COD_VER_002, TIPO_ESCRIT_003 and IND_SIT_ESP_004 are stored as ints; the nested enums below
    /// give their named values, and a cast is needed to move between them.
    /// </summary>
    public class Registro0000
    {
        public string REG_001 { get; set; }
        public int    COD_VER_002 { get; set; }
        public int    TIPO_ESCRIT_003 { get; set; }
        public int    IND_SIT_ESP_004 { get; set; }
        public string NUM_REC_ANTERIOR_005 { get; set; }
        public DateTime DT_INI_006 { get; set; }
        public DateTime DT_FIN_007 { get; set; }
        public string NOME_008 { get; set; }
        public string CNPJ_009 { get; set; }
        public string UF_010  { get; set; }
        public int COD_MUN_011 { get; set; }
        public string SUFRAMA_012 { get; set; }
        public int IND_NAT_PJ_013 { get; set; }
        public int IND_ATIV_014 { get; set; }

        /// <summary>
        /// Presence depends only on REG_001: a record whose other fields are set but whose REG_001
        /// is empty counts as 0.
        /// </summary>
        public int QuantRegistros 
        { 
            get => REG_001.isEmpty()? 0 : 1;
        }

        /// <summary>
        /// Several names share one numeric value, so parsing any of them gives the same version,
        /// while ToString on such a value may return any of its names, not necessarily VERSAO_5.
        /// </summary>
        public enum CODIGO_VERSAO
        {
            VERSAO_4 = 4,
            VERSAO_5 = 5,
            VERSAO_6 = 6,
            // The names the SPED code uses for the same values.
            Numero_04 = VERSAO_4,
            Numero_05 = VERSAO_5,
            COD005 = VERSAO_5,
            Versao_005 = VERSAO_5,
            Numero_06 = VERSAO_6,
        }
        /// <summary>
        /// The Description attributes carry the display text; ORIGINAL has the same value and the
        /// same text as ESCRITURACAO_ORIGINAL, so code that reads the description gets "Original"
        /// either way.
        /// </summary>
        public enum TIPO_ESCRITURACAO
        {
            [System.ComponentModel.Description("Original")]
            ESCRITURACAO_ORIGINAL = 0,
            [System.ComponentModel.Description("Retificadora")]
            ESCRITURACAO_RETIFICADORA = 1,
            // The names the SPED code uses for the same values.
            [System.ComponentModel.Description("Original")]
            ORIGINAL = ESCRITURACAO_ORIGINAL,
        }
        /// <summary>
        /// Values run from 0 to 4; Abertura_Inicio_Atividades is an alias of ABERTURA and keeps the
        /// same description.
        /// </summary>
        public enum INDICADOR_SITUACAO_ESPECIAL
        {
            [System.ComponentModel.Description("Abertura")]
            ABERTURA = 0,
            [System.ComponentModel.Description("Cisão")]
            CISAO = 1,
            [System.ComponentModel.Description("Fusão")]
            FUSAO = 2,
            [System.ComponentModel.Description("Incorporação")]
            INCORPORAÇÃO = 3,
            [System.ComponentModel.Description("Encerramento")]
            ENCERRAMENTO = 4,
            // The names the SPED code uses for the same values.
            [System.ComponentModel.Description("Abertura")]
            Abertura_Inicio_Atividades = ABERTURA,
        }
    }

    public class Registro0001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros
        {
            get => REG_001.isEmpty() ? 0 : 1;
        }
    }

    public class Registro0035
    {
        public string REG_001 { get; set; }
        public int COD_SCP_002 { get; set; }
        public string DESC_SCP_003 { get; set; }
        public string INF_CONP_004 { get; set; }
        public int QuantRegistros
        {
            get => REG_001.isEmpty() ? 0 : 1;
        }
    }

    public class Registro0100
    {
        public string REG_001 { get; set; }
        public string NOME_002 { get; set; }
        public string CPF_003 { get; set; }
        public string CRC_004 { get; set; }
        public string CNPJ_005 { get; set; }
        public int CEP_006 { get; set; }
        public string END_007 { get; set; }
        public string NUM_008 { get; set; }
        public string COMPL_009 { get; set; }
        public string BAIRRO_010 { get; set; }
        public string FONE_011 { get; set; }
        public string FAX_012 { get; set; }
        public string EMAIL_013 { get; set; }
        public int COD_MUN_014 { get; set; }
        public int QuantRegistros
        {
            get => REG_001.isEmpty()? 0 : 1;
        }
    }

    public class Registro0110
    {
        public string REG_001 { get; set; }
        public int COD_INC_TRIB_002 { get; set; }
        /// <summary>
        /// IND_APRO_CRED_003 and IND_REG_CUM_005 are nullable, so an unset field stays null instead
        /// of reading as 0.
        /// </summary>
        public int? IND_APRO_CRED_003 { get; set; }
        public int    COD_TIPO_CONT_004 { get; set; }
        public int? IND_REG_CUM_005 { get; set; }
        public Registro0111 R0111 { get; set; }
        /// <summary>
        /// Creates the child 0111 so that QuantRegistros can read its count without a null check.
        /// </summary>
        public Registro0110() => R0111 = new Registro0111();
        public int QuantRegistros
        {
            // The conditional operator binds last, so an empty REG_001 gives 0 and the 0111 child
            // is not counted even if it is filled; otherwise the result is 1 plus 0111's count,
            // for example 2 when both are filled.
            get => REG_001.isEmpty() ? 0 : 1 + R0111.QuantRegistros;
        }
        /// <summary>
        /// Counts 0110 alone and leaves out 0111: 1 when REG_001 is filled, otherwise 0.
        /// </summary>
        public int QuantRegistroUnico
        {
            get => REG_001.isEmpty() ? 0 : 1;
        }

    }

    public class Registro0111
    {
        public string REG_001 { get; set; }
        public int REC_BRU_NCUM_TRIB_MI_002 { get; set; }
        public int REC_BRU_NCUM_NT_MI_003 { get; set; }
        public int REC_BRU_NCUM_EXP_004 { get; set; }
        public int REC_BRU_CUM_005 { get; set; }
        public int REC_BRU_TOTAL_006 { get; set; }
        public int QuantRegistros
        {
            get => REG_001.isEmpty() ? 0 : 1;
        }
    }

    public class Registro0120
    {
        public string REG_001 { get; set; }
        public string MES_REFER_002 { get; set; }
        public string INF_COMP_003 { get; set; }
        public int QuantRegistros
        {
            get => REG_001.isEmpty()? 0 : 1;
        }
    }

    /// <summary>
    /// Registro utilizado para identificação dos estabelecimentos, filiais ou não, da pessoa jurídica.
    /// </summary>
    public class Registro0140
    {
        public string REG_001 { get; set; }
        public int    COD_EST_002 { get; set; }
        public string NOME_003 { get; set; }
        public string CNPJ_004 { get; set; }
        public string UF_005 { get; set; }
        public string IE_006 { get; set; }
        public int    COD_MUN_007 { get; set; }
        public string IM_008 { get; set; }
        public string SUFRAMA_009 { get; set; }

        /// <summary>
        /// Children are kept per establishment, so each 0140 in Bloco0.R0140 carries its own 0145,
        /// 0150, 0190, 0200, 0400 and 0450 entries.
        /// </summary>
        public Registro0145 R0145 { get; set; }
        public List<Registro0150> R0150 { get; set; }
        public List<Registro0190> R0190 { get; set; }
        public List<Registro0200> R0200 { get; set; }
        public List<Registro0400> R0400 { get; set; }
        public List<Registro0450> R0450 { get; set; }
        /// <summary>
        /// The child members are created here so that QuantRegistros can sum them without null
        /// checks.
        /// </summary>
        public Registro0140()
        {
            R0145 = new Registro0145();
            R0150 = new List<Registro0150>();
            R0190 = new List<Registro0190>();
            R0200 = new List<Registro0200>();
            R0400 = new List<Registro0400>();
            R0450 = new List<Registro0450>();
        }
        /// <summary>
        /// Everything after the colon forms the else branch, so an empty REG_001 gives 0 and drops
        /// all children; otherwise the result is 1 plus each child's count, for example 1+1 = 2
        /// with a filled 0145 and empty lists.
        /// </summary>
        public int QuantRegistros { get => REG_001.isEmpty()? 0 : 1 + 
                                                                  R0145.QuantRegistros +
                                                                  R0150.Sum(i => i.QuantRegistros) +
                                                                  R0190.Sum(i => i.QuantRegistros) +
                                                                  R0200.Sum(i => i.QuantRegistros) +
                                                                  R0400.Sum(i => i.QuantRegistros) +
                                                                  R0450.Sum(i => i.QuantRegistros);
        }
        /// <summary>
        /// Counts 0140 alone, without any of its children.
        /// </summary>
        public int QuantRegistroUnico { get => REG_001.isEmpty() ? 0 : 1; }
    }

    public class Registro0145
    {
        public string REG_001 { get; set; }
        public int COD_INC_TRIB_002 { get; set; }
        public int VL_REC_TOT_003 { get; set; }
        public int VL_REC_ATIV_004 { get; set; }
        public int VL_REC_DEMAIS_ATIV_005 { get; set; }
        public string   INFO_COMPL_006 { get; set; }
        public int QuantRegistros
        {
            get => REG_001.isEmpty() ? 0 : 1;
        }
    }
}
