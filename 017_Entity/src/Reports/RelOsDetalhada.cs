using System;

namespace Entity.Reports
{
    /// <summary>
    /// A service order in the detailed OS report: its customer, type, situation, dates, problems and total.
    /// </summary>
    [Serializable]
    public class RelOsDetalhada
    {
        public int Codigo_OS { get; set; }
        public int Sequencia { get; set; }
        public DateTime Cadastro_Data { get; set; }
        public DateTime Data_Conclusao { get; set; }
        public long Cliente__Codigo { get; set; }
        public string Cliente__Nome { get; set; } = string.Empty;
        public string OS_Tipo__Nome { get; set; } = string.Empty;
        public string OS_Situacao__Nome { get; set; } = string.Empty;
        public string Descricao_Equip { get; set; } = string.Empty;
        public string Problema_Relatado { get; set; } = string.Empty;
        public string Problema_Encontrado { get; set; } = string.Empty;
        public decimal Total_Final { get; set; }
    }
}
