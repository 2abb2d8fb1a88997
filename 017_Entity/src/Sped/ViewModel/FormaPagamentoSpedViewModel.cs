/*
 * Payment method reference with an Ide. Its card administrator starts as an empty object, so
 * callers can read AdministradoraCartao on a new instance.
 */
using System;
using Entity;
using Newtonsoft.Json;
using Util.Extensions;

namespace Entity.Sped.ViewModel
{
    public class FormaPagamentoSpedViewModel
    {
        public Guid Ide { get; set; }

        public FormaPagamentoSpedViewModel()
        {
            Ide = Guid.Empty;
            AdministradoraCartao = new AdministradoraCartaoSpedViewModel();
        }

        public AdministradoraCartaoSpedViewModel AdministradoraCartao { get; set; }
    }
}
