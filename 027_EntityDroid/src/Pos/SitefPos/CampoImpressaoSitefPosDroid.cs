/*
 * Describes one field for a Sitef POS print: its text, alignment, size and type.
 */
using Newtonsoft.Json;

namespace EntityDroid.Pos.SitefPos
{
    public class CampoImpressaoSitefPosDroid
    {        
        public string Conteudo { get; set; }
        
        public string Alinhamento { get; set; }
        
        public int Tamanho { get; set; }
        
        public string Tipo { get; set; }
    }
}
