using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// RelComissaoResumoPorVendedor as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class RelComissaoResumoPorVendedorWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid Vendedor__Ide { get; set; }
        public int Vendedor__Codigo { get; set; }
        public string Vendedor__Nome { get; set; }
        public int QtdeVendas { get; set; }
        public decimal QtdePecasVendidas { get; set; }
        public decimal ValorTotalVendido { get; set; }
        public decimal ValorComissaoTotal { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
    }
}
