using System;

namespace Entity.Reports
{
    /// <summary>
    /// A line of the stock inventory reports: the product, its stock (in the branch, or in the
    /// branch the line names in the inventory by branch) and its price in the first and second
    /// price tables chosen, with the stock valued at each.
    /// </summary>
    [Serializable]
    public class RelRegistroInventario
    {
        public Produto Produto { get; set; }
        public Filial Filial { get; set; }
        public decimal Qtde { get; set; }
        public decimal Preco { get; set; }
        public decimal Preco2 { get; set; }
        public decimal Total => Qtde * Preco;
        public decimal Total2 => Qtde * Preco2;

        public RelRegistroInventario()
        {
            Produto = new Produto();
            Filial = new Filial();
        }
    }
}
