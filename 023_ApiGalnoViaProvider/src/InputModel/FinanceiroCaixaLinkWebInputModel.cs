using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FinanceiroCaixaLink as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FinanceiroCaixaLinkWebInputModel : BaseWebInputModel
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
