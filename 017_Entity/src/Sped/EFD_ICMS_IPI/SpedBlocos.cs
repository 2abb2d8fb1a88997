using Util.Extensions;

namespace Entity.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Block 0 of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class Bloco0
    {
        public Registro0000 b0000 { get; set; }
        public Registro0001 b0001 { get; set; }
        public Registro0990 b0990 { get; set; }

        public Bloco0()
        {
            b0000 = new Registro0000();
            b0001 = new Registro0001();
            b0990 = new Registro0990();
        }

        public int QuantRegistros => b0000.QuantRegistros + b0001.QuantRegistros + b0990.QuantRegistros;
    }

    /// <summary>
    /// Block B of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class BlocoB
    {
        public RegistroB001 b001 { get; set; }
        public RegistroB990 b990 { get; set; }

        public BlocoB()
        {
            b001 = new RegistroB001();
            b990 = new RegistroB990();
        }

        public int QuantRegistros => b001.QuantRegistros + b990.QuantRegistros;
    }

    /// <summary>
    /// Block C of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class BlocoC
    {
        public RegistroC001 C001 { get; set; }
        public RegistroC990 C990 { get; set; }

        public BlocoC()
        {
            C001 = new RegistroC001();
            C990 = new RegistroC990();
        }

        public int QuantRegistros => C001.QuantRegistros + C990.QuantRegistros;
    }

    /// <summary>
    /// Block D of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class BlocoD
    {
        public RegistroD001 D001 { get; set; }
        public RegistroD990 D990 { get; set; }

        public BlocoD()
        {
            D001 = new RegistroD001();
            D990 = new RegistroD990();
        }

        public int QuantRegistros => D001.QuantRegistros + D990.QuantRegistros;
    }

    /// <summary>
    /// Block E of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class BlocoE
    {
        public RegistroE001 e001 { get; set; }
        public RegistroE990 e990 { get; set; }

        public BlocoE()
        {
            e001 = new RegistroE001();
            e990 = new RegistroE990();
        }

        public int QuantRegistros => e001.QuantRegistros + e990.QuantRegistroUnico;
    }

    /// <summary>
    /// Block G of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class BlocoG
    {
        public RegistroG001 g001 { get; set; }
        public RegistroG990 g990 { get; set; }

        public BlocoG()
        {
            g001 = new RegistroG001();
            g990 = new RegistroG990();
        }

        public int QuantRegistros => g001.QuantRegistros + g990.QuantRegistros;
    }

    /// <summary>
    /// Block 1 of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class Bloco1
    {
        public Registro1001 R1001 { get; set; }
        public Registro1990 R1990 { get; set; }

        public Bloco1()
        {
            R1001 = new Registro1001();
            R1990 = new Registro1990();
        }

        public int QuantRegistros => R1001.QuantRegistros + R1990.QuantRegistros;
    }

    /// <summary>
    /// Block 9 of the ICMS/IPI file: its opening and closing records; QuantRegistros adds up the
    /// lines of the records that are present (an empty REG_001 counts none).
    /// </summary>
    public class Bloco9
    {
        public Registro9001 R9001 { get; set; }
        public Registro9990 R9990 { get; set; }
        public Registro9999 R9999 { get; set; }

        public Bloco9()
        {
            R9001 = new Registro9001();
            R9990 = new Registro9990();
            R9999 = new Registro9999();
        }

        public int QuantRegistros => R9001.QuantRegistros + R9990.QuantRegistros + R9999.QuantRegistros;
    }

    /// <summary>
    /// Opening record of the file (0000).
    /// </summary>
    public class Registro0000
    {
        public string REG_001 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block 0: whether the block has data (IND_MOV).
    /// </summary>
    public class Registro0001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block 0: its number of lines.
    /// </summary>
    public class Registro0990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_0_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block B: whether the block has data (IND_MOV).
    /// </summary>
    public class RegistroB001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block B: its number of lines.
    /// </summary>
    public class RegistroB990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_B_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block C: whether the block has data (IND_MOV).
    /// </summary>
    public class RegistroC001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block C: its number of lines.
    /// </summary>
    public class RegistroC990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_C_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block D: whether the block has data (IND_MOV).
    /// </summary>
    public class RegistroD001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block D: its number of lines.
    /// </summary>
    public class RegistroD990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_D_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block E: whether the block has data (IND_MOV).
    /// </summary>
    public class RegistroE001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block G: whether the block has data (IND_MOV).
    /// </summary>
    public class RegistroG001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block G: its number of lines.
    /// </summary>
    public class RegistroG990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_G_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block 1: whether the block has data (IND_MOV).
    /// </summary>
    public class Registro1001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block 1: its number of lines.
    /// </summary>
    public class Registro1990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_1_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Opening record of block 9: whether the block has data (IND_MOV).
    /// </summary>
    public class Registro9001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of block 9: its number of lines.
    /// </summary>
    public class Registro9990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_9_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Closing record of the file: its number of lines.
    /// </summary>
    public class Registro9999
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    /// <summary>
    /// Record D737, under D735.
    /// </summary>
    public class RegistroD737
    {
        public string REG_001 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
