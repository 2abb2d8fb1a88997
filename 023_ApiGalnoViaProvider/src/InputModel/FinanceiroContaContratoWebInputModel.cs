using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FinanceiroContaContrato as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FinanceiroContaContratoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid FinanceiroConta__Ide { get; set; }
        public int DiaBase { get; set; }
        public int Intervalo { get; set; }
        public int TipoIntervalo { get; set; }
        public DateTime DataInicioContrato { get; set; }
        public DateTime DataFimContrato { get; set; }
        public int SituacaoContrato { get; set; }
        public DateTime UltimaGeracao { get; set; }
        public int Status { get; set; }
        public int Sequencia { get; set; }
        public string TipoRecebivel { get; set; }
        public bool SaveWeb { get; set; }
    }
}
