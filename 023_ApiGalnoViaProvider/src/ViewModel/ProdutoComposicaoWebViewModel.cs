using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ProdutoComposicao as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoComposicaoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public bool BaixarEstoque { get; set; }
        public bool AlterarComposicao { get; set; }
        public decimal QtdeEstimada { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int TipoBaixaComposicao { get; set; }
        public int Id { get; set; }
        public int Status { get; set; }
        public int Tipo { get; set; }
        public bool DesagruparItens { get; set; }
        public bool SaveWeb { get; set; }
        public decimal CustoEstimado { get; set; }
    }
}
