using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Block 1 (complements): only its opening and closing records.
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

    public class Registro1001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; } //N(1) - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    public class Registro1990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_1_002 { get; set; } //N - N * Quantidade total de linhas do Bloco 1
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
