using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// RelVendasProdutos as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class RelVendasProdutosWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public bool Produto__Fracionado { get; set; }
        public int Produto__QtdeDecimal { get; set; }
        public int Filial__Codigo { get; set; }
        public decimal Qtde { get; set; }
        public decimal Total { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
    }
}
