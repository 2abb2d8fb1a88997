/*
 * W5 record with CNPJ, state registration and a record count, all starting empty or zero.
 */
namespace Entity.MenuFiscal
{
    public class RegistroW5
    {
        public string Tipo => "W5";
        public string Cnpj { get; set; }
        public string InscricaoEstadual { get; set; }
        /// <summary>
        /// Holds the count the caller sets; nothing here computes it.
        /// </summary>
        public int TotalRegistros { get; set; }

        public RegistroW5()
        {
            this.Cnpj = this.InscricaoEstadual = string.Empty;
            this.TotalRegistros = 0;
        }
    }
}
