using Entity;

namespace ApiIfood.Requests
{
    /// <summary>
    /// Puts an add-on (by product code, at the add-on's price) in its group.
    /// </summary>
    public class OptionGroupLinkComplementoRequest
    {
        public string externalCode { get; set; }
        public decimal price { get; set; }

        public OptionGroupLinkComplementoRequest createRequest(Adicional adicional)
        {
            externalCode = adicional.ProdutoAdicional.Codigo;
            price = adicional.Valor;
            return this;
        }
    }
}
