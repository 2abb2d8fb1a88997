/*
 * Holds one financial entry of a movement: value, type, status, card administrator and payment
 * method. The constructor sets Status to ATIVO and creates empty nested objects. The entry's
 * AdministradoraCartao and the one inside FormaPagamento are separate instances.
 */
using System;
using Entity;
using Newtonsoft.Json;
using Util.Extensions;
using Util;

namespace Entity.Sped.ViewModel
{
    public class MovimentoFinanceiroSpedViewModel
    {
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public decimal Valor { get; set; }
        public string Tipo { get; set; }
        public int Status { get; set; }

        public MovimentoFinanceiroSpedViewModel()
        {
            Ide = Guid.Empty;
            Movimento__Ide = Guid.Empty;
            Valor = 0m;
            Tipo = string.Empty;
            AdministradoraCartao = new AdministradoraCartaoSpedViewModel();
            FormaPagamento = new FormaPagamentoSpedViewModel();
            Status = Util.Enumerators.Registro.Status.ATIVO.toInt();
        }

        public AdministradoraCartaoSpedViewModel AdministradoraCartao { get; set; }
        public FormaPagamentoSpedViewModel FormaPagamento { get; set; }
    }
}
