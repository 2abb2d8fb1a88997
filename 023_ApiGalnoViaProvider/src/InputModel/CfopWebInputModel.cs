using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Cfop as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class CfopWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int ClasseImposto__Codigo { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        public int CfopMov { get; set; }
        public string CfopOperacoes { get; set; }
    }
}
