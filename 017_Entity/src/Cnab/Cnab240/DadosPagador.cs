/*
 * Payer data for a charge: inscription type and number, name, address, district, city, state and a
 * postal code split into a main part and a suffix. The constructor zeroes the numeric fields and
 * sets every string to empty through chained assignments.
 */
namespace Entity.Cnab.Cnab240
{
    public class DadosPagador
    {
        public int TipoInscricao { get; set; }
        public string NumInscricao { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Bairro { get; set; }
        public int Cep { get; set; }
        public int SufixoCep { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }

        public DadosPagador()
        {
            TipoInscricao = 0;
            Endereco = Bairro = string.Empty;
            Nome = NumInscricao = string.Empty;
            Cep = 0;
            SufixoCep = 0;
            Uf = Cidade = string.Empty;
        }
    }
}
