using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ProducaoProduto as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProducaoProdutoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public Guid Producao__Ide { get; set; }
        public int Linha { get; set; }
        public string ProducaoProduto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public decimal Qtde { get; set; }
        public string Tipo { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public decimal CustoPercentual { get; set; }
        public bool SaveWeb { get; set; }
    }
}
