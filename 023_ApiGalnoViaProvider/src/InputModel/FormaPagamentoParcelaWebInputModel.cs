using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FormaPagamentoParcela as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FormaPagamentoParcelaWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid FormaPagamento__Ide { get; set; }
        public int Parcela { get; set; }
        public int JurosTipo { get; set; }
        public decimal JurosPerc { get; set; }
        public decimal JurosValor { get; set; }
        public bool ImprimirResumoTicket { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
