using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// PlanoConta1 as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PlanoConta1WebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public int PlanoConta2__Codigo { get; set; }
        public Guid PlanoConta2__Ide { get; set; }
        public string Nome { get; set; }
        public bool Fixo { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public string Cor { get; set; }
        public bool NaoConsiderarDre { get; set; }
        public bool SaveWeb { get; set; }
        public string IdIntegracao { get; set; }
    }
}
