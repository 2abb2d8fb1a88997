using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ProdutoFornecedores as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoFornecedoresWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public string Produto__Codigo_Grade { get; set; }
        public int Produto__Tamanho { get; set; }
        public int Produto__Cor { get; set; }
        public Guid Pessoa__Ide { get; set; }
        public long Cli_For__Codigo { get; set; }
        public string CodigoFornecedor { get; set; }
        public string NomeProdutoNoFornecedor { get; set; }
        public decimal CaixaCom { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
