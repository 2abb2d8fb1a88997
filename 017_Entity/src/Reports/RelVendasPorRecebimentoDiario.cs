using System;

namespace Entity.Reports
{
    /// <summary>
    /// One day (or one sale) of the sales by receipt report: what was received in each form of
    /// payment, the change given and the sale total.
    /// </summary>
    [Serializable]
    public class RelVendasPorRecebimentoDiario
    {
        public DateTime Data { get; set; }
        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal Cartao { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal Parcelado { get; set; }
        public decimal Troco { get; set; }
        public decimal ContaBancaria { get; set; }
        public decimal Outro { get; set; }
        public decimal movTotalFinal { get; set; }
        public decimal Pix { get; set; }
        public decimal Credito { get; set; }
        public string Tipo__Operacao { get; set; }
        public Caixa Caixa { get; set; }

        public RelVendasPorRecebimentoDiario()
        {
            Data = Util.Tool.getDefaultDateTime();
            Tipo__Operacao = string.Empty;
            Caixa = new Caixa();
        }
    }
}
