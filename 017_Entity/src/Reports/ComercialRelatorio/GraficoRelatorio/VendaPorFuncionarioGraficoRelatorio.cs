/*
 * A sales-per-employee chart entry with a name, text code, value, filial and two state flags. All
 * of them start at empty strings, zero or false.
 */
namespace Entity.Reports.ComercialRelatorio.GraficoRelatorio
{
    public class VendaPorFuncionarioGraficoRelatorio
    {
        public string Nome { get; set; }
        public decimal Valor { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }
        public int Filial { get; set; }
        public string Codigo { get; set; }

        public VendaPorFuncionarioGraficoRelatorio()
        {
            Nome = string.Empty;
            Valor = 0.00M;
            Efetivado = false;
            Desefetivado = false;
            Filial = 0;
            Codigo = string.Empty;
        }
    }
}
