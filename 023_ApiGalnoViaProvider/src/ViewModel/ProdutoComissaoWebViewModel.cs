using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ProdutoComissao as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoComissaoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public decimal MargemInicial { get; set; }
        public decimal MargemFinal { get; set; }
        public decimal ComissaoPerc { get; set; }
        public decimal ComissaoValor { get; set; }
        public decimal ComissaoPercVendedor2 { get; set; }
        public decimal ComissaoValorVendedor2 { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
