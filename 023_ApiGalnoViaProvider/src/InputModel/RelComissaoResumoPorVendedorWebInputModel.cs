using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// RelComissaoResumoPorVendedor as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class RelComissaoResumoPorVendedorWebInputModel : BaseWebInputModel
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
