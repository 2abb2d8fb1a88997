/*
 * Z9 record with CNPJ, state registration and a count of Z4 records, all starting empty or zero.
 */
namespace Entity.MenuFiscal
{
    public class RegistroZ9
    {
        public string Tipo => "Z9";
        public string Cnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        public int TotalZ4 { get; set; }

        public RegistroZ9()
        {
            this.Cnpj = this.InscricaoEstadual = string.Empty;
            this.TotalZ4 = 0;
        }
    }
}
