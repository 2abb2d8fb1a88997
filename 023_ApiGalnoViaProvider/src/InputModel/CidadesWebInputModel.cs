using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Cidades as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class CidadesWebInputModel : BaseWebInputModel
    {
        public string Cidade { get; set; }
        public string UF { get; set; }
        public int CodigoUf { get; set; }
        public int CodigoCidade { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid Ide { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public bool SaveWeb { get; set; }
    }
}
