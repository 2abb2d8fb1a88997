/*
 * Card administrator record; its Tipo string decides whether isCredito or isDebito holds, and Pix,
 * Voucher and DebitoPreDatado are independent flags.
 */
using EntityDroid.Enumerators;
using EntityDroid.Util;
using System;

namespace EntityDroid
{
    public class AdministradoraCartaoDroid
    {
        public Guid Ide { get; set; }
        public string Nome { get; set; }
        public string Tipo { get; set; }
        public bool Pix { get; set; }
        public bool Voucher { get; set; }
        public bool DebitoPreDatado { get; set; }

        public AdministradoraCartaoDroid()
        {
            this.Ide = Guid.Empty;
            this.Nome = this.Tipo = string.Empty;
            this.Pix = this.Voucher = this.DebitoPreDatado = false;
        }

        /// <summary>
        /// Exact, case-sensitive comparison of Tipo with the description text of the enum member;
        /// isDebito works the same way, and a Tipo matching neither makes both false.
        /// </summary>
        public bool isCredito()
            => this.Tipo.Equals(TipoCartaoAdministradoraEnumerator.Credito.toStringDescription());
        public bool isDebito()
            => this.Tipo.Equals(TipoCartaoAdministradoraEnumerator.Debito.toStringDescription());
    }
}
