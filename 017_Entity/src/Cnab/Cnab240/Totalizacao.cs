/*
 * Count of titles and their summed value for one kind of charge, both starting at zero.
 */
namespace Entity.Cnab.Cnab240
{
    public class Totalizacao
    {
        public int QtdeTitulos { get; set; }
        public decimal ValorTitulos { get; set; }

        public Totalizacao()
        {
            QtdeTitulos = 0;
            ValorTitulos = 0;
        }
    }
}
