/*
 * Control fields shared by CNAB 240 records: bank, batch and record numbers, all starting at zero.
 */
namespace Entity.Cnab.Cnab240
{
    public class Controle
    {
        public int Banco { get; set; }
        public int Lote { get; set; }
        public int Registro { get; set; }

        public Controle()
        {
            this.Banco = 0;
            Lote = 0;
            Registro = 0;
        }
    }
}
