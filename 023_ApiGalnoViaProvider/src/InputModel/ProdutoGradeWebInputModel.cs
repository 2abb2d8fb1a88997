using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ProdutoGrade as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoGradeWebInputModel : BaseWebInputModel
    {
        public int Id { get; set; }
        public Guid Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public int Tamanho__Codigo { get; set; }
        public int Cor__Codigo { get; set; }
        public string Codigo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int AlteracaoFuncionario { get; set; }
        public Guid FuncionarioAlteracao__Ide { get; set; }
        public int Status { get; set; }
        public string CodigoEan { get; set; }
        public Guid Tamanho__Ide { get; set; }
        public Guid Cor__Ide { get; set; }
        public bool SaveWeb { get; set; }
    }
}
