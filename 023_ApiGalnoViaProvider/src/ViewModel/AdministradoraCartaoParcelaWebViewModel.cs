using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// AdministradoraCartaoParcela as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class AdministradoraCartaoParcelaWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public int Id { get; set; }
        public Guid AdministradoraCartao__Ide { get; set; }
        public Guid ContaBancaria__Ide { get; set; }
        public decimal Taxa { get; set; }
        public decimal TaxaFixa { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
        public int Status { get; set; }
    }
}
