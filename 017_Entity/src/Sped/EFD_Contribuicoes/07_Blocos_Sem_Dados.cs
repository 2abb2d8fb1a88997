using Util.Extensions;

namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// A block the system books nothing in (A, D, I, P): only its opening record (x001, no data)
    /// and its closing record (x990, its line count), which every layout version requires.
    /// </summary>
    public class BlocoSemDados
    {
        public RegistroAberturaBloco R001 { get; set; } = new RegistroAberturaBloco();
        public RegistroEncerramentoBloco R990 { get; set; } = new RegistroEncerramentoBloco();

        public int QuantRegistros => R001.QuantRegistros + R990.QuantRegistros;
    }

    public class RegistroAberturaBloco
    {
        public string REG_001 { get; set; }
        public int IND_MOV_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }

    public class RegistroEncerramentoBloco
    {
        public string REG_001 { get; set; }
        public int QTD_LIN_002 { get; set; }
        public int QuantRegistros => REG_001.isEmpty() ? 0 : 1;
    }
}
