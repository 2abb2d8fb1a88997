/*
 * Carries one card administrator with its Pix, voucher and post-dated debit flags; a new instance
 * starts with an empty Ide and Nome and all three flags false.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.DroidViewModels
{
    public class AdministradoraCartaoDroidViewModel
    {
        public Guid Ide { get; set; }

        public string Nome { get; set; }

        public string Tipo { get; set; }

        public bool Pix { get; set; }

        public bool Voucher { get; set; }

        public bool DebitoPreDatado { get; set; }

        public AdministradoraCartaoDroidViewModel()
        {
            Ide = Guid.Empty;
            Nome = string.Empty;
            // Tipo is stored as the description text of TIPO_CARTAO.CREDITO, not as its number.
            Tipo = AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription();
            Voucher = DebitoPreDatado = Pix = false;
        }
    }
}
