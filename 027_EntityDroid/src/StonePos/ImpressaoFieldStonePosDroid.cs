/*
 * Builds one print field for a Stone POS, using lowercase property names. The constructor turns
 * the type, alignment and size enumerators into their Description text. The private setters keep
 * those values fixed after construction.
 */
using EntityDroid.Enumerators.StonePosEnumerators;
using EntityDroid.Util;

namespace EntityDroid.StonePos
{
    public class ImpressaoFieldStonePosDroid
    {
        public string type { get; private set; }
        
        public string content { get; private set; }
        
        public string align { get; private set; }
        
        public string size { get; private set; }
        
        public string imagePath { get; private set; }

        public ImpressaoFieldStonePosDroid(string conteudo, ImpressaoTipoStonePosEnumerator tipo, 
            ImpressaoAlinhamentoStonePosEnumerator alinhamento, ImpressaoTamanhoStonePosEnumerator tamanho)
        {
            content = conteudo;
            type = tipo.toStringDescription();
            align = alinhamento.toStringDescription();
            size = tamanho.toStringDescription();
        }
    }
}
