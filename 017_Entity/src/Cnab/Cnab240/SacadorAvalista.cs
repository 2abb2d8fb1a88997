/*
 * Third party identified by an inscription type, an integer inscription number and a name, all
 * zero or empty at start.
 */
namespace Entity.Cnab.Cnab240
{
    public class SacadorAvalista
    {
        public int TipoInscricao { get; set; }
        public int NumInscricao { get; set; }
        public string Nome { get; set; }

        public SacadorAvalista()
        {
            TipoInscricao = 0;
            NumInscricao = 0;
            Nome = string.Empty;
        }
    }
}
