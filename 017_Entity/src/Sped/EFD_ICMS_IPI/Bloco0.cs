using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Block 0 (opening, identification and references) of the ICMS/IPI file; QuantRegistros adds
    /// up the lines of the records that are present (a record with an empty REG_001 counts none).
    /// </summary>
    public class Bloco0
    {
        public Registro0000 b0000 { get; set; }
        public Registro0001 b0001 { get; set; }
        public Registro0002 b0002 { get; set; }
        public Registro0005 b0005 { get; set; }
        public Registro0100 b0100 { get; set; }
        public List<Registro0150> b0150 { get; set; }
        public List<Registro0190> b0190 { get; set; }
        public List<Registro0200> b0200 { get; set; }
        public List<Registro0400> b0400 { get; set; }
        public List<Registro0450> b0450 { get; set; }
        public List<Registro0460> b0460 { get; set; }
        public Registro0990 b0990 { get; set; }

        public Bloco0()
        {
            b0000 = new Registro0000();
            b0001 = new Registro0001();
            b0002 = new Registro0002();
            b0005 = new Registro0005();
            b0100 = new Registro0100();
            b0150 = new List<Registro0150>();
            b0190 = new List<Registro0190>();
            b0200 = new List<Registro0200>();
            b0400 = new List<Registro0400>();
            b0450 = new List<Registro0450>();
            b0460 = new List<Registro0460>();
            b0990 = new Registro0990();
        }

        public int QuantRegistros => b0000.QuantRegistros + b0001.QuantRegistros + b0002.QuantRegistros + b0005.QuantRegistros + b0100.QuantRegistros +
                                     b0150.Sum(i => i.QuantRegistros) + b0190.Sum(i => i.QuantRegistros) + b0200.Sum(i => i.QuantRegistros) +
                                     b0400.Sum(i => i.QuantRegistros) + b0450.Sum(i => i.QuantRegistros) + b0460.Sum(i => i.QuantRegistros) +
                                     b0990.QuantRegistros;
    }

    /// <summary>
    /// Opening record of the file: the layout version, the period and the informant.
    /// </summary>
    public class Registro0000
    {
        /// <summary>
        /// Layout version codes (COD_VER) compared by the block loaders; the value is the code.
        /// </summary>
        public enum CodigoVersao
        {
            v013 = 13,
            v014 = 14,
            Versao014 = 14,
            v015 = 15,
            ID_015_2019 = 15,
            v016 = 16,
            v017 = 17,
            v018 = 18,
            v019 = 19
        }

        public string REG_001 { get; set; }
        public int COD_VER_002 { get; set; } //N(003) - N *
        public int COD_FIN_003 { get; set; } //N(001) - N * 0 original, 1 substituto
        public DateTime DT_INI_004 { get; set; } //N(008) - N *
        public DateTime DT_FIN_005 { get; set; } //N(008) - N *
        public string NOME_006 { get; set; } //C(100) - N *
        public string CNPJ_007 { get; set; } //N(014) - N
        public string CPF_008 { get; set; } //N(011) - N
        public string UF_009 { get; set; } //C(002) - N *
        public string IE_010 { get; set; } //C(014) - N *
        public int COD_MUN_011 { get; set; } //N(007) - N *
        public string IM_012 { get; set; } //C - N
        public string SUFRAMA_013 { get; set; } //C(009) - N
        public string IND_PERFIL_014 { get; set; } //C(001) - N * A, B ou C
        public int IND_ATIV_015 { get; set; } //N(001) - N * 0 industrial, 1 outros
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block 0: whether the block has data (IND_MOV).
    /// </summary>
    public class Registro0001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; } //N(001) - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Classification of an industrial establishment; present only for industries.
    /// </summary>
    public class Registro0002
    {
        public string REG_001 { get; set; }
        public string CLAS_ESTAB_IND_003 { get; set; } //C(002) - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Complementary data of the informant (trade name, address and contacts).
    /// </summary>
    public class Registro0005
    {
        public string REG_001 { get; set; }
        public string FANTASIA_002 { get; set; } //C(060) - N *
        public string CEP_003 { get; set; } //N(008) - N *
        public string END_004 { get; set; } //C(060) - N *
        public string NUM_005 { get; set; } //C(010) - N
        public string COMPL_006 { get; set; } //C(060) - N
        public string BAIRRO_007 { get; set; } //C(060) - N *
        public string FONE_008 { get; set; } //C(011) - N
        public string FAX_009 { get; set; } //C(011) - N
        public string EMAIL_010 { get; set; } //C - N
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// The accountant who keeps the books.
    /// </summary>
    public class Registro0100
    {
        public string REG_001 { get; set; }
        public string NOME_002 { get; set; } //C(100) - N *
        public string CPF_003 { get; set; } //N(011) - N *
        public string CRC_004 { get; set; } //C(015) - N *
        public string CNPJ_005 { get; set; } //N(014) - N
        public string CEP_006 { get; set; } //N(008) - N
        public string END_007 { get; set; } //C(060) - N
        public string NUM_008 { get; set; } //C - N
        public string COMPL_009 { get; set; } //C - N
        public string BAIRRO_010 { get; set; } //C - N
        public string FONE_011 { get; set; } //C(011) - N
        public string FAX_012 { get; set; } //C(011) - N
        public string EMAIL_013 { get; set; } //C - N *
        public int COD_MUN_014 { get; set; } //N(007) - N
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// A participant (customer, supplier or card administrator) referred to by the other blocks.
    /// </summary>
    public class Registro0150
    {
        public string REG_001 { get; set; }
        public string COD_PART_002 { get; set; } //C(060) - N *
        public string NOME_003 { get; set; } //C(100) - N *
        public string COD_PAIS_004 { get; set; } //N(005) - N *
        public string CNPJ_005 { get; set; } //N(014) - N
        public string CPF_006 { get; set; } //N(011) - N
        public string IE_007 { get; set; } //C(014) - N
        public int COD_MUN_008 { get; set; } //N(007) - N
        public string SUFRAMA_009 { get; set; } //C(009) - N
        public string END_010 { get; set; } //C(060) - N *
        public string NUM_011 { get; set; } //C - N
        public string COMPL_012 { get; set; } //C(060) - N
        public string BAIRRO_013 { get; set; } //C(060) - N
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// A unit of measure.
    /// </summary>
    public class Registro0190
    {
        public string REG_001 { get; set; }
        public string UNID_002 { get; set; } //C(006) - N *
        public string DESCR_003 { get; set; } //C - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// An item (product or service) with its child records.
    /// </summary>
    public class Registro0200
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_002 { get; set; } //C(060) - N *
        public string DESCR_ITEM_003 { get; set; } //C - N *
        public string COD_BARRA_004 { get; set; } //C - N
        public string COD_ANT_ITEM_005 { get; set; } //C(060) - N
        public string UNID_INV_006 { get; set; } //C(006) - N
        public int TIPO_ITEM_007 { get; set; } //N(002) - N *
        public string COD_NCM_008 { get; set; } //C(008) - N
        public string EX_IPI_009 { get; set; } //C(003) - N
        public string COD_GEN_010 { get; set; } //N(002) - N
        public string COD_LST_011 { get; set; } //C(005) - N
        public decimal? ALIQ_ICMS_012 { get; set; } //N(006) 2 N
        public string CEST_013 { get; set; } //N(007) - N
        public List<Registro0205> R0205 { get; set; }
        public Registro0206 R0206 { get; set; }
        public List<Registro0210> R0210 { get; set; }
        public List<Registro0220> R0220 { get; set; }
        public List<Registro0221> R0221 { get; set; }

        public Registro0200()
        {
            R0205 = new List<Registro0205>();
            R0206 = new Registro0206();
            R0210 = new List<Registro0210>();
            R0220 = new List<Registro0220>();
            R0221 = new List<Registro0221>();
        }

        public int QuantRegistros => (REG_001.isEmpty() ? 0 : 1) + R0205.Sum(i => i.QuantRegistros) + R0206.QuantRegistros + R0210.Sum(i => i.QuantRegistros) + R0220.Sum(i => i.QuantRegistros) + R0221.Sum(i => i.QuantRegistros);
        public int QuantRegistroUnico => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// A former description or code of the item.
    /// </summary>
    public class Registro0205
    {
        public string REG_001 { get; set; }
        public string DESCR_ANT_ITEM_002 { get; set; } //C - N
        public DateTime DT_INI_003 { get; set; } //N(008) - N *
        public DateTime DT_FIM_004 { get; set; } //N(008) - N *
        public string COD_ANT_ITEM_005 { get; set; } //C(060) - N
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Fuel code of the item (ANP table).
    /// </summary>
    public class Registro0206
    {
        public string REG_001 { get; set; }
        public string COD_COMB_002 { get; set; } //C - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Standard consumption of an input in the production of the item.
    /// </summary>
    public class Registro0210
    {
        public string REG_001 { get; set; }
        public string COD_I_COMP_002 { get; set; } //C(060) - N *
        public decimal QTD_COMP_003 { get; set; } //N 6 N *
        public decimal PERDA_004 { get; set; } //N 4 N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Conversion factor from another unit to the item's inventory unit.
    /// </summary>
    public class Registro0220
    {
        public string REG_001 { get; set; }
        public string UNID_CONV_002 { get; set; } //C(006) - N *
        public decimal FAT_CONV_003 { get; set; } //N 6 N *
        public string COD_BARRA_004 { get; set; } //C - N
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Atomic item contained in the item.
    /// </summary>
    public class Registro0221
    {
        public string REG_001 { get; set; }
        public string COD_ITEM_ATOMICO_002 { get; set; } //C(060) - N *
        public decimal QTD_CONTIDA_003 { get; set; } //N 6 N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// A nature of the operation (the operation type of the movements).
    /// </summary>
    public class Registro0400
    {
        public string REG_001 { get; set; }
        public string COD_NAT_002 { get; set; } //C(010) - N *
        public string DESCR_NAT_003 { get; set; } //C - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// A complementary information text referred to by C110.
    /// </summary>
    public class Registro0450
    {
        public string REG_001 { get; set; }
        public int COD_INF_002 { get; set; } //C(006) - N *
        public string TXT_003 { get; set; } //C - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// An observation text referred to by C195 and C855.
    /// </summary>
    public class Registro0460
    {
        public string REG_001 { get; set; }
        public int COD_OBS_002 { get; set; } //C(006) - N *
        public string TXT_003 { get; set; } //C - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block 0: its number of lines.
    /// </summary>
    public class Registro0990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_0_002 { get; set; } //N - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
