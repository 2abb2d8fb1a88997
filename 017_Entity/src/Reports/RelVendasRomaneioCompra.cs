/*
 * A customer sale row for a packing-list report, holding the customer's names, code, sequence,
 * total and address fields.
 */
using Util.Extensions;

namespace Entity.Reports
{
    public class RelVendasRomaneioCompra
    {
        public string NomeCliente { get; set; }
        public long CodigoCliente { get; set; }
        public string FantasiaCliente { get; set; }

        public int Sequencia { get; set; }
        public decimal Total { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string Uf { get; set; }
        public string Cep { get; set; }

        public RelVendasRomaneioCompra()
        {
            // A chained assignment that sets every text field to an empty string.
            Cep = Uf = Cidade = Bairro = Numero = Complemento = Endereco = FantasiaCliente = NomeCliente = string.Empty;
            // Sequencia is set to 0 first, then that int value is widened into the long
            // CodigoCliente.
            CodigoCliente = Sequencia = 0;
            Total = 0;
        }
    }
}
