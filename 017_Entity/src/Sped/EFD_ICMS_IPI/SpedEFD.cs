/*
 * Gathers the ten blocks of an EFD ICMS/IPI file and adds their line counts into one total. BlocoK
 * is counted through its quantRegistros method and the rest through their QuantRegistros
 * properties.
 */
using Entity.Sped.EFD_ICMS_IPI.BlocoKEntitys;

namespace Entity.Sped.EFD_ICMS_IPI
{
    public class SpedEFD
    {
        /// <summary>
        /// No block is created here, so reading this while any block property is null throws
        /// NullReferenceException.
        /// </summary>
        public int QuantRegistros => Bloco0.QuantRegistros +
                                     BlocoB.QuantRegistros +
                                     BlocoC.QuantRegistros +
                                     BlocoD.QuantRegistros +
                                     BlocoE.QuantRegistros +
                                     BlocoG.QuantRegistros +
                                     BlocoH.QuantRegistros +
                                     BlocoK.quantRegistros() +
                                     Bloco1.QuantRegistros +
                                     Bloco9.QuantRegistros;

        public Bloco0 Bloco0 { get; set; }
        public BlocoB BlocoB { get; set; }
        public BlocoC BlocoC { get; set; }
        public BlocoD BlocoD { get; set; }
        public BlocoE BlocoE { get; set; }
        public BlocoG BlocoG { get; set; }
        public BlocoH BlocoH { get; set; }
        public BlocoK BlocoK { get; set; }
        public Bloco1 Bloco1 { get; set; }
        public Bloco9 Bloco9 { get; set; }
    }
}
