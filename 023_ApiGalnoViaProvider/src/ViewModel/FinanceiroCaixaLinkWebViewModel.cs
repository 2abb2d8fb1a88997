using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// FinanceiroCaixaLink as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FinanceiroCaixaLinkWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid IdeFilho { get; set; }
        public Guid IdePai { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
