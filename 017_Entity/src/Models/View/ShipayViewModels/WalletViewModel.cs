/*
 * Describes a payment wallet using lowercase snake_case property names, apart from Default. No
 * constructor sets defaults, so the strings start null.
 */
using System;

namespace Entity.Models.View.ShipayViewModels
{
    public class WalletViewModel
    {
        public String logo { get; set; }

        public String friendly_name { get; set; }

        public String pix_dict_key { get; set; }

        public String wallet_setting_id { get; set; }

        public Boolean active { get; set; }

        public String pix_psp { get; set; }

        public String transaction_type { get; set; }

        public String wallet { get; set; }

        public String wallet_setting_name { get; set; }

        public decimal minimum_payment { get; set; }

        public Boolean Default { get; set; }

        /// <summary>
        /// Builds a wallet marked "pix" that carries only the ShipayPixDict key from the record's
        /// AdministradoraCartao, and every other field keeps its default. financeiro and its
        /// AdministradoraCartao are dereferenced, so neither may be null.
        /// </summary>
        public static WalletViewModel fromFinanceiroPix(Movimento_Financeiro financeiro)
        {
            return new WalletViewModel() { wallet = "pix", pix_dict_key = financeiro.AdministradoraCartao.ShipayPixDict };
        }
    }
}
