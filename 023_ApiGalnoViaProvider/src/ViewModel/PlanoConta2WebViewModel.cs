using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// PlanoConta2 as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class PlanoConta2WebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public int PlanoConta3__Codigo { get; set; }
        public Guid PlanoConta3__Ide { get; set; }
        public string Nome { get; set; }
        public bool Fixo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
