using System;

namespace Entity.Reports
{
    /// <summary>
    /// A product sold under a Scanntech promotion: the promotion, the quantity, the discount the
    /// promotion gave and the final value.
    /// </summary>
    [Serializable]
    public class RelPromocaoScanntech
    {
        public int IdScanntech { get; set; }
        public string Descricao { get; set; }
        public Produto Produto { get; set; }
        public decimal Qtde { get; set; }
        public decimal ValorPromocao { get; set; }
        public decimal ValorFinal { get; set; }

        public RelPromocaoScanntech()
        {
            Descricao = string.Empty;
            Produto = new Produto();
        }
    }
}
