using System;

namespace Entity.Reports
{
    /// <summary>
    /// A service (item) of a service order in the services by technician report: the technician
    /// (the item's seller), the order, the product, its quantity and value.
    /// </summary>
    [Serializable]
    public class RelOsServicoTecnico
    {
        public string Tecnico__Nome { get; set; } = string.Empty;
        public int Codigo_OS { get; set; }
        public long Cliente__Codigo { get; set; }
        public string Cliente__Nome { get; set; } = string.Empty;
        public string Produto__Nome { get; set; } = string.Empty;
        public decimal Qtde { get; set; }
        public decimal Valor_Final { get; set; }
    }
}
