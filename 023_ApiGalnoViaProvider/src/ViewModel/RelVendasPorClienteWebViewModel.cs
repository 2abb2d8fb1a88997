using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// RelVendasPorCliente as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class RelVendasPorClienteWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid Pessoa__Ide { get; set; }
        public long Pessoa__Codigo { get; set; }
        public string Pessoa__Nome { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public Guid Operacao__Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
