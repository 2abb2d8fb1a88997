using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Cidades as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class CidadesWebViewModel : BaseWebViewModel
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
