using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ResumoVendas as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ResumoVendasWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public DateTime Data { get; set; }
        public int Id { get; set; }
        public int Filial { get; set; }
        public decimal TotalFinalVendas { get; set; }
        public decimal TotalCustoVendas { get; set; }
        public int TotalVendasDia { get; set; }
        public decimal TotalItensDia { get; set; }
        public int Status { get; set; }
    }
}
