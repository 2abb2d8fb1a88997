/*
 * Inscription type code and number; the nested enum gives two names each for 1 and 2, while Tipo
 * is a plain int starting at 0, which matches neither.
 */
namespace Entity.Cnab.Cnab240
{
    public class Inscricao
    {
        public enum TipoInscricao
        {
            Cpf = 1,
            Cnpj = 2,
            PessoaFisica = Cpf,
            PessoaJuridica = Cnpj
        };

        public int Tipo { get; set; }
        public string Numero { get; set; }

        public Inscricao()
        {
            Tipo = 0;
            Numero = string.Empty;
        }
    }
}
