using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Cst as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class CstWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public int Tipo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public Guid ClasseImposto__Ide { get; set; }
        public string CstMov { get; set; }
        public bool SaveWeb { get; set; }
    }
}
