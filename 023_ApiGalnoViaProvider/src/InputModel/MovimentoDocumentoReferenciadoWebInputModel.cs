using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// MovimentoDocumentoReferenciado as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MovimentoDocumentoReferenciadoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Tipo { get; set; }
        public string ChaveAcesso { get; set; }
        public string UF { get; set; }
        public string AnoMes { get; set; }
        public string CNPJ { get; set; }
        public string Inscricao { get; set; }
        public string Modelo { get; set; }
        public int Serie { get; set; }
        public int Numero { get; set; }
        public decimal FunRural { get; set; }
        public int OrdemECF { get; set; }
        public int COO { get; set; }
        public Guid TokenBridge { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
