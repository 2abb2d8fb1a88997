using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ProdutoInsumo as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoInsumoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Linha { get; set; }
        public string ProdutoInsumo__Codigo { get; set; }
        public Guid ProdutoComposicao__Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public decimal Qtde { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public int Tipo { get; set; }
        public decimal PrecoPercentual { get; set; }
        public bool SaveWeb { get; set; }
        public decimal CustoPercentual { get; set; }
    }
}
