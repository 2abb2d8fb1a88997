/*
 * W4 record with origin, status, CRE, DAV and pre-sale numbers, an order identifier and a total
 * value; all of them start empty or zero.
 */
namespace Entity.MenuFiscal
{
    public class RegistroW4
    {
        public string Tipo => "W4";
        public string Origem { get; set; }
        public string Status { get; set; }
        public int Cre { get; set; }
        public int Dav { get; set; }
        public int NumeroPreVenda { get; set; }
        public string IdentificacaoPedido { get; set; }
        public decimal ValorTotal { get; set; }

        public RegistroW4()
        {
            // Text fields start as string.Empty, so they are never null before they are filled.
            this.Origem = this.Status = this.IdentificacaoPedido = string.Empty;
            this.Cre = this.Dav = this.NumeroPreVenda = 0;
            this.ValorTotal = 0.0m;
        }
    }
}
