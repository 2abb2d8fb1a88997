using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Foto as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FotoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid RelacionadoIde { get; set; }
        public byte[] Imagem { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool Principal { get; set; }
        public string FotoUrl { get; set; }
        public Guid Tabela__Ide { get; set; }
        public int Tabela { get; set; }
        public long IdNuvemShop { get; set; }
        public bool SaveWeb { get; set; }
    }
}
