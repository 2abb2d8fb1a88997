using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Block 9 (control and closing): one 9900 line per record type written, then the block and
    /// file line totals.
    /// </summary>
    public class Bloco9
    {
        public Registro9001 R9001 { get; set; }
        public List<Registro9900> R9900 { get; set; }
        public Registro9990 R9990 { get; set; }
        public Registro9999 R9999 { get; set; }

        public Bloco9()
        {
            R9001 = new Registro9001();
            R9900 = new List<Registro9900>();
            R9990 = new Registro9990();
            R9999 = new Registro9999();
        }

        public int QuantRegistros => R9001.QuantRegistros + R9900.Sum(i => i.QuantRegistros) + R9990.QuantRegistros + R9999.QuantRegistros;
    }

    public class Registro9001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; } //N(1) - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro9900
    {
        public string REG_001 { get; set; }
        public string REG_BLC_002 { get; set; } //C(4) - N * Registro que será totalizado
        public int QTD_REG_BLC_003 { get; set; } //N - N * Total de registros do tipo informado
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro9990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_9_002 { get; set; } //N - N * Quantidade total de linhas do Bloco 9
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro9999
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_002 { get; set; } //N - N * Quantidade total de linhas do arquivo
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
