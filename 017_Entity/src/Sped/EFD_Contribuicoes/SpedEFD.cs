namespace Entity.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Whole EFD Contribuições file, in the blocks Sped_ContribuicoesBLL loads and writes. Each
    /// loader sets its block; QuantRegistros is read by block 9 after all the others are set.
    /// </summary>
    public class SpedEFD
    {
        public Bloco0 Bloco0 { get; set; }
        public BlocoSemDados BlocoA { get; set; }
        public BlocoC BlocoC { get; set; }
        public BlocoSemDados BlocoD { get; set; }
        public BlocoF BlocoF { get; set; }
        public BlocoSemDados BlocoI { get; set; }
        public BlocoM BlocoM { get; set; }
        public BlocoSemDados BlocoP { get; set; }
        public Bloco1 Bloco1 { get; set; }
        public Bloco9 Bloco9 { get; set; }

        public int QuantRegistros => Bloco0.QuantRegistros +
                                     BlocoA.QuantRegistros +
                                     BlocoC.QuantRegistros +
                                     BlocoD.QuantRegistros +
                                     BlocoF.QuantRegistros +
                                     BlocoI.QuantRegistros +
                                     BlocoM.QuantRegistros +
                                     BlocoP.QuantRegistros +
                                     Bloco1.QuantRegistros +
                                     Bloco9.QuantRegistros;
    }
}
