/*
 * Record with an integer code and CNPJ, UF and Cidade strings, all starting empty.
 */
using EntityDroid.Util;

namespace EntityDroid
{
    public class FilialDroid
    {
        public int Codigo { get; set; }
        public string CNPJ { get; set; }
        public string UF { get; set; }
        public string Cidade { get; set; }

        public FilialDroid()
        {
            this.Codigo = 0;
            this.CNPJ = this.UF = this.Cidade = string.Empty;
        }
        /// <summary>
        /// Passes CNPJ through removeCaracteresEspeciais and returns what that helper leaves; CNPJ
        /// itself is not changed.
        /// </summary>
        public string getCnpjOnlyNumero()
            => this.CNPJ.removeCaracteresEspeciais();
    }
}
