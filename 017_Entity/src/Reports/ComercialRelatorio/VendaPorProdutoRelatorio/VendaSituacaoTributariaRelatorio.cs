/*
 * A sale line for the tax-situation report. It holds the product, the movement and its
 * movement-product record, along with quantity and total. It also carries ICMS ST bases and
 * values, both for ST and retained ST, plus the effective-ICMS base and value. The constructor
 * gives non-null empty entities and zero amounts.
 */
namespace Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio
{
    public class VendaSituacaoTributariaRelatorio
    {
        public Produto Produto { get; set; }
        public Movimento Movimento { get; set; }
        public Movimento_Produto Movimento_Produto { get; set; }

        public decimal Quantidade { get; set; }
        public decimal ValorTotal { get; set; }
        
        public decimal BaseIcmsSt { get; set; }
        public decimal ValorIcmsSt { get; set; }
        public decimal BaseIcmsStRet { get; set; }
        public decimal ValorIcmsStRet { get; set; }
        public decimal IcmsEfetivoBc { get; set; }
        public decimal IcmsEfetivoValor { get; set; }

        public VendaSituacaoTributariaRelatorio()
        {
            Produto = new Produto();
            Movimento = new Movimento();
            Movimento_Produto = new Movimento_Produto();

            Quantidade = decimal.Zero;
            ValorTotal = decimal.Zero;
            BaseIcmsSt = decimal.Zero;
            ValorIcmsSt = decimal.Zero;
            BaseIcmsStRet = decimal.Zero;
            ValorIcmsStRet = decimal.Zero;
            IcmsEfetivoBc = decimal.Zero;
            IcmsEfetivoValor = decimal.Zero;
        }
    }
}
