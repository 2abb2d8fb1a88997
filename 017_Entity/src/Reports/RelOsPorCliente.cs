using System;

namespace Entity.Reports
{
    /// <summary>
    /// A customer and a service order type in the OS types by customer report: how many orders and their total.
    /// </summary>
    [Serializable]
    public class RelOsPorCliente
    {
        public long Cliente__Codigo { get; set; }
        public string Cliente__Nome { get; set; } = string.Empty;
        public string OS_Tipo__Nome { get; set; } = string.Empty;
        public int Quantidade { get; set; }
        public decimal Total { get; set; }
    }
}
