/*
 * Per-detail service fields: record sequence number, a Segmento string, a filler string and a
 * movement code, all starting at zero or empty.
 */
namespace Entity.Cnab.Cnab240
{
    public class Servico
    {
        public int NumRegistro { get; set; }
        public string Segmento { get; set; }
        public string Cnab { get; set; }
        public int CodMovimento { get; set; }

        public Servico()
        {
            NumRegistro = 0;
            Segmento = string.Empty;
            Cnab = string.Empty;
            CodMovimento = 0;
        }
    }
}
