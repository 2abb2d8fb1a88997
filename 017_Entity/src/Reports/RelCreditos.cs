using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A customer's store credit: an entry of its statement (due date, competence, description, account
    /// and value) or, grouped by customer, its current balance.
    /// </summary>
    [Serializable]
    public class RelCreditos
    {
        public DateTime Vencimento { get; set; }
        public DateTime DataCompetencia { get; set; }
        public string Descricao { get; set; }
        public int Plano_Conta__Codigo { get; set; }
        public decimal Valor { get; set; }
        public string ClienteNome { get; set; }
        public long ClienteCodigo { get; set; }
        public decimal Saldo_Anterior { get; set; }
        public decimal Saldo_Final { get; set; }

        public RelCreditos()
        {
            Vencimento = Tool.getDefaultDateTime();
            DataCompetencia = Tool.getDefaultDateTime();
            Descricao = string.Empty;
            ClienteNome = string.Empty;
        }
    }
}
