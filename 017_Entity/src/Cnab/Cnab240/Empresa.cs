/*
 * Company identity used in CNAB headers: an Inscricao, a Convenio string with its DigitoConvenio,
 * a bank account, a name and Carteira codes. The constructor creates the nested Inscricao and
 * ContaCorrente so their fields can be set at once.
 */
namespace Entity.Cnab.Cnab240
{
    public class Empresa
    {
        public Inscricao Inscricao { get; set; }
        public string Convenio { get; set; }
        public ContaCorrente ContaCorrente { get; set; }
        public string Nome { get; set; }
        public int DigitoConvenio { get; set; }
        public int Carteira { get; set; }
        public int VariacaoCarteira { get; set; }

        public Empresa()
        {
            this.Inscricao = new Inscricao();
            Convenio = string.Empty;
            this.ContaCorrente = new ContaCorrente();
            Nome = string.Empty;
            DigitoConvenio = 0;
            Carteira = 0;
            VariacaoCarteira = 0;
        }
    }
}
