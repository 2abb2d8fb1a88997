using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Block F (other documents and operations): only its opening and closing records.
    /// </summary>
    public class BlocoF
    {
        public RegistroF001 F001 { get; set; }
        public RegistroF990 F990 { get; set; }

        public BlocoF()
        {
            F001 = new RegistroF001();
            F990 = new RegistroF990();
        }

        public int QuantRegistros => F001.QuantRegistros + F990.QuantRegistros;
    }

    public class RegistroF001
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; } //N(1) - N *
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroF990
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_F_002 { get; set; } //N - N * Quantidade total de linhas do Bloco F
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
