using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// Settled receivables grouped for the commissions on settled receivables report: the account's kind,
    /// situation and salespeople, the card administrator's kind and the amount settled.
    /// </summary>
    [Serializable]
    public class RelComissaoRecebiveisEfetivado
    {
        public DateTime Quitacao { get; set; }
        public string Tipo { get; set; }
        public string Tipo_Conta { get; set; }
        public string Situacao { get; set; }
        public string Pagar_Receber { get; set; }
        public Guid Vendedor__Ide { get; set; }
        public Guid Vendedor2__Ide { get; set; }
        public string AdministradoraCartao__Tipo { get; set; }
        public bool AdministradoraCartao__Pix { get; set; }
        public decimal Valor_Quitado { get; set; }

        public RelComissaoRecebiveisEfetivado()
        {
            Quitacao = Tool.getDefaultDateTime();
            Tipo = string.Empty;
            Tipo_Conta = string.Empty;
            Situacao = string.Empty;
            Pagar_Receber = string.Empty;
            Vendedor__Ide = Guid.Empty;
            Vendedor2__Ide = Guid.Empty;
            AdministradoraCartao__Tipo = string.Empty;
        }
    }
}
